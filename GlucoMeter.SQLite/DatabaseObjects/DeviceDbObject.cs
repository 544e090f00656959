/*
 * Row of a patient's meter, matching DeviceModel; UserId links it to the user row.
 */
namespace SQLite.DatabaseObjects
{
    public class DeviceDbObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public string SerialNumber { get; set; }
        public string Model { get; set; }
        public int ProductId { get; set; }
        public int VendorId { get; set; }
    }
}
