/*
 * One-way WPF converter that passes a bool value through unchanged and turns every other value,
 * including null, into true.
 */
using System;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.OpenMedia
{
    public class TestValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ( value is bool )
            {
                return value;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
