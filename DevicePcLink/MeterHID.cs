/*
 * Vendor and product id that the HID check counts devices by.
 */
namespace DevicePcLink
{
    public static class MeterHID
    {
        public static int VendorId = 4292;
        public static int ProductId = 60032;
    }
}
