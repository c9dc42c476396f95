// Stand-in for System.Management (WMI), built only off Windows: the connection, path and query
// types that the program uses, answered from the host files that WmiHost reads.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Authority { get; set; }
    }

    public class ManagementScope
    {
        readonly ConnectionOptions options;
        List<ManagementObject> store;

        public ManagementScope(string path) : this(path, null) { }

        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = new ManagementPath(path);
            this.options = options;
        }

        public ManagementPath Path { get; }

        public void Connect()
        {
            WmiHost host = WmiHost.Find(Path.Server);
            if (host == null)
                throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
            store = host.Connect(Path.NamespacePath, options);
        }

        /// <summary>
        /// Copies of the stored instances of a class, connecting first if the scope is not yet connected.
        /// </summary>
        internal IEnumerable<ManagementObject> Instances(string className)
        {
            if (store == null)
                Connect();
            return ManagementObject.OfClass(store, className);
        }
    }

    /// <summary>
    /// A path \\SERVER\namespace:Class.Key="value"; the server, the namespace or the key part may be left out.
    /// </summary>
    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>The server named after \\, or "." for this machine when none is.</summary>
        internal string Server => Path.StartsWith(@"\\") ? Path.Substring(2).Split('\\')[0] : ".";

        internal string NamespacePath
        {
            get
            {
                string serverAndNamespace = Path.Split(':')[0];
                return Path.StartsWith(@"\\") ? serverAndNamespace.Substring(serverAndNamespace.IndexOf('\\', 2) + 1) : serverAndNamespace;
            }
        }

        /// <summary>The part after the colon: Class.Key="value", or the class alone.</summary>
        internal string RelativePath => Path.Substring(Path.IndexOf(':') + 1);

        internal string ClassName => RelativePath.Split('.')[0];

        public override string ToString()
        {
            return Path;
        }
    }

    public class ObjectQuery
    {
        internal readonly string QueryString;

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    public class ManagementObjectSearcher
    {
        readonly ManagementScope scope;
        readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        /// <summary>
        /// Runs SELECT * FROM Class, with an optional WHERE Property='value' compared ignoring case as WQL does.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match select = Regex.Match(query.QueryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*'([^']*)')?\s*$", RegexOptions.IgnoreCase);
            if (!select.Success)
                throw new ManagementException("Invalid query");
            return new ManagementObjectCollection(scope.Instances(select.Groups[1].Value).Where(instance => !select.Groups[2].Success
                || string.Equals(Convert.ToString(instance[select.Groups[2].Value], CultureInfo.InvariantCulture), select.Groups[3].Value, StringComparison.OrdinalIgnoreCase)));
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementException : SystemException
    {
        internal ManagementException(string message) : base(message) { }
    }

    public enum TextFormat
    {
        CimDtd20 = 1
    }

    // Options that the program only passes as null.
    public class ObjectGetOptions { }

    public class EnumerationOptions { }

    public class InvokeMethodOptions { }
}
