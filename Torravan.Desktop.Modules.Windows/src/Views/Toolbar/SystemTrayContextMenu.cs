using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

using WFControls = System.Windows.Forms;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Properties;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
	/// <summary>
	/// Interaction logic for SystemTrayContextMenu.xaml.
	/// </summary>
	public partial class SystemTrayContextMenu : 
		ContextMenu,
		ISystemTrayContextMenu,
		IView,
		ISortableItem,
		INotifyPropertyChanged
	{
		#region Privates members.
        private readonly IUnityContainer container;
        private readonly ILogger log;
		private readonly IInteractionManager interactionManager;
		private readonly IEventAggregator eventAggregator;
        private readonly IViewManager viewManager;

		private WFControls.NotifyIcon notifyIcon = new WFControls.NotifyIcon();
		private WFControls.NotifyIcon notifyIconNewInteractions = new WFControls.NotifyIcon();

		private IFormattedDisplayWindow formattedDisplayWindow;

		private DispatcherTimer contextMenuTimer;

		private bool isSystemTrayVisible = false;

        /// <summary>
        /// Tracked interactions are shown by the new-interactions icon. Every read and write is
        /// done under SyncRoot, because interaction events may arrive on other threads.
        /// </summary>
        private ArrayList interactions = new ArrayList();
        #endregion
		#region Constructor.
		public SystemTrayContextMenu(
			IUnityContainer container,
			ILogger log,
			IApplicationCore applicationViewModel,
			IInteractionManager interactionManager,
			IFormattedDisplayWindow formattedDisplayWindow,
			IEventAggregator eventAggregator,
            IViewManager oViewManager)
		{
            this.container = container;
			this.log = log.CreateChildLogger("SystemTrayContextMenu");
		    
			this.log.Debug("SystemTrayContextMenu()");
			// Model is stored as DataContext, so it must be set before the formatted objects below
			// are read from Model.Agent.
			this.Model = applicationViewModel;
			this.interactionManager = interactionManager;
			this.formattedDisplayWindow = formattedDisplayWindow;
			this.eventAggregator = eventAggregator;
            this.viewManager = oViewManager;

			InitializeComponent();

			// This sets the fallback format and the option holding the tooltip format. It then
			// registers the agent and application objects the tooltip can format.
			formattedDisplayWindow.DefaultOptionFormat = "$Application.Title$";
			formattedDisplayWindow.OptionId = WindowsOptions.Default.SystemTrayToolTip;
			formattedDisplayWindow.AddFormattedObject(this.Model.Agent.FormattedAgent);
			formattedDisplayWindow.AddFormattedObject(this.Model.Agent.FormattedApplication);
		}
		#endregion
        private void menuItemTheme_SubmenuOpened(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Handles the PropertyChanged event of the Instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A language change re-translates both the tooltip and the "new interactions" text.
            // The lock is needed because RefreshIconNewInteraction reads the shared list.
            this.RefreshTooltip();
            lock (this.interactions.SyncRoot)
            {
                this.RefreshIconNewInteraction();
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the formattedDisplayWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void formattedDisplayWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Tray and WPF objects must be touched on the UI thread. A call from another thread
            // re-posts itself at Send priority and returns, so the refresh runs only on the
            // dispatcher thread.
            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(this.formattedDisplayWindow_PropertyChanged), sender, e);
                return;
            }
            this.RefreshTooltip();
        }

		/// <summary>
		/// Refreshes the tooltip.
		/// </summary>
		private void RefreshTooltip()
		{
			string fs = this.formattedDisplayWindow.FormattedString;
			// An empty or null formatted string leaves the current tooltip unchanged.
			if (!string.IsNullOrEmpty(fs))
			{
				this.notifyIcon.Text = CutTrayText(fs);
			}
		}

		/// <summary>
		/// NotifyIcon.Text throws when given more than 63 characters. Longer text is cut to
		/// 60 characters plus "...", so an 80-character string becomes exactly 63. Null and
		/// shorter text are returned unchanged.
		/// </summary>
		internal static string CutTrayText(string text)
		{
			if (text != null && text.Length > 63)
			{
				text = string.Format("{0}...", text.Substring(0, 60));
			}
			return text;
		}
        #region Interfaces.
		/// <summary>
		/// System tray notification.
		/// </summary>
		/// <value>The systray  notification.</value>
		public WFControls.NotifyIcon NotifyIcon
		{
			get { return this.notifyIcon; }
			set { this.notifyIcon = value; }
		}

		/// <summary>
		/// New Interactions notification.
		/// </summary>
		/// <value>The systray  notification for new interactions.</value>
		public WFControls.NotifyIcon NotifyIconNewInteractions
		{
			get { return this.notifyIconNewInteractions; }
			set { this.notifyIconNewInteractions = value; }
		}

        #endregion
		#region ISystemTray Members.

		/// <summary>
		/// Gets or sets a value indicating whether this instance is system tray visible.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is system tray visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsSystemTrayVisible
		{
			get { return this.isSystemTrayVisible; }
			set { this.isSystemTrayVisible = value; }
		}

		/// <summary>
		/// Shows the system tray.
		/// </summary>
		public void ShowSystemTray()
		{
			this.log.Debug("ShowSystemTray()");

			// A fresh timer is built on every call. Its one-second interval is how long a
			// non-left/right click waits before the menu opens.
			contextMenuTimer = new DispatcherTimer();
			contextMenuTimer.Interval = new TimeSpan(0, 0, 1);
			contextMenuTimer.Tick += new EventHandler(contextMenuTimer_Tick);

			// A second call first unhooks the mouse and model handlers, so they are not attached
			// twice.
			if (IsSystemTrayVisible == true)
			{
				this.HideSystemTray();
			}
			this.Model.Agent.MyState.PropertyChanged += new PropertyChangedEventHandler(this.MyState_PropertyChanged);

			this.RefreshTooltip();
			this.SetIconAgentStatus();

			INotifyPropertyChanged modelNotifyPropertyChanged = Model as INotifyPropertyChanged;
			if (modelNotifyPropertyChanged != null)
			{
				modelNotifyPropertyChanged.PropertyChanged += new PropertyChangedEventHandler(modelNotifyPropertyChanged_PropertyChanged);
			}
			// Handlers are hooked only after the icon and tooltip are set.
			this.notifyIcon.Visible = true;
			this.notifyIcon.MouseClick += new WFControls.MouseEventHandler(notifyIcon_MouseClick);
			this.notifyIcon.MouseDoubleClick += new WFControls.MouseEventHandler(notifyIcon_MouseDoubleClick);
			this.notifyIcon.MouseMove += new WFControls.MouseEventHandler(notifyIcon_MouseMove);

			// Add system tray New Interactions
			this.notifyIconNewInteractions.Icon = Properties.Resources.voice_tab_and_toaster;
			// The new-interactions icon stays hidden until RefreshIconNewInteraction finds a
			// tracked interaction.
			this.notifyIconNewInteractions.Visible = false;

			this.isSystemTrayVisible = true;
		}

		/// <summary>
		/// Hides the system tray.
		/// </summary>
		public void HideSystemTray()
		{
			this.log.Debug("HideSystemTray()");
			if (Model != null)
			{
				INotifyPropertyChanged modelNotifyPropertyChanged = Model as INotifyPropertyChanged;
				if (modelNotifyPropertyChanged != null)
				{
					modelNotifyPropertyChanged.PropertyChanged -= new PropertyChangedEventHandler(modelNotifyPropertyChanged_PropertyChanged);
				}
			}
			// Removal with new delegate instances matches the handlers added in ShowSystemTray,
			// because delegates compare equal by target and method.
			this.notifyIcon.MouseClick -= new WFControls.MouseEventHandler(notifyIcon_MouseClick);
			this.notifyIcon.MouseDoubleClick -= new WFControls.MouseEventHandler(notifyIcon_MouseDoubleClick);
			this.notifyIcon.MouseMove -= new WFControls.MouseEventHandler(notifyIcon_MouseMove);
			// Both icons are hidden together with the tray.
			this.notifyIconNewInteractions.Visible = false;
			this.notifyIcon.Visible = false;
			this.isSystemTrayVisible = false;
		}
		#endregion

		#region IModelView Members.

		/// <summary>
		/// Gets or sets the view model.
		/// </summary>
		/// <value>The view model.</value>
		public IApplicationCore Model
		{
			get
			{
				// This returns null when DataContext is not an IApplicationCore.
				return this.DataContext as IApplicationCore;
			}
			set
			{
				this.DataContext = value;
			}
		}
		#endregion
		#region Presentation code with "code-behind" file.
		private void SetIconAgentStatus()
		{
			switch (this.Model.Agent.MyState.State)
			{
				case Status.Ready: 
					// Icon paths come from the language dictionary, so each language or theme can
					// point to its own image.
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.Ready", "Ico"), UriKind.RelativeOrAbsolute)); 
					break;
				case Status.PartialReady:
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.PartiallyReady", "Ico"), UriKind.RelativeOrAbsolute));
					break;
				case Status.NotReady: 
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.NotReady", "Ico"), UriKind.RelativeOrAbsolute));
					break;
				case Status.NotReadyActionCode: 
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.NotReadyWithReason", "Ico"), UriKind.RelativeOrAbsolute));
					break;
				case Status.DndOn: 
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.DoNotDisturb", "Ico"), UriKind.RelativeOrAbsolute));
					break;
				case Status.NotReadyAfterCallWork: 
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.AfterCallWork", "Ico"), UriKind.RelativeOrAbsolute));
					break;
				case Status.Logout: 
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.LoggedOff", "Ico"), UriKind.RelativeOrAbsolute));
					break;
				case Status.OutOfService: 
				// Unknown uses the same icon as OutOfService.
				case Status.Unknown: 
					this.notifyIcon.Icon = Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.SystemTray.Agent.State.OutOfService", "Ico"), UriKind.RelativeOrAbsolute));
					break;
                    // States not listed above fall back to the built-in agent icon.
                    default:
                    this.notifyIcon.Icon = Properties.Resources.agent;
                    break;
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the MyState control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void MyState_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// During shutdown Application.Current can be null, and the event is then ignored.
			if (Application.Current == null) return;

			if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(this.MyState_PropertyChanged), sender, e);
				return;
			}
			// Only a change of "State" changes the icon. Other MyState properties are ignored.
			if (e.PropertyName == "State")
			{
				this.SetIconAgentStatus();
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the modelNotifyPropertyChanged control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void modelNotifyPropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(this.modelNotifyPropertyChanged_PropertyChanged), sender, e);
                return;
            }
            // The model can replace the tooltip text directly through SystrayIconToolTip.
            if (e.PropertyName == "SystrayIconToolTip")
            {
                this.notifyIcon.Text = CutTrayText(this.Model.SystrayIconToolTip);
            }
		}

		/// <summary>
		/// Contextmenu_s the timer_ tick.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void contextMenuTimer_Tick(object sender, EventArgs e)
		{
			// The timer is one-shot: it stops on its first tick.
			if ((this.contextMenuTimer != null) && (this.contextMenuTimer.IsEnabled == true))
			{
				this.contextMenuTimer.Stop();
			}

			// The delayed menu opens only if the cursor is still where the last MouseMove over the
			// icon left it. If the pointer has moved away during the one-second wait, nothing
			// opens.
			if (this.notifyIconMousePosition != WFControls.Control.MousePosition)
				return;

            try
            {
                // NotifyIcon keeps its hidden message window in a non-public field named "window".
                // Bringing that window to the foreground lets the popup menu close when the user
                // clicks elsewhere. Any failure in the lookup is swallowed, and the menu still
                // opens.
                System.Reflection.FieldInfo fi = notifyIcon.GetType().GetField("window", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                WFControls.NativeWindow w = fi.GetValue(notifyIcon) as WFControls.NativeWindow;
                SetForegroundWindow(w.Handle);
            }
            catch { }

			this.IsOpen = true;
		}

        /// <summary>
        /// The notify icon's mouse position
        /// </summary>
        private System.Drawing.Point notifyIconMousePosition;

        /// <summary>
        /// Handles the MouseMove event of the notifyIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void notifyIcon_MouseMove(object sender, WFControls.MouseEventArgs e)
        {
            notifyIconMousePosition = WFControls.Control.MousePosition;
        }

        /// <summary>
        /// Clicks the notifyIcon.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void notifyIcon_MouseClick(object sender, WFControls.MouseEventArgs e)
        {
			if ((e.Button == WFControls.MouseButtons.Right) || (e.Button == WFControls.MouseButtons.Left))
			{
                try
                {
                    System.Reflection.FieldInfo fi = notifyIcon.GetType().GetField("window", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    WFControls.NativeWindow w = fi.GetValue(notifyIcon) as WFControls.NativeWindow;
                    SetForegroundWindow(w.Handle);
                }
                catch { }
                this.IsOpen = true;
            }
            else
            {
                // Buttons other than left and right do not open the menu at once. They start the
                // one-second timer, and contextMenuTimer_Tick decides whether to open it.
                this.contextMenuTimer.Start();
            }
        }

		/// <summary>
		/// Clicks the notifyIcon by a double click.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		private void notifyIcon_MouseDoubleClick(object sender, WFControls.MouseEventArgs e)
		{
			// A pending delayed open is cancelled so the menu does not pop up after the window is
			// restored.
			if ((this.contextMenuTimer != null) && (this.contextMenuTimer.IsEnabled == true))
			{
				this.contextMenuTimer.Stop();
			}
			if (Application.Current.MainWindow != null)
			{
				// A minimized window is only restored, without Activate. A window that is not
				// minimized is activated.
				if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
				{
					Application.Current.MainWindow.WindowState = WindowState.Normal;
					return;
				}
				Application.Current.MainWindow.Activate();
			}
        }

        #region util win 32 api functions

        //Brings the thread that created the specified window into the foreground and activates the window. Keyboard input is directed to the window, and various visual cues are changed for the user. The system assigns a slightly higher priority to the thread that created the foreground window than it does to other threads.
        [DllImport("User32")]
        public static extern bool SetForegroundWindow(IntPtr hwnd);
        #endregion
        #endregion
		#region Managements.
		/// <summary>
		/// Refreshes the icon new interaction.
		/// </summary>
		private void RefreshIconNewInteraction()
		{
			// Nothing changes while the tray is hidden. Every caller holds interactions.SyncRoot
			// around this call.
			if (this.IsSystemTrayVisible)
			{
                // An empty list hides the new-interactions icon.
                if (this.interactions.Count == 0)
                {
                    this.notifyIconNewInteractions.Visible = false;
                    return;
                }

                // The icon shows the media of the most recently added interaction. The text shows
                // how many are tracked.
                IInteraction interaction = (IInteraction)this.interactions[this.interactions.Count - 1];

                this.notifyIconNewInteractions.Visible = true;

                // The extension is resolved by the interaction's Type, so each type needs its own
                // registration name in the container.
                var systrayInteraction = container.Resolve<IInteractionControlExtension>(interaction.Type);

                this.notifyIconNewInteractions.Icon = systrayInteraction.GetInteractionMediaDrawingIcon(interaction);
                this.notifyIconNewInteractions.Text = LanguageDictionary.Current.TranslateFormat("Windows.Systray.NewInteractions", "Text", interactions.Count);
			}
		}

        /// <summary>
        /// Handles the InteractionCreated event of the interactionManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The Interaction's <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void interactionManager_InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
            IInteraction interaction = (IInteraction)e.Value;

            // Only interactions that have a current enterprise interaction in the Active state are
            // counted. Duplicates are ignored.
            if (interaction.EntrepriseInteractionCurrent == null || interaction.EntrepriseInteractionCurrent.State != InteractionStateType.Active)
                return;

            lock (interactions.SyncRoot)
            {
                if (!interactions.Contains(interaction))
                {
                    interactions.Add(interaction);
                    this.RefreshIconNewInteraction();
                }
            }
        }

		/// <summary>
		/// Handles the InteractionEvent event of the interactionManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The Interaction's <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void interactionManager_InteractionEvent(object sender, EventArgs<IInteraction> e)
		{
			IInteraction interaction = (IInteraction)e.Value;

			lock (interactions.SyncRoot)
			{
				if (interactions.Contains(interaction))
				{
                    // IM interactions are never dropped here on a state change. They leave the
                    // list only through InteractionClosed or a "Remove" action.
                    if (interaction.Type == "InteractionIM")
                    {
                        return;
                    }

					// A tracked interaction stays counted while its state is PresentedIn or Active, or
					// while it has no current enterprise interaction. Any other state removes it.
					if ((interaction.EntrepriseInteractionCurrent != null) && 
						(interaction.EntrepriseInteractionCurrent.State != InteractionStateType.PresentedIn) && 
                        (interaction.EntrepriseInteractionCurrent.State != InteractionStateType.Active))
					{
						interactions.Remove(interaction);
						this.RefreshIconNewInteraction();
					}
				}
			}
		}

		/// <summary>
		/// Handles the InteractionClosed event of the interactionManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The Interaction's <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void interactionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
		{
			IInteraction interaction = (IInteraction)e.Value;

			lock (interactions.SyncRoot)
			{
				if (interactions.Contains(interaction))
				{
					interactions.Remove(interaction);
					this.RefreshIconNewInteraction();
				}
			}
		}
		#endregion

		#region IView Members

		/// <summary>
		/// Gets or sets the region manager.
		/// </summary>
		/// <value>The region manager.</value>
		public IRegionManager RegionManager { get; set; }
		#endregion

		#region IContextView Members

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }
		#endregion

        #region IViewExtension Members

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            container.Resolve<IThemeManager>().Register(this);

            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler);
            
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
            interactionManager.InteractionCreated += new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionCreated);
            interactionManager.InteractionEvent += new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionEvent);
            interactionManager.InteractionClosed += new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionClosed);
            this.formattedDisplayWindow.PropertyChanged += new PropertyChangedEventHandler(formattedDisplayWindow_PropertyChanged);

            // The menu is made visible when a "GadgetMyWorkspaceMenuItemsRegion" region exists.
            // Free menu items are then created only for a visible menu.
            if (viewManager.ViewsByRegionName.ContainsKey("GadgetMyWorkspaceMenuItemsRegion"))
            {
                this.IWSystemTrayContextMenu.Visibility = Visibility.Visible;
            }

            // Views in this region are created only when the menu is visible. Destroy removes them
            // under the same condition.
            if (this.IWSystemTrayContextMenu.Visibility.Equals(Visibility.Visible))
            {
                this.viewManager.InstantiateViewsInRegion(this, "SystemTrayFreeMenuItemsRegion");
            }
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Every subscription made in Create is removed here. Removal works with new delegate
            // instances, because delegates compare equal by target and method.
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);

            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
            interactionManager.InteractionCreated -= new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionCreated);
            interactionManager.InteractionEvent -= new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionEvent);
            interactionManager.InteractionClosed -= new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionClosed);
            this.formattedDisplayWindow.PropertyChanged -= new PropertyChangedEventHandler(formattedDisplayWindow_PropertyChanged);

            container.Resolve<IThemeManager>().Unregister(this);

            // Views are removed, and ItemsSource is cleared, only when ItemsSource was set.
            if (this.IWSystemTrayContextMenu.ItemsSource != null)
            {
                if (this.IWSystemTrayContextMenu.Visibility.Equals(Visibility.Visible))
                {
                    this.viewManager.RemoveAllViewsInRegion(this, "SystemTrayFreeMenuItemsRegion");
                }
                this.IWSystemTrayContextMenu.ItemsSource = null;
            }
        }

        private void ActionEventHandler(object EventObject)
        {
            GenericEvent gv = EventObject as GenericEvent;

            // Only events aimed at "SystemTrayContextMenu" that carry a "Remove" action are
            // handled.
            if ((gv != null)
                && (gv.Target != null)
                && (gv.Target == "SystemTrayContextMenu")
                && (gv.ContainsAction("Remove")))
            {
                lock (interactions.SyncRoot)
                {
                    // The interaction comes from the first parameter of the first action. A
                    // parameter that is not an IInteraction gives null. Null is never added to the
                    // list, so nothing changes.
                    IInteraction viewM = gv.Action[0].Parameters[0] as IInteraction;

                    if (interactions.Contains(viewM))
                    {
                        interactions.Remove(viewM);
                        this.RefreshIconNewInteraction();
                    }
                }
            }
        }
        #endregion

        #region ISortableItem Members

        /// <summary>
        /// The default sort position is 500. SetSortIndex changes it and raises PropertyChanged for
        /// "SortIndex".
        /// </summary>
        private int sortIndex = 500;

        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            this.sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }

        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #region Event Handler
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {

        }

        private void ActionCodeItem_Opened(object sender, RoutedEventArgs e)
        {

        }
        #endregion
    }
}
