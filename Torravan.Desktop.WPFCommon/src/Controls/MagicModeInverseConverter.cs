using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// An image draws in its foreground colour until its source is true (e.g. the mouse is over
    /// its button), then in its own colours.
    /// </summary>
    public class MagicModeInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? MagicMode.None : MagicMode.BindingForeground;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
