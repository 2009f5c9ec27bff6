/*
 * Decides whether the comparator selector is shown for a search row, based on the row's allowed
 * attribute list and its search type. With exactly two bound values, Flag and List searches hide
 * it. UserDefined searches hide it unless the list holds at least two entries. Every other case
 * shows it.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Convert Operator visibibility
    /// </summary>
    public class OperavorVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert the values
        /// </summary>
        /// <param name="values">Values [0 ListAllowed ][1 AttributeSearchType]</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Params user</param>
        /// <param name="culture">Culture</param>
        /// <returns>Visibility under so
        /// nditions</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than two, or a null array, falls back to Visible.
            if (values == null || values.Length != 2)
            {
                return Visibility.Visible;
            }

            var list = values[0] as ObservableCollection<IContactAttributeField>;
            // A second value that is not an AttributeSearchType becomes null here and skips every
            // hiding rule.
            var typeSearch = values[1] as AttributeSearchType?;

            if (typeSearch != null)
            {
                if (typeSearch == AttributeSearchType.Flag || typeSearch == AttributeSearchType.List)
                {
                    return Visibility.Collapsed;
                }
                if (typeSearch == AttributeSearchType.UserDefined)
                {
                    // Example: a UserDefined row with a one-entry list, or no list at all, is
                    // collapsed; with two entries it stays visible.
                    if (list == null || list.Count < 2)
                    {
                        return Visibility.Collapsed;
                    }
                }    
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
