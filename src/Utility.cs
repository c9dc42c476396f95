using System;
using System.Management;
using System.Threading;

namespace HyperVDataCollector
{
    /// <summary>
    /// Lookups and job handling shared by the virtualization management calls of WinEntityManager,
    /// and the host name test that both WMI classes use to pick a scope.
    /// </summary>
    static class Utility
    {
        /// <summary>
        /// Tells whether a host name means this machine: empty, its name or full DNS name,
        /// localhost or 127.0.0.1.
        /// </summary>
        public static bool IsThisMachine(string hostName)
        {
            System.Net.NetworkInformation.IPGlobalProperties thisHost = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            return hostName == "" || hostName.ToUpper() == System.Environment.MachineName.ToUpper() || hostName.ToUpper() == (thisHost.HostName + "." + thisHost.DomainName).ToUpper()
                || hostName.ToLower() == "localhost" || hostName == "127.0.0.1";
        }

        /// <summary>
        /// Returns the Msvm_ComputerSystem of the scope whose ElementName is vmName, or null if none is.
        /// </summary>
        public static ManagementObject GetTargetComputer(string vmName, ManagementScope scope)
        {
            ManagementObject computerSystem = null;
            ManagementClass computerSystemClass = new ManagementClass(scope, new ManagementPath("Msvm_ComputerSystem"), null);

            // The name is compared here rather than put into a query, so no typed text reaches WQL.
            foreach (ManagementObject instance in computerSystemClass.GetInstances())
            {
                if ((string)instance["ElementName"] == vmName)
                {
                    computerSystem = instance;
                    break;
                }
            }

            computerSystemClass.Dispose();
            return computerSystem;
        }

        /// <summary>
        /// Returns the Msvm_VirtualSystemSettingData that Msvm_SettingsDefineState relates to the virtual machine.
        /// </summary>
        public static ManagementObject GetVirtualSystemSettingData(ManagementObject vm)
        {
            ManagementObject settingData = null;
            foreach (ManagementObject setting in vm.GetRelated("Msvm_VirtualSystemSettingData", "Msvm_SettingsDefineState", null, null, "SettingData", "ManagedElement", false, null))
            {
                settingData = setting;
            }
            return settingData;
        }

        /// <summary>
        /// Waits for the job that a method call started and tells whether it completed.
        /// </summary>
        public static bool JobCompleted(ManagementBaseObject outParams, ManagementScope scope)
        {
            const UInt16 Starting = 3, Running = 4, Completed = 7;

            ManagementObject job = new ManagementObject(scope, new ManagementPath((string)outParams["Job"]), null);
            job.Get();
            while ((UInt16)job["JobState"] == Starting || (UInt16)job["JobState"] == Running)
            {
                Thread.Sleep(1000);
                job.Get();
            }

            bool completed = (UInt16)job["JobState"] == Completed;
            job.Dispose();
            return completed;
        }
    }
}
