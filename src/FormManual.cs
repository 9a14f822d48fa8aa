/*
 * A borderless form that imports attendance records from the configured devices into the database
 * for a chosen range of days. Clicking Ok fixes the period in two fields and starts a
 * BackgroundWorker. On the worker thread, the code reads the settings, stores the connection
 * string in Helper, and connects to each device in turn. It then reads each device's log records,
 * keeps those inside the period, deletes that period from DeviceLog and Attendance, and inserts
 * the records in batches. Errors travel in the shared _error field, and the result is shown in the
 * txtLog label on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Ralbevik.DataImport.Design;
using zkemkeeper;

namespace Ralbevik.DataImport
{
    public class FormManual : Form
    { 
        /// <summary>
        /// Written on the UI thread before the worker starts, then read by the worker for both the
        /// record filter and the delete query.
        /// </summary>
        private DateTime _datefrom;
        private DateTime _dateto;
        private FormPanel formPanel1;
        private FormButton btnOk;
        private FormLabel formLabel3;
        private FormLabel formLabel1;
        private FormControlBox formControlBox1;
        private DateTimePicker dtpToDate;
        private DateTimePicker dtpFromDate;
        private Label txtLog;
        /// <summary>
        /// The constructor enables cancellation, and every long loop polls CancellationPending and
        /// sets e.Cancel.
        /// </summary>
        private readonly BackgroundWorker _bw = new BackgroundWorker();
        /// <summary>
        /// Counts attempts for the current batch; SaveData resets it to 1 before each batch and
        /// SavePartialData increments it on each timeout.
        /// </summary>
        private int _retryIndex = 1;
        /// <summary>
        /// An empty string means no failure so far. Any other value stops further devices or
        /// batches and becomes the text shown when the run ends.
        /// </summary>
        private string _error = string.Empty;
        private IContainer components = null;
 
        public FormManual()
        {
            InitializeComponent();
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            _bw.DoWork+= bw_DoWork;
            _bw.RunWorkerCompleted+= bw_RunWorkerCompleted;
            txtLog.Text = string.Empty;
            // The culture is cloned because the current culture object can be read-only, while a
            // clone can be changed.
            var culture = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
            culture.DateTimeFormat.ShortDatePattern = "M/d/yyyy";
            culture.DateTimeFormat.LongDatePattern = "dddd, MMMM dd, yyyy";
            culture.DateTimeFormat.DateSeparator = "/";
            culture.NumberFormat.NumberDecimalSeparator = ".";

            // This changes only the culture of the thread that builds the form.
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            txtLog.Text = string.Empty;
            // The period runs from the start of the From day to the last second of the To day, the
            // same whole days SaveData deletes.
            _datefrom = dtpFromDate.Value.Date;
            _dateto = dtpToDate.Value.Date.AddDays(1).AddSeconds(-1);
            // The dates are overwritten even while a run is busy, and a running import reads the
            // new values when it reaches its filter or delete step.
            if (!_bw.IsBusy)
            {
                // Clearing the previous run's error keeps it from blocking devices and saving in
                // this run.
                _error = string.Empty;
                _bw.RunWorkerAsync();
            }
        }

        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            StartDataImport(worker, e);
        }

        private  void StartDataImport(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // When no settings are returned, nothing is contacted and the run ends with "No
            // settings found.".
            var settings = Helper.GetSettings();
            if (settings != null)
            {
                List<Attendance> attendances = new List<Attendance>();
                // Helper keeps this connection string in a static field, which every later
                // Helper.ExecuteNonQuery call uses.
                Helper.connectionString = "Data Source=" + settings.Server + "; Initial Catalog=" +
                                            settings.DataBase + "; User ID=" + settings.UserId +
                                            "; Password=" + settings.Password + ";Encrypt=True;TrustServerCertificate=True;";
                Helper.dbName = settings.DataBase;
                foreach (var device in settings.Devices)
                {
                    // The result is null, with isConnected false, when creating the SDK object
                    // throws.
                    var czkem = ConnectToDevice(device.IpAddress, out var isConnected, worker, e);
                    //连接成功
                    if (isConnected)
                    {
                        // Records from each device are appended to those of the devices before it.
                        attendances = attendances.Concat(CollectDataFromDevice(device, czkem, worker, e)).ToList();
                    }
                    else
                    {
                        // The first device that fails ends the loop. This message replaces any
                        // exception text from ConnectToDevice, and because _error is now set,
                        // nothing read from earlier devices is saved.
                        _error = "Error: Connection to device " + device.IpAddress + " could not be established";
                        break;
                    }
                }

                if (_error == string.Empty)
                    SaveData(attendances, worker, e);
            }
            else
            {
                _error = "No settings found.";
            }
        }

        /// <summary>
        /// Returns an empty list for a DeviceType other than "B&amp;W" or "Color", and also when
        /// the log read fails.
        /// </summary>
        private IEnumerable<Attendance> CollectDataFromDevice(Device device, IZKEM czkem, BackgroundWorker worker, DoWorkEventArgs e)
        {
            List<Attendance> attendanceList = new List<Attendance>();
            int enrollNumber = 0;
            int dwVerifyMode = 0;
            int dwInOutMode = 0;
            string sTime = string.Empty;
            //读取记录集
            if (czkem.ReadGeneralLogData(1))
            {
                if (device.DeviceType == "B&W")
                {

                    // Each successful call yields the next record, and the loop ends when the call
                    // returns false.
                    while (czkem.GetGeneralLogDataStr(1, ref enrollNumber, ref dwVerifyMode, ref dwInOutMode, ref sTime))
                    {
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            break;
                        }
                        try
                        {
                            // sTime must have a date part and a time part separated by a space. A
                            // record with no time part throws at parts[1] and is skipped by the
                            // empty catch.
                            string[] parts = sTime.Split(' ');
                            // The date is parsed with the worker thread's culture, written again
                            // as MM/dd/yyyy, and then parsed a second time together with the time.
                            string signInDate = Convert.ToDateTime(parts[0]).ToString("MM/dd/yyyy");
                            var item = new Attendance()
                                    {
                                        EnrollNumber = enrollNumber,
                                        VerifyMode = dwVerifyMode,
                                        InOutMode = dwInOutMode,
                                        SignInDate = signInDate,
                                        SignInTime = parts[1],
                                        SignInDateTime = Convert.ToDateTime($"{signInDate} {parts[1]}"),
                                        IpAddress = device.IpAddress,
                                        BranchId = device.BranchId
                                    };
                            attendanceList.Add(item);
                        }
                        catch
                        {

                        }

                    }


                }
                else if (device.DeviceType == "Color")
                {
                    int idwYear, idwMonth, idwDay, idwHour, idwMinute, idwSecond;
                    var idwWorkcode = 0;
                    string date;
                    string time;
                    // This call gives the enrollment number as a string, and Convert.ToInt32 turns
                    // it into a number. A non-numeric value throws, and the catch skips that
                    // record.
                    while (czkem.SSR_GetGeneralLogData(1, out var dwEnrollNumber, out dwVerifyMode, out dwInOutMode, out idwYear, out idwMonth, out idwDay, out idwHour, out idwMinute, out idwSecond, ref idwWorkcode))
                    {
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            break;
                        }

                        try
                        {
                            // The parts are not padded. For example, month 3, day 7, hour 9 and
                            // minute 5 give "3/7/<year>" and "9:5:00". idwSecond is not used, so
                            // every record falls on a whole minute.
                            date = idwMonth + "/" + idwDay + "/" + idwYear;
                            time = idwHour + ":" + idwMinute + ":00";
                            var item = new Attendance()
                            {
                                EnrollNumber = Convert.ToInt32(dwEnrollNumber),
                                VerifyMode = dwVerifyMode,
                                InOutMode = dwInOutMode,
                                SignInDate = date,
                                SignInTime = time,
                                SignInDateTime = Convert.ToDateTime($"{date} {time}"),
                                IpAddress = device.IpAddress,
                                BranchId = device.BranchId
                            };
                            attendanceList.Add(item);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            // Runs whether or not the log read succeeded, before the records are filtered.
            czkem.Disconnect();
            if (worker.CancellationPending == true)
            {
                e.Cancel = true;
            }
            else
            {
                // Both ends of the period are inclusive.
                attendanceList = attendanceList.Where(p => p.SignInDateTime >= _datefrom &&
                                                           p.SignInDateTime <= _dateto).ToList();
            }

            return attendanceList;
        }

        /// <summary>
        /// Tries Connect_Net on port 4370 up to 10 times. A throwing attempt counts as a failed
        /// one, and a cancel ends the loop early. The object is returned even when it is not
        /// connected.
        /// </summary>
        private CZKEM ConnectToDevice(string ipAddress, out bool isConnected, BackgroundWorker worker,DoWorkEventArgs e)
        {
            int i = 0;

            isConnected = false;

            try
            {
                var czkem = new CZKEM();
                //向设备发送连接请求 
                while (i < 10)
                {
                    try
                    {
                        if (worker.CancellationPending == true)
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
                    i++;
                }

                return czkem;
            }
            catch (Exception ex)
            {
                // Reached only when creating the SDK object throws, since the loop catches errors
                // from its own attempts.
                _error = $"Error: {ex.Message}";
                return null;
            }
        }

        private void SaveData(ICollection<Attendance> attendanceList, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // ToShortDateString uses the worker thread's culture and drops the time part, so both
            // bounds are plain dates.
            string query = @"Delete from DeviceLog where Convert(datetime,SignInDate)>='" + _datefrom.ToShortDateString() + @"' and Convert(datetime,SignInDate)<='" + _dateto.ToShortDateString() + @"';
            Delete from Attendance where Date>='" + _datefrom.ToShortDateString() + @"' and Date<='" + _dateto.ToShortDateString() + @"';";
            // The delete runs before any insert, so a run that fails or is cancelled partway
            // leaves the deleted days only partly refilled.
            Helper.ExecuteNonQuery(query);
            // Batches of 30 start at batchIndex = 1, 31, 61. For 65 records that gives 30, 30 and
            // 5. A cancel or failure between batches leaves the period holding only the batches
            // already written.
            for (int batchIndex = 1; batchIndex <= attendanceList.Count; batchIndex += 30)
            {
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }

                _retryIndex = 1;
                List<Attendance> sublist = attendanceList.Skip(batchIndex - 1).Take(30).ToList();
                // Failure is reported only through _error, which is checked right after.
                SavePartialData(sublist);
                if (_error != string.Empty)
                {
                    WriteLog(_error);
                    return;
                }
            }
        }

        private void SavePartialData(IEnumerable<Attendance> attendanceList)
        {
            // The list is built once here, so building the query and any retry use the same
            // records without enumerating the input again.
            var list = attendanceList as IList<Attendance> ?? attendanceList.ToList();

            // One SQL text holds an IF NOT EXISTS … INSERT for each record. A record that matches
            // an existing row in all seven tested columns is not inserted, and this also applies
            // to duplicates inside the same batch, since the statements run in order.
            string query = list.Aggregate(String.Empty, (current, attendance)
                => current +
                   String.Format(
                       "IF NOT EXISTS (SELECT * FROM DeviceLog WHERE PersonalId={0} and VerifyMode={1} and InOutMode={2} and SignInDate = '{3}' and SignInTime= '{4}' and BranchId = {5} and IpAddress = '{6}') INSERT INTO DeviceLog(PersonalId, VerifyMode, InOutMode, SignInDate, SignInTime, BranchId, IpAddress,SignInDateTime) VALUES ({0},{1},{2},'{3}','{4}',{5},'{6}','{7}');",
                       attendance.EnrollNumber,
                       attendance.VerifyMode,
                       attendance.InOutMode,
                       attendance.SignInDateTime.ToString("MM/dd/yyyy"),
                       attendance.SignInDateTime.ToString("HH:mm:ss"),
                       attendance.BranchId,
                       attendance.IpAddress,
                       attendance.SignInDateTime.ToString("yyyy-MM-dd HH:mm:ss")));
            try
            {
                Helper.ExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                // Only timeouts are retried. _retryIndex++ < 5 compares the values 1 to 4 as true,
                // so a batch gets up to 5 attempts; on the fifth timeout 5 < 5 is false and the
                // error is kept.
                if (ex.Message.Contains("Timeout expired"))
                {
                    if (_retryIndex++ < 5)
                        SavePartialData(list);
                    else
                    {
                        _error = $"Error: {ex.Message}";
                    }
                }
                else
                    _error = $"Error: {ex.Message}";
            }
        }

        /// <summary>
        /// The worker raises this on the UI thread after it finishes, after a cancel, or after an
        /// exception. An exception takes precedence over _error.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This also runs after a cancel, and then shows the completed text unless an error was
            // set or an exception ended the run.
            WriteLog(e.Error != null ? $"Error: {e.Error.Message}" : _error != string.Empty ? _error : "Data Import Completed!");
        }

        private void WriteLog(string text)
        {
            // Invoke sends the change to the UI thread, because SaveData calls this from the
            // worker thread. The call waits until the label is updated.
            txtLog.Invoke(new MethodInvoker(() => txtLog.Text = text));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. This is where btnOk's Click is wired to btnOk_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormManual));
            this.formPanel1 = new FormPanel();
            this.dtpToDate = new DateTimePicker();
            this.dtpFromDate = new DateTimePicker();
            this.btnOk = new FormButton();
            this.formLabel3 = new FormLabel();
            this.formLabel1 = new FormLabel();
            this.formControlBox1 = new FormControlBox();
            this.txtLog = new Label();
            this.formPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // formPanel1
            // 
            this.formPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.formPanel1.BackgroundImage = (Image)resources.GetObject("formPanel1.BackgroundImage");
            this.formPanel1.Controls.Add(this.txtLog);
            this.formPanel1.Controls.Add(this.dtpToDate);
            this.formPanel1.Controls.Add(this.dtpFromDate);
            this.formPanel1.Controls.Add(this.btnOk);
            this.formPanel1.Controls.Add(this.formLabel3);
            this.formPanel1.Controls.Add(this.formLabel1);
            this.formPanel1.Controls.Add(this.formControlBox1);
            this.formPanel1.LabelFont = new Font("Tahoma", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.formPanel1.LabelTitle = "Manual Import";
            this.formPanel1.Location = new Point(0, 0);
            this.formPanel1.Name = "formPanel1";
            this.formPanel1.Size = new Size(210, 178);
            this.formPanel1.TabIndex = 2;
            // 
            // dtpToDate
            // 
            this.dtpToDate.Format = DateTimePickerFormat.Short;
            this.dtpToDate.Location = new Point(15, 111);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new Size(181, 20);
            this.dtpToDate.TabIndex = 14;
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.Format = DateTimePickerFormat.Short;
            this.dtpFromDate.Location = new Point(14, 69);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new Size(182, 20);
            this.dtpFromDate.TabIndex = 13;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = Color.FromArgb(66, 126, 199);
            this.btnOk.FlatAppearance.BorderColor = Color.FromArgb(13, 44, 82);
            this.btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 79, 138);
            this.btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 79, 138);
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = Color.FromArgb(255, 255, 255);
            this.btnOk.Location = new Point(133, 140);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(62, 26);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // formLabel3
            // 
            this.formLabel3.AutoSize = true;
            this.formLabel3.BackColor = Color.Transparent;
            this.formLabel3.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.formLabel3.ForeColor = Color.FromArgb(255, 255, 255);
            this.formLabel3.Location = new Point(12, 92);
            this.formLabel3.Name = "formLabel3";
            this.formLabel3.Size = new Size(53, 16);
            this.formLabel3.TabIndex = 10;
            this.formLabel3.Text = "To Date";
            // 
            // formLabel1
            // 
            this.formLabel1.AutoSize = true;
            this.formLabel1.BackColor = Color.Transparent;
            this.formLabel1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.formLabel1.ForeColor = Color.FromArgb(255, 255, 255);
            this.formLabel1.Location = new Point(12, 46);
            this.formLabel1.Name = "formLabel1";
            this.formLabel1.Size = new Size(68, 16);
            this.formLabel1.TabIndex = 8;
            this.formLabel1.Text = "From Date";
            // 
            // formControlBox1
            // 
            this.formControlBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.formControlBox1.BackColor = Color.Transparent;
            this.formControlBox1.Location = new Point(161, 3);
            this.formControlBox1.MinimizeToTray = false;
            this.formControlBox1.Name = "formControlBox1";
            this.formControlBox1.ShowMinimizeButton = true;
            this.formControlBox1.Size = new Size(39, 30);
            this.formControlBox1.TabIndex = 1;
            // 
            // txtLog
            // 
            this.txtLog.AutoSize = true;
            this.txtLog.BackColor = Color.Transparent;
            this.txtLog.ForeColor = Color.White;
            this.txtLog.Location = new Point(12, 147);
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new Size(0, 13);
            this.txtLog.TabIndex = 15;
            // 
            // FormManual
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(208, 177);
            this.Controls.Add(this.formPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormManual";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormManual";
            this.formPanel1.ResumeLayout(false);
            this.formPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
