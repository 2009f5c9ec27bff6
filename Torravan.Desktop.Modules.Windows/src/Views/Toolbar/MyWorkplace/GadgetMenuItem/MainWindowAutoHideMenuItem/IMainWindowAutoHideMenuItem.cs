/*
 * Lets the main window auto-hide menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MainWindowAutoHideMenuItem
{
    public interface IMainWindowAutoHideMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
