/*
 * Converts any bound value to a bool: false when the value's string form is empty, true otherwise.
 * Converting back always returns null.
 */
using System;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    using System.Globalization;
    using System.Windows.Data;

    public class BoolToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The test runs on ToString(), so a value that prints as an empty string counts as
            // false.
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return false;
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
