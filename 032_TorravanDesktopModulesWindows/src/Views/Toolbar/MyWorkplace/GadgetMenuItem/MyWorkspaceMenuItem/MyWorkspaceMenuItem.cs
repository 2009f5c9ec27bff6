namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyWorkspaceMenuItem
{
    public class MyWorkspaceMenuItem : SortedMenuItem, IMyWorkspaceMenuItem
    {
    }
}
