// Stand-in for the meter maker's PC-link SDK (the meter). Not the maker's code: the meter is a
// text file. Its first line is "serial number,model"; each further line is one reading,
// "yyyy-MM-dd HH:mm,glucose,type,ambient,code", type being a BloodGlucoseType name. The clock is
// kept as an offset from the system time while the meter is connected.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TaiDoc.PcLink.Meter.Record;

namespace TaiDoc.PcLink.Meter
{
    /// <summary>
    /// The file meter has one user.
    /// </summary>
    public enum MeterUserNo
    {
        MeterUser1
    }

    public abstract class AbstractMeter
    {
        private readonly string path;
        private TimeSpan clockOffset;
        private bool poweredOn = true;

        protected AbstractMeter(string path)
        {
            this.path = path;
        }

        public string GetSerialNumber()
        {
            return ReadHeader()[0];
        }

        public string GetModel()
        {
            return ReadHeader()[1];
        }

        /// <summary>
        /// The first line: serial number and model.
        /// </summary>
        private string[] ReadHeader()
        {
            return ReadLines()[0].Split(',').Select(field => field.Trim()).ToArray();
        }

        public DateTime GetDateTime()
        {
            ReadLines();
            return DateTime.Now + clockOffset;
        }

        public void SetDateTime(DateTime dateTime)
        {
            ReadLines();
            clockOffset = dateTime - DateTime.Now;
        }

        public int GetRecordAmount(MeterUserNo userNo)
        {
            return ReadLines().Length - 1;
        }

        public AbstractRecord GetRecord(int index, MeterUserNo userNo)
        {
            string[] fields = ReadLines()[index + 1].Split(',');
            return new BloodGlucose
            {
                MeasureDateTime = DateTime.ParseExact(fields[0].Trim(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                Glucose = int.Parse(fields[1], CultureInfo.InvariantCulture),
                BGTypeData = (BloodGlucoseType)Enum.Parse(typeof(BloodGlucoseType), fields[2].Trim()),
                Ambient = double.Parse(fields[3], CultureInfo.InvariantCulture),
                CodeNo = int.Parse(fields[4], CultureInfo.InvariantCulture)
            };
        }

        public void ClearAllRecords(MeterUserNo userNo)
        {
            File.WriteAllLines(path, ReadLines().Take(1));
        }

        public void PowerOff()
        {
            poweredOn = false;
        }

        /// <summary>
        /// The meter answers while it is on and its file is there.
        /// </summary>
        private string[] ReadLines()
        {
            if (!poweredOn || !File.Exists(path))
                throw new IOException("The meter does not answer");
            return File.ReadAllLines(path).Where(line => line.Trim().Length > 0).ToArray();
        }
    }

    internal sealed class TextFileMeter : AbstractMeter
    {
        public TextFileMeter(string path) : base(path)
        {
        }
    }
}
