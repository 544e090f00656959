/*
 * Stores each user's glucose target range, converting between GlucoseLevelModel and the database
 * object through GlucoseLevelMapper. Per-user lookups load all rows and filter them in memory.
 * GetByUserId returns only the first match, while DeleteByUserId removes every row for the user.
 * CreateDefault returns an in-memory range from 70 to 140 with both ids at zero.
 */
using GlucoMeter.Application.Abstractions;
using GlucoMeter.Application.Interfaces;
using GlucoMeter.Application.Mapper;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;
using SQLite.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace GlucoMeter.Application
{
    public class GlucoseLevelService : CRUDService<GlucoseLevelDbObject>, IGlucoseLevelService
    {
        public GlucoseLevelService(IRepository<GlucoseLevelDbObject> repository) : base(repository) { }
        public void AddNew(GlucoseLevelModel glucoseLevel)
        {
            // Whatever Repository.Insert returns is discarded, so the caller gets no new id back.
            Repository.Insert(glucoseLevel.ToDbObject());
        }
        public GlucoseLevelModel GetById(int id)
        {
            GlucoseLevelDbObject glucoseLevelDbObject = Repository.GetById(id);
            return GlucoseLevelMapper.ToModel(glucoseLevelDbObject);
        }
        public GlucoseLevelModel GetByUserId(int userId)
        {
            List<GlucoseLevelDbObject> glucoseLevelDbObjects = Repository.GetAll();

            // List.Find returns the first row with this UserId, or null when there is none. That
            // value goes straight to the mapper.
            GlucoseLevelDbObject glucoseLevelDbObject = glucoseLevelDbObjects.Find(x => x.UserId == userId);
            return GlucoseLevelMapper.ToModel(glucoseLevelDbObject);
        }
        public void Update(GlucoseLevelModel glucoseLevelModel)
        {
            GlucoseLevelDbObject glucoseLevelDbObject = GlucoseLevelMapper.ToDbObject(glucoseLevelModel);
            Repository.Update(glucoseLevelDbObject);
        }

        public void DeleteByUserId(int userId)
        {
            List<GlucoseLevelDbObject> glucoseLevelDbObjects = Repository.GetAll();
            List<GlucoseLevelDbObject> userGlucoseLevelDbObjects = glucoseLevelDbObjects.FindAll(x => x.UserId == userId).ToList();
            // Rows are deleted one at a time, and an empty match does nothing.
            if (userGlucoseLevelDbObjects.Any())
            {
                foreach (GlucoseLevelDbObject glucoseLevelDbObject in userGlucoseLevelDbObjects)
                {
                    Repository.Delete(glucoseLevelDbObject);
                }
            }
        }

        public GlucoseLevelModel CreateDefault()
        {
            // UserId and Id are zero, so the caller sets the owner before storing the range.
            return new GlucoseLevelModel()
            {
                RangeStart = 70,
                RangeEnd = 140,
                UserId = 0,
                Id = 0,
            };
        }
    }
}
