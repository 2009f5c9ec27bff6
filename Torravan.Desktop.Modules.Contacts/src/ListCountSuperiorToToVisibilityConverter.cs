/*
 * Reports, as the text "true", "false" or "null", whether the first definition in a collection is
 * a PropertyString whose choice list holds more entries than the threshold given as the converter
 * parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.ContactInformation;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Convert if the Count of this value is bigger than the argument passed
    /// </summary>
    public class ListCountSuperiorToToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int count = 0;
            var valueItem = value as ObservableCollection<IDefinitionValue>;

            if(parameter != null && parameter is string)
            {
                // A string parameter must hold an integer, or Int32.Parse throws; without a string
                // parameter the threshold stays 0.
                count = Int32.Parse(parameter.ToString());
            }

            if (valueItem == null || valueItem.Count < 1)
            {
                return "false";
            }

            // Only the first item is inspected. If it belongs to the "General" group, the result
            // is "null" before any count check.
            if (valueItem[0].GroupName == "General")
            {
                return "null";
            }

            var valueContact = valueItem[0] as PropertyString;

            if(valueContact != null)
            {
                if (valueContact.DescriptionListString != null && valueContact.DescriptionListString.ListChoice != null)
                {
                    var valueCount = valueContact.DescriptionListString.ListChoice.Count;

                    // Example: parameter "1" with two choices gives "true"; with one choice it
                    // gives "false".
                    if (valueCount > count)
                    {
                        return "true";
                    }
                }
            }
            return "false";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
