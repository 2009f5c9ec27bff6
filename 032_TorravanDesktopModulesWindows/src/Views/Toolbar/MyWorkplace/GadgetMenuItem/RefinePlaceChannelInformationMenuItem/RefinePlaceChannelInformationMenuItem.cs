namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.RefinePlaceChannelInformationMenuItem
{
    public class RefinePlaceChannelInformationMenuItem : SortedMenuItem, IRefinePlaceChannelInformationMenuItem
    {
    }
}
