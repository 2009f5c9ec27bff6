/*
 * Lets the change language menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangeLanguageMenuItem
{
    public interface IChangeLanguageMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
