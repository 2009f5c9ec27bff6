/*
 * Implements a small floating gadget window whose DataContext is the application view model. The
 * constructor restores the last saved position, or places the window at the top right of the
 * primary screen, and sets up the formatted title source. Create must run before use: it registers
 * with the theme manager, adds the messages view to the workspace controller, fills the gadget
 * regions and subscribes to title changes, and Destroy undoes most of that. Closing the window
 * starts an application close unless one is already under way, and the Closed handler saves
 * position and topmost state for the next start.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Regions;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.DisplayFormat;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
	/// <summary>
	/// Interaction logic for GadgetWindow.xaml
	/// </summary>
	public partial class GadgetWindow : IGadgetWindow
	{

		private IUnityContainer container;
		private ILogger log;
		private IConfigManager configManager;
		private IViewManager viewManager;
		/// <summary>
		/// Supplies the window title; its PropertyChanged drives RefreshTitle.
		/// </summary>
		private IFormattedDisplayWindow iWDisplayWindow;

		public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }

		public GadgetWindow(IUnityContainer container, ILogger log, IConfigManager configManager, IViewManager viewManager, IApplicationCore applicationViewModel, IFormattedDisplayWindow iWDisplayWindow)
		{
			this.container = container;
			// Later calls in this class log through this child logger.
			this.log = log.CreateChildLogger("Gadget");
			this.log.Debug("Gadget()");
			
			this.configManager = configManager;
			this.viewManager = viewManager;
			this.Model = applicationViewModel;
			this.iWDisplayWindow = iWDisplayWindow;

			InitializeComponent();

			// Popup displayed depending on the previous state
			try
			{
				// The saved value has the form "left;top", as written by gadgetWindow_Closed.
				// Example: "1700.5;20" gives left 1700.5 and top 20; extra fields are ignored, and
				// a value with fewer than two fields leaves the position from the XAML.
				var gadgetWindowLocation = WindowsOptions.Default.GadgetWindowLocation;
				if (!String.IsNullOrEmpty(gadgetWindowLocation))
				{
					var locationOptions = gadgetWindowLocation.Split(';');
					if (locationOptions.Length >= 2)
					{
						// Invariant culture matches the format used when saving, so a comma
						// decimal separator in the user's culture cannot break parsing.
						double left = double.Parse(locationOptions[0], CultureInfo.InvariantCulture);
						double top = double.Parse(locationOptions[1], CultureInfo.InvariantCulture);
						WindowHelper.CheckAndFixWindowPosition(this, left, top);
					}
				}
				else
				{
					var primaryScreen = System.Windows.Forms.Screen.PrimaryScreen;
					// Example: a 1920 pixel wide screen and a Width of 300 give left 1620;
					// Math.Max keeps left at 0 when the window is wider than the screen.
					var left = Math.Max(0, primaryScreen.Bounds.Width - Width);
					var top = primaryScreen.Bounds.Top + 20;
					WindowHelper.CheckAndFixWindowPosition(this, left, top);
				}
			}
			catch (Exception ex)
			{
				// A bad saved value or a screen lookup failure is only logged, and the window
				// keeps its default position.
				log.DebugFormat("Error will getting the gadgetWindowLocation: {0}", ex.ToString());
			}


			// The agent and application objects added below feed the formatted string that becomes
			// the title.
			iWDisplayWindow.TitleKey = "Windows.GadgetWindow";
			iWDisplayWindow.OptionId = WindowsOptions.Default.GadgetWindowTitle;
			iWDisplayWindow.AddFormattedObject(Model.Agent.FormattedAgent);
			iWDisplayWindow.AddFormattedObject(Model.Agent.FormattedApplication);

		}

		#region IGadgetWindow Members
		public void Create()
		{
			container.Resolve<IThemeManager>().Register(this);
			IGadgetMyWorkspaceWindowController controller = container.Resolve<IGadgetMyWorkspaceWindowController>();
			// The StartEvent copies the incoming context into a new dictionary with
			// "IsShowStatuBar" set to true, leaving the caller's dictionary unchanged. The context
			// must be an IDictionary<string, object>: otherwise the cast gives null and the
			// Dictionary constructor throws.
			controller.AddView(new ViewActivator { ViewType = typeof(IMyBroadcastMessageView), ActivateView = false, StartEvent = (ref object context) => { context = new Dictionary<string, object>(context as IDictionary<string, object>) { { "IsShowStatuBar", true } }; } }, "GadgetMyMessagesWindow");

			viewManager.InstantiateViewsInRegion(this, RegionNames.GadgetDialerRegion);
			viewManager.InstantiateViewsInRegion(this, RegionNames.GadgetInteractionBarRegion);
			viewManager.InstantiateViewsInRegion(this, RegionNames.GadgetSplitButtonRegion);
			viewManager.InstantiateViewsInRegion(this, RegionNames.GadgetCustomTrayRegion);

			viewManager.ViewsByRegionName.ContainsKey(RegionNames.GadgetMyWorkspaceMenuItemsRegion);

			iWDisplayWindow.PropertyChanged += new PropertyChangedEventHandler(Title_PropertyChanged);
			// Refreshing right after subscribing shows the current title at once instead of
			// waiting for the next change.
			RefreshTitle();
		}

		public void Destroy()
		{
			viewManager.RemoveAllViewsInRegion(this, RegionNames.GadgetDialerRegion);
			viewManager.RemoveAllViewsInRegion(this, RegionNames.GadgetInteractionBarRegion);
			viewManager.RemoveAllViewsInRegion(this, RegionNames.GadgetSplitButtonRegion);
			viewManager.RemoveAllViewsInRegion(this, RegionNames.MainSplitButtonRegion);
			viewManager.RemoveAllViewsInRegion(this, RegionNames.GadgetCustomTrayRegion);


			// Removing a newly created delegate works because delegate equality compares target
			// and method.
			iWDisplayWindow.PropertyChanged -= new PropertyChangedEventHandler(Title_PropertyChanged);
			container.Resolve<IThemeManager>().Unregister(this);
		}
		#endregion

		private void menuItemTheme_SubmenuOpened(object sender, RoutedEventArgs e)
		{
		}

		#region Functions for the title
		private void Title_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The change may arrive on a background thread; the handler then reposts itself to the
			// UI dispatcher at Send priority, where CheckAccess succeeds and the title is set.
			// Every property change refreshes the title, not just changes to the formatted string.
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PropertyChangedEventHandler(Title_PropertyChanged), sender, e);
			}
			else
			{
				RefreshTitle();
			}
		}


		private void RefreshTitle()
		{
			Title = iWDisplayWindow.FormattedString;
		}

		#endregion

		#region Show/Hide

		/// <summary>
		/// GetIsVisible.
		/// </summary>
		public bool IsGadgetVisible
		{
			// Hidden and Collapsed both count as not visible.
			get { return Visibility == Visibility.Visible; }
		}

		#region ShowGadget

		/// <summary>
		/// ShowGadget.
		/// </summary>
		public void ShowGadget()
		{
			log.Debug("ShowGadget()");
			this.Show();
		}

		#endregion

		#region HideGadget

		/// <summary>
		/// HideGadget.
		/// </summary>
		public void HideGadget()
		{
			log.Debug("HideGadget()");
			this.Hide();
		}

		#endregion

		#endregion

		#region DataContext

		/// <summary>
		/// GetOrSet the DataContext (ViewModel).
		/// </summary>
		public IApplicationCore Model
		{
			get
			{
				// Returns null if the DataContext is anything other than an IApplicationCore.
				return this.DataContext as IApplicationCore;
			}
			set
			{
				this.DataContext = value;
			}
		}

		#endregion

        private void gadgetWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.ChangeWindowStyle(this, 0, 0x50000);
        }

		protected override void OnClosing(CancelEventArgs e)
		{
			// While no application close is under way, the window close is cancelled and a close
			// of the whole application is requested instead; once IsClosingApplication is true,
			// closing proceeds normally.
			if (!Model.IsClosingApplication)
			{
				e.Cancel = true;
				log.Info("OnClosing CloseApplicationCommand");
				Model.CloseApplicationCommand.Execute();
			}
			else
			{
				base.OnClosing(e);
			}
		}

		private void gadgetWindow_Closed(object sender, EventArgs e)
		{
			// Stored in invariant culture as "left;top" so that the constructor can parse it at
			// the next start.
			WindowsOptions.Default.GadgetWindowLocation = string.Format(CultureInfo.InvariantCulture, "{0};{1}", Left, Top);
			WindowsOptions.Default.GadgetTopmost = Model.GadgetIsTopmost;
		}


		public static RoutedUICommand CloseApplicationRoutedCommand = new RoutedUICommand();


		private void ExecutedCloseApplicationCommand(object sender, ExecutedRoutedEventArgs e)
		{
			log.Info("ExecutedCloseApplicationCommand CloseApplicationCommand");
			// Runs the model's close command with a null parameter.
			Model.CloseApplicationCommand.Execute(null);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// DragMove lets a left press on the window surface drag the window; it returns only
			// after the button is released, so the base handler runs after the drag.
			this.DragMove();
			base.OnMouseLeftButtonDown(e);
		}

        /// <summary>
        /// Drag state for the presence button, which moves the window itself; the offset is the
        /// press point relative to the window.
        /// </summary>
        bool isDraggingWindow;
        Point offsetMouseButtonDown;

        private void AgentPresenceDropDownButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                offsetMouseButtonDown = e.GetPosition(this);
                isDraggingWindow = true;
            }
        }

        private void AgentPresenceDropDownButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDraggingWindow)
            {
                Point offset = e.GetPosition(this);
                // Example: pressed at (10,5) and now at (14,8) relative to the window moves it 4
                // right and 3 down. Because the window moves with the mouse, the next position is
                // again relative to the moved window, so the stored offset stays valid.
                this.Left = this.Left + (offset.X - offsetMouseButtonDown.X);
                this.Top = this.Top + (offset.Y - offsetMouseButtonDown.Y);
            }
        }

        private void AgentPresenceDropDownButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                isDraggingWindow = false;
            }
        }

        private void MyMessagesMenu_Click(object sender, RoutedEventArgs e)
        {
            // Shows the view registered under this key in Create, so Create must have run first.
            container.Resolve<IGadgetMyWorkspaceWindowController>().ShowView("GadgetMyMessagesWindow");
        }

        private void MyWorkspaceMenuItem_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void MyWorkspaceMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void MyWorkspaceMenuItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                menuItem.UpdateLayout();
            }
        }

        private void ItemControlCustomAgentStatusTooltip_Loaded(object sender, RoutedEventArgs e)
        {
            // The tooltip region views exist only while the tooltip's items control is loaded.
            viewManager.InstantiateViewsInRegion(this, RegionNames.CustomGadgetAgentStatusTooltipRegion);
        }

        private void ItemControlCustomAgentStatusTooltip_Unloaded(object sender, RoutedEventArgs e)
        {
            ((ItemsControl)sender).ItemsSource = null;
            // ItemsSource is cleared before the region's views are removed.
            viewManager.RemoveAllViewsInRegion(this, RegionNames.CustomGadgetAgentStatusTooltipRegion);
        }

        private void dropDownButtonMainMenu_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                // Does nothing when the sender is not a Button or has no context menu; otherwise
                // the menu is anchored below the button.
                if (button.ContextMenu == null)
                {
                    return;
                }
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            }
        }
	}

}
