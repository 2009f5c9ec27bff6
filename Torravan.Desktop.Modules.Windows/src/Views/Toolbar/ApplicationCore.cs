/*
 * Drives the desktop client's two top-level layouts, a main toolbar window and a smaller gadget
 * window, together with the agent-state and media data they show. The constructor reads the
 * available layouts from WindowsOptions and corrects the saved last layout to one that can be
 * shown. It also builds the state-image key tables, creates every command and hooks the agent,
 * place, interaction and configuration events. InitializeCurrentWindow must run after
 * construction: it sets ShowMain or ShowGadget from the saved layout, and those setters call
 * ShowHideMainGadget to show one window and hide the other. Agent state changes requested through
 * the commands run on new threads, while the media tooltip list is rebuilt whenever the place's
 * media list or a voice media's DR property changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Deployment.Application;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Update;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Login;
using Torravan.Desktop.Modules.Windows.Views.Login.MediaInformation;
using Torravan.Desktop.WPFCommon;

using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Unity;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// Binding source for the toolbar and gadget views. Most settable properties raise
    /// PropertyChanged only when the value really changes, and several setters also raise
    /// notifications for derived properties whose getters read the same fields.
    /// </summary>
    internal class ApplicationCore : IApplicationCore, System.ComponentModel.INotifyPropertyChanged
    {
        readonly IUnityContainer container = null;
        readonly ILogger log = null;
        readonly IRegionManager regionManager = null;
        readonly IViewManager viewManager = null;
        readonly IConfigManager configManager;
        readonly IAgent agent = null;
        readonly IThemeManager themeManager;
        /// <summary>
        /// Starts true, so the agent state dock is shown until a binding turns it off.
        /// </summary>
        bool showAgentStateDock = true;
        bool showGadget;
        bool gadgetIsTopmost;
        bool showGadgetStatistics;
        bool isGadgetStatisticsAvailable;
        bool isEnabled = true;
        bool toolbarIsTopmost;
        bool toolbarIsDocked;
        bool toolbarIsAutoHide;
        /// <summary>
        /// Backing flag written by the IsAutoHideMenuVisible setter; that property's getter
        /// combines it with the docked state, so this field alone is not what bindings see.
        /// </summary>
        bool mainToolbarCanAutoHide;
        bool isClosingApplication;

        /// <summary>
        /// Starts true, so the toolbar topmost option is enabled by default.
        /// </summary>
        bool isEnableToolbarTopmost = true;
        /// <summary>
        /// Resolved from the container on the first read of IsUpgradable and cached afterwards.
        /// </summary>
        IUpdateManager updateManager = null;
        IMainSizeManager mainSizeManager = null;
        IWorkplaceSizeManager workplaceSizeManager = null;
        string systrayIconToolTip = "";
        IAgentStateItem agentStateItem = null;
        /// <summary>
        /// Bound through MediaItemsTooltip; the instance never changes, and its contents are
        /// cleared and refilled by GetMediaItemsToolTip on each rebuild.
        /// </summary>
        readonly DispatchedObservableCollection<IMediaItem> mediaItemsToolTip = new DispatchedObservableCollection<IMediaItem>();

        private DelegateCommand<object> testAlertCommand = null;
        private DelegateCommand<object> agentStatusReadyCommand = null;
        private DelegateCommand<object> agentStatusNotReadyCommand = null;
        private DelegateCommand<object> agentStatusDndCommand = null;
        private DelegateCommand<object> agentStatusNotReadyAfterCallWorkCommand = null;
        private DelegateCommand<object> agentLogOnCommand = null;
        private DelegateCommand<object> agentLogOffCommand = null;
        /// <summary>
        /// Looked up by the name "ApplicationClose" from the command manager, not created here.
        /// </summary>
        private IChainOfCommand closeApplicationCommand = null;
        private DelegateCommand<object> invokeTuningWizardCommand = null;
        private DelegateCommand<string> changeThemeCommand = null;
        private DelegateCommand<object> clickOnceUpdateCommand = null;
        private DelegateCommand<object> changePlaceCommand = null;
        private DelegateCommand<CultureInfo> changeLanguageCommand = null;
        /// <summary>
        /// Status-to-image-key tables: one for the main window, one for the main window tooltip and
        /// one for the gadget; ShowHideMainGadget switches agentStateItem between the main and
        /// gadget tables.
        /// </summary>
        readonly Dictionary<Status, string> imageSourcesMain;
        readonly Dictionary<Status, string> imageSourcesMainToolTip;
        readonly Dictionary<Status, string> imageSourcesGadget;
        /// <summary>
        /// Resolved lazily through the AgentStateCommandManager property; the can-execute checks
        /// are usually the first readers.
        /// </summary>
        IAgentStateCommandManager agentStateCommandManager = null;
        /// <summary>
        /// Raw "may show" flags; the public getters combine them with CanUseShowMainView and
        /// CanUseShowGadgetView, so setting a flag to true does not make the option visible when
        /// that layout is unavailable.
        /// </summary>
        bool isItPossibleShowMainView;
        bool isItPossibleShowGadgetView;
        bool isAlwaysOnTopMenuVisible = false;

        public ApplicationCore(IConfigManager configManager, IAgent agent, IUnityContainer container, ILogger log, IRegionManager regionManager, IViewManager viewManager, IThemeManager themeManager)
        {
            this.container = container;
            // All log output from this class goes to a child logger named "ApplicationViewModel".
            this.log = log.CreateChildLogger("ApplicationViewModel");
            this.log.Debug("ApplicationViewModel()");
            this.regionManager = regionManager;
            this.viewManager = viewManager;
            this.agent = agent;
            this.configManager = configManager;
            this.themeManager = themeManager;

            // A null list leaves both CanUse flags false, which sends the code below down the
            // "neither available" branch.
            string[] layouts = WindowsOptions.Default.ApplicationAvailableLayouts;
            string enableLayout = "";
            if (layouts != null)
            {
                foreach (string layout in layouts)
                {
                    // The main layout needs the exact entry "main-window", while any entry
                    // containing "gadget" enables the gadget layout. enableLayout keeps the first
                    // entry, in list order, that enabled either layout.
                    if (layout == "main-window")
                    {
                        CanUseShowMainView = true;
                        if (string.IsNullOrEmpty(enableLayout))
                        {
                            enableLayout = layout;
                        }
                    }
                    if (layout.Contains("gadget"))
                    {
                        CanUseShowGadgetView = true;
                        if (string.IsNullOrEmpty(enableLayout))
                        {
                            enableLayout = layout;
                        }
                    }
                }
            }
            // Need to initialize correctly the layout
            //
            if (CanUseShowMainView == CanUseShowGadgetView)
            {
                // Both layouts available: a saved layout of "main-window" or "gadget" is kept; any
                // other saved value is replaced by enableLayout.
                if (CanUseShowMainView)
                {
                    if (WindowsOptions.Default.ApplicationLastLayout != "main-window" &&
                        WindowsOptions.Default.ApplicationLastLayout != "gadget")
                    {
                        WindowsOptions.Default.ApplicationLastLayout = enableLayout;
                    }
                }
                else
                {
                    // Neither layout available: the saved layout is cleared, so
                    // InitializeCurrentWindow matches neither branch and shows no window.
                    WindowsOptions.Default.ApplicationLastLayout = "";
                }
            }
            else // One true other false
            {
                // Exactly one layout available: the saved layout is forced to it. Example: only a
                // gadget entry is listed and the saved value is "main-window", so the first test
                // fails and the second sets it to "gadget".
                if (CanUseShowMainView && WindowsOptions.Default.ApplicationLastLayout != "main-window")
                {
                    WindowsOptions.Default.ApplicationLastLayout = "main-window";
                }
                if (CanUseShowGadgetView && WindowsOptions.Default.ApplicationLastLayout != "gadget")
                {
                    WindowsOptions.Default.ApplicationLastLayout = "gadget";
                }
            }

            // Only with quick access enabled and the main view usable is the interaction case list
            // watched; Cases_CollectionChanged then re-raises IsItPossibleShowGadgetView, whose
            // getter depends on the case count.
            if (CoreOptions.Default.InteractionBarEnableQuickAccess && CanUseShowMainView)
            {
                container.Resolve<IInteractionManager>().Cases.CollectionChanged += Cases_CollectionChanged;
            }

            // Every Status used by the state item gets a key here; LogoutDndOn and Logout share
            // one image, and NotReadyActionCode reuses the NotReady image.
            imageSourcesMain = new Dictionary<Status, string>();
            imageSourcesMain.Add(Status.Unknown, "Common.Images.Main.Agent.State.Unknown");
            imageSourcesMain.Add(Status.OutOfService, "Common.Images.Main.Agent.State.OutOfService");
            imageSourcesMain.Add(Status.LogoutDndOn, "Common.Images.Main.Agent.State.LoggedOff.White");
            imageSourcesMain.Add(Status.Logout, "Common.Images.Main.Agent.State.LoggedOff.White");
            imageSourcesMain.Add(Status.Ready, "Common.Images.Main.Agent.State.Ready");
            imageSourcesMain.Add(Status.PartialReady, "Common.Images.Main.Agent.State.PartiallyReady");
            imageSourcesMain.Add(Status.NotReady, "Common.Images.Main.Agent.State.NotReady");
            // NotReadyActionCode uses the same image as NotReady in both sets.
            imageSourcesMain.Add(Status.NotReadyActionCode, "Common.Images.Main.Agent.State.NotReady");
            imageSourcesMain.Add(Status.DndOn, "Common.Images.Main.Agent.State.DoNotDisturb");
            imageSourcesMain.Add(Status.NotReadyAfterCallWork, "Common.Images.Main.Agent.State.AfterCallWork");

            // Built with the copy constructor, so the one tooltip override below changes only this
            // table and leaves imageSourcesMain as it is.
            this.imageSourcesMainToolTip = new Dictionary<Status, string>(imageSourcesMain);

            // In the main image set, LogoutDndOn and Logout share the white logged-off image.
            // The tooltip uses the plain logged-off image for LogoutDndOn only, while Logout
            // keeps the white one.
            this.imageSourcesMainToolTip[Status.LogoutDndOn] = "Common.Images.Main.Agent.State.LoggedOff";

            // The gadget set has the same Status keys as the main set but points to gadget images,
            // with both logged-off states sharing one key.
            imageSourcesGadget = new Dictionary<Status, string>();
            imageSourcesGadget.Add(Status.Unknown, "Common.Images.Gadget.Agent.State.Unknown");
            imageSourcesGadget.Add(Status.OutOfService, "Common.Images.Gadget.Agent.State.OutOfService");
            imageSourcesGadget.Add(Status.LogoutDndOn, "Common.Images.Gadget.Agent.State.LoggedOff");
            imageSourcesGadget.Add(Status.Logout, "Common.Images.Gadget.Agent.State.LoggedOff");
            imageSourcesGadget.Add(Status.Ready, "Common.Images.Gadget.Agent.State.Ready");
            imageSourcesGadget.Add(Status.PartialReady, "Common.Images.Gadget.Agent.State.PartiallyReady");
            imageSourcesGadget.Add(Status.NotReady, "Common.Images.Gadget.Agent.State.NotReady");
            imageSourcesGadget.Add(Status.NotReadyActionCode, "Common.Images.Gadget.Agent.State.NotReady");
            imageSourcesGadget.Add(Status.DndOn, "Common.Images.Gadget.Agent.State.DoNotDisturb");
            imageSourcesGadget.Add(Status.NotReadyAfterCallWork, "Common.Images.Gadget.Agent.State.AfterCallWork");

            // The state item starts with the main image keys; showing the gadget swaps
            // ImageSourceKeys to the gadget table, and showing the main window swaps it back. The
            // tooltip keys are assigned only here.
            agentStateItem = container.Resolve<IAgentStateItem>();
            agentStateItem.ImageSourceKeys = imageSourcesMain;
            agentStateItem.ImageToolTipSourceKeys = imageSourcesMainToolTip;

            this.closeApplicationCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ApplicationClose");
            this.invokeTuningWizardCommand = new DelegateCommand<object>(
                (parameter) =>
                {
                });
            // Writes the view tree, the registered commands and the keyboard bindings to the log;
            // it changes no state.
            this.testAlertCommand = new DelegateCommand<object>(
                (parameter) => {
                    this.container.Resolve<IViewManager>().DumpViewTreeToLog(true);
                    this.container.Resolve<ICommandManager>().DumpToLog();
                    this.container.Resolve<IKeyboardManager>().DumpToLog(true);
                }
                );
            // Each agent state command pairs its handler with a can-execute check that asks the
            // agent state command manager whether that state change is allowed now.
            this.agentStatusReadyCommand = new DelegateCommand<object>(AgentStatusReadyCommandHandler, CanExcecuteAgentStatusReady);
            this.agentStatusNotReadyCommand = new DelegateCommand<object>(AgentStatusNotReadyCommandHandler, CanExcecuteAgentStatusNotReady);
            this.agentStatusDndCommand = new DelegateCommand<object>(AgentStatusDndCommandHandler, CanExcecuteAgentStatusDnd);
            this.agentStatusNotReadyAfterCallWorkCommand = new DelegateCommand<object>(AgentStatusNotReadyAfterCallWorkCommandHandler, CanExcecuteAgentStatusAfterCallWork);
            this.agentLogOnCommand = new DelegateCommand<object>(AgentLogOnCommandHandler, CanExcecuteAgentStatusLogOn);
            this.agentLogOffCommand = new DelegateCommand<object>(AgentLogOffCommandHandler, CanExcecuteAgentStatusLogOff);
            // Theme, update, place and language commands are built without a can-execute delegate.
            this.changeThemeCommand = new DelegateCommand<string>(ChangeThemeCommandHandler);
            this.clickOnceUpdateCommand = new DelegateCommand<object>(ClickOnceUpdateCommandHandler);
            this.changePlaceCommand = new DelegateCommand<object>(ChangePlaceCommandHandler);
            this.changeLanguageCommand = new DelegateCommand<CultureInfo>(this.ChangeLanguageCommandHandler);

            ((System.ComponentModel.INotifyPropertyChanged)Agent).PropertyChanged += Agent_PropertyChanged;
            // Fills the tooltip list once from the current place; with no place the list stays
            // empty.
            this.GetMediaItemsToolTip();
            // Watches the current place's media list. A place assigned later is hooked by
            // Agent_PropertyChanged instead.
            if (Agent.Place != null)
            {
                Agent.Place.ListOfMedia.CollectionChanged += ListOfMedia_CollectionChanged;
            }

            // Only the enabled-actions key matters in the handler; it re-publishes
            // ActionCodeItemList.
            configManager.DictionaryChanged += new EventHandler<DynamicCollectionEventArgs>(this.configManager_DictionaryChanged);
        }

        /// <summary>
        /// When the agent gets a new non-null Place, that place's media list is hooked. The tooltip
        /// list is not rebuilt here; it is rebuilt the next time that list raises
        /// CollectionChanged.
        /// </summary>
        private void Agent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ("Place".Equals(e.PropertyName) && Agent.Place != null)
            {
                Agent.Place.ListOfMedia.CollectionChanged += ListOfMedia_CollectionChanged;
            }
        }

        /// <summary>
        /// Any change to the media list, whatever its action, discards the whole tooltip list and
        /// rebuilds it from the place.
        /// </summary>
        private void ListOfMedia_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            this.mediaItemsToolTip.Clear();
            this.GetMediaItemsToolTip();
        }

        /// <summary>
        /// Gets the media items tool tip.
        /// </summary>
        protected void GetMediaItemsToolTip()
        {
            // Get default value for media state
            if (Agent.Place != null)
            {
                // Walks the place's media in order and adds one new IMediaItem per media. The only
                // media left out are voice media whose state is not active; all other media types
                // are always added.
                foreach (IMedia mediaItem in Agent.Place.ListOfMedia)
                {
                    // Hide pictures for passive medias
                    // If IsPassiveMedia is true, color information of those medias are not relevant
                    //
                    if (mediaItem.Type == "MediaVoice")
                    {
                        if (!mediaItem.MediaState.IsActive)
                        {
                            if (log.IsDebugEnabled)
                            { // Trace and skip 
                                log.DebugFormat("Media {0} in passive \"Disaster Recovery\" state and wont be displayed", mediaItem.LongName);
                            }
                            continue;
                        }
                        // Removing the handler before adding it keeps exactly one subscription per
                        // media across repeated rebuilds. Without the removal, each rebuild would
                        // add another handler, and one DR change would then trigger several
                        // rebuilds.
                        mediaItem.PropertyChanged -= media_PropertyChanged;
                        mediaItem.PropertyChanged += media_PropertyChanged;
                        log.DebugFormat("mediaStatusItemList::MediaVoice {0} adding ...", mediaItem.LongName);
                    }

                    // A fresh item is resolved from the container for each media on each rebuild,
                    // so items from an earlier pass are not reused.
                    IMediaItem media = this.container.Resolve<IMediaItem>();
                    media.Media = mediaItem;
                    media.Name = mediaItem.Name;
                    // The extension is resolved by the media's Type as a named registration; when
                    // it comes back null, the item's ImageSourceMediaKey is left unset.
                    IMediaExtension mediaExtension = this.container.Resolve<IMediaExtension>(mediaItem.Type);
                    if (mediaExtension != null)
                    {
                        media.ImageSourceMediaKey = mediaExtension.GetMediaImageDefinitionKey(mediaItem);
                    }
                    mediaItemsToolTip.Add(media);
                }
            }
        }

        /// <summary>
        /// Only a "DR" property change matters; it rebuilds the whole tooltip list.
        /// </summary>
        void media_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DR":
                    // The rebuild is queued on the application dispatcher with BeginInvoke, so it
                    // runs on the UI thread whatever thread raised the event. It runs later, not
                    // before this handler returns.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                                                                                                                        delegate()
                                                                                                                        {
                                                                                                                            mediaItemsToolTip.Clear();
                                                                                                                            this.GetMediaItemsToolTip();
                                                                                                                        }));
                    break;
                default:
                    break;
            }
        }


        #region Public properties
        public bool ShowAgentStateDock
        {
            get
            {
                return this.showAgentStateDock;
            }
            set
            {
                if (this.showAgentStateDock != value)
                {
                    this.showAgentStateDock = value;
                    this.OnPropertyChanged("ShowAgentStateDock");
                }
            }
        }

        public IAgent Agent
        {
            get
            {
                return this.agent;
            }
        }

        public ICommand TestAlertCommand
        {
            get
            {
                return this.testAlertCommand;
            }
        }

        public IThemeManager ThemeManager
        {
            get
            {
                return themeManager;
            }
        }

        public ICommand AgentStatusReadyCommand
        {
            get
            {
                return this.agentStatusReadyCommand;
            }
        }

        public ICommand AgentStatusNotReadyCommand
        {
            get
            {
                return this.agentStatusNotReadyCommand;
            }
        }

        public ICommand AgentStatusDndCommand
        {
            get
            {
                return this.agentStatusDndCommand;
            }
        }

        public ICommand AgentStatusNotReadyAfterCallWorkCommand
        {
            get
            {
                return this.agentStatusNotReadyAfterCallWorkCommand;
            }
        }

        public ICommand AgentLogOnCommand
        {
            get
            {
                return this.agentLogOnCommand;
            }
        }

        public ICommand AgentLogOffCommand
        {
            get
            {
                return this.agentLogOffCommand;
            }
        }

        public IChainOfCommand CloseApplicationCommand
        {
            get
            {
                return this.closeApplicationCommand;
            }
        }

        public ICommand InvokeTuningWizardCommand
        {
            get
            {
                return this.invokeTuningWizardCommand;
            }
        }

        public ICommand ChangeThemeCommand
        {
            get
            {
                return this.changeThemeCommand;
            }
        }

        public ICommand ClickOnceUpdateCommand
        {
            get
            {
                return this.clickOnceUpdateCommand;
            }
        }

        public ICommand ChangePlaceCommand
        {
            get
            {
                return this.changePlaceCommand;
            }
        }

        public ICommand ChangeLanguageCommand
        {
            get
            {
                return this.changeLanguageCommand;
            }
        }

        /// <summary>
        /// Unlike the boolean properties, this setter and the WorkplaceSizeManager setter raise
        /// PropertyChanged on every assignment, even when the same instance is set again.
        /// </summary>
        public IMainSizeManager MainSizeManager
        {
            get
            {
                return this.mainSizeManager;
            }
            set
            {
                this.mainSizeManager = value;
                this.OnPropertyChanged("MainSizeManager");
            }
        }

        public IWorkplaceSizeManager WorkplaceSizeManager
        {
            get
            {
                return this.workplaceSizeManager;
            }
            set
            {
                this.workplaceSizeManager = value;
                this.OnPropertyChanged("WorkplaceSizeManager");
            }
        }

        /// <summary>
        /// Reading this property also resolves and caches the update manager. The result itself is
        /// ApplicationDeployment.IsNetworkDeployed, and an InvalidDeploymentException makes it
        /// false.
        /// </summary>
        public bool IsUpgradable
        {
            get
            {
                try
                {
                    if (this.updateManager == null)
                    {
                        this.updateManager = this.container.Resolve<IUpdateManager>();
                    }
                    return ApplicationDeployment.IsNetworkDeployed;
                }
                catch (InvalidDeploymentException)
                {
                }
                return false;
            }
        }

        public bool GadgetIsTopmost
        {
            get
            {
                return this.gadgetIsTopmost;
            }
            set
            {
                if (this.gadgetIsTopmost != value)
                {
                    this.gadgetIsTopmost = value;
                    this.OnPropertyChanged("GadgetIsTopmost");
                }
            }
        }

        public bool ShowGadgetStatistics
        {
            get
            {
                return this.showGadgetStatistics;
            }
            set
            {
                if (this.showGadgetStatistics != value)
                {
                    this.showGadgetStatistics = value;
                    this.OnPropertyChanged("ShowGadgetStatistics");
                }
            }
        }

        public bool IsGadgetStatisticsAvailable
        {
            get
            {
                return this.isGadgetStatisticsAvailable;
            }
            set
            {
                if (this.isGadgetStatisticsAvailable != value)
                {
                    this.isGadgetStatisticsAvailable = value;
                    this.OnPropertyChanged("IsGadgetStatisticsAvailable");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                if (this.isEnabled != value)
                {
                    this.isEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool ToolbarIsTopmost
        {
            get
            {
                return this.toolbarIsTopmost;
            }
            set
            {
                if (this.toolbarIsTopmost != value)
                {
                    this.toolbarIsTopmost = value;
                    this.OnPropertyChanged("ToolbarIsTopmost");
                }
            }
        }

        /// <summary>
        /// Docking changes what IsAutoHideMenuVisible and IsAlwaysOnTopMenuVisible return, because
        /// both getters read toolbarIsDocked, so their notifications are raised here as well.
        /// </summary>
        public bool ToolbarIsDocked
        {
            get
            {
                return this.toolbarIsDocked;
            }
            set
            {
                if (this.toolbarIsDocked != value)
                {
                    this.toolbarIsDocked = value;
                    this.OnPropertyChanged("ToolbarIsDocked");
                    this.OnPropertyChanged("IsAutoHideMenuVisible");
                    this.OnPropertyChanged("IsAlwaysOnTopMenuVisible");
                }
            }
        }

        /// <summary>
        /// Auto-hide feeds the IsAlwaysOnTopMenuVisible getter, hence the second notification.
        /// </summary>
        public bool ToolbarIsAutoHide
        {
            get
            {
                return this.toolbarIsAutoHide;
            }
            set
            {
                if (this.toolbarIsAutoHide != value)
                {
                    this.toolbarIsAutoHide = value;
                    this.OnPropertyChanged("ToolbarIsAutoHide");
                    this.OnPropertyChanged("IsAlwaysOnTopMenuVisible");
                }
            }
        }

        /// <summary>
        /// The getter returns true only when auto-hide is allowed and the toolbar is docked.
        /// Example: setting this to true while undocked still reads false; docking later raises
        /// this property from ToolbarIsDocked and it then reads true. The setter compares against
        /// the stored flag, not against the combined value.
        /// </summary>
        public bool IsAutoHideMenuVisible
        {
            get
            {
                return this.mainToolbarCanAutoHide && this.toolbarIsDocked;
            }
            set
            {
                if (this.mainToolbarCanAutoHide != value)
                {
                    this.mainToolbarCanAutoHide = value;
                    this.OnPropertyChanged("IsAutoHideMenuVisible");
                }
            }
        }

        public bool IsEnableToolbarTopmost
        {
            get
            {
                return this.isEnableToolbarTopmost;
            }
            set
            {
                if (this.isEnableToolbarTopmost != value)
                {
                    this.isEnableToolbarTopmost = value;
                    this.OnPropertyChanged("IsEnableToolbarTopmost");
                }
            }
        }

        public string SystrayIconToolTip
        {
            get
            {
                return this.systrayIconToolTip;
            }
            set
            {
                if (this.systrayIconToolTip != value)
                {
                    this.systrayIconToolTip = value;
                    this.OnPropertyChanged("SystrayIconToolTip");
                }
            }
        }

        /// <summary>
        /// Builds a new item list from the agent state command manager on every read, passing the
        /// six agent state commands. configManager_DictionaryChanged raises this property so that
        /// bindings read it again.
        /// </summary>
        public IList<IAgentStateCommandItem> ActionCodeItemList
        {
            get
            {
                return AgentStateCommandManager.GetAgentStateCommand(AgentStatusReadyCommand,
                                                                    AgentStatusNotReadyCommand,
                                                                    this.agentStatusNotReadyAfterCallWorkCommand,
                                                                    AgentStatusDndCommand,
                                                                    AgentLogOnCommand,
                                                                    AgentLogOffCommand);
            }
        }

        /// <summary>
        /// Resolves the manager on first use and returns the same instance afterwards.
        /// </summary>
        private IAgentStateCommandManager AgentStateCommandManager
        {
            get
            {
                if (this.agentStateCommandManager == null)
                {
                    this.agentStateCommandManager = this.container.Resolve<IAgentStateCommandManager>();
                }
                return this.agentStateCommandManager;
            }
        }

        public IAgentStateItem AgentStateItem
        {
            get
            {
                return this.agentStateItem;
            }
        }

        /// <summary>
        /// Always returns the same collection; bindings see its items change through collection
        /// notifications, not through PropertyChanged.
        /// </summary>
        public DispatchedObservableCollection<IMediaItem> MediaItemsTooltip
        {
            get
            {
                return mediaItemsToolTip;
            }
        }
        #endregion

        #region Command handlers
        /// <summary>
        /// string.Empty is passed as the reason code for state changes that take none.
        /// </summary>
        private bool CanExcecuteAgentStatusReady(object parameter)
        {
            return AgentStateCommandManager.CanExecuteAgentStateCommand(
                StateMenuCommand.ReadyCommand, string.Empty);
        }

        /// <summary>
        /// The parameter is read with "as", so a non-string, null or empty value falls back to the
        /// plain not-ready check. Example: "Lunch" is checked as NotReadyReasonCommand with the
        /// code "Lunch".
        /// </summary>
        private bool CanExcecuteAgentStatusNotReady(object parameter)
        {
            string reasonCode = parameter as string;
            if (string.IsNullOrEmpty(reasonCode))
            {
                return AgentStateCommandManager.CanExecuteAgentStateCommand(
                    StateMenuCommand.NotReadyCommand, string.Empty);
            }
            return AgentStateCommandManager.CanExecuteAgentStateCommand(
                StateMenuCommand.NotReadyReasonCommand, reasonCode);

        }

        private bool CanExcecuteAgentStatusDnd(object parameter)
        {
            return AgentStateCommandManager.CanExecuteAgentStateCommand(
                StateMenuCommand.DndCommand, string.Empty);
        }

        private bool CanExcecuteAgentStatusAfterCallWork(object parameter)
        {
            return AgentStateCommandManager.CanExecuteAgentStateCommand(
                StateMenuCommand.AfterCallWorkCommand, string.Empty);
        }

        private bool CanExcecuteAgentStatusLogOn(object parameter)
        {
            return AgentStateCommandManager.CanExecuteAgentStateCommand(
                StateMenuCommand.LogOnCommand, string.Empty);
        }

        private bool CanExcecuteAgentStatusLogOff(object parameter)
        {
            return AgentStateCommandManager.CanExecuteAgentStateCommand(
                StateMenuCommand.LogOffCommand, string.Empty);
        }

        /// <summary>
        /// The agent call runs on a new thread so the UI thread does not wait on it. The handler
        /// returns at once and does not observe the result; the other state handlers follow the
        /// same pattern.
        /// </summary>
        private void AgentStatusReadyCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("AgentStatusReadyCommandHandler()");
            }
            Thread thrd = new Thread(
               new ThreadStart(
                   () =>
                   {
                       this.agent.Ready();
                   }));
            thrd.Start();
        }

        private void AgentStatusNotReadyCommandHandler(Object parameter)
        {
            Thread thrd;
            // A null or empty parameter means plain NotReady; otherwise the text is passed on as
            // the reason code.
            if (string.IsNullOrEmpty((string)parameter))
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("AgentStatusNotReadyCommandHandler()");
                }
                thrd = new Thread(
                    new ThreadStart(
                        () =>
                        {
                            this.agent.NotReady();
                        }));
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("AgentStatusNotReadyCommandHandler(" + (string)parameter + ")");
                }
                // The reason code is copied to a local before the thread starts, and the lambda
                // captures that local.
                String reasonCode = ((String)parameter);
                thrd = new Thread(
                    new ThreadStart(
                        () =>
                        {
                            this.agent.NotReady(reasonCode);
                        }));
            }
            thrd.Start();
        }

        private void AgentStatusDndCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("AgentStatusDndCommandHandler()");
            }
            Thread thrd = new Thread(
                new ThreadStart(
                    () =>
                    {
                        this.agent.DndOn();
                    }));
            thrd.Start();
        }

        private void AgentStatusNotReadyAfterCallWorkCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("AgentStatusNotReadyAfterCallWorkCommandHandler()");
            }
            Thread thrd = new Thread(
                new ThreadStart(
                    () =>
                    {
                        this.agent.NotReadyAfterCallWork();
                    }));
            thrd.Start();
        }

        /// <summary>
        /// Log-on first collects the media that need confirmation and have prompt information. If
        /// there are any, it shows them in a dialog, and then it logs on in the background.
        /// </summary>
        private void AgentLogOnCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("AgentLogOnCommandHandler()");
            }

            //
            // Check for any promptable media information and return the list of such media
            //
            List<IMedia> mediasInformations = new List<IMedia>();

            foreach (IMedia mediaItem in agent.Place.ListOfMedia)
            {
                if (mediaItem.IsNeedToConfirmLoginInformation && mediaItem.IsPromptInformation)
                {
                    // An inactive voice media is left out of the prompt, just as it is left out of
                    // the tooltip list.
                    if (mediaItem.Type == "MediaVoice" && !mediaItem.MediaState.IsActive)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("AgentLogOnCommandHandler Skip Media {0} is not active", mediaItem.LongName);
                        }
                        continue;
                    }
                    mediasInformations.Add(mediaItem);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("AgentLogOnCommandHandler Add Media {0}", mediaItem.LongName);
                    }
                }
            }

            //
            // Ask operator for media information if necessary
            // and then LogOn
            //
            if (mediasInformations.Count > 0)
            {
                // The dialog shell receives the collected media under the "Medias" key.
                Dictionary<string, object> initParameters = new Dictionary<string, object>();
                initParameters["Medias"] = mediasInformations;

                IMediaView mediaView = this.viewManager.InstantiateShell("RootMediaInformationRegion",
                                                                         "MediaInformationView",
                                                                         "mediaInformation",
                                                                         initParameters).View as IMediaView;
                // ShowDialog blocks this handler until the dialog closes, and it is used only when
                // the view is a Window. The shell is removed afterwards in either case.
                Window mediaVindow = mediaView as Window;
                if (mediaVindow != null)
                {
                    mediaVindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    mediaVindow.ShowDialog();
                }
                this.viewManager.RemoveShell("mediaInformation");
            }

            // LogOn is started whether or not the dialog was shown and whatever the user did in
            // it.
            Thread thrd = new Thread(
                    new ThreadStart(
                        () =>
                        {
                            this.agent.LogOn();
                        }));
            thrd.Start();
            
        }

        /// <summary>
        /// Log-off does not call the agent directly: on a worker thread it looks up the
        /// "AgentStateChannelsLogOff" chain of commands and runs it; if no chain has that name,
        /// nothing happens.
        /// </summary>
        private void AgentLogOffCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("AgentLogOffCommandHandler()");
            }

            Thread thrd = new Thread(
                new ThreadStart(
                    () =>
                    {
                        ICommandManager commandManager = this.container.Resolve<ICommandManager>();
                        IChainOfCommand agentChannelLogOffCommand = commandManager.GetChainOfCommandByName("AgentStateChannelsLogOff");
                        if (agentChannelLogOffCommand != null)
                        {
                            agentChannelLogOffCommand.Execute();
                        }
                    }));
            thrd.Start();
        }

        /// <summary>
        /// Handles the ChangeThemeCommand for this and subscribing ViewModels.
        /// </summary>
        /// <param name="parameter">The required new theme URI as string.</param>
        private void ChangeThemeCommandHandler(String parameter)
        {
            // A translated warning is shown first and its result is then discarded; the new theme
            // is stored in the options whatever the user answered.
            log.Debug("ChangeThemeCommandHandler()");
            // invoke warning message:
            String txtT = LanguageDictionary.Current.TranslateFormat("Theme.ChangeTheme.Warning.Message", "Text");
            IWMessageBoxView.Show(txtT, IWMessageBoxButtons.Ok, MessageBoxIcon.Warning);
            IWMessageBoxView.DestroyBoxResult();
            WindowsOptions.Default.GUITheme = parameter;
        }

        /// <summary>
        /// Handles the ClickOnceUpdateCommand for this and subscribing ViewModels.
        /// </summary>
        /// <param name="parameter">The parameter is not actually used, but required by the command.</param>
        private void ClickOnceUpdateCommandHandler(Object parameter)
        {
            log.Debug("ClickOnceUpdateSync()");
            // Resolves the update manager again on each run instead of using the cached field.
            IUpdateManager updateManager = this.container.Resolve<IUpdateManager>();
            updateManager.CheckAndUpdate();
        }

        /// <summary>
        /// Handles the ChangePlaceCommand for this and subscribing ViewModels.
        /// </summary>
        /// <param name="parameter">The parameter is not actually used, but required by the command.</param>
        private void ChangePlaceCommandHandler(Object parameter)
        {
            log.Debug("ChangePlaceCommandHandler()");
            ILoginController loginController = container.Resolve<ILoginController>();
            loginController.PromptChangePlace();
        }

        /// <summary>
        /// Handles the ChangeLanguageCommand for this and subscribing ViewModels.
        /// </summary>
        /// <param name="cultureInfo">The culture to switch to.</param>
        private void ChangeLanguageCommandHandler(CultureInfo cultureInfo)
        {
            log.Debug("ChangeLanguageCommand()");
            // Switching the culture of the localization context changes the language used by
            // localized text.
            LanguageContext.Instance.Culture = cultureInfo;
        }
        #endregion

        #region Show (main) toolbar
        /// <summary>
        /// Both availability flags are written only in the constructor, from the configured layout
        /// list.
        /// </summary>
        public bool CanUseShowGadgetView
        {
            get;
            private set;
        }

        public bool CanUseShowMainView
        {
            get;
            private set;
        }

        /// <summary>
        /// Combines the stored flag with main-view availability, so it can never be true when no
        /// "main-window" layout is configured.
        /// </summary>
        public bool IsItPossibleShowMainView
        {
            get
            {
                return this.isItPossibleShowMainView && this.CanUseShowMainView;
            }
            set
            {
                if (this.isItPossibleShowMainView != value)
                {
                    this.isItPossibleShowMainView = value;
                    this.OnPropertyChanged("IsItPossibleShowMainView");
                }
            }
        }

        /// <summary>
        /// A change to the case list can change what IsItPossibleShowGadgetView returns, and that
        /// affects the always-on-top menu, so both are re-raised.
        /// </summary>
        void Cases_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged("IsItPossibleShowGadgetView");
            this.OnPropertyChanged("IsAlwaysOnTopMenuVisible");
        }

        /// <summary>
        /// Setter condition to show the isItPossibleShowGadgetView or not
        /// </summary>
        public bool IsItPossibleShowGadgetView
        {
            // With quick access enabled, any open case hides the gadget option. Example: flag
            // true, gadget available, quick access on and two cases give false; with zero cases
            // the result is true. The interaction manager is resolved on each read.
            get
            {
                bool value = this.isItPossibleShowGadgetView && this.CanUseShowGadgetView;

                if (CoreOptions.Default.InteractionBarEnableQuickAccess && container.Resolve<IInteractionManager>().Cases.Count > 0)
                {
                    value = false;
                }

                return value;
            }
            set
            {
                if (this.isItPossibleShowGadgetView != value)
                {
                    this.isItPossibleShowGadgetView = value;
                    this.OnPropertyChanged("IsItPossibleShowGadgetView");
                    this.OnPropertyChanged("IsAlwaysOnTopMenuVisible");
                }
            }
        }

        /// <summary>
        /// Docked and auto-hide together hide the menu. Example: flag true, docked true and
        /// auto-hide true give false; undocking makes it true again.
        /// </summary>
        public bool IsAlwaysOnTopMenuVisible
        {
            get
            {
                return (this.isAlwaysOnTopMenuVisible && (!this.toolbarIsDocked || !this.toolbarIsAutoHide));
            }
            set
            {
                if (this.isAlwaysOnTopMenuVisible != value)
                {
                    this.isAlwaysOnTopMenuVisible = value;
                    this.OnPropertyChanged("IsAlwaysOnTopMenuVisible");
                    this.OnPropertyChanged("IsItPossibleShowGadgetView");
                }
            }
        }

        private bool showMain = false;
        public bool ShowMain
        {
            get
            {
                return this.showMain;
            }
            // The window is shown or hidden before the notification. Turning the main view on sets
            // ShowGadget to false, which hides the gadget. Each setter only ever resets the other
            // to false, and an unchanged value returns early, so the two cannot loop. Turning one
            // off never turns the other on, so both can be hidden.
            set
            {
                if (this.showMain != value)
                {
                    this.showMain = value;
                    this.ShowHideMainGadget("main-window");

                    if (this.ShowMain)
                    {
                        this.ShowGadget = false;
                    }

                    this.OnPropertyChanged("ShowMain");
                }
            }
        }

        public bool ShowGadget
        {
            get
            {
                return this.showGadget;
            }
            // This setter mirrors ShowMain: showing the gadget hides the main window through
            // ShowMain = false.
            set
            {
                if (this.showGadget != value)
                {
                    this.showGadget = value;
                    this.ShowHideMainGadget("gadget");

                    if (this.ShowGadget)
                    {
                        this.ShowMain = false;
                    }

                    this.OnPropertyChanged("ShowGadget");
                }
            }
        }

        /// <summary>
        /// Call after construction, once the saved layout has been corrected. For "main-window" it
        /// enables the gadget and always-on-top options and then shows the main window; for
        /// "gadget" it enables the main option and shows the gadget; any other value shows nothing.
        /// </summary>
        public void InitializeCurrentWindow()
        {
            if (WindowsOptions.Default.ApplicationLastLayout == "main-window")
            {
                this.IsItPossibleShowGadgetView = true;
                this.IsAlwaysOnTopMenuVisible = true;
                this.ShowMain = true;
            }
            if (WindowsOptions.Default.ApplicationLastLayout == "gadget")
            {
                this.IsItPossibleShowMainView = true;
                this.ShowGadget = true;
            }
        }

        /// <summary>
        /// source picks which window to update, and the matching ShowMain or ShowGadget value
        /// decides whether it is shown or hidden. Both windows are resolved on each call, and
        /// nothing happens unless the resolved object is a Window.
        /// </summary>
        private void ShowHideMainGadget(string source)
        {
            IToolbarWindow currentWindow = container.Resolve<IToolbarWindow>();
            IGadgetWindow currentGadgetWindow = container.Resolve<IGadgetWindow>();
            switch (source)
            {
                case "main-window":
                    if (currentWindow is Window window1)
                    {
                        if (ShowMain)
                        {
                            window1.Visibility = Visibility.Visible;
                            // The window being shown becomes the application's main window,
                            // receives its image table and is stored as the last layout, and its
                            // "switch to" option is turned off while it is visible.
                            Application.Current.MainWindow = window1;
                            agentStateItem.ImageSourceKeys = imageSourcesMain;
                            this.IsItPossibleShowMainView = false;
                            WindowsOptions.Default.ApplicationLastLayout = source;
                            WindowHelper.CheckAndFixWindowPosition(window1, window1.Left, window1.Top);
                            log.InfoFormat("Show the current main window '{0}'", WindowsOptions.Default.ApplicationLastLayout);

                            if (Application.Current.MainWindow != null)
                            {
                                // After Show, height and width are each set one unit larger and
                                // then back to the actual size. The final size is unchanged, but
                                // each property goes through two size changes.
                                Application.Current.MainWindow.Show();
                                double height = Application.Current.MainWindow.ActualHeight;
                                double width = Application.Current.MainWindow.ActualWidth;
                                Application.Current.MainWindow.Height = height + 1;
                                Application.Current.MainWindow.Height = height;
                                Application.Current.MainWindow.Width = width + 1;
                                Application.Current.MainWindow.Width = width;
                            }
                        }
                        else
                        {
                            // Hiding collapses the window and offers the main view option again;
                            // Application.Current.MainWindow is not changed here.
                            window1.Visibility = Visibility.Collapsed;
                            this.IsItPossibleShowMainView = true;
                        }
                    }
                    break;
                case "gadget":
                    if (currentGadgetWindow is Window window2)
                    {
                        if (ShowGadget)
                        {
                            // The gadget branch differs from the main branch in two ways: it also
                            // hides the always-on-top menu, and it does not adjust the size after
                            // showing.
                            window2.Visibility = Visibility.Visible;
                            Application.Current.MainWindow = window2;
                            agentStateItem.ImageSourceKeys = imageSourcesGadget;
                            this.IsItPossibleShowGadgetView = false;
                            this.IsAlwaysOnTopMenuVisible = false;
                            WindowsOptions.Default.ApplicationLastLayout = source;
                            WindowHelper.CheckAndFixWindowPosition(window2, window2.Left, window2.Top);
                            log.InfoFormat("Show the current main window '{0}'", WindowsOptions.Default.ApplicationLastLayout);

                            if (Application.Current.MainWindow != null)
                            {
                                Application.Current.MainWindow.Show();
                            }
                        }
                        else
                        {

                            // Hiding the gadget offers the gadget option and the always-on-top
                            // menu again before collapsing the window.
                            this.IsItPossibleShowGadgetView = true;
                            this.IsAlwaysOnTopMenuVisible = true;
                            window2.Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region change place

        /// <summary>
        /// Used to enable or disable change place command
        /// </summary>
        /// <returns></returns>
        public bool IsEnabledChangePlace
        {
            // A media-less place never allows a change of place, and the PromptPlace option always
            // allows it. Otherwise the change is allowed if any possible media is selectable or
            // has prompt information. Example: two possible media, neither selectable nor
            // promptable, give false.
            get
            {
                if (this.Agent.Place != null && this.Agent.Place.TypePlace == TypePlace.MediaLess)
                {
                    return false;
                }
                else if (WindowsOptions.Default.PromptPlace)
                {
                    return true;
                }
                else
                {
                    foreach (IMedia media in Agent.Place.ListOfPossibleMedia)
                    {
                        if (media.IsSelectable)
                        {
                            return true;
                        }
                        if (media.IsPromptInformation)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }
        #endregion

        #region ConfigManager
        /// <summary>
        /// Only a change to the global enabled-actions key re-publishes the action code list; all
        /// other keys are ignored.
        /// </summary>
        private void configManager_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            if (e.Key == WindowsOptions.AgentStatusEnabledActionsGlobal)
            {
                this.OnPropertyChanged("ActionCodeItemList");
            }
        }
        #endregion

        public bool IsClosingApplication
        {
            get
            {
                return this.isClosingApplication;
            }
            set
            {
                if (this.isClosingApplication != value)
                {
                    this.isClosingApplication = value;
                    this.OnPropertyChanged("IsClosingApplication");
                }
            }
        }
        #region PropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        protected void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
