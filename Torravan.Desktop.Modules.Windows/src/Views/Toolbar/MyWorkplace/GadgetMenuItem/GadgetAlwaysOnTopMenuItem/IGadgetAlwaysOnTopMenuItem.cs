/*
 * Lets the gadget always-on-top menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.GadgetAlwaysOnTopMenuItem
{
    public interface IGadgetAlwaysOnTopMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
