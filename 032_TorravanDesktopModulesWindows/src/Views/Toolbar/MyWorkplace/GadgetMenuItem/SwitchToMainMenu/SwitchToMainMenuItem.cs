namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToMainMenu
{
    public class SwitchToMainMenuItem : SortedMenuItem, ISwitchToMainMenuItem
    {
    }
}
