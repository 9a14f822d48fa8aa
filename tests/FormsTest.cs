/*
 * Sets up the shared fixture for the form tests. Each test gets a new temporary working folder
 * with a devices subfolder, and its own database server process on a port found free at that
 * moment. All form work is marshalled onto one shared STA thread through Run. Helpers reach
 * private fields and event handlers by reflection, so tests can read controls, fire timer ticks
 * and poll for a run to finish. Dispose undoes the setup in reverse: it closes the forms, stops
 * the server, restores the working folder and deletes the temporary one.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ralbevik.DataImport.Design;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralbevik.DataImport.Tests
{
    // Runs the program's own forms on one UI thread (under Xvfb), in a new working folder, against
    // the SQL Server stand-in started on a free loopback port with the schema and two branches.
    public abstract class FormsTest : IDisposable
    {
        /// <summary>
        /// Static, so the UI thread starts once per test process and every test's forms share it;
        /// the assembly attribute above runs tests one at a time, which also keeps the process-wide
        /// current directory from being shared between tests.
        /// </summary>
        private static readonly Control Ui = StartUiThread();
        private readonly string _oldFolder = Environment.CurrentDirectory;
        private readonly Process _sqlServer;
        /// <summary>
        /// A GUID in "N" form is 32 hex digits, so two tests never share a folder.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "dataimport-" + Guid.NewGuid().ToString("N"));
        protected readonly int Port;

        protected FormsTest()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "devices"));
            // Must come before the next line and before the server starts: branches.sql, the
            // devices folder used by Punches and the server's relative argument all resolve
            // against this folder.
            Environment.CurrentDirectory = Folder;
            File.WriteAllText("branches.sql", "INSERT INTO Branch(Id, Name) VALUES (1, 'Head Office');\nINSERT INTO Branch(Id, Name) VALUES (2, 'Warehouse');\n");
            // Port 0 makes the OS pick a free loopback port; the listener is stopped again so the
            // server process can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var root = Path.GetDirectoryName(typeof(FormsTest).Assembly.Location);
            // The server build is found by climbing four folders up from the test assembly's
            // folder.
            var standIn = Path.GetFullPath(Path.Combine(root, "../../../../stubs/SqlServer/bin/Release/net10.0/SqlServer.dll"));
            // Output is redirected so its lines can be watched for readiness; redirection requires
            // UseShellExecute to be false. Paths are quoted so spaces in them survive.
            _sqlServer = new Process { StartInfo = new ProcessStartInfo("dotnet", $"\"{standIn}\" --port {Port} \"{Path.Combine(root, "db", "schema.sql")}\" branches.sql") { UseShellExecute = false, RedirectStandardOutput = true } };
            var listening = new ManualResetEvent(false);
            // e.Data is null when the stream ends; comparing with true treats that as not ready
            // instead of throwing.
            _sqlServer.OutputDataReceived += (s, e) => { if (e.Data?.StartsWith("listening") == true) listening.Set(); };
            _sqlServer.Start();
            // Without this call no OutputDataReceived events are raised, and the wait below would
            // run its full 30 seconds and fail.
            _sqlServer.BeginOutputReadLine();
            Assert.True(listening.WaitOne(30000), "The SQL Server stand-in did not start.");
            Helper.UserId = 0;
        }

        public void Dispose()
        {
            // Forms are closed on the thread that created them; ToList takes a copy because
            // closing a form removes it from OpenForms while the loop runs.
            Run(() => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); });
            _sqlServer.Kill();
            // Waiting for exit makes sure the process is gone before its working folder is
            // deleted.
            _sqlServer.WaitForExit();
            // Restored before the delete so the process is no longer sitting in the folder being
            // removed.
            Environment.CurrentDirectory = _oldFolder;
            Directory.Delete(Folder, true);
        }

        private static Control StartUiThread()
        {
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                // Reading Handle forces the window handle to be created on this thread; Invoke
                // needs a handle, and this binds the control to this thread.
                control = new Control();
                control.CreateControl();
                _ = control.Handle;
                ready.Set();
                // With no main form, this pumps messages until the process ends; IsBackground lets
                // the test host exit without stopping it.
                Application.Run();
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        /// <summary>
        /// Invoke blocks until the action has run on the UI thread, and an exception thrown there
        /// is rethrown to the test.
        /// </summary>
        protected static void Run(Action action) => Ui.Invoke(action);

        protected static T Run<T>(Func<T> func) => (T)Ui.Invoke(func);

        protected static T Show<T>(T form) where T : Form
        {
            Run(() => form.Show());
            return form;
        }

        protected static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Passes a null sender and EventArgs.Empty, which fits the usual (object, EventArgs)
        /// handler signature of timer and click handlers.
        /// </summary>
        protected static void Call(object owner, string method) =>
            Run(() => owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty }));

        protected static void Click(object owner, string button) => Run(() => Get<Button>(owner, button).PerformClick());

        /// <summary>
        /// Polls the condition on the UI thread every 100 ms, and fails the test if it is still
        /// false after 90 seconds.
        /// </summary>
        protected static void WaitFor(Func<bool> condition, string what)
        {
            var until = DateTime.Now.AddSeconds(90);
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < until, "Timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }

        // Starts the action on the UI thread, waits for the message box it shows, closes it and
        // returns its text.
        protected static string Message(Action action)
        {
            // BeginInvoke rather than Invoke, because a modal message box blocks its action until
            // it is closed, and Invoke would wait for ever.
            Ui.BeginInvoke(action);
            Form box = null;
            // The box's type is matched by name, and its text is read from the private msgbox_text
            // field.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null, "a message box");
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Run(() => box.Close());
            return text;
        }

        protected static string Progress(Form form) => Run(() => Get<FormProgressBar>(form, "ProgressBar").ProgressText);

        protected static string Log(Form form) => Run(() => Get<TextBox>(form, "txtLog").Text);

        // Waits until the import run that is going ends with the given progress text.
        protected static void WaitForRun(Form form, string text)
        {
            // Both parts are needed: the text alone could still be left over from an earlier run
            // that ended with the same words.
            WaitFor(() => !Get<System.ComponentModel.BackgroundWorker>(form, "_bw").IsBusy && Get<FormProgressBar>(form, "ProgressBar").ProgressText == text, text);
        }

        /// <summary>
        /// The server is given as "host,port", pointing at this test's own server process; the
        /// interval is 5 minutes.
        /// </summary>
        protected Company Settings(params Device[] devices) => new Company
        {
            Server = "127.0.0.1," + Port,
            DataBase = "Ralbevik",
            UserId = "sa",
            Password = "secret",
            Interval = 5,
            Devices = devices.ToList()
        };

        /// <summary>
        /// Any branch other than 1 gets the second branch's name, matching the two rows in
        /// branches.sql.
        /// </summary>
        protected static Device Device(string ip, string type, int branch = 1) =>
            new Device { IpAddress = ip, DeviceType = type, BranchId = branch, BranchName = branch == 1 ? "Head Office" : "Warehouse" };

        /// <summary>
        /// Appends, so a later call adds punches after the ones already there; the first call
        /// creates the file, which is what makes that address connectable.
        /// </summary>
        protected static void Punches(string ip, params string[] lines) =>
            File.AppendAllLines(Path.Combine("devices", ip + ".txt"), lines);

        protected List<object[]> Query(string sql, params SqlParameter[] parameters)
        {
            // Encrypt=True together with TrustServerCertificate accepts the server's certificate
            // without checking its chain.
            using (var connection = new SqlConnection($"Data Source=127.0.0.1,{Port}; Initial Catalog=Ralbevik; User ID=sa; Password=secret;Encrypt=True;TrustServerCertificate=True;"))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddRange(parameters);
                var rows = new List<object[]>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // GetValues fills the array in column order, so the positions in a row
                        // follow the table's column order.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows;
            }
        }

        // PersonalId, SignInDate and SignInTime of each stored punch, in order.
        protected List<string> StoredPunches() =>
            Query("SELECT * FROM DeviceLog").Select(r => $"{r[0]} {r[3]} {r[4]}").OrderBy(p => p).ToList();
    }
}
