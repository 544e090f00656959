/*
 * Maps a single glucose reading between its stored form and its model. The list extension in
 * Extensions does the same copy for many records. Neither direction checks for null.
 */
using GlucoMeter.Model.Converters;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Mapper
{
    public static class GlucoseMapper
    {
        public static GlucoseModel ToModel(this GlucoseDbObject domain)
        {
            var  glucoseModel = new GlucoseModel
            {
                Id = domain.Id,
                Ambient = domain.Ambient,
                CodeNo = domain.CodeNo,
                Date = domain.Date,
                Glucose = domain.Glucose,
                UserId = domain.UserId,
                MeasurementTime = MeasurementTimeConverter.ToMeasurementTimeEnum(domain.MeasurementTime)
            };
            return glucoseModel;
        }

        public static GlucoseDbObject ToDbObject(this GlucoseModel domain)
        {
            // MeasurementTime is stored as the enum's ToString name and read back through
            // MeasurementTimeConverter. Renaming an enum member therefore changes the text written
            // for new readings.
            var glucoseDbModel = new GlucoseDbObject
            {
                Id = domain.Id,
                Ambient = domain.Ambient,
                CodeNo = domain.CodeNo,
                Date = domain.Date,
                Glucose = domain.Glucose,
                UserId = domain.UserId,
                MeasurementTime = domain.MeasurementTime.ToString(),
            };
            return glucoseDbModel;
        }
    }
}
