namespace Ralbevik.DataImport
{
    partial class FormDataImport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataImport));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnManual = new Design.FormButton();
            this.btnRestart = new Design.FormButton();
            this.btnStop = new Design.FormButton();
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.formPanel1 = new Design.FormPanel();
            this.btnClear = new Design.FormButton();
            this.btnCopy = new Design.FormButton();
            this.txtLog = new Design.FormTextbox();
            this.ProgressBar = new Design.FormProgressBar();
            this.lblLogToggle = new Design.FormLabel();
            this.btnSettings = new Design.FormButton();
            this.formControlBox1 = new Design.FormControlBox();
            this.formPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.SystemColors.Highlight;
            this.toolTip1.ForeColor = System.Drawing.Color.Black;
            // 
            // btnManual
            // 
            this.btnManual.BackColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.btnManual.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(13, 44, 82);
            this.btnManual.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnManual.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnManual.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnManual.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnManual.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnManual.Location = new System.Drawing.Point(12, 104);
            this.btnManual.Name = "btnManual";
            this.btnManual.Size = new System.Drawing.Size(76, 29);
            this.btnManual.TabIndex = 9;
            this.btnManual.Tag = "Manual";
            this.btnManual.Text = "Manual";
            this.toolTip1.SetToolTip(this.btnManual, "Manual");
            this.btnManual.UseVisualStyleBackColor = false;
            this.btnManual.Click += new System.EventHandler(this.btnManual_Click);
            // 
            // btnRestart
            // 
            this.btnRestart.BackColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.btnRestart.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(13, 44, 82);
            this.btnRestart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnRestart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnRestart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestart.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRestart.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnRestart.Image = ((System.Drawing.Image)(resources.GetObject("btnRestart.Image")));
            this.btnRestart.Location = new System.Drawing.Point(332, 45);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(32, 29);
            this.btnRestart.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnRestart, "Restart");
            this.btnRestart.UseVisualStyleBackColor = false;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.btnStop.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(13, 44, 82);
            this.btnStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStop.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStop.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnStop.Image = global::Ralbevik.DataImport.Properties.Resources.stop;
            this.btnStop.Location = new System.Drawing.Point(294, 45);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(32, 29);
            this.btnStop.TabIndex = 7;
            this.btnStop.Tag = "stop";
            this.toolTip1.SetToolTip(this.btnStop, "Stop");
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // TrayIcon
            // 
            this.TrayIcon.BalloonTipTitle = "ralbeVik data import";
            this.TrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("TrayIcon.Icon")));
            this.TrayIcon.Text = "ralbeVik";
            this.TrayIcon.Visible = true;
            this.TrayIcon.Click += new System.EventHandler(this.TrayIcon_Click);
            // 
            // formPanel1
            // 
            this.formPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.formPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("formPanel1.BackgroundImage")));
            this.formPanel1.Controls.Add(this.btnManual);
            this.formPanel1.Controls.Add(this.btnRestart);
            this.formPanel1.Controls.Add(this.btnStop);
            this.formPanel1.Controls.Add(this.btnClear);
            this.formPanel1.Controls.Add(this.btnCopy);
            this.formPanel1.Controls.Add(this.txtLog);
            this.formPanel1.Controls.Add(this.ProgressBar);
            this.formPanel1.Controls.Add(this.lblLogToggle);
            this.formPanel1.Controls.Add(this.btnSettings);
            this.formPanel1.Controls.Add(this.formControlBox1);
            this.formPanel1.LabelFont = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.formPanel1.LabelTitle = "ralbeVik";
            this.formPanel1.Location = new System.Drawing.Point(0, 0);
            this.formPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.formPanel1.Name = "formPanel1";
            this.formPanel1.Size = new System.Drawing.Size(376, 145);
            this.formPanel1.TabIndex = 0;
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.btnClear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(13, 44, 82);
            this.btnClear.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnClear.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClear.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnClear.Location = new System.Drawing.Point(12, 249);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(65, 27);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.BackColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.btnCopy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(13, 44, 82);
            this.btnCopy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnCopy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCopy.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnCopy.Location = new System.Drawing.Point(243, 249);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(121, 27);
            this.btnCopy.TabIndex = 5;
            this.btnCopy.Text = "Copy to clipboard";
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.txtLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLog.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.txtLog.Location = new System.Drawing.Point(12, 147);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(352, 97);
            this.txtLog.TabIndex = 1;
            // 
            // ProgressBar
            // 
            this.ProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.ProgressBar.Location = new System.Drawing.Point(12, 56);
            this.ProgressBar.Margin = new System.Windows.Forms.Padding(4);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.ProgressBackGroundColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.ProgressBar.ProgressBarColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.ProgressBar.ProgressText = "";
            this.ProgressBar.Size = new System.Drawing.Size(352, 37);
            this.ProgressBar.TabIndex = 4;
            // 
            // lblLogToggle
            // 
            this.lblLogToggle.AutoSize = true;
            this.lblLogToggle.BackColor = System.Drawing.Color.Transparent;
            this.lblLogToggle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogToggle.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblLogToggle.Location = new System.Drawing.Point(209, 114);
            this.lblLogToggle.Name = "lblLogToggle";
            this.lblLogToggle.Size = new System.Drawing.Size(72, 13);
            this.lblLogToggle.TabIndex = 3;
            this.lblLogToggle.Text = "Show Log >>";
            this.lblLogToggle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLogToggle.Click += new System.EventHandler(this.lblLogToggle_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.BackColor = System.Drawing.Color.FromArgb(66, 126, 199);
            this.btnSettings.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(13, 44, 82);
            this.btnSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 79, 138);
            this.btnSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSettings.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSettings.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSettings.Location = new System.Drawing.Point(288, 104);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(76, 33);
            this.btnSettings.TabIndex = 2;
            this.btnSettings.Text = "Settings";
            this.btnSettings.UseVisualStyleBackColor = false;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // formControlBox1
            // 
            this.formControlBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.formControlBox1.BackColor = System.Drawing.Color.Transparent;
            this.formControlBox1.Location = new System.Drawing.Point(327, 3);
            this.formControlBox1.Margin = new System.Windows.Forms.Padding(4);
            this.formControlBox1.MinimizeToTray = false;
            this.formControlBox1.Name = "formControlBox1";
            this.formControlBox1.ShowMinimizeButton = true;
            this.formControlBox1.Size = new System.Drawing.Size(39, 30);
            this.formControlBox1.TabIndex = 1;
            // 
            // FormDataImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 145);
            this.Controls.Add(this.formPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDataImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormDataImport";
            this.Load += new System.EventHandler(this.FormDataImport_Load);
            this.formPanel1.ResumeLayout(false);
            this.formPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private Design.FormPanel formPanel1;
        private Design.FormControlBox formControlBox1;
        private Design.FormButton btnSettings;
        private Design.FormLabel lblLogToggle;
        private Design.FormProgressBar ProgressBar;
        private Design.FormButton btnClear;
        private Design.FormButton btnCopy;
        private Design.FormTextbox txtLog;
        private Design.FormButton btnStop;
        private Design.FormButton btnRestart;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.NotifyIcon TrayIcon;
        private Design.FormButton btnManual;
    }
}
