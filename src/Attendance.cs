/*
 * Holds one attendance record read from a device: branch, enroll number, verify and in/out codes,
 * device address, and sign-in date and time.
 */
using System;
using System.Xml.Serialization;

namespace Ralbevik.DataImport
{
    public class Attendance
    {
        public int BranchId;
        public int EnrollNumber;
        public int InOutMode;
        public string IpAddress;
        public string SignInDate;
        public DateTime SignInDateTime;
        public string SignInTime;
        public int VerifyMode;
    }
}
