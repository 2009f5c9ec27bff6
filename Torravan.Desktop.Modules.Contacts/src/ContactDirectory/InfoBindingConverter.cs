using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    /// <summary>
    /// Makes a row button's Tag from the cell's value (the address or number to act on) and the
    /// row's contact id.
    /// </summary>
    public class InfoBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return new TabInfo { StringType = values[0] as string, StringID = values[1] as string };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
