using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    /// <summary>
    /// Converter class for getting a Boolean from an enum.
    /// </summary>
    public class EnumMatchToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns true when the bound enum value is "Horizontal".
        /// </summary>
        /// <param name="value">The value of the bound parameter.</param>
        /// <param name="targetType">The type of the bound parameter.</param>
        /// <param name="parameter">The converter parameter (an option string).</param>
        /// <param name="culture">The target culture.</param>
        /// <returns>Returns true for "Horizontal", otherwise false.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without a converter parameter the result is false, whatever the value.
            if (value == null || parameter == null)
                return false;

            string checkValue = value.ToString();
            string targetValue = parameter.ToString();

            // The enum is compared by its name as text, so a member named Horizontal of any enum
            // matches.
            if (checkValue.ToString() == "Horizontal")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Converts a Boolean back to the enum value.
        /// </summary>
        /// <param name="value">The value of the binding parameter.</param>
        /// <param name="targetType">The target enum type.</param>
        /// <param name="parameter">The converter parameter (an option string).</param>
        /// <param name="culture">The target culture.</param>
        /// <returns>Returns "Horizontal" for true, otherwise "Vertical".</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without a converter parameter, null is returned and nothing is written back.
            if (value == null || parameter == null)
                return null;

            // The bound value must be a bool, or this cast throws.
            bool useValue = (bool)value;
            string targetValue = parameter.ToString();
            // Enum.Parse throws unless targetType is an enum that defines the chosen name.
            if (useValue)
                return Enum.Parse(targetType, "Horizontal");
            else
                return Enum.Parse(targetType, "Vertical");
        }
        #endregion
    }
}
