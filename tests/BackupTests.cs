using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Ralbevik.DataImport.Tests
{
    public class BackupTests : FormsTest
    {
        [Fact]
        public void ScheduledBackupWritesTheFileOrLogsTheServersRefusal()
        {
            var settings = Settings();
            settings.BackUpPath = Path.Combine(Folder, "backups");
            // An hour, so that no tick comes from this form's timer while later tests run.
            settings.BackUpInterval = 60;
            Directory.CreateDirectory(settings.BackUpPath);
            Helper.SetSettings(settings);
            var form = Show(new FormDataImport());
            WaitForRun(form, "Data Import Completed!");
            Assert.Equal(3600000, Run(() => Get<Timer>(form, "_timer2").Enabled ? Get<Timer>(form, "_timer2").Interval : 0));
            Call(form, "timer2_Tick");
            Assert.Contains($"Backup of Ralbevik written to {settings.BackUpPath}", Log(form));
            Assert.Contains("CREATE TABLE DeviceLog", File.ReadAllText(Assert.Single(Directory.GetFiles(settings.BackUpPath, "Ralbevik_*.bak"))));

            // Restart reads the settings again: a folder that does not exist is refused by the server.
            settings.BackUpPath = Path.Combine(Folder, "missing");
            Helper.SetSettings(settings);
            Click(form, "btnRestart");
            WaitForRun(form, "Data Import Completed!");
            Call(form, "timer2_Tick");
            Assert.Contains("Backup error: Cannot open backup device", Log(form));
        }
    }
}
