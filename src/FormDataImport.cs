/*
 * Imports attendance records from networked time-clock devices into a database table, and can back
 * the database up on a second, separate timer. Load reads the settings, builds the connection
 * string, sets both timer intervals in minutes and starts the BackgroundWorker. The worker reads
 * each configured device in turn, keeps records newer than the latest stored for that device, then
 * saves all of them in batches of 50. Worker-thread code reaches controls only through Invoke in
 * WriteToProgress and WriteLog, and failures travel in the shared _error field. Completion re-arms
 * _timer1, so the next run starts one interval after the previous one ends unless Stop turned it
 * off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using zkemkeeper;
using Ralbevik.DataImport.Properties;
using System.Threading;

namespace Ralbevik.DataImport
{
    public partial class FormDataImport : Form
    {
        /// <summary>
        /// The one import worker, reused for every run. Each start is guarded by IsBusy so runs
        /// never overlap, and cancellation is cooperative: the device loops and the save loop poll
        /// CancellationPending.
        /// </summary>
        readonly BackgroundWorker _bw = new BackgroundWorker();
        /// <summary>
        /// Import schedule that fires once per run: its tick turns it off and completion turns it
        /// back on. For example, an Interval of 15 gives 15 * 60000 = 900000 ms.
        /// </summary>
        readonly System.Windows.Forms.Timer _timer1 = new System.Windows.Forms.Timer();
        /// <summary>
        /// Backup schedule, which repeats on its own while enabled, independent of import runs.
        /// </summary>
        readonly System.Windows.Forms.Timer _timer2 = new System.Windows.Forms.Timer();

        /// <summary>
        /// Settings read in Load. Null when none exist, and then no import is started.
        /// </summary>
        private Company _company;
        /// <summary>
        /// Error text of the current run, where empty means no error. It is cleared at each start,
        /// set by ConnectToDevice, SavePartialData or completion, and SaveData stops at the first
        /// batch that leaves it non-empty.
        /// </summary>
        private string _error = string.Empty;
        /// <summary>
        /// Run culture: month-first dates with '/' separators and '.' decimals. It is applied on
        /// both the UI and the worker thread, so date parsing and formatting behave the same on
        /// each.
        /// </summary>
        private CultureInfo _newCulture;
        /// <summary>
        /// Attempt number for the current batch. SaveData resets it to 1, and each timeout raises
        /// it by one while it is below 5, so a batch gets at most five attempts.
        /// </summary>
        private int _retryIndex = 1;

        public FormDataImport()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it overrides the false the designer assigns.
            this.formControlBox1.MinimizeToTray = true;
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            // Handlers are wired only once because the same worker and timers serve every run.
            _bw.DoWork += bw_DoWork;
            _bw.ProgressChanged += bw_ProgressChanged;
            _bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            _timer1.Tick += timer1_Tick;
            _timer2.Tick += timer2_Tick;
        }

        private void lblLogToggle_Click(object sender, EventArgs e)
        {
            // With no border, Height equals the client height. 145 is the designer size, which
            // hides the log box starting at y=147, while 285 also shows the log and the Clear and
            // Copy buttons.
            if (this.Height == 285)
            {
                this.Height = 145;
                lblLogToggle.Text = "Show Log >>";
            }
            else
            {
                this.Height = 285;
                lblLogToggle.Text = "<< Hide Log";
            }
        }

        private void FormDataImport_Load(object sender, EventArgs e)
        {
            // Under Mono, changing ShowInTaskbar recreates the window and raises Load again, so
            // this runs once from Load. Restart calls it directly to read the settings anew.
            Load -= FormDataImport_Load;
            // The form starts hidden. TrayIcon_Click brings it back.
            ShowInTaskbar = false;
            Visible = false;

            _company = Helper.GetSettings();
            // BackUpInterval is in minutes like Interval; without it or a BackUpPath no backup runs.
            _timer2.Enabled = _company?.BackUpInterval > 0 && !string.IsNullOrEmpty(_company.BackUpPath);
            if (_timer2.Enabled)
                _timer2.Interval = _company.BackUpInterval.Value * 60000;
            if (_company != null)
            {
                // Set here for Helper calls on the UI thread. StartDataImport rebuilds the same
                // string on the worker thread.
                Helper.connectionString = $"Data Source={_company.Server}; Initial Catalog={_company.DataBase}; User ID={_company.UserId}; Password={_company.Password};Encrypt=True;TrustServerCertificate=True;";
                _timer1.Interval = _company.Interval * 60000;
                TriggerBackgroundWorker();
            }
            else
            {
                // No run starts and _timer1 stays off, so imports begin only after settings are
                // saved and Restart calls Load again.
                WriteToProgress("No settings found. Please click on settings for set up.", 0, 0);
            }
        }

        /// <summary>
        /// Resets the run error and applies the run culture to the calling thread, then starts the
        /// worker only if it is idle.
        /// </summary>
        private void TriggerBackgroundWorker()
        {
            _error = string.Empty;
            _newCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            _newCulture.DateTimeFormat.ShortDatePattern = "M/d/yyyy";
            _newCulture.DateTimeFormat.LongDatePattern = "dddd, MMMM dd, yyyy";
            _newCulture.DateTimeFormat.DateSeparator = "/";
            _newCulture.NumberFormat.NumberDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = _newCulture;
            Thread.CurrentThread.CurrentUICulture = _newCulture;
            if (!_bw.IsBusy)
                _bw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread. sender is _bw.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            StartDataImport(worker, e);
        }

        private void StartDataImport(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // A pool thread keeps its own culture, so the run culture is applied again before any
            // date is parsed.
            Thread.CurrentThread.CurrentCulture = _newCulture;
            Thread.CurrentThread.CurrentUICulture = _newCulture;

            WriteToProgress(string.Empty, 0, 0);

            var attendanceList = new List<Attendance>();
            Helper.connectionString = $"Data Source={_company.Server}; Initial Catalog={_company.DataBase}; User ID={_company.UserId}; Password={_company.Password};Encrypt=True;TrustServerCertificate=True;";
            Helper.dbName = _company.DataBase;
            var count = 1;
            // Devices are handled one at a time. count is 1-based and feeds both the "n of m" text
            // and the bar, e.g. with 3 devices the bar steps through 1/3, 2/3 and 3/3.
            foreach (var device in _company.Devices)
            {
                WriteToProgress($"Connecting to device {device.IpAddress}({count} of {_company.Devices.Count})", count, _company.Devices.Count);

                // A device that never connects is logged and skipped, and the remaining devices
                // are still read.
                var czkem = ConnectToDevice(device.IpAddress, out bool isConnected, worker, e);
                if (isConnected)
                {
                    WriteLog($"[{DateTime.Now}] Connection to device {device.IpAddress} established.");
                    WriteToProgress($"Collecting data from device {device.IpAddress}({count} of {_company.Devices.Count})", count, _company.Devices.Count);
                    // Records from every device pile up in one list, so nothing is written until
                    // all devices have been read.
                    attendanceList = attendanceList.Concat(CollectDataFromDevice(device, czkem, worker, e)).ToList();
                    WriteLog($"Data collected from device {device.IpAddress}\r\n{Helper.GetDatabaseIP()}\r\n");
                }
                else
                {
                    WriteToProgress($"Could not connect to device {device.IpAddress}", count, _company.Devices.Count);
                    WriteLog($"[{DateTime.Now}] Error: Connection to device {device.IpAddress} could not be established" + Environment.NewLine);
                }
                count++;
            }

            // SaveData checks cancellation before its first batch, so a cancelled run writes no
            // records.
            SaveData(attendanceList, worker, e);
        }

        /// <summary>
        /// Makes up to 10 connection attempts, ignoring exceptions from each attempt, and stops
        /// early on success or cancellation. It returns the device object even when not connected,
        /// and returns null only when creating it throws, in which case the error is stored in
        /// _error.
        /// </summary>
        private CZKEM ConnectToDevice(string ipAddress, out bool isConnected, BackgroundWorker worker, DoWorkEventArgs e)
        {
            var retryCount = 0;
            isConnected = false;
            try
            {
                var czkem = new CZKEM();
                while (retryCount < 10)
                {
                    try
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        isConnected = czkem.Connect_Net(ipAddress, 4370);
                        if (isConnected)
                        {
                            break;
                        }
                    }
                    catch { }
                    retryCount++;
                }

                return czkem;
            }
            catch (Exception ex)
            {
                _error = $"[{DateTime.Now}] Error: {ex.Message}" + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.TargetSite + Environment.NewLine;
                return null;
            }
        }

        /// <summary>
        /// Reads the device's whole log buffer and converts each record according to DeviceType,
        /// "B&amp;W" or "Color"; any other type yields no records. It then disconnects and keeps
        /// only records later than the latest stored for the same IP and branch. A record that
        /// fails to convert is skipped without any log entry.
        /// </summary>
        static IEnumerable<Attendance> CollectDataFromDevice(Device device, IZKEM czkem, BackgroundWorker worker, DoWorkEventArgs e)
        {
            var attendanceList = new List<Attendance>();
            int enrollNumber = 0;
            int inOutMode = 0;
            int verifyMode = 0;
            int dwYear = 0;
            int dwMonth = 0;
            int dwDay = 0;
            int dwHour = 0;
            int dwMinute = 0;
            int dwSecond = 0;
            string dwEnrollNumber = string.Empty;
            string signInDateTime = string.Empty;
            if (czkem.ReadGeneralLogData(1))
            {
                if (device.DeviceType == "B&W")
                {
                    while (czkem.GetGeneralLogDataStr(1, ref enrollNumber, ref verifyMode, ref inOutMode, ref signInDateTime))
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        try
                        {
                            // The log text is split on a space into a date part and a time part.
                            // The date is rewritten as MM/dd/yyyy, while the time is kept as the
                            // device sent it.
                            var logItems = signInDateTime.Split(' ');
                            var attendance = new Attendance
                            {
                                EnrollNumber = enrollNumber,
                                VerifyMode = verifyMode,
                                InOutMode = inOutMode,
                                SignInDate = Convert.ToDateTime(logItems[0]).ToString("MM/dd/yyyy"),
                                SignInTime = logItems[1],
                                SignInDateTime = Convert.ToDateTime(logItems[0] + " " + logItems[1]),
                                IpAddress = device.IpAddress,
                                BranchId = device.BranchId
                            };
                            attendanceList.Add(attendance);
                        }
                        catch { }
                    }
                }
                else if (device.DeviceType == "Color")
                {
                    var dwWorkCode = 0;
                    while (czkem.SSR_GetGeneralLogData(1, out dwEnrollNumber, out verifyMode, out inOutMode, out dwYear, out dwMonth, out dwDay, out dwHour, out dwMinute, out dwSecond, ref dwWorkCode))
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        try
                        {
                            // Seconds are not used. For example, month 3, day 5 and 8:07 give
                            // "3/5/" plus the year and "8:7:00", which the run culture reads
                            // month-first.
                            var logDate = dwMonth + "/" + dwDay + "/" + dwYear;
                            var logTime = dwHour + ":" + dwMinute + ":00";
                            var attendance = new Attendance()
                            {
                                EnrollNumber = Convert.ToInt32(dwEnrollNumber),
                                VerifyMode = verifyMode,
                                InOutMode = inOutMode,
                                SignInDate = logDate,
                                SignInTime = logTime,
                                SignInDateTime = Convert.ToDateTime(logDate + " " + logTime),
                                IpAddress = device.IpAddress,
                                BranchId = device.BranchId
                            };
                            attendanceList.Add(attendance);
                        }
                        catch { }
                    }

                }
            }

            // Disconnect also runs after a cancellation break, so the device is released either
            // way.
            czkem.Disconnect();
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                // An empty result keeps every record. The comparison is strict, so a record
                // exactly at the stored time is dropped.
                var maxAttendanceDateTime = Helper.GetMaxAttendanceDate(device.IpAddress, device.BranchId);
                if (maxAttendanceDateTime != string.Empty)
                    attendanceList = attendanceList.Where(p => p.SignInDateTime > Convert.ToDateTime(maxAttendanceDateTime)).ToList();
            }
            return attendanceList;
        }

        /// <summary>
        /// Builds one SQL text per batch: for each record, an IF NOT EXISTS check on all
        /// identifying columns followed by an INSERT, so re-reading overlapping records adds no
        /// duplicate rows. In these formats '/' takes the culture's date separator, which the run
        /// culture sets to '/'. Single quotes in IpAddress are doubled.
        /// </summary>
        private void SavePartialData(IEnumerable<Attendance> attendanceList)
        {
            // A list passed in is used as it is, so a retry reuses the same materialized batch.
            IList<Attendance> items = attendanceList as IList<Attendance> ?? attendanceList.ToList();
            string com = items.Aggregate(string.Empty, (current, attendance) => current + $"IF NOT EXISTS (SELECT * FROM DeviceLog WITH (NOLOCK) WHERE PersonalId={attendance.EnrollNumber} and VerifyMode={attendance.VerifyMode} and InOutMode={attendance.InOutMode} and SignInDate = '{attendance.SignInDateTime.ToString("MM/dd/yyyy")}' and SignInTime= '{attendance.SignInDateTime.ToString("HH:mm:ss")}' and BranchId = {attendance.BranchId} and IpAddress = '{attendance.IpAddress?.Replace("'", "''")}') INSERT INTO DeviceLog(PersonalId, VerifyMode, InOutMode, SignInDate, SignInTime, BranchId, IpAddress,SignInDateTime) VALUES ({attendance.EnrollNumber},{attendance.VerifyMode},{attendance.InOutMode},'{attendance.SignInDateTime.ToString("MM/dd/yyyy")}','{attendance.SignInDateTime.ToString("HH:mm:ss")}',{attendance.BranchId},'{attendance.IpAddress?.Replace("'", "''")}','{attendance.SignInDateTime.ToString("yyyy-MM-dd HH:mm:ss")}');");

            try
            {
                Helper.ExecuteNonQuery(com);
            }
            catch (Exception ex)
            {
                // Only timeouts are retried, by calling this method again with the same items. Any
                // other error stores the SQL text with the message, and SaveData then stops.
                if (ex.Message.Contains("Timeout expired"))
                {
                    if (_retryIndex < 5)
                    {
                        _retryIndex++;
                        SavePartialData(items);
                    }
                    else
                        _error = $"[{DateTime.Now}] Error: {ex.Message}" + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.TargetSite;
                }
                else
                    _error = $"[{DateTime.Now}] Error: {com}" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + ex.TargetSite + Environment.NewLine + ex.TargetSite;
            }
        }

        private void SaveData(ICollection<Attendance> attendanceList, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // batchIndex is 1-based. For example, 120 records give batches starting at 1, 51 and
            // 101, reported as "50 of 120", "100 of 120" and "120 of 120".
            for (var batchIndex = 1; batchIndex <= attendanceList.Count;)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                _retryIndex = 1;
                var items = attendanceList.Skip(batchIndex - 1).Take(50).ToList();
                SavePartialData(items);
                // Stops at the first failed batch. Batches saved before it stay in the database.
                if (_error != string.Empty)
                {
                    WriteLog(_error);
                    break;
                }
                WriteToProgress($"{batchIndex + items.Count - 1} of {attendanceList.Count} records imported", batchIndex + 50 - 1, attendanceList.Count);
                batchIndex = batchIndex + 50;
            }
        }

        private void WriteToProgress(string text, int currentvalue, int totalvalue)
        {
            // Invoke runs the update on the UI thread and waits for it, so both the worker and UI
            // handlers can call this. The values 0, 0 are used to show only a message.
            ProgressBar.Invoke(new MethodInvoker(() =>
            {
                ProgressBar.ProgressText = text;
                ProgressBar.ShowProgress(currentvalue, totalvalue);
            }));
        }

        private void WriteLog(string text)
        {
            txtLog.Invoke(new MethodInvoker(() =>
            {
                // When the appended text would come within 20 characters of MaxLength, the oldest
                // five lines are dropped first, so the newest output stays visible.
                if ((txtLog.Text + text).Length >= txtLog.MaxLength - 20)
                {
                    txtLog.Lines = txtLog.Lines.Skip(5).ToArray();
                }
                txtLog.Text = txtLog.Text + text;
                txtLog.SelectionStart = txtLog.Text.Length;
                txtLog.ScrollToCaret();
            }));
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception that ended the run, such as an unreachable database, is reported as an
            // error like those the run sets itself.
            if (e.Error != null)
                _error = $"[{DateTime.Now}] Error: {e.Error.Message}" + Environment.NewLine + e.Error.StackTrace + Environment.NewLine + e.Error.TargetSite + Environment.NewLine;
            // A Tag on btnRestart marks a cancellation requested by Restart. The run is
            // restarted here because IsBusy is already false by the time this event fires, also
            // when the request came after the run's last check and the run was not cancelled.
            if (btnRestart.Tag != null)
            {
                btnRestart.Tag = null;
                FormDataImport_Load(null, null);
            }
            else if (e.Cancelled)
            {
                WriteToProgress("User interrupted the process.", 0, 0);
            }
            else if (_error != string.Empty)
            {
                WriteToProgress("Error: please view log for details", 0, 0);
                txtLog.Text = txtLog.Text + Environment.NewLine + _error;
            }
            else
            {
                WriteToProgress("Data Import Completed!", 0, 0);
            }

            // These buttons were disabled while a cancellation was pending.
            btnStop.Enabled = true;
            btnRestart.Enabled = true;
            // A stopped import stays stopped until Start, whose run turns the timer on again.
            _timer1.Enabled = btnStop.Tag.ToString() == "stop";
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var count = e.ProgressPercentage;
            ProgressBar.ProgressText = count.ToString(CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Tag "stop" means scheduled imports are active. Stop cancels any running import and
        /// switches the button to Start. Start begins a run at once, and that run's completion
        /// turns the timer back on.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            _timer1.Enabled = false;
            if (btnStop.Tag.ToString() == "stop")
            {
                // Between runs only the timer, already off, needs stopping.
                if (_bw.IsBusy)
                {
                    btnStop.Enabled = false;
                    btnRestart.Enabled = false;
                    WriteToProgress("Attempting to stop.", 0, 0);
                    _bw.CancelAsync();
                }
                btnStop.Tag = "start";
                btnStop.Image = Resources.play;
                toolTip1.SetToolTip(btnStop, "Start");
            }
            else
            {
                // While a cancelled run is still finishing, Start does nothing.
                if (!_bw.IsBusy)
                {
                    btnStop.Tag = "stop";
                    btnStop.Image = Resources.stop;
                    toolTip1.SetToolTip(btnStop, "Stop");
                    TriggerBackgroundWorker();
                }
            }
        }

        /// <summary>
        /// When idle, Restart rereads the settings and starts a run at once. When busy, it tags
        /// itself and cancels, and completion does the reload. After Stop, the reloaded run still
        /// happens once, but the Start tag keeps the timer off afterwards.
        /// </summary>
        private void btnRestart_Click(object sender, EventArgs e)
        {
            _timer1.Enabled = false;
            if (_bw.IsBusy)
            {
                // Disabled until completion, so no second Stop or Restart can be requested while
                // the cancellation is pending.
                btnStop.Enabled = false;
                btnRestart.Enabled = false;
                WriteToProgress("Attempting to restart.", 0, 0);
                btnRestart.Tag = "restart";
                _bw.CancelAsync();
            }
            else
                FormDataImport_Load(null, null);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Turned off first so no tick fires during a long run. bw_RunWorkerCompleted turns it
            // back on.
            _timer1.Enabled = false;
            TriggerBackgroundWorker();
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            Helper.dbName = _company.DataBase;
            // Each backup goes to a new file named after the database with a timestamp down to the
            // second, so earlier backups are kept.
            Helper.BackUpDataBase(System.IO.Path.Combine(_company.BackUpPath, $"{_company.DataBase}_{DateTime.Now:yyyyMMddHHmmss}.bak"));
            WriteLog(Helper.IsBackUpSuccessful
                ? $"[{DateTime.Now}] Backup of {_company.DataBase} written to {_company.BackUpPath}" + Environment.NewLine
                : $"[{DateTime.Now}] Backup error: {Helper.BackUpError}" + Environment.NewLine);
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // Modal. Saved settings take effect only after Restart, because _company is read only
            // in Load.
            new FormSetting().ShowDialog();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(txtLog.Text);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtLog.Text = string.Empty;
        }

        private void TrayIcon_Click(object sender, EventArgs e)
        {
            // Toggles the window and its taskbar button together.
            ShowInTaskbar = !ShowInTaskbar;
            Visible = ShowInTaskbar;
        }

        private void btnManual_Click(object sender, EventArgs e)
        {
            new FormManual().ShowDialog();
        }
    }
}
