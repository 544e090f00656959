/*
 * Converts a sequence of stored device records into a new list of device models, copying the same
 * six fields that DeviceMapper.ToModel copies.
 */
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
            // Enumerates once, so output order matches input order; an empty sequence gives an
            // empty list, and a null one throws here.
            foreach (var deviceDbObject in deviceDbObjects)
            {
                var deviceRecord = new DeviceModel()
                {
                    Id = deviceDbObject.Id,
                    UserId = deviceDbObject.UserId,
                    Model = deviceDbObject.Model,
                    ProductId = deviceDbObject.ProductId,
                    VendorId = deviceDbObject.VendorId,
                    SerialNumber = deviceDbObject.SerialNumber
                };
                deviceList.Add(deviceRecord);
            }
            return deviceList;
        }
    }
}
