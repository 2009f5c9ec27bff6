using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    /// <summary>
    /// Converter class telling whether a value differs from its default value.
    /// </summary>
    public class IsDefaultMultiValueModified : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Compares the first bound value with the second one.
        /// </summary>
        /// <param name="values">The bound values: the current value and the default value.</param>
        /// <param name="targetType">The type of the bound parameter.</param>
        /// <param name="parameter">The converter parameter (not used).</param>
        /// <param name="culture">The target culture.</param>
        /// <returns>Returns true when the values differ.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
                return false; // return true pour afficher le button

            // At least two values are needed, and any beyond the second are ignored.
            if (values.Length < 2)
                return false;

            // A pair is compared only when both sides have the expected types. Strings compare by
            // content.
            if (values[0] is string && values[1] is string)
            {
                string targetValue = values[0] as string;
                string checkValue = values[1] as string;

                if (targetValue == checkValue)
                    return false;

                return true;
            }
            else if (values[0] is bool && values[1] is bool)
            {
                bool bTargetValue = (bool)values[0];
                bool bCheckValue = (bool)values[1];

                if (bTargetValue == bCheckValue)
                    return false;

                return true;
            }
            else if (values[0] is ContactAttributeField && values[1] is string)
            {

                // A selected attribute field counts as unchanged when its FieldName equals the
                // default string.
                ContactAttributeField fieldValue = values[0] as ContactAttributeField;
                string targetValue = fieldValue.FieldName;
                string checkValue = values[1] as string;

                if (targetValue == checkValue)
                    return false;

                return true;
            }

            // Every other type pair, including a null on either side, is reported as unmodified.
            return false;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">The value of the binding parameter.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The target culture.</param>
        /// <returns>Returns null.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
