using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyWorkspaceMenuItem
{
    /// <summary>
    /// The gadget's and tray's "My Workspace" menu: it is the host of GadgetMyWorkspaceMenuItemsRegion,
    /// whose views (channels, statistics, contacts, campaigns...) are its sub-items.
    /// </summary>
    public class MyWorkspaceMenuItem : SortedMenuItem, IMyWorkspaceMenuItem, IView
    {
        private readonly IViewManager viewManager;

        public MyWorkspaceMenuItem(IViewManager viewManager)
        {
            this.viewManager = viewManager;
            Header = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.MyWorkplaceView.TextBlockMyWorkspace", "Text", "My Workspace", typeof(string)) as string;
            Microsoft.Practices.Composite.Wpf.Regions.RegionManager.SetRegionName(this, "GadgetMyWorkspaceMenuItemsRegion");
        }

        public object Context { get; set; }

        public void Create()
        {
            viewManager.InstantiateViewsInRegion(this, "GadgetMyWorkspaceMenuItemsRegion");
        }

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "GadgetMyWorkspaceMenuItemsRegion");
        }
    }
}
