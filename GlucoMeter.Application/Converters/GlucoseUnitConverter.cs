/*
 * Converts glucose readings between mmol/L and mg/dL with a fixed factor and rounds the result.
 * The two one-way helpers call Convert with the default of two decimals.
 */
using System;
using GlucoMeter.Model.Enum;

namespace GlucoMeter.Application.Converters
{

    public interface IGlucoseUnitConverter
    {
        double FromMmolToMg(double glucose);
        double FromMgToMmol(double glucose);
        double Convert(double glucose, GlucoseUnit from, GlucoseUnit to, int decimals = 2);
    }

    public class GlucoseUnitConverter : IGlucoseUnitConverter
    {
        // Glucose concentration in mmol/L (SI unit) = glucose concentration in mg/dL divided by 18.
        private const double unitConvertFactor = 18;

        public double Convert(double glucose, GlucoseUnit from, GlucoseUnit to, int digits = 2)
        {
            // Starts at 0, so a unit pair that no branch below matches comes back as 0.
            double result = 0;
            if (from == to)
            {
                result = glucose;
            }

            if (from == GlucoseUnit.mmol && to == GlucoseUnit.mg)
            {
                result = glucose * unitConvertFactor;
            }

            if (from == GlucoseUnit.mg && to == GlucoseUnit.mmol)
            {
                result = glucose / unitConvertFactor;
            }
            // Math.Round uses banker's rounding by default. For example, 100 mg/dL gives 5.5555…
            // and returns 5.56, while 5.5 mmol/L gives exactly 99.
            return Math.Round(result, digits);
        }


        public double FromMgToMmol(double glucose)
        {
           return Convert(glucose, GlucoseUnit.mg, GlucoseUnit.mmol);
        }

        public double FromMmolToMg(double glucose)
        {
            return Convert(glucose, GlucoseUnit.mmol, GlucoseUnit.mg);
        }
    }
}
