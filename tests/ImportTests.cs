/*
 * Drives the main import form from outside. Each test writes punch files and settings, shows the
 * form, whose first run starts by itself, and waits for the progress text that ends the run. The
 * timer handler is called directly instead of waiting for its interval. The button Tag values tell
 * which action Stop will take next. Results are checked in the DeviceLog table and the form's log.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ralbevik.DataImport.Tests
{
    public class ImportTests : FormsTest
    {
        [Fact]
        public void ScheduledImportStoresOnlyPunchesNewerThanTheLastStored()
        {
            Punches("192.0.2.10", "101,1,0,2026-12-01 08:02:11", "102,1,0,2026-12-01 08:15:40");
            Punches("192.0.2.20", "201,15,1,2026-12-02 16:30:05");
            // The middle device has no punch file, so connecting to it fails; the run still
            // imports from the two devices around it.
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W"), Device("192.0.2.99", "B&W"), Device("192.0.2.20", "Color", 2)));
            var form = Show(new FormDataImport());
            WaitForRun(form, "Data Import Completed!");
            // The colour device's punch comes back with whole minutes, 16:30:05 stored as
            // 16:30:00, while the other device keeps its seconds, as 08:02:11 shows.
            Assert.Equal(new[] { "101 12/01/2026 08:02:11", "102 12/01/2026 08:15:40", "201 12/02/2026 16:30:00" }, StoredPunches());
            Assert.Contains("Error: Connection to device 192.0.2.99 could not be established", Log(form));
            // Indexes 3 and 4, the date and time text, are skipped because the line above already
            // checks them; what is left is PersonalId, VerifyMode, InOutMode, BranchId, IpAddress
            // and SignInDateTime.
            Assert.Equal(new object[] { 201, 15, 1, 2, "192.0.2.20", "2026-12-02 16:30:00" },
                Query("SELECT * FROM DeviceLog WHERE PersonalId = @id", new SqlParameter("@id", 201)).Single().Where((v, i) => i != 3 && i != 4));

            // The next scheduled run keeps only what is newer than the latest stored punch, so a
            // removed older row does not come back.
            Query("DELETE FROM DeviceLog WHERE PersonalId = @id", new SqlParameter("@id", 101));
            // The other device's stored punch is a day later than this one, so the check below can
            // only pass if "newer" is judged per device, against this device's latest stored
            // punch, 08:15:40.
            Punches("192.0.2.10", "101,1,1,2026-12-01 17:01:05");
            // Called directly rather than waiting out the 5-minute interval.
            Call(form, "timer1_Tick");
            WaitForRun(form, "Data Import Completed!");
            Assert.Equal(new[] { "101 12/01/2026 17:01:05", "102 12/01/2026 08:15:40", "201 12/02/2026 16:30:00" }, StoredPunches());

            // An unreachable database ends the run with an exception, which is shown as an error.
            var settings = Settings(Device("192.0.2.10", "B&W"));
            // Port 1 on loopback, where no server listens.
            settings.Server = "127.0.0.1,1";
            Helper.SetSettings(settings);
            Click(form, "btnRestart");
            WaitForRun(form, "Error: please view log for details");
        }

        [Fact]
        public void StopCancelsTheRunAndASecondClickStartsOne()
        {
            // Three thousand punches give a run long enough to stop partway, after some batches
            // have been reported.
            Punches("192.0.2.10", ManyPunches(3000));
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W")));
            var form = Show(new FormDataImport());
            WaitFor(() => Progress(form).EndsWith("records imported"), "the first batches");
            Click(form, "btnStop");
            WaitForRun(form, "User interrupted the process.");
            Assert.Equal("start", Run(() => Get<Button>(form, "btnStop").Tag));
            // The timer is off as well, so no scheduled run starts again after the stop.
            Assert.False(Run(() => Get<Timer>(form, "_timer1").Enabled));
            // Some punches, but not all of them, were stored before the stop took effect.
            Assert.InRange(StoredPunches().Count, 1, 2999);

            Click(form, "btnStop");
            Assert.Equal("stop", Run(() => Get<Button>(form, "btnStop").Tag));
            WaitForRun(form, "Data Import Completed!");
            // Exactly 3000 rows: the run after the second click adds the rest without storing any
            // punch twice.
            Assert.Equal(3000, StoredPunches().Count);
        }

        [Fact]
        public void RestartDuringARunStartsAgainWithTheSettingsReadAnew()
        {
            Punches("192.0.2.10", ManyPunches(3000));
            Punches("192.0.2.20", "201,1,0,2026-12-02 07:55:00");
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W")));
            var form = Show(new FormDataImport());
            WaitFor(() => Progress(form).EndsWith("records imported"), "the first batches");
            Helper.SetSettings(Settings(Device("192.0.2.20", "B&W")));
            Click(form, "btnRestart");
            WaitForRun(form, "Data Import Completed!");
            Assert.Contains("201 12/02/2026 07:55:00", StoredPunches());
            // The count includes the other device's row, so at most 2998 came from the first
            // device: the first run did not finish.
            Assert.True(StoredPunches().Count < 3000);
            Assert.True(Run(() => Get<Button>(form, "btnStop").Enabled && Get<Button>(form, "btnRestart").Enabled));
        }

        [Fact]
        public void AStopOrRestartAfterTheRunsLastCheckLeavesBothButtonsWorking()
        {
            Punches("192.0.2.10", "101,1,0,2026-12-01 08:02:11");
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W")));
            // The form is not shown yet, so the handler below is attached before the first run
            // starts.
            var form = new FormDataImport();
            // This handler runs after the import's own DoWork, so its click comes after the run's
            // last look at CancellationPending and before the run completes.
            var runs = 0;
            string click = "btnStop";
            Get<BackgroundWorker>(form, "_bw").DoWork += (s, e) =>
            {
                // Counts every run; each click is made once, then click is cleared so the
                // following run goes through untouched.
                runs++;
                if (click != null)
                    Click(form, click);
                click = null;
            };
            Show(form);
            WaitForRun(form, "Data Import Completed!");
            // The stop came too late to cut the run short, yet the button still switched to
            // starting, and the timer is off.
            Assert.Equal("start", Run(() => Get<Button>(form, "btnStop").Tag));
            Assert.True(Run(() => Get<Button>(form, "btnStop").Enabled && Get<Button>(form, "btnRestart").Enabled && !Get<Timer>(form, "_timer1").Enabled));

            Click(form, "btnStop");
            WaitForRun(form, "Data Import Completed!");
            // Two runs: the first, stopped late, and the one this click started.
            Assert.Equal(2, runs);

            click = "btnRestart";
            Call(form, "timer1_Tick");
            WaitForRun(form, "Data Import Completed!");
            // Four runs: the tick starts the third, whose handler clicks Restart, which starts the
            // fourth.
            Assert.Equal(4, runs);
            Assert.True(Run(() => Get<Button>(form, "btnStop").Enabled && Get<Button>(form, "btnRestart").Enabled && Get<Button>(form, "btnRestart").Tag == null));
        }

        /// <summary>
        /// Enroll numbers run from 1 to count, each punch one minute after the one before from a
        /// fixed midnight, so times strictly increase; 3000 punches span 50 hours.
        /// </summary>
        private static string[] ManyPunches(int count) =>
            Enumerable.Range(1, count).Select(i => $"{i},1,0,{new DateTime(2026, 11, 1).AddMinutes(i):yyyy-MM-dd HH:mm:ss}").ToArray();
    }
}
