// Stand-in for the time clock SDK's COM class (zkemkeeper.CZKEM), compiled into the program in
// place of the device and its Windows COM server. The time clock at address A is the text file
// devices/A.txt under the working folder, one punch a line:
//   EnrollNumber,VerifyMode,InOutMode,yyyy-MM-dd HH:mm:ss
// No file: Connect_Net answers false, as an unreachable device does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace zkemkeeper
{
    public class CZKEM : IZKEM
    {
        private string _logFile;
        private readonly Queue<string[]> _punches = new Queue<string[]>();

        public bool Connect_Net(string IPAdd, int Port)
        {
            var file = Path.Combine("devices", IPAdd + ".txt");
            _logFile = File.Exists(file) ? file : null;
            return _logFile != null;
        }

        public void Disconnect()
        {
            _logFile = null;
            _punches.Clear();
        }

        public bool ReadGeneralLogData(int dwMachineNumber)
        {
            if (_logFile == null)
                return false;
            _punches.Clear();
            foreach (var line in File.ReadAllLines(_logFile))
            {
                var fields = line.Split(',');
                if (fields.Length == 4)
                    _punches.Enqueue(fields);
            }
            return true;
        }

        public bool GetGeneralLogDataStr(int dwMachineNumber, ref int dwEnrollNumber, ref int dwVerifyMode, ref int dwInOutMode, ref string TimeStr)
        {
            if (_punches.Count == 0)
                return false;
            var punch = _punches.Dequeue();
            dwEnrollNumber = int.Parse(punch[0], CultureInfo.InvariantCulture);
            dwVerifyMode = int.Parse(punch[1], CultureInfo.InvariantCulture);
            dwInOutMode = int.Parse(punch[2], CultureInfo.InvariantCulture);
            TimeStr = punch[3].Trim();
            return true;
        }

        public bool SSR_GetGeneralLogData(int dwMachineNumber, out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode, out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, ref int dwWorkCode)
        {
            var enrollNumber = 0;
            dwVerifyMode = 0;
            dwInOutMode = 0;
            var time = string.Empty;
            var read = GetGeneralLogDataStr(dwMachineNumber, ref enrollNumber, ref dwVerifyMode, ref dwInOutMode, ref time);
            var when = read ? DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : DateTime.MinValue;
            dwEnrollNumber = enrollNumber.ToString(CultureInfo.InvariantCulture);
            dwYear = when.Year;
            dwMonth = when.Month;
            dwDay = when.Day;
            dwHour = when.Hour;
            dwMinute = when.Minute;
            dwSecond = when.Second;
            return read;
        }
    }
}
