using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyMessagesMenuItem
{
    public class MyMessagesMenuItem : SortedMenuItem, IMyMessagesMenuItem
    {
        public MyMessagesMenuItem()
        {
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.MyBroadcastMessage.Header", "Header", "My Messages", typeof(string)) as string;
        }
    }
}
