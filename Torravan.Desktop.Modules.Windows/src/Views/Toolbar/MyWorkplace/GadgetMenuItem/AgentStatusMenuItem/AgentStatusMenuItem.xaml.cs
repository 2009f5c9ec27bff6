/*
 * Shows the agent's status as a Windows Forms tray icon next to a WPF menu item, and keeps a
 * second tray icon that counts interactions waiting in the PresentedIn state. Create subscribes to
 * the interaction manager, the language context and a generic view event, and Destroy removes
 * those subscriptions. ShowSystemTray hooks the agent state and model changes and shows the main
 * icon, while HideSystemTray removes the model and mouse hooks and hides both icons. An
 * interaction enters the shared list when it is created and leaves it when it moves to another
 * active state, closes, or is removed by a "SystemTrayContextMenu" event, and each change redraws
 * the second icon under the list's SyncRoot lock. Handlers raised off the UI thread are re-posted
 * to the WPF dispatcher before they touch the icons.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.AgentStatusMenuItem
{
	/// <summary>
	/// Interaction logic for AgentStatusMenuItem.xaml
	/// </summary>
	public partial class AgentStatusMenuItem : MenuItem, IAgentStatusMenuItem
	{
		#region var

		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IInteractionManager interactionManager;
		private readonly IEventAggregator eventAggregator;
		private readonly IViewManager viewManager;
		/// <summary>
		/// Pending interactions in arrival order. Every Contains, Add, Remove and Count runs under
		/// a lock on SyncRoot, and the last entry decides the second tray icon's image.
		/// </summary>
		private ArrayList interactions = new ArrayList();
		/// <summary>
		/// Main tray icon: its image follows the agent state, and its text comes from the formatted
		/// display window or the model's SystrayIconToolTip.
		/// </summary>
		private System.Windows.Forms.NotifyIcon notifyIcon = new System.Windows.Forms.NotifyIcon();
		/// <summary>
		/// Second tray icon, kept hidden until at least one pending interaction is queued while the
		/// tray is shown.
		/// </summary>
		private System.Windows.Forms.NotifyIcon notifyIconNewInteractions = new System.Windows.Forms.NotifyIcon();
		private IFormattedDisplayWindow formattedDisplayWindow = null;

		/// <summary>
		/// ShowSystemTray builds a new one-second timer on each call; only a click with a button
		/// that is neither left nor right starts it.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer contextMenuTimer;
		/// <summary>
		/// RefreshIconNewInteraction checks this flag, so the second icon changes only while the
		/// tray is shown.
		/// </summary>
		private bool isSystemTrayVisible = false;
		/// <summary>
		/// Cursor position saved on the last mouse move over the main icon and compared with the
		/// live cursor position when the timer ticks.
		/// </summary>
		private System.Drawing.Point notifyIconMousePosition;
		#endregion

		#region Import

		[DllImport("user32", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public static extern System.Boolean SetForegroundWindow(System.IntPtr hWnd);

		#endregion

		#region Constructors
		/// <summary>
		/// Model is assigned before InitializeComponent, so the DataContext is already set when the
		/// XAML bindings are created. The formatted display window is hooked only when one is
		/// injected, so its text changes reach the tray tooltip.
		/// </summary>
		public AgentStatusMenuItem(IApplicationCore oApplicationViewModel,IUnityContainer oContainer,
			ILogger log,
		    IInteractionManager interactionManager,
			IFormattedDisplayWindow formattedDisplayWindow,
			IEventAggregator eventAggregator,
			IViewManager oViewManager)
		{
			this.container = oContainer;
			this.log = log.CreateChildLogger("AgentStatusMenuItem");
			this.log.Debug("AgentStatusMenuItem()");
			this.Model = oApplicationViewModel;
			this.interactionManager = interactionManager;
			this.eventAggregator = eventAggregator;
			this.viewManager = oViewManager;
			this.formattedDisplayWindow = formattedDisplayWindow;
			if (formattedDisplayWindow != null)
				formattedDisplayWindow.PropertyChanged += formattedDisplayWindow_PropertyChanged;

			InitializeComponent();
		}

		/// <summary>
		/// Raised by the language context when the culture changes. The tooltip and the localized
		/// count text of the second icon are rebuilt so they follow the new language.
		/// RefreshIconNewInteraction reads the shared list, so it is called inside the lock.
		/// </summary>
		private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.RefreshTooltip();
			lock (interactions.SyncRoot)
			{
				this.RefreshIconNewInteraction();
			}
		}

		private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.ProcessSwitchToMainMenu();

		}

		private void ProcessSwitchToMainMenu()
		{
		
		}	

		
		/// <summary>
		/// Forces the ActionCodeItem ItemsSource binding to re-read its source each time the
		/// submenu opens, so the items show current values and not those read at first binding.
		/// </summary>
		private void ActionCodeItem_Opened(object sender, System.Windows.RoutedEventArgs e)
		{
			ActionCodeItem.GetBindingExpression(ItemsSourceProperty).UpdateTarget();
		}		
		
		/// <summary>
		/// This event may arrive on any thread. Off the UI thread, the same handler is queued on
		/// the dispatcher at Send priority with the same arguments, and the second pass, now on the
		/// UI thread, updates the tooltip.
		/// </summary>
		private void formattedDisplayWindow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
					new System.ComponentModel.PropertyChangedEventHandler(formattedDisplayWindow_PropertyChanged), sender, e);
				return;
			}
			this.RefreshTooltip();

		}

		/// <summary>
		/// Does nothing when no formatted display window was injected, and the tooltip then keeps
		/// whatever text it already has.
		/// </summary>
		private void RefreshTooltip()
		{
			if (this.formattedDisplayWindow != null)
			{
				// Windows Forms rejects tray tooltip text longer than 63 characters with an
				// ArgumentException, so longer text is cut to 60 characters plus "...".
				this.notifyIcon.Text = SystemTrayContextMenu.CutTrayText(this.formattedDisplayWindow.FormattedString);
			}
		}
		#endregion

		#region System Tray

		public System.Windows.Forms.NotifyIcon NotifyIcon
		{
			get { return notifyIcon; }
			set { notifyIcon = value; }
		}

		public System.Windows.Forms.NotifyIcon NotifyIconNewInteractions
		{
			get { return notifyIconNewInteractions; }
			set { notifyIconNewInteractions = value; }
		}

		public bool IsSystemTrayVisible
		{
			get { return isSystemTrayVisible; }
			set { this.isSystemTrayVisible = value; }
		}

		/// <summary>
		/// A new timer is built on each call. If the tray is already visible, HideSystemTray runs
		/// first and removes the model and mouse handlers before they are added again here.
		/// </summary>
		public void ShowSystemTray()
		{
			log.Debug("ShowSystemTray()");

			this.contextMenuTimer = new System.Windows.Threading.DispatcherTimer();
			this.contextMenuTimer.Interval = new TimeSpan(0, 0, 1);
			this.contextMenuTimer.Tick += new EventHandler(contextMenuTimer_Tick);

			// As it's dynamic, need to remove the notifyicon when reshow
            if (this.IsSystemTrayVisible) this.HideSystemTray();
	
			// Model.Agent could be null
			if (this.Model.Agent != null)
				this.Model.Agent.MyState.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MyState_PropertyChanged);
			// The tooltip and the icon image are set before the icon is made visible, so it does
			// not first appear with stale content.
			this.RefreshTooltip();

			this.SetIconAgentStatus();

			System.ComponentModel.INotifyPropertyChanged modelNotifyPropertyChanged = this.Model as System.ComponentModel.INotifyPropertyChanged;
			if (modelNotifyPropertyChanged != null)
				modelNotifyPropertyChanged.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(modelNotifyPropertyChanged_PropertyChanged);

			this.notifyIcon.Visible = true;
			this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseClick);
			this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseDoubleClick);
			this.notifyIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseMove);

			// The second icon starts with a generic image and stays hidden;
			// RefreshIconNewInteraction replaces the image and shows the icon once interactions
			// are queued.
			this.notifyIconNewInteractions.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.voice_tab_and_toaster;
			this.notifyIconNewInteractions.Visible = false;
            // The flag is set last, so RefreshIconNewInteraction only reacts to queue changes
            // after the icons are set up.
            this.isSystemTrayVisible = true;
		}

		/// <summary>
		/// Each -= builds a new delegate, and it still matches the one added earlier because
		/// delegates compare by target and method.
		/// </summary>
		public void HideSystemTray()
		{
			log.Debug("HideSystemTray()");

			if (this.Model != null)
			{
				System.ComponentModel.INotifyPropertyChanged modelNotifyPropertyChanged = this.Model as System.ComponentModel.INotifyPropertyChanged;
				if (modelNotifyPropertyChanged != null)
					modelNotifyPropertyChanged.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(modelNotifyPropertyChanged_PropertyChanged);
			}

			this.notifyIcon.MouseClick -= new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseClick);
			this.notifyIcon.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseDoubleClick);
			this.notifyIcon.MouseMove -= new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseMove);
			this.notifyIconNewInteractions.Visible = false;
			this.notifyIcon.Visible = false;
            this.isSystemTrayVisible = false;
        }

        // <summary> 
        // Model property to get or set the IApplicationCore. 
        // </summary> 
        public IApplicationCore Model
        {
            // Reads back through DataContext, so it returns null when DataContext holds something
            // that is not an IApplicationCore.
            get { return this.DataContext as IApplicationCore; }
            set { this.DataContext = value; }
        } 

		/// <summary>
		/// Maps the agent's current state to one of the tray images. It runs when the tray is shown
		/// and again on each State change of the agent.
		/// </summary>
		private void SetIconAgentStatus()
		{
			// NotReadyActionCode shares the NotReady icon. Unknown and any state not listed fall back to
			// the generic agent icon, as does a missing agent.
			if (this.Model.Agent == null)
			{
				notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.agent;
				return;
			}
			switch (this.Model.Agent.MyState.State)
			{
				case Status.Ready:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayReady;
					break;
				case Status.PartialReady:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayPartiallyReady;
					break;
				case Status.NotReady:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayNotReady;
					break;
				case Status.NotReadyActionCode:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayNotReady;
					break;
				case Status.DndOn:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayDoNotDisturb;
					break;
				case Status.NotReadyAfterCallWork:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayAfterCallWork;
					break;
				case Status.Logout:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayLogOut;
					break;
				case Status.OutOfService:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.systemTrayOutOfService;
					break;
				case Status.Unknown:
				default:
					notifyIcon.Icon = Torravan.Desktop.Modules.Windows.Properties.Resources.agent;
					break;

			}
		}

		/// <summary>
		/// Reacts only to the State property, and returns when Application.Current is null so that
		/// no dispatcher is touched. Off the UI thread it re-posts itself at Send priority and
		/// updates the icon on the second pass.
		/// </summary>
		private void MyState_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "State")
			{
				if (System.Windows.Application.Current == null) return;

				if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
				{
					System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
					new System.ComponentModel.PropertyChangedEventHandler(MyState_PropertyChanged), sender, e);
					return;
				}

				this.SetIconAgentStatus();
			}
		}

		/// <summary>
		/// Only a SystrayIconToolTip change is applied. The formatted display window writes the
		/// same tooltip text, so whichever of the two changes last wins.
		/// </summary>
		private void modelNotifyPropertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
					new System.ComponentModel.PropertyChangedEventHandler(modelNotifyPropertyChanged_PropertyChanged), sender, e);
				return;
			}
			if (e.PropertyName == "SystrayIconToolTip")
				this.notifyIcon.Text = this.Model.SystrayIconToolTip;
		}

		/// <summary>
		/// Stops the timer on its first tick, so it works as a single one-second delay. It then
		/// returns if the cursor has moved since the last MouseMove over the icon.
		/// </summary>
		private void contextMenuTimer_Tick(object sender, EventArgs e)
		{
			if (this.contextMenuTimer != null && this.contextMenuTimer.IsEnabled) this.contextMenuTimer.Stop();
			if (this.notifyIconMousePosition != System.Windows.Forms.Control.MousePosition) return;
	

		}		
		
		private void notifyIcon_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.notifyIconMousePosition = System.Windows.Forms.Control.MousePosition;
		}

		/// <summary>
		/// Left clicks return at once and right clicks fall through with no action here. Any other
		/// button starts the one-second timer.
		/// </summary>
		private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (System.Windows.Forms.MouseButtons.Right != e.Button)
			{
				if (System.Windows.Forms.MouseButtons.Left == e.Button)
				{
					return;
				}
				this.contextMenuTimer.Start();
			}

		}

		/// <summary>
		/// Stops any timer started by the click that came before the double click. It then restores
		/// the main window if it is minimized, or activates it otherwise.
		/// </summary>
		private void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.contextMenuTimer != null && this.contextMenuTimer.IsEnabled) this.contextMenuTimer.Stop();
			if (System.Windows.Application.Current.MainWindow != null)
			{
				if (System.Windows.Application.Current.MainWindow.WindowState == System.Windows.WindowState.Minimized)
				{
					System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
				}
				else
				{
					System.Windows.Application.Current.MainWindow.Activate();
				}
			}
		}

		/// <summary>
		/// Does nothing while the tray is hidden. With an empty list the second icon is hidden;
		/// otherwise it takes the icon of the most recent interaction, from the extension resolved
		/// in the container under the interaction's Type, plus a localized text holding the count.
		/// For example, three queued interactions ending with a chat give the chat icon and text
		/// formatted with 3. All callers hold the list lock.
		/// </summary>
		private void RefreshIconNewInteraction()
		{
			if (this.IsSystemTrayVisible)
			{
				if (interactions.Count == 0)
				{
					this.notifyIconNewInteractions.Visible = false;
				}
				else
				{
					IInteraction lastInteraction = (IInteraction)interactions[interactions.Count - 1];
					this.notifyIconNewInteractions.Visible = true;
					IInteractionControlExtension extension = this.container.Resolve<IInteractionControlExtension>(lastInteraction.Type);
					this.notifyIconNewInteractions.Icon = extension.GetInteractionMediaDrawingIcon(lastInteraction);
					this.notifyIconNewInteractions.Text = LanguageDictionary.Current.TranslateFormat("Windows.Systray.NewInteractions", "Text", interactions.Count);
				}
			}
		}
		#endregion
		#region management of systray

		#region interactionManager

		/// <summary>
		/// The Contains check stops a repeated creation event for the same interaction from
		/// counting it twice.
		/// </summary>
		private void interactionManager_InteractionCreated(object sender, Torravan.Desktop.Infrastructure.EventArgs<IInteraction> e)
		{
			IInteraction interaction = e.Value;
			// Only interactions created in the PresentedIn state are queued.
			if (interaction.EntrepriseInteractionCurrent == null || interaction.EntrepriseInteractionCurrent.State != Enterprise.Model.Interaction.InteractionStateType.PresentedIn) return;
			lock (interactions.SyncRoot)
			{
				if (!interactions.Contains(interaction))
				{
					interactions.Add(interaction);
					RefreshIconNewInteraction();
				}
			}

		}

		/// <summary>
		/// A queued interaction is removed once its type is one of the six listed media types and
		/// its state is neither Release nor PresentedIn. For example, a queued voice call that
		/// moves on from PresentedIn drops out. Other types, or a null current interaction, stay in
		/// the list until InteractionClosed or a Remove action.
		/// </summary>
		private void interactionManager_InteractionEvent(object sender, Torravan.Desktop.Infrastructure.EventArgs<IInteraction> e)
		{

			IInteraction interaction = e.Value;
			lock (interactions.SyncRoot)
			{
				if (interactions.Contains(interaction))
				{
					if ((interaction.Type == "InteractionVoice"
						|| interaction.Type == "InteractionChat"
						|| interaction.Type == "InteractionInboundEmail"
						|| interaction.Type == "InteractionOutboundEmail"
						|| interaction.Type == "InteractionWorkItem"
						|| interaction.Type =="InteractionSms")
						&& interaction.EntrepriseInteractionCurrent != null && interaction.EntrepriseInteractionCurrent.State != Enterprise.Model.Interaction.InteractionStateType.Release && interaction.EntrepriseInteractionCurrent.State != Enterprise.Model.Interaction.InteractionStateType.PresentedIn)
					{
						interactions.Remove(interaction);
						RefreshIconNewInteraction();
					}
				}
			}
		}

		/// <summary>
		/// Removes the interaction whatever its state, so a closed interaction is no longer
		/// counted.
		/// </summary>
		private void interactionManager_InteractionClosed(object sender, Torravan.Desktop.Infrastructure.EventArgs<IInteraction> e)
		{
			IInteraction interaction = e.Value;
			lock (interactions.SyncRoot)
			{
				if (interactions.Contains(interaction))
				{
					interactions.Remove(interaction);
					RefreshIconNewInteraction();
				}
			}
		}

		#endregion
		#region IRegionTarget Members

		public IRegionManager RegionManager
		{
			get;
			set;
		}
		#endregion
		public object Context
		{
			get;
			set;
		}

		/// <summary>
		/// Each subscription made here is removed one for one in Destroy, which passes matching
		/// delegates for the same handlers.
		/// </summary>
		public void Create()
		{
			// Events Subscribe
			this.eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler);

			Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);

			this.interactionManager.InteractionCreated += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
			this.interactionManager.InteractionEvent += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionEvent);
			this.interactionManager.InteractionClosed += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);
		}
		public void Destroy()
		{
			this.eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);

			Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);

			this.interactionManager.InteractionCreated -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
			this.interactionManager.InteractionEvent -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionEvent);
			this.interactionManager.InteractionClosed -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);
		}

		/// <summary>
		/// Acts only on events aimed at "SystemTrayContextMenu" that carry a "Remove" action, and
		/// takes the first parameter of the first action as the interaction to drop. A parameter
		/// that is not a queued interaction fails the Contains check and changes nothing.
		/// </summary>
		private void ActionEventHandler(object EventObject)
		{
			GenericEvent genericEvent = EventObject as GenericEvent;
			if (genericEvent != null && genericEvent.Target != null)
			{
				if (genericEvent.Target == "SystemTrayContextMenu" && genericEvent.ContainsAction("Remove"))
				{
                    lock (interactions.SyncRoot)
                    {
                        var interaction = genericEvent.Action[0].Parameters[0] as IInteraction;
                        if (interactions.Contains(interaction))
                        {
                            interactions.Remove(genericEvent.Action[0].Parameters[0]);
                            RefreshIconNewInteraction();
                        }
                    }
				}
			}
		}

		#endregion

		#region ISortableItem Members

		/// <summary>
		/// Default position 350 among sortable items, kept until SetSortIndex changes it.
		/// </summary>
		private int sortIndex = 350;

		public int SortIndex
		{
			get { return this.sortIndex; }
		}

		/// <summary>
		/// Raises PropertyChanged for "SortIndex" so that listeners can re-sort the items.
		/// </summary>
		public void SetSortIndex(int iSortIndex)
		{
			this.sortIndex = iSortIndex;

			this.OnPropertyChanged("SortIndex");
		}

		#endregion

		#region INotifySortableItemChanged Members

		/// <summary>
		/// This class raises this event itself, apart from WPF dependency property change
		/// notification.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}

		#endregion
	}
}
