using System;
using GlucoMeter.Model.Enum;

namespace GlucoMeter.Model.Models
{
    /// <summary>
    /// One blood glucose reading of a patient, in mg/dL as the meter gives it.
    /// </summary>
    public class GlucoseModel
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public double Ambient { get; set; }
        public int CodeNo { get; set; }
        public DateTime Date { get; set; }
        public double Glucose { get; set; }
        public MeasurementTime MeasurementTime { get; set; }
    }
}
