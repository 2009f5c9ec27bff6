using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.RefinePlaceChannelInformationMenuItem
{
    public class RefinePlaceChannelInformationMenuItem : SortedMenuItem, IRefinePlaceChannelInformationMenuItem
    {
        public RefinePlaceChannelInformationMenuItem()
        {
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.RefinePlaceChannelInformationMenuItem", "Header", "Refine Place and Channels", typeof(string)) as string;
        }
    }
}
