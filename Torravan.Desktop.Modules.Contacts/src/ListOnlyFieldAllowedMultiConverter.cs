/*
 * Returns a new ObservableCollection holding the same attribute fields as the bound one, so the
 * combo box gets its own list instance while the field objects stay shared.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Converter using only for the advanced contact search view
    /// </summary>
    public class ListOnlyFieldAllowedMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With fewer than three values, a first value of another type, a null second value, or
            // a third value that is not a ComboBox, the first value is returned unchanged and no
            // copy is made.
            if (values == null || values.Length < 3)
                return values[0];

            if (values[0] == null || !(values[0] is ObservableCollection<IContactAttributeField>))
                return values[0];

            if (values[1] == null || values[1] == null)
                return values[0];

            if (values[2] == null || !(values[2] is ComboBox))
                return values[0];

            var attributesOrigine = values[0] as ObservableCollection<IContactAttributeField>;

            // Only the collection is new; later additions or removals in the source collection do
            // not show in this copy.
            var attributesCopy = new ObservableCollection<IContactAttributeField>();

            foreach (var item in attributesOrigine)
            {
                attributesCopy.Add(item);
            }

            return attributesCopy;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
