/*
 * A menu item whose header is looked up once, at construction, under
 * "Windows.SwitchToGadgetMenuItem"/"Header" for the current culture, with "Switch to Gadget" as
 * the default text.
 */
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToGadgetMenu
{
    public class SwitchToGadgetMenuItem : SortedMenuItem, ISwitchToGadgetMenuItem
    {
        public SwitchToGadgetMenuItem()
        {
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.SwitchToGadgetMenuItem", "Header", "Switch to Gadget", typeof(string)) as string;
        }
    }
}
