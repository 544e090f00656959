namespace GlucoMeter.Model.Models
{
    /// <summary>
    /// A patient's target glucose range, in the same unit as the readings.
    /// </summary>
    public class GlucoseLevelModel
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public double RangeStart { get; set; }
        public double RangeEnd { get; set; }
    }
}
