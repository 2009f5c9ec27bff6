/*
 * Builds a localized "Enter ..." prompt for a field. It fills the format from the current language
 * dictionary with the field's display name, or with its technical name when the display name is
 * empty.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Simple converter for Multi Binding Converter
    /// </summary>
    public class EnterValueDisplayNameMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values, or a first or second value that is not a string, gives an
            // empty prompt instead of an exception.
            if (values == null || values.Length < 2)
                return "";
            
            if (values[0] == null || !(values[0] is string))
                return "";

            if (values[1] == null || !(values[1] is string))
                return "";

            var valueDisp = (string)values[0];
            var valueTech = (string)values[1];

            var languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            // Example, if the dictionary supplies "Enter {0}": ("", "Email") gives "Enter Email",
            // and ("E-mail address", "Email") gives "Enter E-mail address".
            if (String.IsNullOrEmpty(valueDisp))
            {
                return string.Format(languageDictionary.Translate("Contacts.ContactInformationView.EnterLabelDefinition", "String", "Enter {0}", typeof(String)) as String, valueTech);
            }
            else
            {
                return string.Format(languageDictionary.Translate("Contacts.ContactInformationView.EnterLabelDefinition", "String", "Enter {0}", typeof(String)) as String, valueDisp);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
