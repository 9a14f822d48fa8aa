using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Ralbevik.DataImport
{
    public partial class FormSetting : Form
    {
        /// <summary>
        /// One entry per line of lstDevices, in the same order. btnRemove_Click removes by the list
        /// box index, so lstDevices must only be filled through ShowDevices.
        /// </summary>
        private readonly List<Device> _devices = new List<Device>();

        public FormSetting()
        {
            InitializeComponent();
            Helper.BindIpAddressTextBox(txtIp1);
            Helper.BindIpAddressTextBox(txtIp2);
            Helper.BindIpAddressTextBox(txtIp3);
            Helper.BindIpAddressTextBox(txtIp4);
            // The two types CollectDataFromDevice reads.
            cmbDeviceType.Items.AddRange(new object[] { "B&W", "Color" });
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            var company = Helper.GetSettings();
            // With no saved settings the fields stay empty and no branch load is tried.
            if (company != null)
            {
                txtServer.Text = company.Server;
                txtDataBase.Text = company.DataBase;
                txtUserId.Text = company.UserId;
                txtPassword.Text = company.Password;
                txtInterval.Text = company.Interval.ToString();
                txtBackUpPath.Text = company.BackUpPath;
                txtBackUpInterval.Text = company.BackUpInterval?.ToString();
                _devices.AddRange(company.Devices);
                ShowDevices();
                LoadBranches();
            }
        }

        private void btnBranches_Click(object sender, EventArgs e)
        {
            LoadBranches();
        }

        // Branches come from the database the fields name; a failure is shown and the dialog stays usable.
        private void LoadBranches()
        {
            // Built from the fields as they stand, unsaved edits included, and left in
            // Helper.connectionString after the call.
            Helper.connectionString = $"Data Source={txtServer.Text}; Initial Catalog={txtDataBase.Text}; User ID={txtUserId.Text}; Password={txtPassword.Text};Encrypt=True;TrustServerCertificate=True;";
            // Cleared before the try, so a failed load leaves no branches to choose from.
            cmbBranch.Items.Clear();
            try
            {
                cmbBranch.Items.AddRange(Helper.GetBranches().ToArray<object>());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var branch = cmbBranch.SelectedItem as ComboboxItem;
            var octets = new[] { txtIp1, txtIp2, txtIp3, txtIp4 };
            if (branch == null || cmbDeviceType.SelectedItem == null || octets.Any(o => o.Text == string.Empty))
            {
                MessageBox.Show("Please choose a branch and a type, and fill in the IP address.");
                return;
            }
            _devices.Add(new Device
            {
                BranchId = Convert.ToInt32(branch.Value),
                BranchName = branch.Text,
                DeviceType = cmbDeviceType.SelectedItem.ToString(),
                IpAddress = string.Join(".", octets.Select(o => o.Text))
            });
            ShowDevices();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstDevices.SelectedIndex >= 0)
            {
                _devices.RemoveAt(lstDevices.SelectedIndex);
                ShowDevices();
            }
        }

        private void ShowDevices()
        {
            lstDevices.Items.Clear();
            foreach (var device in _devices)
                lstDevices.Items.Add($"{device.BranchName}   {device.DeviceType}   {device.IpAddress}");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Interval is in minutes and must be above 0; an empty backup interval means no backup.
            var backUpInterval = 0;
            if (!int.TryParse(txtInterval.Text, out var interval) || interval <= 0)
            {
                MessageBox.Show("Interval must be a whole number of minutes above 0.");
                return;
            }
            // Only parsing is checked here, so a backup interval of 0 or below is saved as given.
            if (txtBackUpInterval.Text != string.Empty && !int.TryParse(txtBackUpInterval.Text, out backUpInterval))
            {
                MessageBox.Show("Backup interval must be empty or a whole number of minutes.");
                return;
            }
            Helper.SetSettings(new Company
            {
                Server = txtServer.Text,
                DataBase = txtDataBase.Text,
                UserId = txtUserId.Text,
                Password = txtPassword.Text,
                Interval = interval,
                BackUpPath = txtBackUpPath.Text,
                BackUpInterval = txtBackUpInterval.Text == string.Empty ? (int?)null : backUpInterval,
                Devices = _devices
            });
            Close();
        }
    }
}
