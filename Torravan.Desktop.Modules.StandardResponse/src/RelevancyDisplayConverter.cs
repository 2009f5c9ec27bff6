using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.StandardResponse
{
    /// <summary>
    /// The relevancy column's text from the item's relevancy (the first value); a negative
    /// relevancy (none) shows nothing.
    /// </summary>
    public class RelevancyDisplayConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0 || !(values[0] is float) || (float)values[0] < 0)
                return "";
            return ((float)values[0]).ToString(culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
