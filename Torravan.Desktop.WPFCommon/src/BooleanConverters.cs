using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// True when every value is true; a value that is not a bool counts as false.
    /// </summary>
    public class BooleanANDConverter : IMultiValueConverter
    {
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.All(value => value is bool && (bool)value);
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when any value is true; a value that is not a bool counts as false.
    /// </summary>
    public class BooleanORConverter : IMultiValueConverter
    {
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Any(value => value is bool && (bool)value);
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
