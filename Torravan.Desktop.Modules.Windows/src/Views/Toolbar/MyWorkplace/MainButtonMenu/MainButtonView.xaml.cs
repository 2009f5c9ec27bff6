using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Theming;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.MainButtonMenu
{
    /// <summary>
    /// Code behind for View Main Button Menu.
    /// </summary>
    public partial class MainButtonView : UserControl, IMainButtonView
    {
        #region Private Fields

        /// <summary>
        /// View Manager.
        /// </summary>
        private readonly IViewManager viewManager;

        /// <summary>
        /// Represent an eventAggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Represent an globalSetting.
        /// </summary>
        private readonly IGlobalSetting globalSetting;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MainButtonView" /> class.
        /// </summary>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="globalSetting">Intance of GlobalSetting.</param>
        public MainButtonView(IViewManager viewManager, IEventAggregator eventAggregator, IGlobalSetting globalSetting)
        {
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
            this.globalSetting = globalSetting;
            this.InitializeComponent();

            // NaN width and height mean Auto in WPF, so the control sizes to its content.
            Width = double.NaN;
            Height = double.NaN;
        }

        #endregion

        #region Implementation of ISortableItem

        /// <summary>
        /// Gets the index of sort.
        /// </summary>
        /// <value>The index of sort.</value>
        public int SortIndex
        {
            get
            {
                // This is the position among the sortable toolbar items. The workplace button uses
                // 10.
                return 100;
            }
        }

        #endregion

        #region Implementation of IView

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>The region manager.</value>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // Setup regions properly. Is not being handled by RegionViewRegistry
            viewManager.SetRegionManagerForControl(this, this.dropDownButtonMainMenu.ContextMenu);
            // The region manager must be set on the context menu first. Otherwise the menu region
            // has nothing to resolve its views against.
            viewManager.InstantiateViewsInRegion(this, "MainFreeMenuItemsRegion");
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            WindowsOptions.Default.GUIEditorZoom = Convert.ToDouble(globalSetting.Get("EditorFontSize"));
            // Teardown runs in the reverse order of Create: the menu items are removed while the
            // region manager is still set.
            viewManager.RemoveAllViewsInRegion(this, "MainFreeMenuItemsRegion");
            viewManager.UnsetRegionManagerForControl(this.dropDownButtonMainMenu.ContextMenu);
        }
        #endregion

        /// <summary>
        /// Handles the left mouse button down event for dropDownButtonMainMenu.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void dropDownButtonMainMenu_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Preview handlers run before the bubbling mouse-down events, so placement is already
            // set when the button handles the press.
            PreCreateSplitButtonContextMenu(sender, e);
        }

        /// <summary>
        /// Handles the right mouse button down event for dropDownButtonMainMenu.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void dropDownButtonMainMenu_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A right click goes through the same path, so its menu is also anchored below the
            // button.
            PreCreateSplitButtonContextMenu(sender, e);
        }

        private void PreCreateSplitButtonContextMenu(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SplitButton splitButtonMainMenu = sender as SplitButton;
            if (splitButtonMainMenu == null)
            {
                // If the sender is not a SplitButton, nothing is changed.
                return;
            }
            splitButtonMainMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

            // Determination of context menu if any context menu present.
            if (splitButtonMainMenu.ContextMenu == null || splitButtonMainMenu.ContextMenu.Items == null)
            {
                // When there is no menu, only the button's own placement is set.
                return;
            }

            // Setting  target to Button and  mode to Bottom
            splitButtonMainMenu.ContextMenu.PlacementTarget = splitButtonMainMenu;
            // Without PlacementTarget, a ContextMenu is placed relative to the mouse pointer
            // instead of the button.
            splitButtonMainMenu.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        }

    }
}
