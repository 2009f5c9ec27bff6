/*
 * Lets the log out menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.LogOutMenuItem
{
    public interface ILogOutMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
