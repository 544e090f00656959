/*
 * Manages stored devices, treating the serial number as the lookup key. Every lookup loads all
 * device rows with Repository.GetAll and filters them in memory. InsertWithoutDuplicate adds a row
 * only when no stored row has the same serial number. DeleteBySerialNumber removes every matching
 * row and logs a warning when there is more than one. Results are converted to DeviceModel through
 * extension mappers.
 */
using GlucoMeter.Application.Abstractions;
using GlucoMeter.Application.Extensions;
using GlucoMeter.Application.Interfaces;
using GlucoMeter.Application.Mapper;
using GlucoMeter.Model.Models;
using log4net;
using SQLite.DatabaseObjects;
using SQLite.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace GlucoMeter.Application
{
    public class DeviceService : CRUDService<DeviceDbObject>, IDeviceService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceService));
        public DeviceService(IRepository<DeviceDbObject> repository) : base(repository) { }

        public bool InsertWithoutDuplicate(DeviceDbObject item)
        {
            List<DeviceDbObject> dbObjects = Repository.GetAll();
            // The match is exact string equality on SerialNumber. The method returns true only
            // when it inserted the row through the base AddNew.
            if (dbObjects.FirstOrDefault(x => x.SerialNumber == item.SerialNumber) == null)
            {
                log.Debug("DeviceService.InsertWithoutDuplicate() hasn't found a duplicate");
                AddNew(item);
                return true;
            }
            else
            {
                log.Debug("DeviceService.InsertWithoutDuplicate() found a duplicate");
                return false;
            }
        }


        public bool DeleteBySerialNumber(string serialNumber)
        {
            List<DeviceDbObject> deviceDbObjects = Repository.GetAll();
            List<DeviceDbObject> devicesToDelete = deviceDbObjects.FindAll(x => x.SerialNumber == serialNumber).ToList();
            if (devicesToDelete.Any())
            {
                if (devicesToDelete.Count > 1)
                {
                    log.Warn("DeviceService.DeleteBySerialNumber() found more than 1 device to delete");
                }
                else
                {
                    log.Debug("DeviceService.DeleteBySerialNumber() found 1 device to delete");
                }

                // Rows are deleted one at a time by Id through the base DeleteById. The method
                // returns true whenever at least one match was found, whatever those calls return.
                foreach (DeviceDbObject dbObject in devicesToDelete)
                {
                    DeleteById(dbObject.Id);
                }

                return true;
            }
            else
            {
                log.Info("DeviceService.DeleteBySerialNumber() hasn't found any device to delete");
                return false;
            }
        }
        public List<DeviceModel> GetbyUserId(int userId)
        {
            List<DeviceDbObject> deviceDbObjects = Repository.GetAll();
            // Only devices whose UserId equals the argument are kept. The log entry marks a user
            // with no devices, and the list is still converted and returned.
            List<DeviceDbObject> userDevices = deviceDbObjects.FindAll(x => x.UserId == userId).ToList();
            if (!userDevices.Any())
            {
                log.Debug("DeviceService.GetbyUserId() returned an empty list");
            }
            return userDevices.ToDeviceModelsList();
        }
        public DeviceModel GetBySerialNumber(string serialNumber)
        {
            List<DeviceDbObject> deviceDbObjects = Repository.GetAll();
            // An empty table returns null before the log below is written, so only a non-empty
            // table without a match is logged.
            if (deviceDbObjects.Count == 0)
                return null;
            // If several rows share the serial number, the first one in the order GetAll returned
            // wins.
            DeviceDbObject deviceDbObject = deviceDbObjects.FirstOrDefault(x => x.SerialNumber == serialNumber);
            if (deviceDbObject == null)
            {
                log.Info("DeviceService.serialNumber() hasn't found a device for serialNumber: " + serialNumber);
                return null;
            }
            return deviceDbObject.ToModel();
        }
    }
}
