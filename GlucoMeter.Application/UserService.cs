/*
 * Builds patient models from the user table plus each user's devices, readings, daily schedule and
 * glucose range, each kept in its own repository injected through the constructor. GetAllUsers and
 * GetUserById load every row of the four related tables and join them to users in memory by
 * UserId. AddUser writes only through the user repository. UserKeyExists checks whether a stored
 * user has a given Key.
 */
using GlucoMeter.Application.Abstractions;
using GlucoMeter.Application.Extensions;
using GlucoMeter.Application.Interfaces;
using GlucoMeter.Application.Mapper;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;
using SQLite.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace GlucoMeter.Application
{
    public class UserService : CRUDService<UserDbObject>, IUserService
    {
        /// <summary>
        /// The related repositories are only read in this class. Their rows are written through
        /// their own services.
        /// </summary>
        private readonly IRepository<DeviceDbObject> deviceRepository;
        private readonly IRepository<GlucoseDbObject> glucoseRepository;
        private readonly IRepository<GlucoseLevelDbObject> glucoseLevelRepository;
        private readonly IRepository<DailyScheduleDbObject> dailySheduleRepository;
        public UserService(IRepository<UserDbObject> userRepository,
            IRepository<DeviceDbObject> deviceRepository,
            IRepository<GlucoseDbObject> glucoseRepository,
            IRepository<GlucoseLevelDbObject> glucoseLevelRepository,
            IRepository<DailyScheduleDbObject> dailySheduleRepository) : base(userRepository)
        {
            this.deviceRepository = deviceRepository;
            this.glucoseRepository = glucoseRepository;
            this.glucoseLevelRepository = glucoseLevelRepository;
            this.dailySheduleRepository = dailySheduleRepository;


        }

        public int AddUser(PatientModel newPatient)
        {
            // Only the mapped user row is inserted here; the related lists on the patient are not
            // stored by this call.
            return AddNew(UserMapper.ToDbObject(newPatient));
        }
        public List<PatientModel> GetAllUsers()
        {
            List<UserDbObject> userDbObjects = Repository.GetAll();
            List<DeviceDbObject> deviceDbObjects = deviceRepository.GetAll();
            List<GlucoseDbObject> glucoseDbObjects = glucoseRepository.GetAll();
            List<DailyScheduleDbObject> dailySheduleDbObjects = dailySheduleRepository.GetAll();
            List<GlucoseLevelDbObject> glucoseLevelDbObjects = glucoseLevelRepository.GetAll();
            List<PatientModel> patients = new List<PatientModel>();
            // Each user filters the full related lists, so the work grows with users times rows.
            // For example, 3 users and 100 readings mean 300 UserId comparisons for readings
            // alone.
            foreach (UserDbObject userDbObject in userDbObjects)
            {
                PatientModel userModel = UserMapper.ToModel(userDbObject);
                userModel.GlucoseList = glucoseDbObjects.Where(x => x.UserId == userModel.Id).ToGlucoseModelsList();

                userModel.DevicesList = deviceDbObjects.Where(x => x.UserId == userModel.Id).ToDeviceModelsList();

                // Find takes the first schedule for the user, or null if there is none.
                // DailySheduleMapper turns that into a null DailyScheduleModel.
                userModel.DailyScheduleModel = DailySheduleMapper.ToModel(dailySheduleDbObjects.Find(x => x.UserId == userModel.Id));

                userModel.GlucoseLevelModel = GlucoseLevelMapper.ToModel(glucoseLevelDbObjects.Find(x => x.UserId == userModel.Id));
                patients.Add(userModel);
            }
            return patients;
        }

        public PatientModel GetUserById(int id)
        {
            UserDbObject userDbObject = Repository.GetById(id);
            // An unknown id returns null before any related table is loaded.
            if (userDbObject == null) return null;
            PatientModel userModel = UserMapper.ToModel(userDbObject);

            List<DeviceDbObject> deviceDbObjects = deviceRepository.GetAll();
            List<GlucoseDbObject> glucoseDbObjects = glucoseRepository.GetAll();
            List<DailyScheduleDbObject> dailySheduleDbObjects = dailySheduleRepository.GetAll();
            List<GlucoseLevelDbObject> glucoseLevelDbObjects = glucoseLevelRepository.GetAll();

            userModel.DevicesList = deviceDbObjects.Where(x => x.UserId == userModel.Id).ToDeviceModelsList();
            userModel.GlucoseList = glucoseDbObjects.Where(x => x.UserId == userModel.Id).ToGlucoseModelsList();
            userModel.DailyScheduleModel = DailySheduleMapper.ToModel(dailySheduleDbObjects.Find(x => x.UserId == userModel.Id));
            userModel.GlucoseLevelModel = GlucoseLevelMapper.ToModel(glucoseLevelDbObjects.Find(x => x.UserId == userModel.Id));

            return userModel;

        }

        public bool UserKeyExists(string key)
        {
            // A null or empty key returns false without a query, so a user stored with an empty
            // Key is never reported.
            if (string.IsNullOrEmpty(key)) return false;
            return Repository.FindBy(user => user.Key == key).Any();
        }

    }
}
