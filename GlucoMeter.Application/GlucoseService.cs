/*
 * Stores glucose readings per user. Reads go through Repository.FindBy filtered on UserId.
 * InsertCollection skips the repository's insert and writes a whole batch through the underlying
 * connection of the repository's context. DeleteAllByUserId loads every row and deletes the user's
 * rows one by one.
 */
using System.Collections.Generic;
using GlucoMeter.Application.Abstractions;
using GlucoMeter.Application.Extensions;
using GlucoMeter.Application.Interfaces;
using GlucoMeter.Application.Mapper;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;
using SQLite.Interfaces;
using System.Linq;

namespace GlucoMeter.Application
{

    public class GlucoseService : CRUDService<GlucoseDbObject>, IGlucoseService
    {
        public GlucoseService(IRepository<GlucoseDbObject> repository) : base(repository) { }

        public List<GlucoseModel> GetByUserId(int userId)
        {
            return Repository.FindBy(x => x.UserId == userId)
                .ToGlucoseModelsList();
        }
        public void InsertCollection(List<GlucoseModel> glucoses)
        {
            // Distinct compares the newly mapped objects with GlucoseDbObject's Equals. Unless
            // that type overrides Equals, each object counts as distinct by reference and nothing
            // is removed.
            List<GlucoseDbObject> glucoseDbObjects = glucoses
                .Select(glucose=>GlucoseMapper.ToDbObject(glucose))
                .Distinct()
                .ToList();
            
            // The explicit type argument tells the connection which table the batch goes into.
            Repository.Context.Connection.InsertAll(glucoseDbObjects, typeof(GlucoseDbObject));
        }

        public System.DateTime GetFirstDateByUserId(int userId)
        {
            List<System.DateTime> dateTimes = Repository.FindBy(glucoseModel => glucoseModel.UserId == userId)
                .Select(glucoseModel => glucoseModel.Date).ToList();
            if (dateTimes.Any())
                return dateTimes.Min(x => x.Date);

            // DateTime.MinValue marks a user with no readings, so callers must check for it.
            return System.DateTime.MinValue;
        }
        public void DeleteAllByUserId(int userId)
        {
            List<GlucoseDbObject> glucoseDbObjects = Repository.GetAll();

            List<GlucoseDbObject> userGlucoseDbObjects = glucoseDbObjects.FindAll(x => x.UserId == userId).ToList();
            if (userGlucoseDbObjects.Any())
            {
                foreach (GlucoseDbObject glucoseDbObject in userGlucoseDbObjects)
                {
                    Repository.Delete(glucoseDbObject);
                }
            }
           
        }
    }
}
