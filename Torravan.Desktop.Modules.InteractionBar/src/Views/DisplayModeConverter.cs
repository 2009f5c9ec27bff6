/*
 * Turns a DisplayMode into a bool for WPF bindings: Expended gives true, Collapsed gives false,
 * and any other mode or any value that is not a DisplayMode gives null. Converting back always
 * yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Modules.Windows.Views.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    [ValueConversion(typeof(bool), typeof(DisplayMode))]
    public class DisplayModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or boxed value of another type fails this check and falls straight through to
            // the null result.
            if (value is DisplayMode)
            {
                DisplayMode mode = (DisplayMode)value;
                if (mode == DisplayMode.Expended)
                {
                    return true;
                }
                if (mode == DisplayMode.Collapsed)
                {
                    return false;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
