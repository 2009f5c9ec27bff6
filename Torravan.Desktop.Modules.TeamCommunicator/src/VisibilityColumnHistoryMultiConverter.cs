/*
 * Returns half of values[1] only when values[0] is true; values[0] must be a bool and values[1] a
 * double. For example, {true, 300.0} gives 150.0. A false flag, a value that is not positive, a
 * wrong type or a null array gives 0.0. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class VisibilityColumnHistoryMultiConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || !(values[0] is bool))
            {
                return 0.0;
            }

            if (values == null || !(values[1] is double))
            {
                return 0.0;
            }

            bool bValue = (bool) values[0];

            if (!bValue)
            {
                return 0.0;
            }

            if ((double)values[1] > 0.0)
            {
                return (double)values[1] / 2;
            }

            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
