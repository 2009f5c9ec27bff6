/*
 * Lets the change theme menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangeThemeMenuItem
{
    public interface IChangeThemeMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
