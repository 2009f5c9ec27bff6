using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Common.Help;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.ButtonMenuHelp
{
    public interface IButtonHelpView : IView
    {
    }

    /// <summary>
    /// Help button of the main toolbar; its context menu holds the views of HelpFreeMenuItemsRegion.
    /// </summary>
    public class ButtonHelpView : Button, IButtonHelpView
    {
        private readonly IViewManager viewManager;

        public ButtonHelpView(IHelpController helpController, IViewManager viewManager)
        {
            this.viewManager = viewManager;
            Content = "?";
            Command = helpController.ShowHelpCommand;
            ContextMenu = new ContextMenu();
            Microsoft.Practices.Composite.Wpf.Regions.RegionManager.SetRegionName(ContextMenu, "HelpFreeMenuItemsRegion");
        }

        public object Context { get; set; }

        public void Create()
        {
            viewManager.SetRegionManagerForControl(this, ContextMenu);
            viewManager.InstantiateViewsInRegion(this, "HelpFreeMenuItemsRegion");
        }

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "HelpFreeMenuItemsRegion");
            viewManager.UnsetRegionManagerForControl(ContextMenu);
        }
    }
}
