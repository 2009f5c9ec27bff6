/*
 * Chooses a localized tooltip for the recording control from an integer state and a parameter. A
 * parameter equal to "Screen" selects the screen-recording menu texts. Anything else, including
 * null, selects the general menu texts. In both sets 0 means pause, 1 start and 2 resume, each
 * read from the entry's Text property. Other states or a non-int value keep the empty string, so
 * the tooltip is blank rather than null.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.ActiveRecording
{
    [ValueConversion(typeof(int), typeof(string))]
    public class MainIconActiveRecordingStateToolTipConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int? param = value as int?;
            // The empty default is what gets returned when no case matches or the state is
            // missing.
            string tooltip = "";

            // The match is exact and case-sensitive, so "screen" falls to the general texts.
            bool isScreenParam = parameter != null && (string) parameter == "Screen";


            if (isScreenParam)
            {
                // Without a state value no lookup runs, and the empty string is returned.
                if (param != null)
                    switch (param.Value)
                    {
                        case 0:
                            tooltip = LanguageDictionary.Current.Translate<string>(
                                "ActiveRecording.ToolbarRecordingView.ScrMenuPause",
                                "Text");
                            break;
                        case 1:
                            tooltip = LanguageDictionary.Current.Translate<string>(
                                "ActiveRecording.ToolbarRecordingView.ScrMenuStart",
                                "Text");
                        break;
                        case 2:
                            tooltip = LanguageDictionary.Current.Translate<string>(
                                "ActiveRecording.ToolbarRecordingView.ScrMenuResume",
                                "Text");
                            break;
                    }
            }
            else
            {
                // Uses the same state numbering as the screen branch, with keys that drop the Scr
                // prefix; for example, 1 reads ActiveRecording.ToolbarRecordingView.MenuStart.
                if (param != null)
                    switch (param.Value)
                    {
                        case 0:
                            tooltip = LanguageDictionary.Current.Translate<string>(
                                "ActiveRecording.ToolbarRecordingView.MenuPause",
                                "Text");
                            break;
                        case 1:
                            tooltip = LanguageDictionary.Current.Translate<string>(
                                "ActiveRecording.ToolbarRecordingView.MenuStart",
                                "Text");
                            break;
                        case 2:
                            tooltip = LanguageDictionary.Current.Translate<string>(
                                "ActiveRecording.ToolbarRecordingView.MenuResume",
                                "Text");
                            break;
                    }

            }
            // A single exit point returns either the translated text or the initial empty string.
            return tooltip;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
