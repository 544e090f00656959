// Stand-in for the meter maker's PC-link SDK (records). Not the maker's code.
using System;

namespace TaiDoc.PcLink.Meter.Record
{
    public abstract class AbstractRecord
    {
    }

    public enum BloodGlucoseType
    {
        BeforeDinner,
        FastingBloodGlusoce,
        PostDinner,
        RandomBloodGlucose
    }

    /// <summary>
    /// One reading: glucose in mg/dL, ambient temperature and the strip code.
    /// </summary>
    public class BloodGlucose : AbstractRecord
    {
        public DateTime MeasureDateTime { get; set; }
        public int Glucose { get; set; }
        public BloodGlucoseType BGTypeData { get; set; }
        public double Ambient { get; set; }
        public int CodeNo { get; set; }
    }
}
