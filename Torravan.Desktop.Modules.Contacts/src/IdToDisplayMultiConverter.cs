using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Multi Values Converter
    /// 1 TextBox with a FieldName
    /// 2 IContactAttributes (all attributes id, display)
    /// </summary>
    public class IdToDisplayMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // When values is null, values[0] throws before anything is returned.
            if (values == null || values.Length < 2)
                return values[0];

            if (values[0] == null || !(values[0] is string))
                return values[0];

            if (values[1] == null || !(values[1] is IContactAttributeField[]))
                return values[0];

            // A third string value equal to values[0] blanks the text. The strings are compared
            // by value, so an equal but distinct string also matches.
            if (values.Length == 3 && values[2] is string)
            {
                if (Equals(values[0], values[2]))
                {
                    return "";
                }
            }

            var so = values[0] as string;
            var attributes = values[1] as IContactAttributeField[];

            // The first attribute whose FieldName matches gives its DisplayName; when none
            // matches, the raw id is shown.
            foreach (var attribute in attributes)
            {
                if (attribute.FieldName == so)
                {
                    return attribute.DisplayName;
                }
            }
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
