/*
 * One-way WPF converter that shows a DateTime through DateTime.ToString() and any other value
 * through its own ToString().
 */
using System;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.OpenMedia
{
    public class ConvertDateTimeToString : IValueConverter
    {
        /// <summary>
        /// The culture argument is ignored; DateTime.ToString() formats with the thread's current
        /// culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DateTime)
            {
                return ((System.DateTime)value).ToString();
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
