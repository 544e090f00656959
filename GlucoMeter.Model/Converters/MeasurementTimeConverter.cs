using GlucoMeter.Model.Enum;

namespace GlucoMeter.Model.Converters
{
    public static class MeasurementTimeConverter
    {
        /// <summary>
        /// Reads back the enum name that the mappers store.
        /// </summary>
        public static MeasurementTime ToMeasurementTimeEnum(string measurementTime)
        {
            return (MeasurementTime)System.Enum.Parse(typeof(MeasurementTime), measurementTime);
        }
    }
}
