/*
 * Supplies a minimize and close button pair for borderless forms, acting on whichever form
 * contains the control. The constructor builds both buttons through InitButton and wires their
 * clicks. Minimize either hides the form or sets it minimized, depending on MinimizeToTray, and
 * close closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralbevik.DataImport.Design
{
    public class FormControlBox : UserControl
    {
        private readonly Button btnMinimize = new Button();
        private readonly Button btnClose = new Button();

        public FormControlBox()
        {
            // Lets the forms set this control's BackColor to Transparent over their painted panel.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitButton(btnMinimize, "_", DockStyle.Left);
            InitButton(btnClose, "X", DockStyle.Right);
            btnMinimize.Click += new EventHandler(this.btnMinimize_Click);
            btnClose.Click += new EventHandler(this.btnClose_Click);
        }

        public bool ShowMinimizeButton
        {
            get { return btnMinimize.Visible; }
            set { btnMinimize.Visible = value; }
        }

        // Minimize hides the form and its taskbar entry; the owner's tray icon shows it again.
        public bool MinimizeToTray { get; set; }

        private void InitButton(Button button, string text, DockStyle dock)
        {
            button.Dock = dock;
            // Docked left and right at 18 pixels each, the pair takes 36 pixels of the control's
            // width.
            button.Width = 18;
            button.Text = text;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.ForeColor = Color.White;
            button.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            Controls.Add(button);
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            // Resolved at click time, so the box acts on whatever form currently hosts it.
            var form = FindForm();
            if (MinimizeToTray)
            {
                form.ShowInTaskbar = false;
                form.Visible = false;
            }
            else
                form.WindowState = FormWindowState.Minimized;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            FindForm().Close();
        }
    }
}
