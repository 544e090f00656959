using System;

namespace SQLite.DatabaseObjects
{
    /// <summary>
    /// A reading's row; MeasurementTime holds the enum's name.
    /// </summary>
    public class GlucoseDbObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public double Ambient { get; set; }
        public int CodeNo { get; set; }
        public DateTime Date { get; set; }
        public double Glucose { get; set; }
        public string MeasurementTime { get; set; }
    }
}
