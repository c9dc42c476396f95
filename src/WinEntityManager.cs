using System;
using System.Management;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HyperVDataCollector
{
    /// <summary>
    /// Builds WMI scopes and calls virtualization management service methods. Every method call
    /// treats ReturnCode.Started as a job started asynchronously, ReturnCode.Completed as done at
    /// once, and anything else as a failure code.
    /// </summary>
    class WinEntityManager
    {
        //In order to use the Hyper-V WMI provider, a ManagementScope needs to be created first

        private ManagementScope getManagementScope(string hostName, string userName, string password, string domain, string wmiNamespace)
        {
            // Credentials are attached to the options, but they only reach the host through the
            // remote scope below.
            ConnectionOptions options = new ConnectionOptions();
            options.Username = userName;
            options.Password = password;
            // An empty domain leaves the authority unset, so the host's default authentication is
            // used.
            if(domain != "")
            {
                options.Authority = ("ntlmdomain:" + domain);
            }
            ManagementScope connectScope;

            if (!Utility.IsThisMachine(hostName))
            {
                connectScope = new ManagementScope(@"\\" + hostName + wmiNamespace, options);
            }
            else
            {
                // The local scope is built without the options, so the user name, password and
                // domain typed in are not used for a local connection.
                connectScope = new ManagementScope(@"\\."+ wmiNamespace);
            }
            // The password is masked in this dialog, but the user name and domain appear in plain
            // text. The dialog blocks until it is closed.
            System.Windows.Forms.MessageBox.Show("User name is " + userName + " Password is " + "******" + " Domain is " + domain + "Scope path is: " + connectScope.Path);
            return connectScope;
        }

        /// <summary>
        /// Gets a service management object using a ManagementScope, which defines the WMI namespace.
        /// For Windows Vista/Win2008/Win7, use scope: \\Machine_Name\root\virtualization.
        /// For Windows 8, use scope: \\Machine_Name\root\virtualization\v2.
        /// Object is returned as ManagementObject.
        /// </summary>
        public ManagementObject getServiceObject(ManagementScope scope, string serviceName)
        {
            ManagementObject serviceObject = null;

            // A connect or query failure propagates to the caller unchanged.
            try
            {
                scope.Connect();
                ManagementPath path = new ManagementPath(serviceName);
                ManagementClass managementClass = new ManagementClass(scope, path, null);
                ManagementObjectCollection virtualSystemServices = managementClass.GetInstances();

                // When several instances exist, the last one enumerated is returned; when none
                // exist, the result is null.
                foreach (ManagementObject virtualSystemService in virtualSystemServices)
                {
                    serviceObject = virtualSystemService;
                }

                return serviceObject;
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The Msvm_VirtualSystemGlobalsettingData class contains configuration information for a virtual machine.
        /// </summary>
        public string getVirtualSystemGlobalSettingDataInstance(ManagementScope scope, string vmName)
        {
            // Produces a CIM DTD 2.0 text form of a new settings instance, because the define
            // method expects embedded settings as text rather than as an object.
            ManagementPath settingDataPath = new ManagementPath("Msvm_VirtualSystemGlobalsettingData");
            ManagementClass settingDataClass = new ManagementClass(scope, settingDataPath, null);

            ManagementObject settingData = settingDataClass.CreateInstance();
            settingData["ElementName"] = vmName;
            string settingDataText = settingData.GetText(TextFormat.CimDtd20);

            settingData.Dispose();
            settingDataClass.Dispose();

            return settingDataText;

        }

        /// <summary>
        /// Defines a new virtual system using the specified initial resources, virtual system settings, and a snapshot to clone.
        /// </summary>
        private ManagementObject defineVirtualSystem(ManagementScope scope, string vmName)
        {
            ManagementObject definedVirtualSystem = null;

            // Obtain the Service Object and input parameters
            ManagementObject virtualSystemService = this.getServiceObject(scope, "Msvm_VirtualSystemManagementService");
            // getServiceObject may return null, and in that case this call throws.
            ManagementBaseObject inParams = virtualSystemService.GetMethodParameters("DefineVirtualSystem");

            // Add the input parameters
            inParams["ResourcesettingData"] = null;

            inParams["Sourcesetting"] = null;

            // passed as a TextFormat.CimDtd20-only
            inParams["SystemsettingData"] = getVirtualSystemGlobalSettingDataInstance(scope, vmName);

            // Invoke the method and obtain the return values
            ManagementBaseObject outParams = virtualSystemService.InvokeMethod("DefineVirtualSystem", inParams, null);
            // For ReturnCode.Started the defined system is read only after the job succeeds; a failed
            // job leaves the result null.
            if ((UInt32)outParams["ReturnValue"] == ReturnCode.Started)
            {
                // make sure the job succeeded
                if (Utility.JobCompleted(outParams, scope))
                {
                    definedVirtualSystem = new ManagementObject(scope, new ManagementPath(outParams["DefinedSystem"].ToString()), null);
                    System.Windows.Forms.MessageBox.Show(definedVirtualSystem["ElementName"] + "was created successfully.");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Failed to define virtual system");
                }
            }
            else if ((UInt32)outParams["ReturnValue"] == ReturnCode.Completed)
            {
                definedVirtualSystem = new ManagementObject(scope, new ManagementPath(outParams["DefinedSystem"].ToString()), null);
                System.Windows.Forms.MessageBox.Show(definedVirtualSystem["ElementName"] + "was created successfully.");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Define virtual system failed with error " + outParams["ReturnValue"]);
            }

            // cleanup
            inParams.Dispose();
            outParams.Dispose();
            virtualSystemService.Dispose();

            // The result is null whenever the define call or its job fails.
            return definedVirtualSystem;

        }
        /// <summary>
        /// Modifies the virtual system settings of a virtual system.
        /// </summary>
        public void modifyVirtualSystem(string vmName, string vmNewName)
        {
            // Obtain required scope
            ManagementScope scope = new
            ManagementScope(@"root\virtualization", null);
            
            // Obtain the Service Object and input parameters
            ManagementObject virtualSystemService = this.getServiceObject(scope, "Msvm_VirtualSystemManagementService");
            // This scope is the local root\virtualization namespace with no credentials, so
            // renaming always targets the local host.
            ManagementBaseObject inParams = virtualSystemService.GetMethodParameters("ModifyVirtualSystem");

            // Obtain VM part
            ManagementObject vmComputerSystem = Utility.GetTargetComputer(vmName, scope);
            inParams["ComputerSystem"] = vmComputerSystem.Path.Path;
            
            ManagementObject virtualSystemSettingData = null;

            // We need to use Msvm_VirtualSystemSettingData with Msvm_SettingsDefineState to update informations
            var virtualSystemSettings = vmComputerSystem.GetRelated("Msvm_VirtualSystemSettingData", "Msvm_SettingsDefineState", null, null, "SettingData", "ManagedElement", false, null);
            // The collection is expected to hold a single setting; if it holds none, the indexer
            // below throws on null.
            foreach (ManagementObject setting in virtualSystemSettings)
            {
                virtualSystemSettingData = setting; //use last element (there is only one element in returned collection)
            }

            //Change VM name
            virtualSystemSettingData["ElementName"] = vmNewName;

            // The rename exists only in this text copy until the method call applies it on the
            // host.
            inParams["SystemsettingData"] = virtualSystemSettingData.GetText(TextFormat.CimDtd20);
            
            // Invoke the method and obtain the return values
            ManagementBaseObject outParams = virtualSystemService.InvokeMethod("ModifyVirtualSystem", inParams, null);
            if ((UInt32)outParams["ReturnValue"] == ReturnCode.Started)
            {
                // make sure the job succeeded
                if (Utility.JobCompleted(outParams, scope))
                {
                    // The name is read from the object fetched before the rename, so this message
                    // may show the old name.
                    Console.WriteLine("VM '{0}' was renamed successfully.", vmComputerSystem["ElementName"]);
                }
                else
                {
                    Console.WriteLine("Failed to Modify VM");
                }
            }
            else if ((UInt32)outParams["ReturnValue"] == ReturnCode.Completed)
            {
                Console.WriteLine("VM '{0}' was renamed successfully.", vmComputerSystem["ElementName"]);
            }
            else
            {
                Console.WriteLine("Failed to modify VM. Error {0}", outParams["ReturnValue"]);
            }

            // cleanup
            inParams.Dispose();
            outParams.Dispose();
            vmComputerSystem.Dispose();
            virtualSystemService.Dispose();
        }

        /// <summary>
        /// Returns the first synthetic adapter whose ElementName matches without regard to case, or
        /// null if none matches.
        /// </summary>
        private ManagementObject GetVirtualSystemEthernetPortSetting(ManagementObject vmSetting, string SyntheticNicElementName)
        {
            // get the nic name via the VM -> Nic Mapping
            ManagementObject nicSetting = null;
            ManagementObjectCollection ethernetPortAllocationSettingDatas = vmSetting.GetRelated("Msvm_SyntheticEthernetPortSettingData", "Msvm_VirtualSystemSettingDataComponent", null, null, "PartComponent", "GroupComponent", false, null);
            foreach (ManagementObject ethernetPortAllocationSettingData in ethernetPortAllocationSettingDatas)
            {


                // A null ElementName on any adapter throws here.
                if (((string)ethernetPortAllocationSettingData["ElementName"]).ToLower() == SyntheticNicElementName.ToLower())
                {
                    nicSetting = ethernetPortAllocationSettingData;
                    break;
                }
            }

            return nicSetting;
        }

        /// <summary>
        /// A null address switches the adapter back to dynamic addressing; any other value is
        /// written as a static address with no format check here.
        /// </summary>
        private void ModifyVirtualSystemResources(string vmName, string syntheticNicName, string address, ManagementObject virtualSystemService,
            ManagementScope scope)
        {
            // Obtain the affected object (VM)
            ManagementObject vmComputerSystem = Utility.GetTargetComputer(vmName, scope);

            // Obtain the VSSD (our lowest object in the tree)
            ManagementObject vmSetting = Utility.GetVirtualSystemSettingData(vmComputerSystem);

            // get the nic setting via the VM -> Nic Mapping
            ManagementObject nicSetting = GetVirtualSystemEthernetPortSetting(vmSetting, syntheticNicName);

            // assign the static address
            if (address == null)
            {
                // A null nicSetting throws here, which happens when no adapter name matched.
                nicSetting["StaticMacAddress"] = false;
            }
            else
            {
                nicSetting["StaticMacAddress"] = true;
                nicSetting["Address"] = address;
            }

            // setup the modification call
            String[] resourceInfo = new String[1];
            resourceInfo[0] = nicSetting.GetText(TextFormat.CimDtd20);

            // Obtain in-parameters for the method
            ManagementBaseObject inParams = virtualSystemService.GetMethodParameters("ModifyVirtualSystemResources");

            // Add the input parameters.
            inParams["ComputerSystem"] = vmComputerSystem.Path.Path;
            // The method takes an array of embedded text settings, even though only one adapter is
            // changed.
            inParams["ResourcesettingData"] = resourceInfo;

            // Execute the method and obtain the return values.
            ManagementBaseObject outParams = virtualSystemService.InvokeMethod("ModifyVirtualSystemResources", inParams, null);
            if ((UInt32)outParams["ReturnValue"] == ReturnCode.Started)
            {
                // make sure the job succeeded
                if (Utility.JobCompleted(outParams, scope))
                {
                    Console.WriteLine("SyntheticNic was modified successfully.");
                }
                else
                {
                    Console.WriteLine("Failed to modify SyntheticNic.");
                }
            }
            else if ((UInt32)outParams["ReturnValue"] == ReturnCode.Completed)
            {
                Console.WriteLine("SyntheticNic was modified successfully.");
            }
            else
            {
                Console.WriteLine("Modify SyntheticNic failed with error : {0}", outParams["ReturnValue"]);
            }

            // cleanup
            inParams.Dispose();
            // The scope and the service object belong to the caller and are not disposed here.
            outParams.Dispose();
            vmComputerSystem.Dispose();
            vmSetting.Dispose();
            nicSetting.Dispose();
        }

    }
} 
