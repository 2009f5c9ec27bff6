using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Gives the text of a dictionary key (the value) in the current language; the parameter, if
    /// any, names the translated property, "Text" otherwise.
    /// </summary>
    public class LanguageDictionaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return LanguageDictionary.Current.Translate(value as string, parameter as string ?? "Text", value, typeof(string));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
