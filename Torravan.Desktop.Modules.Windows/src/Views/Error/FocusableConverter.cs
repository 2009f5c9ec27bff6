/*
 * Decides whether an element can take focus. It returns true when the bound value is true, or when
 * the visual impairment accessibility option is on. Otherwise it returns false.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Error
{
    /// <summary>
    /// Summary description for FocusableConverter.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class FocusableConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value is not rejected; it falls through to the accessibility
            // option.
            if (value is bool)
            {
                var valBool = (bool)value;
                if (valBool == true)
                {
                    return true;
                }
            }

            if(WindowsOptions.Default.AccessibilityVisualImpairmentProfile) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always true, whatever the target value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Not implemented as not needed
            return true;
        }

        #endregion
    }
}
