/*
 * Converts a date/time string to a DateTime, using strict multi-format parsing or general parsing
 * depending on a property of the current culture.
 */
using System;
using System.Globalization;

namespace Torravan.Enterprise.Commons
{
    public class DateTimeHelper
    {
        /// <summary>
        /// Represent valid string representation of date and time to a DateTime
        /// </summary>
        /// <param name="dateStr">String to be converted</param>
        /// <returns>Parsed value.</returns>
        public static DateTime convertDateTime(String dateStr)
        {
            var result = DateTime.Now;
            // A null string yields the current local time instead of an error.
            if (dateStr == null)
                return result;
            if (CultureInfo.CurrentCulture.UseUserOverride)
            {
                var customFormats =
                    new String[]
                        {"G", "g", "f", "F", "o", "r", "R", "s", "u", "U", "yyyy'-'MM'-'dd'T'HH':'mm':'ss", "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'", "dd'-'MM'-'yyyy'T'HH':'mm':'ss", "dd'-'MM'-'yyyy'T'HH':'mm':'ss'Z'", "dd'-'MM'-'yyyy'T'HH':'mm':'ss.fff'Z'"};
                // The null provider means the current culture; the string must match one of these
                // formats, apart from extra whitespace, or a FormatException is thrown.
                result = DateTime.ParseExact(dateStr, customFormats, null, DateTimeStyles.AllowWhiteSpaces);
            }
            else
            {
                // Otherwise the current culture's general parsing rules decide the result.
                result = DateTime.Parse(dateStr);
            }
            return result;
        }
    }
}
