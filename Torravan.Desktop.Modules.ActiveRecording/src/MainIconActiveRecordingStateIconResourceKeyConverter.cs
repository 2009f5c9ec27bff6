/*
 * Maps an integer recording state to a localized resource key for the state icon. It builds the
 * same dictionary key as the automation id converter, with 0 for pause, 1 for start and 2 for
 * resume and the parameter inserted. It then asks the current LanguageDictionary for that entry's
 * ResourceKey property. Non-int values give null, and conversion back returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.ActiveRecording
{
    [ValueConversion(typeof(int), typeof(string))]
    public class MainIconActiveRecordingStateIconResourceKeyConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int? param = value as int?;
            var para = parameter as string;
            // LanguageDictionary.Current is read on every call, so the key comes from whatever
            // dictionary is current when the binding updates.
            if (param != null)
            {
                switch (param.Value)
                {
                    case 0:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.{0}.Pause", para),
                                    "ResourceKey");
                    case 1:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.{0}.Start", para),
                                    "ResourceKey");
                    case 2:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.{0}.Resume", para),
                                    "ResourceKey");
                    // Unlisted states look up the SIP start entry, whatever the parameter is.
                    default:
                        return LanguageDictionary.Current.Translate<string>(
                                    string.Format("ActiveRecording.Images.SIP.Start", para),
                                    "ResourceKey");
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
