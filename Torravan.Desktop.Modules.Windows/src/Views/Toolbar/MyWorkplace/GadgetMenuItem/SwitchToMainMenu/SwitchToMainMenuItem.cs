/*
 * A menu item whose header is looked up once, at construction, under
 * "Windows.SwitchToMainMenuItem"/"Header" for the current culture, with "Switch to Main Window" as
 * the default text.
 */
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToMainMenu
{
    public class SwitchToMainMenuItem : SortedMenuItem, ISwitchToMainMenuItem
    {
        public SwitchToMainMenuItem()
        {
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.SwitchToMainMenuItem", "Header", "Switch to Main Window", typeof(string)) as string;
        }
    }
}
