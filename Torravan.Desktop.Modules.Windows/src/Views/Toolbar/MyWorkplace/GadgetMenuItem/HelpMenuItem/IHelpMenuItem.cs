
/*
 * Lets the help menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.HelpMenuItem
{
    public interface IHelpMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
