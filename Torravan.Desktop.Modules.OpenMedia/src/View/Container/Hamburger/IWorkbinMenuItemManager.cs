/*
 * Sets up workbin menu items and shows a workbins view by name.
 */
namespace Torravan.Desktop.Modules.OpenMedia.View.Container.Hamburger
{
    public interface IWorkbinMenuItemManager
    {
        void Initialize();

        void ShowWorkbinsView(string viewName);
    }
}
