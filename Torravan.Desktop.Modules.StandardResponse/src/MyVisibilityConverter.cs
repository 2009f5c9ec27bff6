using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.StandardResponse
{
    /// <summary>
    /// In the tree the relevancy shows on the responses only: visible for the item type "Response".
    /// </summary>
    public class MyVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "Response".Equals(value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
