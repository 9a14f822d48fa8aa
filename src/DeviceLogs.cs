/*
 * Wraps a list of Attendance records so Helper can write them as one encrypted XML file.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralbevik.DataImport
{
    public class DeviceLogs
    {
        public DeviceLogs()
        {
            // An empty list, not null, so a new instance serializes with no records.
            Log = new List<Attendance>();
        }

        public List<Attendance> Log { get; set; }
    }
}
