/*
 * Turns one meter BloodGlucose record into a GlucoseModel by copying its readings and converting
 * its type to a measurement time.
 */
using DevicePcLink.Converters;
using GlucoMeter.Model.Models;
using TaiDoc.PcLink.Meter.Record;

namespace DevicePcLink.Mappers
{
    public static class BloodGlucoseToModelMapper
    {
        public static GlucoseModel ToModel(this BloodGlucose domain)
        {
            // Id is 0 for every record built here, so the model takes no identity from the meter.
            var model = new GlucoseModel
            {
                Id = 0,
                Ambient = domain.Ambient,
                CodeNo = domain.CodeNo,
                Date = domain.MeasureDateTime,
                Glucose = domain.Glucose,
                MeasurementTime = domain.BGTypeData.ToMeasurementTime()
            };
            return model;
        }
    }
}
