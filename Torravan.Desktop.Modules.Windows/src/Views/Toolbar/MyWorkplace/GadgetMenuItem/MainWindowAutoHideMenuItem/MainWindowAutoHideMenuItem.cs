using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MainWindowAutoHideMenuItem
{
    public class MainWindowAutoHideMenuItem : SortedMenuItem, IMainWindowAutoHideMenuItem
    {
        public MainWindowAutoHideMenuItem()
        {
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.MainWindowAutoHideMenuItem", "Header", "Auto-Hide Main Window", typeof(string)) as string;
        }
    }
}
