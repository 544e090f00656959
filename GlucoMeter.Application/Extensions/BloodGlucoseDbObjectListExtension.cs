/*
 * Turns a sequence of stored glucose records into a new list of glucose models. It copies each
 * field and turns the stored measurement-time text back into its enum through
 * MeasurementTimeConverter.
 */
using System.Collections.Generic;
using GlucoMeter.Model.Converters;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Extensions
{
    public static class BloodGlucoseDbObjectListExtension
    {
        public static List<GlucoseModel> ToGlucoseModelsList(this IEnumerable<GlucoseDbObject> bloodGlucoseDbObjects)
        {
            var result = new List<GlucoseModel>();
            // An empty sequence gives an empty list; a null sequence or a null element throws
            // NullReferenceException.
            foreach (var bgRecord in bloodGlucoseDbObjects)
            {
                var patientBg = new GlucoseModel
                {
                    Ambient = bgRecord.Ambient,
                    CodeNo = bgRecord.CodeNo,
                    Date = bgRecord.Date,
                    Glucose = bgRecord.Glucose,
                    Id = bgRecord.Id,
                    UserId = bgRecord.UserId,
                    MeasurementTime = MeasurementTimeConverter.ToMeasurementTimeEnum(bgRecord.MeasurementTime)
                };
                result.Add(patientBg);
            }
            return result;
        }
    }
}
