
/*
 * Lets the About menu item receive its sort position as an int.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.AboutInteractionWorkspaceMenuItem
{
    public interface IAboutInteractionWorkspaceMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
