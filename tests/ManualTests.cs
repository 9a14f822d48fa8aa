/*
 * Checks the manual import window. Rows and Attendance dates are stored first, then punches are
 * written for two devices across four days, and a day range is chosen in the pickers. A successful
 * run deletes and re-imports only the days in the range. A run with an unreachable device, or one
 * against an unreachable database, reports an error in the window's label.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ralbevik.DataImport.Tests
{
    public class ManualTests : FormsTest
    {
        [Fact]
        public void ManualImportReplacesExactlyTheChosenDays()
        {
            // Stored on the first, second and fourth days; only row 8 falls inside the chosen
            // range, so only it is replaced.
            Store(7, "12/01/2026", "23:00:00");
            Store(8, "12/02/2026", "09:00:00");
            Store(9, "12/04/2026", "01:00:00");
            foreach (var date in new[] { "2026-12-01", "2026-12-02", "2026-12-04" })
                Query("INSERT INTO Attendance(Date) VALUES (@date)", new SqlParameter("@date", date));
            // 101 and 104 lie outside the range and are not imported; 102 and 103 lie inside it.
            Punches("192.0.2.10", "101,1,0,2026-12-01 22:00:00", "102,1,0,2026-12-02 06:00:00", "103,1,1,2026-12-03 23:30:00", "104,1,0,2026-12-04 00:30:00");
            Punches("192.0.2.20", "201,15,0,2026-12-03 12:00:00");
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W"), Device("192.0.2.20", "Color", 2)));
            var manual = Show(new FormManual());
            // The pickers hold the time of day too; the whole days are imported all the same.
            Run(() =>
            {
                // Noon on both days: 102 at 06:00 lies before the from-time and 103 at 23:30 after
                // the to-time, yet both are imported.
                Get<DateTimePicker>(manual, "dtpFromDate").Value = new DateTime(2026, 12, 2, 12, 0, 0);
                Get<DateTimePicker>(manual, "dtpToDate").Value = new DateTime(2026, 12, 3, 12, 0, 0);
            });
            Click(manual, "btnOk");
            WaitFor(() => Get<Label>(manual, "txtLog").Text != string.Empty, "the manual import");
            Assert.Equal("Data Import Completed!", Run(() => Get<Label>(manual, "txtLog").Text));
            // Sorted as strings, so "7" and "9" come after "201".
            var expected = new[] { "102 12/02/2026 06:00:00", "103 12/03/2026 23:30:00", "201 12/03/2026 12:00:00", "7 12/01/2026 23:00:00", "9 12/04/2026 01:00:00" };
            Assert.Equal(expected, StoredPunches());
            // Only the Attendance rows inside the range are removed.
            Assert.Equal(new[] { "2026-12-01", "2026-12-04" }, Query("SELECT * FROM Attendance").Select(r => r[0]));

            // One unreachable device: nothing is deleted.
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W"), Device("192.0.2.99", "B&W")));
            // Widening the range brings row 7's day in as well, so an unchanged result shows that
            // no deletion happened.
            Run(() => Get<DateTimePicker>(manual, "dtpFromDate").Value = new DateTime(2026, 12, 1));
            Click(manual, "btnOk");
            WaitFor(() => Get<Label>(manual, "txtLog").Text != string.Empty, "the manual import");
            Assert.Equal("Error: Connection to device 192.0.2.99 could not be established", Run(() => Get<Label>(manual, "txtLog").Text));
            Assert.Equal(expected, StoredPunches());

            // An unreachable database ends the run with an exception, which is shown as an error.
            var settings = Settings(Device("192.0.2.10", "B&W"));
            // Port 1 on loopback, where no server listens.
            settings.Server = "127.0.0.1,1";
            Helper.SetSettings(settings);
            Click(manual, "btnOk");
            WaitFor(() => Get<Label>(manual, "txtLog").Text != string.Empty, "the manual import");
            // Only the prefix is checked, since the rest is the database client's exception text.
            Assert.StartsWith("Error: ", Run(() => Get<Label>(manual, "txtLog").Text));
        }

        /// <summary>
        /// Inserts directly. The date is stored as MM/dd/yyyy text and SignInDateTime is rebuilt
        /// from the same date and time in yyyy-MM-dd HH:mm:ss form, so the two stay consistent.
        /// </summary>
        private void Store(int personalId, string date, string time) =>
            Query("INSERT INTO DeviceLog(PersonalId, VerifyMode, InOutMode, SignInDate, SignInTime, BranchId, IpAddress, SignInDateTime) VALUES (@id, 1, 0, @date, @time, 1, @ip, @at)",
                new SqlParameter("@id", personalId), new SqlParameter("@date", date), new SqlParameter("@time", time), new SqlParameter("@ip", "192.0.2.10"),
                new SqlParameter("@at", DateTime.ParseExact(date + " " + time, "MM/dd/yyyy HH:mm:ss", null).ToString("yyyy-MM-dd HH:mm:ss")));
    }
}
