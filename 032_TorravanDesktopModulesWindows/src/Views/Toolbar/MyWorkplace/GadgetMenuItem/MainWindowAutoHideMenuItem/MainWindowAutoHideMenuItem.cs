namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MainWindowAutoHideMenuItem
{
    public class MainWindowAutoHideMenuItem : SortedMenuItem, IMainWindowAutoHideMenuItem
    {
    }
}
