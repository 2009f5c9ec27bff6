/*
 * Formats a bound DateTime as a date-only string for one-way WPF bindings, using the short date
 * pattern of the thread's current culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallback
{
    public class DateTimeToShortDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime dateTime)
            {
                return DateTimeToShortDateStr(dateTime);
            }
            // Anything that is not a DateTime, null included, is shown as an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static string DateTimeToShortDateStr(DateTime d)
        {
            // The pattern comes from CultureInfo.CurrentCulture, not from the culture argument
            // that Convert receives.
            DateTimeFormatInfo dfi = CultureInfo.CurrentCulture.DateTimeFormat;
            string strShotDatePattern = dfi.ShortDatePattern;
            return d.ToString(strShotDatePattern);
        }
    }
}
