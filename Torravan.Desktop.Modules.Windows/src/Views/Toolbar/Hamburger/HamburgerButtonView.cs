using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.Hamburger
{
    /// <summary>
    /// The hamburger button of the main toolbar: it opens the menu of the views the modules put
    /// in the ToolbarHamburgerButtonRegion.
    /// </summary>
    public class HamburgerButtonView : UserControl, IHamburgerButtonView
    {
        private readonly IViewManager viewManager;
        private readonly ContextMenu menu = new ContextMenu();
        private int sortIndex = 500;

        public HamburgerButtonView(IViewManager viewManager, IToolbarViewModel model)
        {
            this.viewManager = viewManager;
            Model = model;
            var button = new Button { Content = "\u2261", ContextMenu = menu };
            button.Click += (sender, e) => menu.IsOpen = true;
            menu.PlacementTarget = button;
            // The menu is the region's host: the views of the region are its items.
            Microsoft.Practices.Composite.Wpf.Regions.RegionManager.SetRegionName(menu, "ToolbarHamburgerButtonRegion");
            Content = button;
        }

        public IToolbarViewModel Model
        {
            get { return DataContext as IToolbarViewModel; }
            set { DataContext = value; }
        }

        public object Context { get; set; }

        public void Create()
        {
            // The menu is not in the logical tree: it takes the region manager of this view.
            viewManager.SetRegionManagerForControl(this, menu);
            viewManager.InstantiateViewsInRegion(this, "ToolbarHamburgerButtonRegion", Context);
        }

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "ToolbarHamburgerButtonRegion");
            viewManager.UnsetRegionManagerForControl(menu);
        }

        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs("SortIndex"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
