/*
 * Keeps a lookup table of device types keyed by model number and fills it at construction. The
 * constructor calls InitializeDeviceTypes, which inserts each built-in entry only when HasModel
 * finds no stored row with that Model. Constructing the service again on an existing database
 * therefore adds no second copy of those models. The three getters query rows by Model and return
 * the name, or a pack URI into the application's logo or photo resources. Each getter logs an
 * error and returns null when nothing matches, and uses the first row when several match.
 */
using GlucoMeter.Model.Models;

using SQLite.DatabaseObjects;
using GlucoMeter.Application.Abstractions;
using GlucoMeter.Application.Interfaces;

using SQLite.Interfaces;
using System.Linq;
using System.Collections.Generic;
using log4net;


namespace GlucoMeter.Application
{
    public class DeviceTypeService : CRUDService<DeviceTypeDbObject>, IDeviceTypeService
    {
        public DeviceTypeService(IRepository<DeviceTypeDbObject> repository) : base(repository)
        {
            // Seeding runs on every construction, so each new instance issues one FindBy per
            // built-in entry. The static Log field is initialised before any instance constructor
            // runs, so logging works inside this call.
            InitializeDeviceTypes();
        }

        private static readonly ILog Log = LogManager
            .GetLogger(typeof(DeviceTypeService));



        public string GetNameByModel(string model)
        {
            // FindBy returns a List, so Any, Count and First each re-run the Select over that
            // in-memory list and do not query the database again.
            IEnumerable<string> deviceTypeNames =
                Repository.FindBy(deviceType => deviceType.Model == model)
                    .Select(deviceType => deviceType.Name);

            if (!deviceTypeNames.Any())
            {
                Log.Error("DeviceTypeService.GetNameByModel() hasn't found a model: " + model);
                return null;
            }

            if (deviceTypeNames.Count() > 1)
            {
                Log.Warn("DeviceTypeService.GetNameByModel() found more than 1 model: " + model);
            }

            return deviceTypeNames.First();
        }

        public string GetLogoPathByModel(string model)
        {
            IEnumerable<string> deviceLogosPath =
                Repository.FindBy(deviceType => deviceType.Model == model)
                    .Select(deviceType => deviceType.LogoPath);

            if (!deviceLogosPath.Any())
            {
                Log.Error("DeviceTypeService.GetLogoPathByModel() hasn't found a model: " + model);
                return null;
            }

            if (deviceLogosPath.Count() > 1)
            {
                Log.Warn("DeviceTypeService.GetLogoPathByModel() found more than 1 model: " + model);
            }
          
            string logoPath = deviceLogosPath.First();
            string logoAbsolutePath = "pack://application:,,,/Resources/DeviceTypesLogos/" + logoPath;
            return logoAbsolutePath;
        }

        public string GetPhotoPathByModel(string model)
        {
            IEnumerable<string> devicePhotosPath =
                Repository.FindBy(deviceType => deviceType.Model == model)
                    .Select(deviceType => deviceType.PhotoPath);

            if (!devicePhotosPath.Any())
            {
                Log.Error("DeviceTypeService.GetPhotoPathByModel() hasn't found a model: " + model);
                return null;
            }

            if (devicePhotosPath.Count() > 1)
            {
                Log.Warn("DeviceTypeService.GetPhotoPathByModel() found more than 1 model: " + model);
            }

            string photoPath = devicePhotosPath.First();
            // Photos are built the same way as logos, but under the Resources/DeviceTypesPhotos
            // folder.
            string photoAbsolutePath = "pack://application:,,,/Resources/DeviceTypesPhotos/" + photoPath;
            return photoAbsolutePath;
        }




        /// <summary>
        /// Returns true when at least one row has the model. The two count checks only write log
        /// entries.
        /// </summary>
        private bool HasModel(string model)
        {
            List<DeviceTypeDbObject> deviceTypes =
                Repository.FindBy(deviceType => deviceType.Model == model);

            if (!deviceTypes.Any())
            {
                Log.Info("DeviceTypeService.hasModel() hasn't found a model " + model);
            }


            if (deviceTypes.Count() > 1)
            {
                Log.Warn("DeviceTypeService.hasModel() found more than 1 model: " + model);
            }

            return deviceTypes.Any();
        }


        private void InitializeDeviceTypes()
        {
            // The two "iXell Audio" entries share a name and images under different models, 4237
            // and 4137. Lookups go by Model, so both models resolve to the same name and images.
            List<DeviceTypeDbObject> deviceTypesList = new List<DeviceTypeDbObject>
            {
                new DeviceTypeDbObject  { PhotoPath = "iXell_oled.png", LogoPath = "iXell_oled.png", Model = "4234", Name ="iXell OLED" },
                new DeviceTypeDbObject  { PhotoPath = "GlucoSensePro.png", LogoPath = "GlucoSensePro.png", Model = "4116", Name = "Glucosense Pro" },
                new DeviceTypeDbObject  { PhotoPath = "iXell.png", LogoPath = "iXell.png", Model = "4231", Name = "iXell" },
                new DeviceTypeDbObject  { PhotoPath = "iXellAudio.png", LogoPath = "iXellAudio.png", Model = "4237", Name = "iXell Audio" },
                new DeviceTypeDbObject  { PhotoPath = "iXellAudio.png", LogoPath = "iXellAudio.png", Model = "4137", Name = "iXell Audio" },
                new DeviceTypeDbObject  { PhotoPath = "GlucoMaxx.png", LogoPath = "GlucoMaxx.png", Model = "4277", Name = "Glucomaxx" },
            };

            foreach (DeviceTypeDbObject device in deviceTypesList)
            {
                // An entry is skipped as soon as its Model exists, even if the stored row has a
                // different name or paths. Editing this list therefore does not change rows that
                // are already stored.
                if (HasModel(device.Model))
                {
                    continue;
                }
                AddNew(device);
            }
            Log.Debug("DeviceTypeService.InitializeDeviceTypes() ended.");
        }


    }
}
