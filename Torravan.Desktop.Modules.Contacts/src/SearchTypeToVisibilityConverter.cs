/*
 * Hides a control for the Flag and List search types and shows it for every other search type, and
 * for null or any value that is not an AttributeSearchType.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Returns Visibility values directly, so the result can be bound to a Visibility property
    /// without a further converter.
    /// </summary>
    public class SearchTypeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Convert the search type
        /// </summary>
        /// <param name="value">AttributeSearchType</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">paramater</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value == null || !(value is AttributeSearchType))
            {
                return Visibility.Visible;
            }

            var so = value as AttributeSearchType?;

            if(so != null && (so == AttributeSearchType.Flag || so == AttributeSearchType.List) )
            {
                return Visibility.Collapsed;
            }


            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
