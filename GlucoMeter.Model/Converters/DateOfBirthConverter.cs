using System;
using System.Globalization;

namespace GlucoMeter.Model.Converters
{
    /// <summary>
    /// Birth dates are stored as text in one fixed format, whatever the machine's culture.
    /// </summary>
    public static class DateOfBirthConverter
    {
        private const string format = "yyyy-MM-dd";

        public static DateTime ToDateOfBirthDateTime(string dateOfBirth)
        {
            return DateTime.ParseExact(dateOfBirth, format, CultureInfo.InvariantCulture);
        }

        public static string ToDateOfBirthString(DateTime dateOfBirth)
        {
            return dateOfBirth.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
