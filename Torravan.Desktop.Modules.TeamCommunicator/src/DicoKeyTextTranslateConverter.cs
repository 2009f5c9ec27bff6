/*
 * WPF value converter that looks up a localized text in the language dictionary of the current
 * LanguageContext culture, passing the bound string, the property name "Text" and the converter
 * parameter to Translate. It returns "" when there is no dictionary or when the value or the
 * parameter is empty, and it works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class DicoKeyTextTranslateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var langDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            if (langDict == null)
            {
                return "";
            }

            string text = value as string;

            string textKey = parameter as string;

            if (!String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(textKey))
            {
                // The result is cast with "as", so a non-string result from the dictionary comes
                // back as null.
                var isTranslate = langDict.Translate(text, "Text", textKey, typeof(string)) as string;

                return isTranslate;
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
