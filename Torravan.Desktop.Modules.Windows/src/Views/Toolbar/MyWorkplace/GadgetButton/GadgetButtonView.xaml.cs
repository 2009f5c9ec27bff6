/*
 * Code-behind for a toolbar split button whose context menu hosts the views of the region
 * "GadgetFreeMenuItemsRegion". Create attaches a region manager to the context menu through the
 * view manager and then fills that region. Destroy empties the region before it detaches the
 * manager, which reverses that order. The left and right mouse-down preview handlers both make the
 * button and its menu open below the button.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Unity;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetButton
{
	/// <summary>
	/// Interaction logic for GadgetButtonView.xaml
	/// </summary>
	public partial class GadgetButtonView : UserControl, IGadgetButtonView, IView, ISortableItem
	{		
		private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;

		public int SortIndex
      	{
			// This sort position is fixed and cannot be changed.
			get { return 10; }
      	}

        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }

		public GadgetButtonView(IViewManager viewManager, IEventAggregator eventAggregator)
        {           
			this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
			InitializeComponent();

			// NaN makes WPF size the control to its content instead of giving it a fixed width and
			// height.
			this.Width = double.NaN;
            this.Height = double.NaN;
		}

		public void Create()
		{            
			this.viewManager.SetRegionManagerForControl(this, dropDownButtonMainMenu.ContextMenu);
            this.viewManager.InstantiateViewsInRegion(this, "GadgetFreeMenuItemsRegion");
		}

		public void Destroy()
		{
			this.viewManager.RemoveAllViewsInRegion(this, "GadgetFreeMenuItemsRegion");
            this.viewManager.UnsetRegionManagerForControl(this.dropDownButtonMainMenu.ContextMenu);
		}

		private void dropDownButtonMainMenu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.PreCreateSplitButtonContextMenu(sender, e);
		}

		private void dropDownButtonMainMenu_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.PreCreateSplitButtonContextMenu(sender, e);
		}

		/// <summary>
		/// This runs in the preview (tunneling) phase of the mouse press, so placement is set
		/// before the button handles the press itself. A sender that is not a SplitButton is
		/// ignored.
		/// </summary>
		private void PreCreateSplitButtonContextMenu(object sender, MouseButtonEventArgs e)
		{
			SplitButton senderButton = sender as SplitButton;

            if (senderButton == null)
            {
                return;
            }

            senderButton.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

			// The button's placement is already set at this point. The menu is left unchanged when
			// the menu or its item collection is missing.
			if (senderButton.ContextMenu == null || senderButton.ContextMenu.Items == null)
			{
				return;
			}

			senderButton.ContextMenu.PlacementTarget = senderButton;
			senderButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
		}
	}
}
