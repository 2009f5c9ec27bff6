/*
 * Translates a resource key for a module and a language through the localization dictionary of the
 * current LanguageContext culture, returning an empty string whenever translation can't happen.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.WPFCommon
{
    public class DicoKeyTranslateConverter : IMultiValueConverter
    {
        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// The dictionary is picked by the context culture, while the language handed to
			// Translate comes from the third bound value, so the two can differ.
			LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (dico == null)
                return "";

            string key = "";
            string module = "";
            string language = "";

            // Bound values are expected in the order key, module, language; a missing or
            // non-string value stays empty and blocks translation.
            if (values.Length >= 1 && values[0] is string)
                key = values[0] as string;
            if (values.Length >= 2 && values[1] is string)
                module = values[1] as string;
            if (values.Length >= 3 && values[2] is string)
                language = values[2] as string;

            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(module) && !string.IsNullOrEmpty(language))
            {
                // A translation result that isn't a string becomes null through the as cast.
                return dico.Translate(key, language, module, typeof(string)) as string;
            }

            return "";
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
