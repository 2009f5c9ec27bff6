using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <summary>
    /// Opacity of an action button's icon: full when the action is enabled, dimmed otherwise.
    /// </summary>
    public class EnabledToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && !(bool)value ? 0.5 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
