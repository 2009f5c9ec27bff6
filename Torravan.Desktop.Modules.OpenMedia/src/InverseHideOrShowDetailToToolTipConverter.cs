/*
 * One-way WPF converter that turns a visibility string into the localised tooltip for hiding or
 * showing the details panel.
 */
using System;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia
{
    public class InverseHideOrShowDetailToToolTipConverter : IValueConverter
    {
        /// <summary>
        /// "Visible" gives the hide text and any other string gives the show text, each taken from
        /// the current culture's dictionary with an English default. A non-string, including a
        /// boxed Visibility value, gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string))
            {
                return null;
            }
            string s = value as string;
            var langDic = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (s == "Visible")
            {
                return string.Format(langDic.Translate("Workbins.WorkbinsContentView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof(string)) as string);
            }
            return string.Format( langDic.Translate("Workbins.WorkbinsContentView.MenuItemShowDetailsPanel", "Header", "Show Details Panel", typeof(string)) as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
