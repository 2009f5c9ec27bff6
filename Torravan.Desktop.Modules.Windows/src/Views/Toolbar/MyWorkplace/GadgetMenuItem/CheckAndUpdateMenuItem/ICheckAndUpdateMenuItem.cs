/*
 * Internal; lets the check and update menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.CheckAndUpdateMenuItem
{
    internal interface ICheckAndUpdateMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
