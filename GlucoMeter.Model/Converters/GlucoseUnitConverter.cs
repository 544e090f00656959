/*
 * Converts a patient's glucose unit to and from the text in the user row, using the enum's member
 * names.
 */
using GlucoMeter.Model.Enum;

namespace GlucoMeter.Model.Converters
{
    /// <summary>
    /// Stores the unit as its enum name.
    /// </summary>
    public static class GlucoseUnitConverter
    {
        public static GlucoseUnit ToGlucoseUnitEnum(string glucoseUnit)
        {
            // Enum.Parse here is case-sensitive and throws on null, empty or unknown text.
            return (GlucoseUnit)System.Enum.Parse(typeof(GlucoseUnit), glucoseUnit);
        }

        public static string ToGlucoseUnitString(GlucoseUnit glucoseUnit)
        {
            return glucoseUnit.ToString();
        }
    }
}
