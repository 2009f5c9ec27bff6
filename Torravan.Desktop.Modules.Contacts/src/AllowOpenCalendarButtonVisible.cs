/*
 * Decides whether a calendar button should show for an advanced search row or an attribute field,
 * and returns a boolean rather than a Visibility. For an AdvancedSearchContact it gives true only
 * when the selected field searches by range and the comparator is not "Between". For an
 * IContactAttributeField it gives true when the field name contains "Date". Any other value passes
 * through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// AllowOpenCalendarButton to Visible
    /// </summary>
    public class AllowOpenCalendarButtonVisible : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AdvancedSearchContact)
            {
                var valueAdvancedContact = value as AdvancedSearchContact;

                if(valueAdvancedContact != null)
                {
                    
                    // The comparator name is compared ordinally and case-sensitively, so a
                    // comparator named "between" in lower case still returns true.
                    if(valueAdvancedContact.NameField.Selection.SearchType == AttributeSearchType.Range && valueAdvancedContact.Comparator.Selection.FieldName != "Between")
                    {
                        return true;
                    }
                    return false;
                }
               
            }

            // Null or any other type is returned as-is, so the binding receives the original
            // object, not a boolean.
            if (!(value is IContactAttributeField))
            {
                return value;
            }
            
            var valueAttribute = value as IContactAttributeField;

            // Contains is case-sensitive: "BirthDate" matches but "birthdate" does not.
            if (valueAttribute.FieldName.Contains("Date"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ConvertBack not used
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
