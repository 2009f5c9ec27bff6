/*
 * Maps a bool binding source to a MagicMode: true selects BindingForeground, anything else selects
 * None.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// A highlighted menu item draws its image in its foreground colour.
    /// </summary>
    public class MagicModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives BindingForeground; false, null or any non-bool value gives
            // None.
            return value is bool && (bool)value ? MagicMode.BindingForeground : MagicMode.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported, so a binding that writes back would throw
            // here.
            throw new NotSupportedException();
        }
    }
}
