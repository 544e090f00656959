/*
 * Picks a display color for one glucose reading by comparing it with a user's target range. A
 * value at or below RangeStart, above it up to RangeEnd, or above RangeEnd each gets its own
 * color.
 */
using GlucoMeter.Model.Models;

namespace GlucoMeter.Application.Converters
{
    public interface IGlucoseToColorCodeConverter
    {
        string ToColor(double glucose, GlucoseLevelModel glucoseLevel);
    }

    public class GlucoseToColorCodeConverter : IGlucoseToColorCodeConverter
    {
        public string ToColor(double glucose, GlucoseLevelModel glucoseLevel)
        {

            if (glucose <= glucoseLevel.RangeStart)
            {
                return "#FFec8b00";
            }

            else if (glucose > glucoseLevel.RangeStart && glucose <= glucoseLevel.RangeEnd)
            {
                return "#FF358600";
            }
            else if (glucose > glucoseLevel.RangeEnd)
            {
                return "#FFe11500";
            }
            else
            {
               // Reached only when every comparison is false, which happens when glucose or a
               // bound is NaN.
               return "#FF434444";
            }


        }
    }
}
