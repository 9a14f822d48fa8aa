/*
 * Static helpers shared across the program: SQL Server calls built on one shared connection
 * string, a database backup that reports its outcome through two static properties, and
 * DES-encrypted XML files for Company settings and DeviceLogs. It also has key handlers that turn
 * a text box into one IP octet field. connectionString must be set before any database call, and
 * dbName before a backup. Every encrypt and decrypt method uses the same key and IV, so a file can
 * be read back only with the pair it was written with.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Ralbevik.DataImport
{
    public class Helper
    {
        /// <summary>
        /// The key and IV are used as ASCII bytes, and DES needs exactly eight bytes for each, so
        /// both strings must stay eight ASCII characters long.
        /// </summary>
        private static string rgbIV = "IVHOLDER";
        private static string rgbKey = "KEYHOLDR";
        /// <summary>
        /// Every database method below opens its own connection from this string.
        /// </summary>
        public static string connectionString;
        public static string dbName;
        public static string ExportDate;
        public static int UserId = 0;

        /// <summary>
        /// Both are reset at the start of each BackUpDataBase call, so they describe only the most
        /// recent attempt.
        /// </summary>
        public static string BackUpError { get; set; }

        public static bool IsBackUpSuccessful { get; set; }

        /// <summary>
        /// Runs BACKUP DATABASE on the server, so SavePath is a path on the server machine, not on
        /// this one.
        /// </summary>
        public static void BackUpDataBase(string SavePath)
        {
            IsBackUpSuccessful = false;
            BackUpError = string.Empty;
            // A backup runs only when the connection string is non-empty and lacks the excluded
            // host suffix; otherwise no connection is opened and only BackUpError is set.
            if (!string.IsNullOrEmpty(connectionString) && !connectionString.Contains(".hostedresource.com"))
            {
                using (var sqlConnection = new SqlConnection(connectionString))
                {
                    try
                    {
                        sqlConnection.Open();
                        // FORMAT starts a new media set, so an existing backup file at SavePath is
                        // overwritten rather than appended to.
                        using (var cmd = new SqlCommand("BACKUP DATABASE @dbName TO DISK = @savePath WITH FORMAT,MEDIANAME = 'Z_SQLServerBackups',NAME = @backupName;", sqlConnection))
                        {
                            cmd.Parameters.AddWithValue("@dbName", (object)dbName ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@savePath", (object)SavePath ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@backupName", "Full Backup of " + dbName);
                            try
                            {
                                // Process Backup
                                cmd.ExecuteNonQuery();
                                IsBackUpSuccessful = true;
                            }
                            catch (Exception ex)
                            {
                                IsBackUpSuccessful = false;
                                BackUpError = ex.Message;
                                // The server's access-denied text is replaced with a message about
                                // folder permissions; any other error text is kept as it is.
                                if (BackUpError.Contains("Access is denied"))
                                    BackUpError = "You do not have persmission to write in the folder you have selected. Please check the security in that folder.";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures to open the connection; errors from the backup command
                        // itself are handled by the inner catch.
                        IsBackUpSuccessful = false;
                        BackUpError = ex.Message;
                    }
                }
            }
            else
                BackUpError = "You donot have permission.";
        }

        public static void BindIpAddressTextBox(TextBox textBox)
        {
            textBox.TextAlign = HorizontalAlignment.Center;
            textBox.KeyPress += new KeyPressEventHandler(textBoxNumber_KeyPress);
            textBox.KeyUp += new KeyEventHandler(textBoxNumber_KeyUp);
        }

        public static string GetDatabaseIP()
        {
            return new SqlConnectionStringBuilder(connectionString).DataSource;
        }

        /// <summary>
        /// Reverses EncryptAndSerialize: the XML deserializer reads straight from the decrypting
        /// stream. A missing file, or one encrypted differently, throws.
        /// </summary>
        private static Company DecryptAndDeserialize(string filename)
        {
            using (FileStream fsread = File.Open(filename, FileMode.Open))
            {
                DES des = new DESCryptoServiceProvider();
                using (CryptoStream s = new CryptoStream(fsread, des.CreateDecryptor(ASCIIEncoding.ASCII.GetBytes(rgbKey), ASCIIEncoding.ASCII.GetBytes(rgbIV)), CryptoStreamMode.Read))
                {
                    var xSerial = new XmlSerializer(typeof(Company));
                    return (Company)xSerial.Deserialize(s);
                }
            }
        }

        private static DeviceLogs DecryptAndDeserializeAttendances(string filename)
        {
            using (FileStream fsread = File.Open(filename, FileMode.Open))
            {
                DES des = new DESCryptoServiceProvider();
                using (CryptoStream s = new CryptoStream(fsread, des.CreateDecryptor(ASCIIEncoding.ASCII.GetBytes(rgbKey), ASCIIEncoding.ASCII.GetBytes(rgbIV)), CryptoStreamMode.Read))
                {
                    var xSerial = new XmlSerializer(typeof(DeviceLogs));
                    return (DeviceLogs)xSerial.Deserialize(s);
                }
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Disposing the CryptoStream writes the final
        /// padded block, so the file is complete only after the using block ends.
        /// </summary>
        private static void EncryptAndSerialize(string filename, Company obj)
        {
            using (FileStream fsOut = File.Open(filename, FileMode.Create))
            {
                DES des = new DESCryptoServiceProvider();
                using (CryptoStream cryptostream = new CryptoStream(fsOut, des.CreateEncryptor(ASCIIEncoding.ASCII.GetBytes(rgbKey), ASCIIEncoding.ASCII.GetBytes(rgbIV)), CryptoStreamMode.Write))
                {
                    var xSerial = new XmlSerializer(typeof(Company));
                    xSerial.Serialize(cryptostream, obj);
                }
            }
        }

        public static void EncryptAndSerializeAttendances(string filename, DeviceLogs obj)
        {
            using (FileStream fsOut = File.Open(filename, FileMode.Create))
            {
                DES des = new DESCryptoServiceProvider();
                using (CryptoStream cryptostream = new CryptoStream(fsOut, des.CreateEncryptor(ASCIIEncoding.ASCII.GetBytes(rgbKey), ASCIIEncoding.ASCII.GetBytes(rgbIV)), CryptoStreamMode.Write))
                {
                    var xSerial = new XmlSerializer(typeof(DeviceLogs));
                    xSerial.Serialize(cryptostream, obj);
                }
            }
        }

        /// <summary>
        /// Runs any SQL text on a fresh connection with a 60-second timeout and discards any
        /// result.
        /// </summary>
        public static void ExecuteNonQuery(string sql)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                conn.Open();
                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = 60;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Because this is an iterator, nothing connects until the caller enumerates. The
        /// connection stays open across yields and closes when enumeration ends or the enumerator
        /// is disposed.
        /// </summary>
        public static IEnumerable<ComboboxItem> GetBranches()
        {
            using var conn = new SqlConnection(connectionString); conn.Open();
            var cmd = new SqlCommand("select * from Branch", conn) { CommandType = System.Data.CommandType.Text };
            using (var dr = cmd.ExecuteReader())
            {
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        yield return new ComboboxItem()
                        {
                            Value = Convert.ToString(dr["Id"]),
                            Text = Convert.ToString(dr["Name"])
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Calls the stored procedure for one device address and branch and returns the first
        /// column of the first row as text; a NULL value comes back as an empty string.
        /// </summary>
        public static string GetMaxAttendanceDate(string IpAddress, int BranchId)
        {
            using var conn = new SqlConnection(connectionString); conn.Open();
            var cmd = new SqlCommand("GetMaxAttendanceDate", conn) { CommandType = System.Data.CommandType.StoredProcedure };
            cmd.Parameters.Add(new SqlParameter("IpAddress", IpAddress));
            cmd.Parameters.Add(new SqlParameter("BranchId", BranchId));
            return cmd.ExecuteScalar().ToString();
        }

        public static Company GetSettings()
        {
            // The file name is relative, so it is looked up in the current working directory. With
            // no file this returns null, which callers must handle.
            if (File.Exists("settings.ez"))
            {
                return DecryptAndDeserialize("settings.ez");
            }
            return null;
        }

        public static void SetSettings(Company company)
        {
            EncryptAndSerialize("settings.ez", company);
        }

        /// <summary>
        /// Enter or '.' moves the focus on, so typing "192." fills one box and jumps to the next.
        /// Digits and backspace pass through, and any other key is dropped.
        /// </summary>
        private static void textBoxNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '.')
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
            else if ((e.KeyChar < '0' || e.KeyChar > '9') && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
        }

        private static void textBoxNumber_KeyUp(object sender, KeyEventArgs e)
        {
            var textBox = (TextBox)sender;
            // Values over 255 are clamped: typing 300 shows 255, and because that is three
            // characters the focus also moves on.
            if (textBox.Text != string.Empty && Convert.ToInt32(textBox.Text) > 255)
            {
                textBox.Text = "255";
            }

            if (textBox.Text.Length == 3)
            {
                SendKeys.Send("{TAB}");
            }
        }
    }
}
