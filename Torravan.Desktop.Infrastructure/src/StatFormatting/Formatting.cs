using System;
using System.Globalization;

namespace Torravan.Desktop.Infrastructure.StatFormatting
{
    /// <summary>
    /// Reads the values of statistic definitions, and formats the numbers statistics give.
    /// </summary>
    public static class Formatting
    {
        /// <summary>
        /// The value as trimmed text; "" for none.
        /// </summary>
        public static string GetStringValue(object value)
        {
            return value == null ? "" : value.ToString().Trim();
        }

        public static double GetDoubleValue(object value, double defaultValue = 0)
        {
            double result;
            return double.TryParse(GetStringValue(value), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static int GetIntValue(object value, int defaultValue = 0)
        {
            int result;
            return int.TryParse(GetStringValue(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// A number sent by the statistics server, e.g. "12.3456", shown with at most two decimals
        /// in the current culture, e.g. "12.35"; text that is no number is shown as it is.
        /// </summary>
        public static string FormatDoubleValue(string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return value;
            return number.ToString("0.##", CultureInfo.CurrentCulture);
        }
    }
}
