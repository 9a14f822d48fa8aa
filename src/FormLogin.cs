/*
 * Borderless login dialog: clicking Ok, or pressing Enter through AcceptButton, compares the typed
 * username and password with fixed values. A match sets Helper.UserId to 1 and closes the form;
 * any other input shows an error message and leaves the form open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralbevik.DataImport.Design;

namespace Ralbevik.DataImport
{
    public class FormLogin : Form
    {
        private FormPanel formPanel1;
        private FormControlBox formControlBox1;
        private FormTextbox txtPassword;
        private FormLabel formLabel3;
        private FormTextbox txtUsername;
        private FormLabel formLabel1;
        private FormButton btnLogin;
        private IContainer components = null;

        public FormLogin()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, System.EventArgs e)
        {
            // The comparison is exact and case-sensitive, so surrounding spaces make it fail.
            if (txtUsername.Text == "admin" && txtPassword.Text == "<admin-password>")
            {
                Helper.UserId = 1;
                this.Close();
            }
            else
            {
                MessageBox.Show("Invalid credentials.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLogin));
            this.formPanel1 = new FormPanel();
            this.btnLogin = new FormButton();
            this.txtPassword = new FormTextbox();
            this.formLabel3 = new FormLabel();
            this.txtUsername = new FormTextbox();
            this.formLabel1 = new FormLabel();
            this.formControlBox1 = new FormControlBox();
            this.formPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // formPanel1
            // 
            this.formPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.formPanel1.BackgroundImage = (Image)resources.GetObject("formPanel1.BackgroundImage");
            this.formPanel1.Controls.Add(this.btnLogin);
            this.formPanel1.Controls.Add(this.txtPassword);
            this.formPanel1.Controls.Add(this.formLabel3);
            this.formPanel1.Controls.Add(this.txtUsername);
            this.formPanel1.Controls.Add(this.formLabel1);
            this.formPanel1.Controls.Add(this.formControlBox1);
            this.formPanel1.LabelFont = new Font("Tahoma", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.formPanel1.LabelTitle = "Login";
            this.formPanel1.Location = new Point(0, 0);
            this.formPanel1.Name = "formPanel1";
            this.formPanel1.Size = new Size(216, 176);
            this.formPanel1.TabIndex = 1;
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = Color.FromArgb(66, 126, 199);
            this.btnLogin.FlatAppearance.BorderColor = Color.FromArgb(13, 44, 82);
            this.btnLogin.FlatAppearance.MouseDownBackColor = Color.FromArgb(30, 79, 138);
            this.btnLogin.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 79, 138);
            this.btnLogin.FlatStyle = FlatStyle.Flat;
            this.btnLogin.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnLogin.ForeColor = Color.FromArgb(255, 255, 255);
            this.btnLogin.Location = new Point(139, 140);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(62, 26);
            this.btnLogin.TabIndex = 12;
            this.btnLogin.Text = "Ok";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.BackColor = Color.FromArgb(30, 79, 138);
            this.txtPassword.BorderStyle = BorderStyle.FixedSingle;
            this.txtPassword.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtPassword.Location = new Point(15, 111);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(186, 23);
            this.txtPassword.TabIndex = 11;
            // 
            // formLabel3
            // 
            this.formLabel3.AutoSize = true;
            this.formLabel3.BackColor = Color.Transparent;
            this.formLabel3.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.formLabel3.ForeColor = Color.FromArgb(255, 255, 255);
            this.formLabel3.Location = new Point(12, 92);
            this.formLabel3.Name = "formLabel3";
            this.formLabel3.Size = new Size(63, 16);
            this.formLabel3.TabIndex = 10;
            this.formLabel3.Text = "Password";
            // 
            // txtUsername
            // 
            this.txtUsername.BackColor = Color.FromArgb(30, 79, 138);
            this.txtUsername.BorderStyle = BorderStyle.FixedSingle;
            this.txtUsername.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtUsername.ForeColor = Color.FromArgb(235, 235, 235);
            this.txtUsername.Location = new Point(15, 65);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new Size(186, 23);
            this.txtUsername.TabIndex = 9;
            // 
            // formLabel1
            // 
            this.formLabel1.AutoSize = true;
            this.formLabel1.BackColor = Color.Transparent;
            this.formLabel1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.formLabel1.ForeColor = Color.FromArgb(255, 255, 255);
            this.formLabel1.Location = new Point(12, 46);
            this.formLabel1.Name = "formLabel1";
            this.formLabel1.Size = new Size(66, 16);
            this.formLabel1.TabIndex = 8;
            this.formLabel1.Text = "Username";
            // 
            // formControlBox1
            // 
            this.formControlBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.formControlBox1.BackColor = Color.Transparent;
            this.formControlBox1.Location = new Point(167, 3);
            this.formControlBox1.Name = "formControlBox1";
            this.formControlBox1.ShowMinimizeButton = true;
            this.formControlBox1.Size = new Size(39, 30);
            this.formControlBox1.TabIndex = 1;
            // 
            // FormLogin
            // 
            this.AcceptButton = this.btnLogin;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(216, 176);
            this.Controls.Add(this.formPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormLogin";
            this.formPanel1.ResumeLayout(false);
            this.formPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
