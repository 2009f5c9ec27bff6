/*
 * Adds up every double among the bound values, then adds a number parsed from a string converter
 * parameter, giving one double for a multi-binding.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon
{
    public class ConvertExtremValue : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double param = 0.0;
            if (parameter != null && parameter is String)
            {
                // If the parameter is not a number, TryParse leaves param at 0, so only the sum is
                // returned.
                Double.TryParse(parameter as String, out param);
            }
            double sum = 0;
            for (int i = 0, n = values.Length; i < n; i++)
            {
                if (values[i] != null)
                {
                    if (values[i] is Double)
                    {
                        sum += (double)values[i];
                    }
                    if (values[i] is GridLength)
                    {
                        GridLength gl = (GridLength)values[i];
                    }
                }
            }
            // Example: values {10.0, null, 5.5} with parameter "2" give 17.5. Values that are not
            // doubles add nothing.
            return sum + param;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[]{Binding.DoNothing};
        }
    }
}
