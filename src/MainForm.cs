/*
 * Reads the connection fields, asks WinDataCollector for either the virtual machine list or the
 * operating system details, depending on which radio button is checked, and writes a flattened
 * one-line summary into the read-only output box.
 */
using System;
using System.Windows.Forms;

namespace HyperVDataCollector
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void btnCollectData_Click(object sender, EventArgs e)
        {
            string collectedString = "";

            WinDataCollector dataCollector = new WinDataCollector();

            string strHostName = txtHostName.Text;
            string strUserName = txtUserName.Text;
            string strPassword = txtPassword.Text;
            string strDomain = txtDomain.Text;

            // If neither option is checked, the output box is set to an empty string.
            if (rdbtnListOfVirtualMachines.Checked)
            {
                var virtualMachineCollection = dataCollector.getListOfVirtualMachines(strHostName, strUserName, strPassword, strDomain);

                if (virtualMachineCollection != null)
                {
                    foreach (string[] row in virtualMachineCollection)
                    {
                        // Only the first column of each row is shown, space separated; rows
                        // starting "vm1" and "vm2" give "vm1 vm2 ".
                        collectedString += row[0] + " ";
                    }
                }
                else
                {
                    // Only a null result gives this message; an empty collection leaves the box
                    // blank.
                    collectedString = "No data found";
                }
            }
            else if (rdbtnOSBasicInformation.Checked)
            {
                var operatingSystemInformationCollection = dataCollector.getOperatingSystemInformation(strHostName, strUserName, strPassword, strDomain);

                if (operatingSystemInformationCollection != null)
                {
                    foreach (string[] row in operatingSystemInformationCollection)
                    {
                        // Each row needs at least five entries; row[2] and row[3] are joined
                        // without a space, and each row ends with ". ".
                        collectedString += row[0] + " " + row[1] + " " + row[2] + row[3] + " " + row[4] + ". ";
                    }
                }
                else
                {
                    collectedString = "No data found";
                }
            }
            txtCollectedData.Text = collectedString;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
