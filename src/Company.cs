/*
 * Holds the settings that Helper stores encrypted in settings.ez: database server and login,
 * backup path and interval, an interval, and the list of devices.
 */
using System.Collections.Generic;

namespace Ralbevik.DataImport
{
    public class Company
    {
        public Company()
        {
            // Starts with an empty device list, so devices can be added without a null check.
            Devices = new List<Device>();
        }

        public int? BackUpInterval { get; set; }

        public string BackUpPath { get; set; }

        public string DataBase { get; set; }

        public List<Device> Devices { get; set; }

        public int Interval { get; set; }

        public string Password { get; set; }

        public string Server { get; set; }

        public string UserId { get; set; }
    }
}
