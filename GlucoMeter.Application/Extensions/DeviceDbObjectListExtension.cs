using System.Collections.Generic;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Extensions
{
    public static class DeviceDbObjectListExtension
    {
        public static List<DeviceModel> ToDeviceModelsList(this IEnumerable<DeviceDbObject> deviceDbObjects)
        {
            var deviceList = new List<DeviceModel>();
            foreach (var bgRecord in deviceDbObjects)
            {
                var deviceRecord = new DeviceModel()
                {
                    Id = bgRecord.Id,
                    UserId = bgRecord.UserId,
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
