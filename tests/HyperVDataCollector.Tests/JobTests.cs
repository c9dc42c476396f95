/*
 * Exercises MainForm, WinEntityManager and WinDataCollector end to end against the hosts that
 * System.Management reaches in this run. Each window test goes through Collect, which shows a new
 * window, fills its connection fields, checks one data option and clicks Collect. Meanwhile a
 * timer closes every other open form and counts it. The tests assert on the collected text and the
 * dialog count, and also check closing, renaming a local virtual machine and building a settings
 * instance.
 */
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

// The window's tests share one message loop, and the rename changes the host for the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HyperVDataCollector.Tests
{
    public class JobTests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Fills the connection fields of a shown window, picks the data and clicks Collect; any
        /// dialog that opens meanwhile is counted and closed. Returns the collected data box.
        /// </summary>
        static string Collect(string data, string hostName, string userName, string password, string domain, out int dialogs)
        {
            // Both the window and the timer are disposed when Collect returns, so each call works
            // on a fresh window.
            using (MainForm form = new MainForm())
            using (Timer closer = new Timer { Interval = 200 })
            {
                int closed = 0;
                // A Windows Forms timer ticks on the UI thread, so it can still fire while a modal
                // dialog opened by the click runs its own message loop.
                closer.Tick += (sender, e) =>
                {
                    // The open forms are copied with ToList first, because closing a form removes
                    // it from Application.OpenForms while it is being enumerated.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
                    {
                        dialog.Close();
                        closed++;
                    }
                };
                form.Show();
                Find<TextBox>(form, "txtHostName").Text = hostName;
                Find<TextBox>(form, "txtUserName").Text = userName;
                Find<TextBox>(form, "txtPassword").Text = password;
                Find<TextBox>(form, "txtDomain").Text = domain;
                // data is the control name of the radio button that picks what to collect.
                Find<RadioButton>(form, data).Checked = true;
                closer.Start();
                Find<Button>(form, "btnCollectData").PerformClick();
                // The count covers only the forms closed before the click returned.
                dialogs = closed;
                // The text is read before the using block disposes the window.
                return Find<TextBox>(form, "txtCollectedData").Text;
            }
        }

        [Fact]
        public void ListsTheVirtualMachinesOfARemoteHost()
        {
            int dialogs;
            // The names come back joined, each followed by one space.
            Assert.Equal("Web Server Mail Server ",
                Collect("rdbtnListOfVirtualMachines", "hyperv01", "Administrator", "Hyper-V 2008", "LAB", out dialogs));
            Assert.Equal(0, dialogs);
        }

        [Fact]
        public void ShowsTheOperatingSystemOfARemoteHost()
        {
            int dialogs;
            // The host, user and domain differ in case from the previous test, so this checks that
            // they still connect. In the shown WmiHost, file name, user name and domain compare
            // ignoring case, while the password must match exactly.
            Assert.Equal(@"HYPERV01 C:\Windows Microsoft Windows Server 2008 R2 Enterprise 6.1.7601 Microsoft Corporation. ",
                Collect("rdbtnOSBasicInformation", "HyperV01", "administrator", "Hyper-V 2008", "lab", out dialogs));
        }

        [Fact]
        public void AnUnknownHostShowsTheErrorAndNoData()
        {
            int dialogs;
            // With no host file of that name, connecting fails, the window opens exactly one
            // dialog and shows this text instead of data.
            Assert.Equal("No data found", Collect("rdbtnListOfVirtualMachines", "nosuchhost", "", "", "", out dialogs));
            Assert.Equal(1, dialogs);
        }

        [Fact]
        public void CloseClosesTheWindow()
        {
            // No using block here, because Close itself must dispose the window for the assertion
            // to hold.
            MainForm form = new MainForm();
            form.Show();
            Find<Button>(form, "btnClose").PerformClick();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void RenamesAVirtualMachineOfThisHost()
        {
            // Because the host's instances stay in memory for the process, the new name is what
            // the later read sees.
            new WinEntityManager().modifyVirtualSystem("Test VM", "Renamed VM");

            // An empty host name reads this machine, and the first column of each row is taken as
            // the machine's name.
            string[] names = new WinDataCollector().getListOfVirtualMachines("", "", "", "").Select(row => row[0]).ToArray();
            Assert.Contains("Renamed VM", names);
            Assert.DoesNotContain("Test VM", names);
        }

        [Fact]
        public void BuildsTheSettingsOfANewVirtualMachine()
        {
            // The server "." in the scope path is this machine, looked up as localhost.
            XElement instance = XElement.Parse(new WinEntityManager().getVirtualSystemGlobalSettingDataInstance(new ManagementScope(@"\\.\root\virtualization"), "Print Server"));

            // The class name is lowercased before comparing, so the test does not depend on its
            // case.
            Assert.Equal("msvm_virtualsystemglobalsettingdata", ((string)instance.Attribute("CLASSNAME")).ToLower());
            Assert.Equal("Print Server", instance.Elements("PROPERTY").Single(p => (string)p.Attribute("NAME") == "ElementName").Element("VALUE").Value);
        }
    }
}
