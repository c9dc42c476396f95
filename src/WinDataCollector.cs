/*
 * Runs WMI queries against a local or remote Windows host and turns the results into rows of
 * strings. Each public query method picks a namespace, a WQL query and the property names to read,
 * then calls getDecodedData. That method calls collectData, which builds a scope through
 * getManagementScope, connects and runs the searcher, and then each returned object becomes one
 * string array. Failures are shown to the user in a message box and reach the caller as null, or,
 * for a single object, as a missing row. Two static classes hold numeric return codes and a
 * resource name as constants.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Collections.Generic;

namespace HyperVDataCollector
{
    public class WinDataCollector
    {
        ManagementScope getManagementScope(string hostName, string userName, string password, string domain, string wmiNamespace)
        {
            ConnectionOptions connectionOptions = new ConnectionOptions();
            connectionOptions.Username = userName;
            connectionOptions.Password = password;
            // An empty domain leaves Authority unset; otherwise "ntlmdomain:" is prefixed, so
            // domain "CORP" becomes "ntlmdomain:CORP".
            if (domain != "")
                connectionOptions.Authority = "ntlmdomain:" + domain;

            ManagementScope mgmtScope;
            // Credentials are attached only for a remote host; the local scope is built without
            // the options. For example, host "srv1" with namespace "\root\cimv2" gives the path
            // "\\srv1\root\cimv2".
            if (!Utility.IsThisMachine(hostName))
            {
                //only for remote WMI
                mgmtScope = new ManagementScope(@"\\" + hostName + wmiNamespace, connectionOptions);
            }
            else
                mgmtScope = new ManagementScope(@"\\." + wmiNamespace);

            return mgmtScope;
        }

        ManagementObjectCollection collectData(string hostName, string userName, string password, string domain, string wmiNamespace, string query)
        {
            ObjectQuery oq = new ObjectQuery(query);
            ManagementScope mgmtScope;
            // Connection and query errors are caught here, shown in a message box and turned into
            // a null return, so callers see null rather than an exception.
            try
            {
                mgmtScope = getManagementScope(hostName, userName, password, domain, wmiNamespace);
                mgmtScope.Connect();
                ManagementObjectSearcher mos = new ManagementObjectSearcher(mgmtScope, oq);
                // The returned collection is only enumerated later, in getDecodedData, so errors
                // that occur during enumeration surface there.
                return mos.Get();
            }
            catch (Exception err)
            {
                MessageBox.Show("Execution of WMI query \"" + query + "\" failed.\nError message is: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return (null);
        }

        string[][] getDecodedData(string hostName, string userName, string password, string domain, string wmiNamespace, string query, string[] elementNames)
        {
            ManagementObjectCollection moc;

            List<string[]> output = new List<string[]>();

            try
            {
                moc = collectData(hostName, userName, password, domain, wmiNamespace, query);
            }
            catch (Exception err)
            {
                MessageBox.Show("Retrieval of information failed.\nError message is: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // A null collection means collectData has already reported its error, and null is
            // passed on to the caller. An empty collection yields an empty array instead.
            if (moc != null)
            {
                foreach (ManagementObject mo in moc)
                {
                    try
                    {
                        // Each row holds the named properties in the order of elementNames. For
                        // example, {"csname","Version"} gives {name, version}. A property that is
                        // null or missing throws here, and that object is reported and skipped
                        // while the rest are still processed.
                        string[] element = new string[elementNames.Length];
                        int i = 0;
                        foreach (string name in elementNames)
                        {
                            element[i++] = mo[name].ToString();
                        }

                        output.Add(element);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show("Error during the execution of " + ToString() + ". \nError message is: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
                return (null);

            return output.ToArray();
        }

        public string[][] getListOfVirtualMachines(String hostName, String userName, String password, String domain)
        {
            // Each virtual machine row has one column, its ElementName. The WHERE clause keeps
            // only the Msvm_ComputerSystem entries whose Description marks them as virtual
            // machines.
            string[] elementNames = { "ElementName" };

            try
            {
                return getDecodedData(hostName, userName, password, domain
                    , @"\root\virtualization", "SELECT * FROM Msvm_ComputerSystem WHERE Description='Microsoft Virtual Machine'", elementNames);
            }
            catch (Exception err)
            {
                MessageBox.Show("Retrieval of information failed.\nError message is: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        public string[][] getOperatingSystemInformation(String hostName, String userName, String password, String domain)
        {
            // The result has one row per returned Win32_OperatingSystem instance, with these five
            // values in this order.
            string[] elementNames = { "csname", "WindowsDirectory", "Caption", "Version", "Manufacturer" };

            try
            {
                return getDecodedData(hostName, userName, password, domain
                    , @"\root\cimv2", "SELECT * FROM Win32_OperatingSystem", elementNames);
            }
            catch (Exception err)
            {
                MessageBox.Show("Retrieval of information failed.\nError message is: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
    }

    /// <summary>
    /// Named numeric return codes for comparison with UInt32 results. Completed is 0 and Started is
    /// 4096, and the remaining codes run consecutively from 32768 to 32778.
    /// </summary>
    static class ReturnCode
    {
        public const UInt32 Completed = 0;
        public const UInt32 Started = 4096;
        public const UInt32 Failed = 32768;
        public const UInt32 AccessDenied = 32769;
        public const UInt32 NotSupported = 32770;
        public const UInt32 Unknown = 32771;
        public const UInt32 Timeout = 32772;
        public const UInt32 InvalidParameter = 32773;
        public const UInt32 SystemInUser = 32774;
        public const UInt32 InvalidState = 32775;
        public const UInt32 IncorrectDataType = 32776;
        public const UInt32 SystemNotAvailable = 32777;
        public const UInt32 OutofMemory = 32778;
    }

    /// <summary>
    /// Holds a resource name as a string constant, so it can be matched by exact text.
    /// </summary>
    static class OtherResourceType
    {
        public const string DisketteController = @"Microsoft Virtual Diskette Controller";
    }
}
