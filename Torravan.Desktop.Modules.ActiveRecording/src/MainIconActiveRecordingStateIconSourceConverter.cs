/*
 * Maps an integer recording state to the localized image source string for the state icon. It uses
 * the same keys as the resource-key converter but reads each entry's Source property instead.
 * Non-int values give null, and conversion back returns null.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.ActiveRecording
{
    [ValueConversion(typeof(int), typeof(String))]
    public class MainIconActiveRecordingStateIconSourceConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int? param = value as int?;
            var para = parameter as string;
            if (param != null)
            {
                switch (param.Value)
                {
                    // For 0 with parameter "Screen" the key is
                    // ActiveRecording.Images.Screen.Pause, and its Source value is returned.
                    case 0:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.{0}.Pause", para),
                                    "Source");
                    case 1:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.{0}.Start", para),
                                    "Source");
                    case 2:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.{0}.Resume", para),
                                    "Source");
                    // Any other int reads the SIP start entry; the parameter is not placed into
                    // this key.
                    default:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.SIP.Start", para),
                                    "Source");
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
