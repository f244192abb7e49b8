/*
 * Stand-in for the helper library's display converters: search volumes with thousands separators,
 * read back again on import, and a three-state flag written as Yes, No or nothing.
 */
using System;
using System.Globalization;

namespace GlobalHelper.Converters
{
    public class ValueFormatter
    {
        /// <summary>
        /// 1234567 gives "1,234,567"; null gives "".
        /// </summary>
        public object Convert(object value)
        {
            return value == null ? "" : string.Format(CultureInfo.InvariantCulture, "{0:N0}", value);
        }

        /// <summary>
        /// Reads a volume written by Convert: a boxed int for typeof(int) (0 when it is not a
        /// number), otherwise a boxed long, or null when it is empty or not a number.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = (value ?? "").ToString().Replace(",", "").Trim();
            if (targetType == typeof(int))
            {
                int number;
                int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
                return number;
            }
            long volume;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out volume))
                return volume;
            return null;
        }
    }

    public class BooleanToYesNoConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";
            return (bool)value ? "Yes" : "No";
        }
    }
}
