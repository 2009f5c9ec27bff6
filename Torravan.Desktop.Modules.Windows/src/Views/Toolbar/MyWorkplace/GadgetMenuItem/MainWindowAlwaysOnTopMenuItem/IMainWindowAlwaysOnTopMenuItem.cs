/*
 * Lets the main window always-on-top menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MainWindowAlwaysOnTopMenuItem
{
    public interface IMainWindowAlwaysOnTopMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
