/*
 * Copies the id, the user id and both range bounds between the stored glucose level and its model,
 * in both directions.
 */
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Mapper
{
    public static class GlucoseLevelMapper
    {
        public static GlucoseLevelModel ToModel(this GlucoseLevelDbObject domain)
        {
            // A null record becomes a null model instead of an exception, so a missing level
            // reaches the caller as null.
            if (domain == null)
            {
                return null;
            }

            var glucoseLevelModel = new GlucoseLevelModel
            {
                Id = domain.Id,
                UserId = domain.UserId,
                RangeEnd = domain.RangeEnd,
                RangeStart = domain.RangeStart,
            };
            return glucoseLevelModel;
        }

        public static GlucoseLevelDbObject ToDbObject(this GlucoseLevelModel domain)
        {
            // The same rule holds in reverse: a null model maps to a null database object.
            if (domain == null)
            {
                return null;
            }

            var glucoseLevelDbModel = new GlucoseLevelDbObject
            {
                Id = domain.Id,
                UserId = domain.UserId,
                RangeEnd = domain.RangeEnd,
                RangeStart = domain.RangeStart,
            };
            return glucoseLevelDbModel;
        }
    }
}
