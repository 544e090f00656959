/*
 * Copies the six device fields between the stored device object and the device model in both
 * directions, so a round trip keeps them. Neither method checks for null, so a null receiver
 * throws NullReferenceException.
 */
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Mapper
{
    public static class DeviceMapper
    {
        public static DeviceModel ToModel(this DeviceDbObject domain)
        {
            var  deviceModel = new DeviceModel
            {
                Id = domain.Id,
                UserId = domain.UserId,
                SerialNumber = domain.SerialNumber,
                Model = domain.Model,
                ProductId = domain.ProductId,
                VendorId = domain.VendorId
            };
            return deviceModel;
        }

        /// <summary>
        /// Builds a new database object and leaves the given model unchanged.
        /// </summary>
        public static DeviceDbObject ToDbObject(this DeviceModel domain)
        {
            var deviceDbModel = new DeviceDbObject
            {
                Id = domain.Id,
                UserId = domain.UserId,
                SerialNumber = domain.SerialNumber,
                Model = domain.Model,
                ProductId = domain.ProductId,
                VendorId = domain.VendorId
            };
            return deviceDbModel;
        }
    }
}
