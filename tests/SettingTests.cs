/*
 * Fills in the settings dialog as a user would: connection fields first, then branches loaded
 * through them, then devices added from four address parts and one removed. It checks that an
 * interval of 0 is refused and nothing is written. A valid save is read back through
 * Helper.GetSettings, and a newly opened dialog shows the saved values.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ralbevik.DataImport.Tests
{
    public class SettingTests : FormsTest
    {
        [Fact]
        public void SettingsSaveWhatWasTypedAndRefuseABadInterval()
        {
            var dialog = Show(new FormSetting());
            Run(() =>
            {
                Get<TextBox>(dialog, "txtServer").Text = "127.0.0.1," + Port;
                Get<TextBox>(dialog, "txtDataBase").Text = "Ralbevik";
                Get<TextBox>(dialog, "txtUserId").Text = "sa";
                Get<TextBox>(dialog, "txtPassword").Text = "secret";
                Get<TextBox>(dialog, "txtBackUpPath").Text = "backups";
                Get<TextBox>(dialog, "txtBackUpInterval").Text = "60";
            });
            // The branch list comes from the database reached through the fields typed above, and
            // holds the two branches the fixture inserted.
            Click(dialog, "btnBranches");
            Assert.Equal(new[] { "Head Office", "Warehouse" }, Run(() => Get<ComboBox>(dialog, "cmbBranch").Items.Cast<ComboboxItem>().Select(i => i.Text).ToArray()));

            // Add with no branch, type or address chosen only shows this message.
            Assert.Equal("Please choose a branch and a type, and fill in the IP address.", Message(() => Get<Button>(dialog, "btnAdd").PerformClick()));
            AddDevice(dialog, 0, "B&W", "10");
            AddDevice(dialog, 1, "Color", "20");
            AddDevice(dialog, 0, "Color", "30");
            Run(() => Get<ListBox>(dialog, "lstDevices").SelectedIndex = 1);
            // Removes the second branch's colour device, so the saved list keeps the devices
            // ending in 10 and 30.
            Click(dialog, "btnRemove");

            Run(() => Get<TextBox>(dialog, "txtInterval").Text = "0");
            Assert.Equal("Interval must be a whole number of minutes above 0.", Message(() => Get<Button>(dialog, "btnSave").PerformClick()));
            // The refused save writes no settings.ez file into the working folder.
            Assert.False(File.Exists("settings.ez"));

            Run(() => Get<TextBox>(dialog, "txtInterval").Text = "5");
            Click(dialog, "btnSave");
            // Read back from the file, not from the dialog, so this tests the saved values.
            var saved = Helper.GetSettings();
            Assert.Equal(new object[] { "127.0.0.1," + Port, "Ralbevik", "sa", "secret", 5, "backups", 60 },
                new object[] { saved.Server, saved.DataBase, saved.UserId, saved.Password, saved.Interval, saved.BackUpPath, saved.BackUpInterval });
            Assert.Equal(new[] { "1 Head Office B&W 192.0.2.10", "1 Head Office Color 192.0.2.30" },
                saved.Devices.Select(d => $"{d.BranchId} {d.BranchName} {d.DeviceType} {d.IpAddress}"));

            // Opened again, the dialog shows what was saved.
            var again = Show(new FormSetting());
            Assert.Equal("5", Run(() => Get<TextBox>(again, "txtInterval").Text));
            // Two devices: the three added less the one removed.
            Assert.Equal(2, Run(() => Get<ListBox>(again, "lstDevices").Items.Count));
        }

        /// <summary>
        /// The first three address parts are fixed, and last supplies the fourth.
        /// </summary>
        private static void AddDevice(FormSetting dialog, int branch, string type, string last)
        {
            Run(() =>
            {
                Get<ComboBox>(dialog, "cmbBranch").SelectedIndex = branch;
                Get<ComboBox>(dialog, "cmbDeviceType").SelectedItem = type;
                Get<TextBox>(dialog, "txtIp1").Text = "192";
                Get<TextBox>(dialog, "txtIp2").Text = "0";
                Get<TextBox>(dialog, "txtIp3").Text = "2";
                Get<TextBox>(dialog, "txtIp4").Text = last;
            });
            Click(dialog, "btnAdd");
        }
    }
}
