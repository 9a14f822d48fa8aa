using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralbevik.DataImport
{
    partial class FormSetting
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
            this.formPanel1 = new Design.FormPanel();
            this.formControlBox1 = new Design.FormControlBox();
            this.lblServer = new Design.FormLabel();
            this.lblDataBase = new Design.FormLabel();
            this.lblUserId = new Design.FormLabel();
            this.lblPassword = new Design.FormLabel();
            this.lblInterval = new Design.FormLabel();
            this.lblBackUpPath = new Design.FormLabel();
            this.lblBackUpInterval = new Design.FormLabel();
            this.lblBranch = new Design.FormLabel();
            this.lblDeviceType = new Design.FormLabel();
            this.lblIpAddress = new Design.FormLabel();
            this.txtServer = new Design.FormTextbox();
            this.txtDataBase = new Design.FormTextbox();
            this.txtUserId = new Design.FormTextbox();
            this.txtPassword = new Design.FormTextbox();
            this.txtInterval = new Design.FormTextbox();
            this.txtBackUpPath = new Design.FormTextbox();
            this.txtBackUpInterval = new Design.FormTextbox();
            this.txtIp1 = new Design.FormTextbox();
            this.txtIp2 = new Design.FormTextbox();
            this.txtIp3 = new Design.FormTextbox();
            this.txtIp4 = new Design.FormTextbox();
            this.btnBranches = new Design.FormButton();
            this.btnAdd = new Design.FormButton();
            this.btnRemove = new Design.FormButton();
            this.btnSave = new Design.FormButton();
            this.cmbBranch = new ComboBox();
            this.cmbDeviceType = new ComboBox();
            this.lstDevices = new ListBox();
            this.formPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // formPanel1
            // 
            this.formPanel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.formPanel1.Controls.Add(this.lblServer);
            this.formPanel1.Controls.Add(this.lblDataBase);
            this.formPanel1.Controls.Add(this.lblUserId);
            this.formPanel1.Controls.Add(this.lblPassword);
            this.formPanel1.Controls.Add(this.lblInterval);
            this.formPanel1.Controls.Add(this.lblBackUpPath);
            this.formPanel1.Controls.Add(this.lblBackUpInterval);
            this.formPanel1.Controls.Add(this.lblBranch);
            this.formPanel1.Controls.Add(this.lblDeviceType);
            this.formPanel1.Controls.Add(this.lblIpAddress);
            this.formPanel1.Controls.Add(this.txtServer);
            this.formPanel1.Controls.Add(this.txtDataBase);
            this.formPanel1.Controls.Add(this.txtUserId);
            this.formPanel1.Controls.Add(this.txtPassword);
            this.formPanel1.Controls.Add(this.txtInterval);
            this.formPanel1.Controls.Add(this.txtBackUpPath);
            this.formPanel1.Controls.Add(this.txtBackUpInterval);
            this.formPanel1.Controls.Add(this.txtIp1);
            this.formPanel1.Controls.Add(this.txtIp2);
            this.formPanel1.Controls.Add(this.txtIp3);
            this.formPanel1.Controls.Add(this.txtIp4);
            this.formPanel1.Controls.Add(this.btnBranches);
            this.formPanel1.Controls.Add(this.btnAdd);
            this.formPanel1.Controls.Add(this.btnRemove);
            this.formPanel1.Controls.Add(this.btnSave);
            this.formPanel1.Controls.Add(this.cmbBranch);
            this.formPanel1.Controls.Add(this.cmbDeviceType);
            this.formPanel1.Controls.Add(this.lstDevices);
            this.formPanel1.Controls.Add(this.formControlBox1);
            this.formPanel1.LabelFont = new Font("Tahoma", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.formPanel1.LabelTitle = "Settings";
            this.formPanel1.Location = new Point(0, 0);
            this.formPanel1.Name = "formPanel1";
            this.formPanel1.Size = new Size(400, 466);
            this.formPanel1.TabIndex = 0;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.BackColor = Color.Transparent;
            this.lblServer.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblServer.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblServer.Location = new Point(12, 46);
            this.lblServer.Name = "lblServer";
            this.lblServer.Text = "Server";
            // 
            // lblDataBase
            // 
            this.lblDataBase.AutoSize = true;
            this.lblDataBase.BackColor = Color.Transparent;
            this.lblDataBase.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDataBase.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblDataBase.Location = new Point(208, 46);
            this.lblDataBase.Name = "lblDataBase";
            this.lblDataBase.Text = "Database";
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.BackColor = Color.Transparent;
            this.lblUserId.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblUserId.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblUserId.Location = new Point(12, 92);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Text = "User Id";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.BackColor = Color.Transparent;
            this.lblPassword.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPassword.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblPassword.Location = new Point(208, 92);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = "Password";
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.BackColor = Color.Transparent;
            this.lblInterval.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblInterval.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblInterval.Location = new Point(12, 138);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Text = "Interval (minutes)";
            // 
            // lblBackUpPath
            // 
            this.lblBackUpPath.AutoSize = true;
            this.lblBackUpPath.BackColor = Color.Transparent;
            this.lblBackUpPath.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBackUpPath.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblBackUpPath.Location = new Point(12, 184);
            this.lblBackUpPath.Name = "lblBackUpPath";
            this.lblBackUpPath.Text = "Backup path";
            // 
            // lblBackUpInterval
            // 
            this.lblBackUpInterval.AutoSize = true;
            this.lblBackUpInterval.BackColor = Color.Transparent;
            this.lblBackUpInterval.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBackUpInterval.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblBackUpInterval.Location = new Point(270, 184);
            this.lblBackUpInterval.Name = "lblBackUpInterval";
            this.lblBackUpInterval.Text = "Backup (minutes)";
            // 
            // lblBranch
            // 
            this.lblBranch.AutoSize = true;
            this.lblBranch.BackColor = Color.Transparent;
            this.lblBranch.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBranch.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblBranch.Location = new Point(12, 230);
            this.lblBranch.Name = "lblBranch";
            this.lblBranch.Text = "Branch";
            // 
            // lblDeviceType
            // 
            this.lblDeviceType.AutoSize = true;
            this.lblDeviceType.BackColor = Color.Transparent;
            this.lblDeviceType.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDeviceType.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblDeviceType.Location = new Point(208, 230);
            this.lblDeviceType.Name = "lblDeviceType";
            this.lblDeviceType.Text = "Type";
            // 
            // lblIpAddress
            // 
            this.lblIpAddress.AutoSize = true;
            this.lblIpAddress.BackColor = Color.Transparent;
            this.lblIpAddress.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblIpAddress.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblIpAddress.Location = new Point(12, 276);
            this.lblIpAddress.Name = "lblIpAddress";
            this.lblIpAddress.Text = "IP address";
            // 
            // txtServer
            // 
            this.txtServer.BackColor = Color.FromArgb(30, 79, 138);
            this.txtServer.BorderStyle = BorderStyle.FixedSingle;
            this.txtServer.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtServer.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtServer.Location = new Point(12, 65);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(180, 23);
            this.txtServer.TabIndex = 1;
            // 
            // txtDataBase
            // 
            this.txtDataBase.BackColor = Color.FromArgb(30, 79, 138);
            this.txtDataBase.BorderStyle = BorderStyle.FixedSingle;
            this.txtDataBase.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtDataBase.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtDataBase.Location = new Point(208, 65);
            this.txtDataBase.Name = "txtDataBase";
            this.txtDataBase.Size = new Size(180, 23);
            this.txtDataBase.TabIndex = 2;
            // 
            // txtUserId
            // 
            this.txtUserId.BackColor = Color.FromArgb(30, 79, 138);
            this.txtUserId.BorderStyle = BorderStyle.FixedSingle;
            this.txtUserId.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtUserId.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtUserId.Location = new Point(12, 111);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.Size = new Size(180, 23);
            this.txtUserId.TabIndex = 3;
            // 
            // txtPassword
            // 
            this.txtPassword.BackColor = Color.FromArgb(30, 79, 138);
            this.txtPassword.BorderStyle = BorderStyle.FixedSingle;
            this.txtPassword.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtPassword.Location = new Point(208, 111);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(180, 23);
            this.txtPassword.TabIndex = 4;
            // 
            // txtInterval
            // 
            this.txtInterval.BackColor = Color.FromArgb(30, 79, 138);
            this.txtInterval.BorderStyle = BorderStyle.FixedSingle;
            this.txtInterval.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtInterval.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtInterval.Location = new Point(12, 157);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new Size(180, 23);
            this.txtInterval.TabIndex = 5;
            // 
            // txtBackUpPath
            // 
            this.txtBackUpPath.BackColor = Color.FromArgb(30, 79, 138);
            this.txtBackUpPath.BorderStyle = BorderStyle.FixedSingle;
            this.txtBackUpPath.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtBackUpPath.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtBackUpPath.Location = new Point(12, 203);
            this.txtBackUpPath.Name = "txtBackUpPath";
            this.txtBackUpPath.Size = new Size(250, 23);
            this.txtBackUpPath.TabIndex = 6;
            // 
            // txtBackUpInterval
            // 
            this.txtBackUpInterval.BackColor = Color.FromArgb(30, 79, 138);
            this.txtBackUpInterval.BorderStyle = BorderStyle.FixedSingle;
            this.txtBackUpInterval.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtBackUpInterval.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtBackUpInterval.Location = new Point(270, 203);
            this.txtBackUpInterval.Name = "txtBackUpInterval";
            this.txtBackUpInterval.Size = new Size(118, 23);
            this.txtBackUpInterval.TabIndex = 7;
            // 
            // txtIp1
            // 
            this.txtIp1.BackColor = Color.FromArgb(30, 79, 138);
            this.txtIp1.BorderStyle = BorderStyle.FixedSingle;
            this.txtIp1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIp1.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtIp1.Location = new Point(12, 295);
            this.txtIp1.MaxLength = 3;
            this.txtIp1.Name = "txtIp1";
            this.txtIp1.Size = new Size(40, 23);
            this.txtIp1.TabIndex = 8;
            // 
            // txtIp2
            // 
            this.txtIp2.BackColor = Color.FromArgb(30, 79, 138);
            this.txtIp2.BorderStyle = BorderStyle.FixedSingle;
            this.txtIp2.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIp2.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtIp2.Location = new Point(58, 295);
            this.txtIp2.MaxLength = 3;
            this.txtIp2.Name = "txtIp2";
            this.txtIp2.Size = new Size(40, 23);
            this.txtIp2.TabIndex = 9;
            // 
            // txtIp3
            // 
            this.txtIp3.BackColor = Color.FromArgb(30, 79, 138);
            this.txtIp3.BorderStyle = BorderStyle.FixedSingle;
            this.txtIp3.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIp3.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtIp3.Location = new Point(104, 295);
            this.txtIp3.MaxLength = 3;
            this.txtIp3.Name = "txtIp3";
            this.txtIp3.Size = new Size(40, 23);
            this.txtIp3.TabIndex = 10;
            // 
            // txtIp4
            // 
            this.txtIp4.BackColor = Color.FromArgb(30, 79, 138);
            this.txtIp4.BorderStyle = BorderStyle.FixedSingle;
            this.txtIp4.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIp4.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtIp4.Location = new Point(150, 295);
            this.txtIp4.MaxLength = 3;
            this.txtIp4.Name = "txtIp4";
            this.txtIp4.Size = new Size(40, 23);
            this.txtIp4.TabIndex = 11;
            // 
            // cmbBranch
            // 
            this.cmbBranch.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBranch.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbBranch.Location = new Point(12, 249);
            this.cmbBranch.Name = "cmbBranch";
            this.cmbBranch.Size = new Size(180, 24);
            this.cmbBranch.TabIndex = 12;
            // 
            // cmbDeviceType
            // 
            this.cmbDeviceType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDeviceType.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbDeviceType.Location = new Point(208, 249);
            this.cmbDeviceType.Name = "cmbDeviceType";
            this.cmbDeviceType.Size = new Size(90, 24);
            this.cmbDeviceType.TabIndex = 13;
            // 
            // lstDevices
            // 
            this.lstDevices.BackColor = Color.FromArgb(30, 79, 138);
            this.lstDevices.ForeColor = Color.FromArgb(235, 235, 235);
            this.lstDevices.Location = new Point(12, 325);
            this.lstDevices.Name = "lstDevices";
            this.lstDevices.Size = new Size(376, 95);
            this.lstDevices.TabIndex = 14;
            // 
            // btnBranches
            // 
            this.btnBranches.BackColor = Color.FromArgb(66, 126, 199);
            this.btnBranches.FlatAppearance.BorderColor = Color.FromArgb(13, 44, 82);
            this.btnBranches.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 79, 138);
            this.btnBranches.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 79, 138);
            this.btnBranches.FlatStyle = FlatStyle.Flat;
            this.btnBranches.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnBranches.ForeColor = Color.FromArgb(255, 255, 255);
            this.btnBranches.Location = new Point(208, 155);
            this.btnBranches.Name = "btnBranches";
            this.btnBranches.Size = new Size(180, 26);
            this.btnBranches.TabIndex = 15;
            this.btnBranches.Text = "Load branches";
            this.btnBranches.UseVisualStyleBackColor = false;
            this.btnBranches.Click += new EventHandler(this.btnBranches_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = Color.FromArgb(66, 126, 199);
            this.btnAdd.FlatAppearance.BorderColor = Color.FromArgb(13, 44, 82);
            this.btnAdd.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 79, 138);
            this.btnAdd.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 79, 138);
            this.btnAdd.FlatStyle = FlatStyle.Flat;
            this.btnAdd.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.ForeColor = Color.FromArgb(255, 255, 255);
            this.btnAdd.Location = new Point(208, 293);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(85, 26);
            this.btnAdd.TabIndex = 16;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = Color.FromArgb(66, 126, 199);
            this.btnRemove.FlatAppearance.BorderColor = Color.FromArgb(13, 44, 82);
            this.btnRemove.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 79, 138);
            this.btnRemove.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 79, 138);
            this.btnRemove.FlatStyle = FlatStyle.Flat;
            this.btnRemove.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRemove.ForeColor = Color.FromArgb(255, 255, 255);
            this.btnRemove.Location = new Point(303, 293);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(85, 26);
            this.btnRemove.TabIndex = 17;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = Color.FromArgb(66, 126, 199);
            this.btnSave.FlatAppearance.BorderColor = Color.FromArgb(13, 44, 82);
            this.btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 79, 138);
            this.btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 79, 138);
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = Color.FromArgb(255, 255, 255);
            this.btnSave.Location = new Point(326, 430);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(62, 26);
            this.btnSave.TabIndex = 18;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // formControlBox1
            // 
            this.formControlBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.formControlBox1.BackColor = Color.Transparent;
            this.formControlBox1.Location = new Point(351, 3);
            this.formControlBox1.MinimizeToTray = false;
            this.formControlBox1.Name = "formControlBox1";
            this.formControlBox1.ShowMinimizeButton = true;
            this.formControlBox1.Size = new Size(39, 30);
            this.formControlBox1.TabIndex = 19;
            // 
            // FormSetting
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 466);
            this.Controls.Add(this.formPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormSetting";
            this.Load += new EventHandler(this.FormSetting_Load);
            this.formPanel1.ResumeLayout(false);
            this.formPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private Design.FormPanel formPanel1;
        private Design.FormControlBox formControlBox1;
        private Design.FormLabel lblServer;
        private Design.FormLabel lblDataBase;
        private Design.FormLabel lblUserId;
        private Design.FormLabel lblPassword;
        private Design.FormLabel lblInterval;
        private Design.FormLabel lblBackUpPath;
        private Design.FormLabel lblBackUpInterval;
        private Design.FormLabel lblBranch;
        private Design.FormLabel lblDeviceType;
        private Design.FormLabel lblIpAddress;
        private Design.FormTextbox txtServer;
        private Design.FormTextbox txtDataBase;
        private Design.FormTextbox txtUserId;
        private Design.FormTextbox txtPassword;
        private Design.FormTextbox txtInterval;
        private Design.FormTextbox txtBackUpPath;
        private Design.FormTextbox txtBackUpInterval;
        private Design.FormTextbox txtIp1;
        private Design.FormTextbox txtIp2;
        private Design.FormTextbox txtIp3;
        private Design.FormTextbox txtIp4;
        private Design.FormButton btnBranches;
        private Design.FormButton btnAdd;
        private Design.FormButton btnRemove;
        private Design.FormButton btnSave;
        private ComboBox cmbBranch;
        private ComboBox cmbDeviceType;
        private ListBox lstDevices;
    }
}
