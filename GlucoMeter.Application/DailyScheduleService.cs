/*
 * Converts daily schedule records between the stored database object and the model through
 * DailySheduleMapper, using the Repository supplied by the generic CRUD base class. Reads and
 * writes each map once on the way in or out. CreateDefault builds a model in memory with eight
 * fixed times of day; nothing is stored until a caller passes it to AddNew.
 */
using GlucoMeter.Application.Abstractions;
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
    public class DailyScheduleService : CRUDService<DailyScheduleDbObject>, IDailyScheduleService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DailyScheduleService));
        public DailyScheduleService(IRepository<DailyScheduleDbObject> repository) : base(repository)
        {
        }
        public List<DailyScheduleModel> GetAll()
        {
            // GetAll only logs when the table is empty; it still returns an empty list in that
            // case.
            List<DailyScheduleDbObject> dailySheduleDbObjects = Repository.GetAll();
            if (!dailySheduleDbObjects.Any())
                log.Debug("DailyScheduleService.GetAll() return an empty list");
            return dailySheduleDbObjects.Select(dbObj => DailySheduleMapper.ToModel(dbObj)).ToList();
        }

        public int AddNew(DailyScheduleModel dailyScheduleModel)
        {
            // ToDbObject returns null for a null model, so a null argument reaches
            // Repository.Insert as null.
            DailyScheduleDbObject dailyScheduleDbObject = DailySheduleMapper.ToDbObject(dailyScheduleModel);
            return Repository.Insert(dailyScheduleDbObject);
        }
        public DailyScheduleModel GetById(int id)
        {
            DailyScheduleDbObject dailyScheduleDbObject = Repository.GetById(id);
            // If the repository yields null for an unknown id, ToModel returns null, so the caller
            // gets null rather than an empty model.
            return DailySheduleMapper.ToModel(dailyScheduleDbObject);
        }
        public bool DeleteById(DailyScheduleModel dailyScheduleModel)
        {
            // The whole model is mapped back, including its Id, so the model passed in must carry
            // the Id of the stored row.
            DailyScheduleDbObject dailyScheduleDbObject = DailySheduleMapper.ToDbObject(dailyScheduleModel);
            return Repository.Delete(dailyScheduleDbObject);
        }

        public DailyScheduleModel CreateDefault()
        {
            // The times run from 02:00 to 22:00. Id and UserId are not set here.
            DailyScheduleModel dailyScheduleModel = new DailyScheduleModel()
            {
                Morning = new System.TimeSpan(02, 0, 0),
                BeforeBreakfast = new System.TimeSpan(07, 0, 0),
                AfterBreakfast = new System.TimeSpan(09, 0, 0),
                BeforeDinner = new System.TimeSpan(12, 0, 0),
                AfterDinner = new System.TimeSpan(14, 0, 0),
                BeforeSupper = new System.TimeSpan(18, 0, 0),
                AfterSupper = new System.TimeSpan(20, 0, 0),
                Night = new System.TimeSpan(22, 0, 00),
            };
            return dailyScheduleModel;
        }
    }
}
