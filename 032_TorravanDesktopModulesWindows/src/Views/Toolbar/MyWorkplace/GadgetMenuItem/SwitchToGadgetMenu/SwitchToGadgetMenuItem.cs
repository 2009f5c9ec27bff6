namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToGadgetMenu
{
    public class SwitchToGadgetMenuItem : SortedMenuItem, ISwitchToGadgetMenuItem
    {
    }
}
