/*
 * Maps the meter library's blood glucose type onto the app's MeasurementTime as an extension
 * method, which the record mapper calls for each reading. Four types have their own mapping.
 */
using GlucoMeter.Model.Enum;
using TaiDoc.PcLink.Meter.Record;

namespace DevicePcLink.Converters
{
    public static class BGTypeDataToMeasurementTimeConverter
    {
        /// <summary>
        /// Converts BG type to Measurement time
        /// </summary>
        /// <param name="type">If bloodGlucoseType has AM or PM undefined</param>
        /// <returns>MeasurementTime enum</returns>
        public static MeasurementTime ToMeasurementTime(this BloodGlucoseType type)
        {
            switch (type)
            {
                case BloodGlucoseType.BeforeDinner: return MeasurementTime.BeforeMeal;
                case BloodGlucoseType.FastingBloodGlusoce: return MeasurementTime.Fasting;
                case BloodGlucoseType.PostDinner: return MeasurementTime.AfterMeal;
                case BloodGlucoseType.RandomBloodGlucose:
                    return MeasurementTime.Anytime;
                default:
                    // Every other type becomes BeforeMeal instead of throwing.
                    return MeasurementTime.BeforeMeal;
            }
        }
    }
}
