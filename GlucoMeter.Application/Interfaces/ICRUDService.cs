/*
 * Declares the shared CRUD contract and one service contract per stored entity. Each contract
 * inherits CRUD over its database object and adds model-typed or lookup methods.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Interfaces
{
    public interface ICRUDService<T>
    {
        List<T> GetAll();
        T GetById(int id);
        bool Update(T item);
        int AddNew(T item);
        bool DeleteById(int id);
        bool DeleteById(T item);
        List<T> FindBy(Expression<Func<T, bool>> predicate);
    }

    /// <summary>
    /// GetAll and GetById here take the same parameters as the inherited members but return models,
    /// so they hide them. Calls through this interface get models, while calls through
    /// ICRUDService&lt;DailyScheduleDbObject&gt; get database objects. An implementing class must
    /// implement one member of each pair explicitly.
    /// </summary>
    public interface IDailyScheduleService : ICRUDService<DailyScheduleDbObject>
    {
        List<DailyScheduleModel> GetAll();
        int AddNew(DailyScheduleModel dailyScheduleModel);
        DailyScheduleModel GetById(int id);
        DailyScheduleModel CreateDefault();
    }

    public interface IDeviceService : ICRUDService<DeviceDbObject>
    {
        bool InsertWithoutDuplicate(DeviceDbObject item);
        DeviceModel GetBySerialNumber(string serialNumber);
        bool DeleteBySerialNumber(string serialNumber);
        List<DeviceModel> GetbyUserId(int userId);
    }

    public interface IDeviceTypeService : ICRUDService<DeviceTypeDbObject>
    {
        string GetNameByModel(string model);
        string GetPhotoPathByModel(string model);
        string GetLogoPathByModel(string model);
    }

    public interface IGlucoseLevelService : ICRUDService<GlucoseLevelDbObject>
    {
        /// <summary>
        /// AddNew and Update take a model and return void, so they overload the inherited int and
        /// bool versions instead of hiding them. GetById hides the inherited member as in
        /// IDailyScheduleService.
        /// </summary>
        void AddNew(GlucoseLevelModel glucoseLevel);
        GlucoseLevelModel GetById(int id);
        GlucoseLevelModel GetByUserId(int userId);
        void Update(GlucoseLevelModel glucoseLevelModel);
        void DeleteByUserId(int userId);
        GlucoseLevelModel CreateDefault();
    }

    public interface IGlucoseService : ICRUDService<GlucoseDbObject>
    {
        List<GlucoseModel> GetByUserId(int userId);
        DateTime GetFirstDateByUserId(int userId);
        void DeleteAllByUserId(int userId);
        void InsertCollection(List<GlucoseModel> glucoses);
    }

    public interface IUserService : ICRUDService<UserDbObject>
    {
        int AddUser(PatientModel newUser);
        List<PatientModel> GetAllUsers();
        PatientModel GetUserById(int id);
        bool UserKeyExists(string key);
    }
}
