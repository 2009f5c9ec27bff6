/*
 * Converter that turns an attribute name into a tooltip label from the current culture's language
 * dictionary. For "Phone" it asks for key
 * "TeamCommunicator.TeamCommunicatorView.ExternalTC.ToolTipInfo.Phone" with "Phone:" as the third
 * argument. It returns "" for a missing dictionary or an empty name, and null if the dictionary
 * gives back a non-string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class ToolTipInfoKeyTranslateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var langDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            if (langDict == null)
            {
                return "";
            }

            string attrName = value as string;

            string translated = "";

            if (!String.IsNullOrEmpty(attrName))
            {
                string textKey = String.Format(@"{0}.{1}", "TeamCommunicator.TeamCommunicatorView.ExternalTC.ToolTipInfo", attrName);

                translated = langDict.Translate(textKey, "Text", String.Format("{0}:", attrName), typeof(string)) as string;
            }
            return translated;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
