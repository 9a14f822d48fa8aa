/*
 * Tests that drive the login and import windows through the FormsTest helpers, finding controls by
 * name and calling handlers by name. One test starts the assembly's entry point on a thread of its
 * own. Helper.UserId and Helper's settings are static, so a test sets them before it relies on
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ralbevik.DataImport.Design;
using Xunit;

namespace Ralbevik.DataImport.Tests
{
    public class WindowTests : FormsTest
    {
        [Fact]
        public void LoginRefusesAWrongPassword()
        {
            var login = Show(new FormLogin());
            Run(() =>
            {
                Get<TextBox>(login, "txtUsername").Text = "admin";
                Get<TextBox>(login, "txtPassword").Text = "admin";
            });
            // A refused login leaves Helper.UserId at 0 and keeps the login window open.
            Assert.Equal("Invalid credentials.", Message(() => Get<Button>(login, "btnLogin").PerformClick()));
            Assert.Equal(0, Helper.UserId);
            Assert.True(Run(() => login.Visible));
        }

        [Fact]
        public void ProgramRunsTheImportOnlyAfterAGoodLogin()
        {
            // Pressing the control box's second button instead of logging in lets Main return
            // without opening any other form.
            Assert.Equal(new string[0], RunProgram(login => ((Button)Get<FormControlBox>(login, "formControlBox1").Controls[1]).PerformClick()));
            Assert.Equal(new[] { "FormDataImport" }, RunProgram(login =>
            {
                Get<TextBox>(login, "txtUsername").Text = "admin";
                Get<TextBox>(login, "txtPassword").Text = "<admin-password>";
                Get<Button>(login, "btnLogin").PerformClick();
            }));
        }

        // Runs Program.Main on a thread of its own, acts on its login form, and returns the forms
        // that were opened after the login until Main returned.
        private static string[] RunProgram(Action<Form> act)
        {
            // UserId is static, so a login from an earlier test would otherwise carry over.
            Helper.UserId = 0;
            var main = typeof(Helper).Assembly.EntryPoint;
            var program = new Thread(() => main.Invoke(null, null));
            // Windows Forms needs a single-threaded apartment on the thread that runs the message
            // loop.
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            Form login = null;
            // Invoke needs a window handle, so waiting only for the form to be listed in OpenForms
            // is not enough.
            WaitFor(() => (login = Application.OpenForms.OfType<FormLogin>().FirstOrDefault())?.IsHandleCreated == true, "the login");
            login.Invoke(new Action(() => act(login)));
            var opened = new List<string>();
            // Join(100) polls every 100 ms. Each pass closes the forms opened after the login so
            // that Main can return, and a form seen again before it closes is dropped by Distinct.
            while (!program.Join(100))
            {
                foreach (Form form in Run(() => Application.OpenForms.Cast<Form>().Where(f => !(f is FormLogin)).ToList()))
                {
                    opened.Add(form.Name);
                    form.Invoke(new Action(form.Close));
                }
            }
            return opened.Distinct().ToArray();
        }

        [Fact]
        public void TheTrayIconHidesAndShowsTheWindowWithoutStartingAnImport()
        {
            Punches("192.0.2.10", "101,1,0,2026-12-01 08:02:11");
            Helper.SetSettings(Settings(Device("192.0.2.10", "B&W")));
            var form = new FormDataImport();
            var runs = 0;
            // Counting DoWork shows that tray clicks start no import beyond the one started by
            // showing the form.
            Get<BackgroundWorker>(form, "_bw").DoWork += (s, e) => runs++;
            Show(form);
            WaitForRun(form, "Data Import Completed!");
            // The first button hides the window, so the first recorded state is false. Each of the
            // three tray clicks then flips it, giving false, true, false, true.
            Run(() => ((Button)Get<FormControlBox>(form, "formControlBox1").Controls[0]).PerformClick());
            // A shown window has a handle: under Mono the window could stay Visible without one.
            var shown = new List<bool> { Run(() => form.Visible && form.IsHandleCreated) };
            for (var i = 0; i < 3; i++)
            {
                Call(form, "TrayIcon_Click");
                shown.Add(Run(() => form.Visible && form.IsHandleCreated));
            }
            WaitForRun(form, "Data Import Completed!");
            Assert.Equal(new[] { false, true, false, true }, shown);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void WithoutSettingsTheLogPanelStillWorks()
        {
            var form = Show(new FormDataImport());
            Assert.Equal("No settings found. Please click on settings for set up.", Progress(form));

            // Each click toggles the height between 145 and 285 and flips the label's text.
            Call(form, "lblLogToggle_Click");
            Assert.Equal(285, Run(() => form.Height));
            Assert.Equal("<< Hide Log", Run(() => Get<Label>(form, "lblLogToggle").Text));
            Call(form, "lblLogToggle_Click");
            Assert.Equal(145, Run(() => form.Height));
            Assert.Equal("Show Log >>", Run(() => Get<Label>(form, "lblLogToggle").Text));

            Run(() => Get<TextBox>(form, "txtLog").Text = "a log line");
            Click(form, "btnCopy");
            Assert.Equal("a log line", Run(() => Clipboard.GetText()));
            Click(form, "btnClear");
            Assert.Equal(string.Empty, Log(form));

            // The second control-box button closes and disposes the form.
            Run(() => ((Button)Get<FormControlBox>(form, "formControlBox1").Controls[1]).PerformClick());
            Assert.True(Run(() => form.IsDisposed));
        }
    }
}
