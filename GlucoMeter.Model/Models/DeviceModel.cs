namespace GlucoMeter.Model.Models
{
    /// <summary>
    /// A patient's meter, identified by its serial number.
    /// </summary>
    public class DeviceModel
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string SerialNumber { get; set; }
        public string Model { get; set; }
        public int ProductId { get; set; }
        public int VendorId { get; set; }
    }
}
