/*
 * Row of a patient's target range, matching GlucoseLevelModel.
 */
namespace SQLite.DatabaseObjects
{
    public class GlucoseLevelDbObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public double RangeStart { get; set; }
        public double RangeEnd { get; set; }
    }
}
