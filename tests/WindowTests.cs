using System.Windows.Forms;
using Ralbevik.DataImport.Design;
using Xunit;

namespace Ralbevik.DataImport.Tests
{
    public class WindowTests : FormsTest
    {
        [Fact]
        public void LoginLetsOnlyTheRightUserIn()
        {
            var login = Show(new FormLogin());
            Run(() =>
            {
                Get<TextBox>(login, "txtUsername").Text = "admin";
                Get<TextBox>(login, "txtPassword").Text = "admin";
            });
            Assert.Equal("Invalid credentials.", Message(() => Get<Button>(login, "btnLogin").PerformClick()));
            Assert.Equal(0, Helper.UserId);
            Assert.True(Run(() => login.Visible));

            Run(() => Get<TextBox>(login, "txtPassword").Text = "<admin-password>");
            Click(login, "btnLogin");
            Assert.Equal(1, Helper.UserId);
            Assert.True(Run(() => login.IsDisposed));
        }

        [Fact]
        public void WithoutSettingsTheLogPanelAndTheTrayStillWork()
        {
            var form = Show(new FormDataImport());
            Assert.Equal("No settings found. Please click on settings for set up.", Progress(form));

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

            // The control box's minimize hides the main form to the tray; the tray click shows it.
            Run(() => ((Button)Get<FormControlBox>(form, "formControlBox1").Controls[0]).PerformClick());
            Assert.False(Run(() => form.Visible || form.ShowInTaskbar));
            Call(form, "TrayIcon_Click");
            Assert.True(Run(() => form.Visible));

            Run(() => ((Button)Get<FormControlBox>(form, "formControlBox1").Controls[1]).PerformClick());
            Assert.True(Run(() => form.IsDisposed));
        }
    }
}
