/*
 * Halves a positive double for WPF bindings, so 400.0 becomes 200.0. Null, a non-double such as a
 * boxed int, zero and negatives all give 0.0. ConvertBack returns null and offers no reverse
 * value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class DivideByTwo : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is double))
            {
                return 0.0;
            }

            if ((double)value > 0.0)
            {
                return (double)value / 2.0;
            }
            return 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
