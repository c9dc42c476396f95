// Stand-in for System.Management (WMI), built only off Windows: WMI objects, their CIM DTD 2.0
// text, associations and the one method that it carries out, ModifyVirtualSystem of the Hyper-V
// virtual system management service. Objects handed out are copies: a change reaches the host
// only through a method call, as in WMI.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
    public class ManagementBaseObject : IDisposable
    {
        internal class Property
        {
            internal string Name, Type;
            internal object Value;
        }

        static readonly Dictionary<string, Type> cimTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "string", typeof(string) }, { "boolean", typeof(bool) }, { "uint16", typeof(UInt16) }, { "uint32", typeof(UInt32) }
        };

        internal string ClassName;
        internal List<Property> Properties = new List<Property>();

        /// <summary>Throws "Not found" for a property the object lacks; setting one sets or adds it.</summary>
        public object this[string propertyName]
        {
            get
            {
                Property property = Find(propertyName);
                if (property == null)
                    throw new ManagementException("Not found");
                return property.Value;
            }
            // Setting a name the object lacks adds it as a string-typed property in this stub,
            // whereas System.Management throws a ManagementException for a property the class does
            // not define.
            set
            {
                Property property = Find(propertyName);
                if (property == null)
                    Properties.Add(new Property { Name = propertyName, Type = "string", Value = value });
                else
                    property.Value = value;
            }
        }

        Property Find(string propertyName)
        {
            return Properties.Find(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The key, the first property, as it stands after the colon of a path: Class.Key="value".</summary>
        internal string RelativePath => ClassName + "." + Properties[0].Name + "=\"" + Properties[0].Value + "\"";

        public string GetText(TextFormat format)
        {
            return new XElement("INSTANCE", new XAttribute("CLASSNAME", ClassName), Properties.Select(p => new XElement("PROPERTY",
                new XAttribute("NAME", p.Name),
                new XAttribute("TYPE", p.Value == null ? p.Type : cimTypes.First(t => t.Value == p.Value.GetType()).Key),
                p.Value == null ? null : new XElement("VALUE", Convert.ToString(p.Value, CultureInfo.InvariantCulture)))))
                .ToString(SaveOptions.DisableFormatting);
        }

        internal static ManagementObject FromXml(XElement instance, List<ManagementObject> store, string hostNamespace)
        {
            ManagementObject managementObject = new ManagementObject { ClassName = (string)instance.Attribute("CLASSNAME"), Store = store, HostNamespace = hostNamespace };
            foreach (XElement property in instance.Elements("PROPERTY"))
            {
                string type = (string)property.Attribute("TYPE");
                XElement value = property.Element("VALUE");
                managementObject.Properties.Add(new Property { Name = (string)property.Attribute("NAME"), Type = type,
                    Value = value == null ? null : Convert.ChangeType(value.Value, cimTypes[type], CultureInfo.InvariantCulture) });
            }
            return managementObject;
        }

        /// <summary>
        /// Does nothing in this stub, whereas System.Management releases the underlying WMI object.
        /// </summary>
        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        // Where a stored object and its copies live: the namespace's instances, and \\HOST\namespace.
        internal List<ManagementObject> Store;
        internal string HostNamespace;
        internal readonly ManagementScope scope;
        internal readonly ManagementPath path;

        internal ManagementObject() { }

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            this.scope = scope;
            this.path = path;
        }

        public ManagementPath Path => Store == null ? path : new ManagementPath(HostNamespace + ":" + RelativePath);

        /// <summary>Reads the instance at the bound path again, through the scope.</summary>
        public void Get()
        {
            ManagementObject stored = scope.Instances(path.ClassName)
                .FirstOrDefault(instance => SamePath(instance.RelativePath, path.RelativePath));
            if (stored == null)
                throw new ManagementException("Not found");
            ClassName = stored.ClassName;
            Properties = stored.Properties;
            Store = stored.Store;
            HostNamespace = stored.HostNamespace;
        }

        internal static IEnumerable<ManagementObject> OfClass(List<ManagementObject> store, string className)
        {
            return store.Where(instance => string.Equals(instance.ClassName, className, StringComparison.OrdinalIgnoreCase))
                .Select(instance => new ManagementObject
                {
                    ClassName = instance.ClassName,
                    Properties = instance.Properties.Select(p => new Property { Name = p.Name, Type = p.Type, Value = p.Value }).ToList(),
                    Store = instance.Store,
                    HostNamespace = instance.HostNamespace
                });
        }

        static bool SamePath(object a, string b)
        {
            return string.Equals((string)a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The relatedClass instances that relatedRole names in each relationshipClass instance whose thisRole names this one.
        /// </summary>
        public ManagementObjectCollection GetRelated(string relatedClass, string relationshipClass, string relationshipQualifier, string relatedQualifier,
            string relatedRole, string thisRole, bool classDefinitionsOnly, EnumerationOptions options)
        {
            // The two qualifiers, classDefinitionsOnly and options are ignored here, though
            // System.Management uses them to narrow what is returned.
            return new ManagementObjectCollection(
                from association in OfClass(Store, relationshipClass)
                where SamePath(association[thisRole], RelativePath)
                from related in OfClass(Store, relatedClass)
                where SamePath(association[relatedRole], related.RelativePath)
                select related);
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // methodName is ignored and an empty __PARAMETERS object comes back, whereas
            // System.Management returns one that already defines the method's in-parameters.
            return new ManagementBaseObject { ClassName = "__PARAMETERS" };
        }

        /// <summary>
        /// Carries out ModifyVirtualSystem of Msvm_VirtualSystemManagementService as Hyper-V does, through a job
        /// that has completed; any other method answers 32770, not supported.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            ManagementBaseObject outParameters = new ManagementBaseObject { ClassName = "__PARAMETERS" };
            outParameters["ReturnValue"] = (UInt32)32770;
            if (string.Equals(ClassName, "Msvm_VirtualSystemManagementService", StringComparison.OrdinalIgnoreCase) && methodName == "ModifyVirtualSystem")
            {
                ManagementObject setting = FromXml(XElement.Parse((string)inParameters["SystemsettingData"]), null, null);
                ManagementObject storedSetting = Store.Find(instance => SamePath(instance.RelativePath, setting.RelativePath));
                ManagementObject computerSystem = Store.Find(instance => SamePath(instance.RelativePath, new ManagementPath((string)inParameters["ComputerSystem"]).RelativePath));
                if (storedSetting == null || computerSystem == null)
                {
                    outParameters["ReturnValue"] = (UInt32)32773; // invalid parameter
                    return outParameters;
                }
                foreach (Property property in setting.Properties)
                    storedSetting[property.Name] = property.Value;
                computerSystem["ElementName"] = setting["ElementName"];

                ManagementObject job = new ManagementObject { ClassName = "Msvm_ConcreteJob", Store = Store, HostNamespace = HostNamespace };
                job["InstanceID"] = Guid.NewGuid().ToString();
                job["JobState"] = (UInt16)7; // completed
                Store.Add(job);
                outParameters["ReturnValue"] = (UInt32)4096;
                outParameters["Job"] = job.Path.Path;
            }
            return outParameters;
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(scope, path, options) { }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(scope.Instances(path.ClassName));
        }

        /// <summary>A new instance of the class with no properties yet, not stored until a method call takes it.</summary>
        public ManagementObject CreateInstance()
        {
            // System.Management gives a new instance that already holds every property of the
            // class with null values; this one starts empty, so each property set on it is added.
            return new ManagementObject { ClassName = path.ClassName };
        }
    }
}
