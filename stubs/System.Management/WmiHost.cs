// Stand-in for System.Management (WMI), built only off Windows, where no WMI service or Hyper-V
// host exists. This file is the hosts' side: each host is an XML file, <host name>.xml, in the
// folder named by WMI_HOSTS, else in hosts/ beside this assembly (where it was loaded from, even
// under a test runner's shadow copy). A file is read once, and its instances then live in memory
// for the life of the process; nothing is written back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
    internal class WmiHost
    {
        static readonly Dictionary<string, WmiHost> loaded = new Dictionary<string, WmiHost>(StringComparer.OrdinalIgnoreCase);

        readonly string user, password, domain;
        readonly Dictionary<string, List<ManagementObject>> namespaces = new Dictionary<string, List<ManagementObject>>(StringComparer.OrdinalIgnoreCase);

        WmiHost(string name, XElement host)
        {
            user = (string)host.Attribute("USER");
            password = (string)host.Attribute("PASSWORD");
            domain = (string)host.Attribute("DOMAIN");
            foreach (XElement wmiNamespace in host.Elements("NAMESPACE"))
            {
                List<ManagementObject> store = new List<ManagementObject>();
                string hostNamespace = @"\\" + name + @"\" + (string)wmiNamespace.Attribute("NAME");
                store.AddRange(wmiNamespace.Elements("INSTANCE").Select(instance => ManagementObject.FromXml(instance, store, hostNamespace)));
                namespaces[(string)wmiNamespace.Attribute("NAME")] = store;
            }
        }

        /// <summary>
        /// The host of that name, ignoring case, or null when no file describes it; "." is this machine, localhost.
        /// </summary>
        internal static WmiHost Find(string name)
        {
            if (name == ".")
                name = "localhost";
            lock (loaded)
            {
                WmiHost host;
                if (!loaded.TryGetValue(name, out host))
                {
                    string folder = Environment.GetEnvironmentVariable("WMI_HOSTS")
                        ?? Path.Combine(Path.GetDirectoryName(new Uri(typeof(WmiHost).Assembly.CodeBase).LocalPath), "hosts");
                    string file = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml")
                        .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) : null;
                    if (file == null)
                        return null;
                    host = loaded[name] = new WmiHost(Path.GetFileNameWithoutExtension(file), XElement.Load(file));
                }
                return host;
            }
        }

        /// <summary>
        /// The instances of a namespace, once the credentials pass the account that the host's file sets.
        /// </summary>
        internal List<ManagementObject> Connect(string wmiNamespace, ConnectionOptions options)
        {
            if ((user != null || password != null) && (options == null
                || !string.Equals(options.Username, user, StringComparison.OrdinalIgnoreCase) || options.Password != password
                || (domain != null && !string.Equals(options.Authority, "ntlmdomain:" + domain, StringComparison.OrdinalIgnoreCase))))
                throw new UnauthorizedAccessException("Access is denied.");

            List<ManagementObject> store;
            if (!namespaces.TryGetValue(wmiNamespace, out store))
                throw new ManagementException("Invalid namespace");
            return store;
        }
    }
}
