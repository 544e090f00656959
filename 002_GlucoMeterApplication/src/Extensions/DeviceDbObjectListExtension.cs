using System.Collections.Generic;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Extensions
{
    public static class DeviceDbObjectListExtension
    {
        /// <summary>
        /// UserId is not copied, so every model in the result has the default UserId even when the
        /// record has an owner.
        /// </summary>
        public static List<DeviceModel> ToDeviceModelsList(this IEnumerable<DeviceDbObject> deviceDbObjects)
        {
            var deviceList = new List<DeviceModel>();
            foreach (var bgRecord in deviceDbObjects)
            {
                var deviceRecord = new DeviceModel()
                {
                    Id = bgRecord.Id,
                    Model = bgRecord.Model,
                    ProductId = bgRecord.ProductId,
                    VendorId = bgRecord.VendorId,
                    SerialNumber = bgRecord.SerialNumber
                };
                deviceList.Add(deviceRecord);
            }
            return deviceList;
        }
    }
}
