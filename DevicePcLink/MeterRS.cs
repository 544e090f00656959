/*
 * Serial ids to match, where any vendor and product pairing counts.
 */
namespace DevicePcLink
{
    public static class MeterRS
    {
        public static int[] VendorId = { 4292 };
        public static int[] ProductId = { 16950, 60000 };
    }
}
