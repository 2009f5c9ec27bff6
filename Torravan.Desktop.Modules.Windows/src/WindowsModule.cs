/*
 * Sets up the module at startup and reacts to login and logout. Initialize builds WindowsOptions
 * from the config manager, registers type mappings in the Unity container, and records which views
 * each named region hosts. It then fills the chain-of-command tables, maps control types to region
 * adapters, subscribes to login and logout events, and loads the theme named by the gui.theme app
 * setting. The region and command tables hold only types, names and factory lambdas, and those
 * types must have matching container registrations. LoginEventHandler adds system tray entries and
 * keyboard bindings; LogoutEventHandler stops system-information tracing and removes both
 * subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using Torravan.Desktop.Modules.Windows.Views.Login;
using Torravan.Desktop.Modules.Windows.Views.Login.MainLogin;
using Torravan.Desktop.Modules.Windows.Views.Login.Page2;
using Torravan.Desktop.Modules.Windows.Views.Login.Page2.MediaParam;
using Torravan.Desktop.Modules.Windows.Views.Print;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetButton;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.MainButtonMenu;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetNotifyBullet;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToMainMenu;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.SwitchToGadgetMenu;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.GadgetAlwaysOnTopMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MainWindowAlwaysOnTopMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MainWindowAutoHideMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.AboutInteractionWorkspaceMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangeLanguageMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangeThemeMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.CheckAndUpdateMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangePasswordMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.HelpMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.LogOutMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyMessagesMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyWorkspaceMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.RefinePlaceChannelInformationMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.AgentStatusMenuItem;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.ButtonMenuHelp;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.Hamburger;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using Torravan.Desktop.Modules.Windows.Update;
using Torravan.Desktop.Modules.Windows.Views.Update;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container.Flash;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView.Party;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleToolbarView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Views.Common.Help;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Login.MediaInformation;
using Torravan.Desktop.Modules.Windows.Views.Common.Emoticons;
using Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage.Hamburger;
using Torravan.Desktop.Modules.Windows.Views.Authentication;
using Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword;

namespace Torravan.Desktop.Modules.Windows
{
	/// <summary>
	/// Defines all commands and ViewManager result needed for this module
	/// </summary>
	internal class WindowsModule : IModule
	{

		#region members

		/// <summary>
		/// Represents the unity container.
		/// </summary>
		private readonly IUnityContainer container;

		/// <summary>
		/// The module log.
		/// </summary>
		private readonly Platform.Commons.Logging.ILogger log;

		/// <summary>
		/// The composite aggregated event to publish or subscribe events.
		/// </summary>
		private readonly IEventAggregator eventAggregator;

		/// <summary>
		/// The region managar
		/// </summary>
		private readonly IRegionManager regionManager;

		/// <summary>
		/// The subscription token to connected event.
		/// </summary>
		private SubscriptionToken subscriptionTokenLoginEvent;

		/// <summary>
		/// The subscription token to disconnected event.
		/// </summary>
		private SubscriptionToken subscriptionTokenLogoutEvent;

		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WindowsModule"/> class.
		/// </summary>
		/// <param name="container">The unity container.</param>
		/// <param name="regionManager">The region manager.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="log">The contact log</param>
		public WindowsModule(IUnityContainer container, IRegionManager regionManager, IEventAggregator eventAggregator, ILogger log)
		{
			// The container is kept for the module's whole lifetime. Every later step resolves
			// services through it, including the separator lambdas handed to view activators and
			// both event handlers.
			this.container = container;
			this.regionManager = regionManager;
			// Wraps the injected logger in a child named "WindowsModule". The log argument must
			// not be null, because it is dereferenced here.
			this.log = log.CreateChildLogger("WindowsModule");
			this.eventAggregator = eventAggregator;
			
			this.log.Debug("WindowsModule()");
		}

		#endregion

		#region IModule methods

		/// <summary>
		/// Initializes this module.
		/// </summary>
		public void Initialize()
		{
			this.log.Debug("Initialize()");

		    // All of Initialize runs inside one try block. Theme errors are handled by an inner
		    // catch, but any other exception is logged as fatal and rethrown, so a failed
		    // registration stops module loading rather than leaving the module half-registered.
		    try
		    {
		        // WindowsOptions is created before anything else. LoginEventHandler later reads
		        // its shortcut and hotkey settings through WindowsOptions.Default.
		        WindowsOptions.CreateInstance(container.Resolve<Infrastructure.Configuration.IConfigManager>());
		        // Type mappings are registered before the region and command tables. Those tables
		        // refer to these interfaces only by type, and the lambdas in them resolve through
		        // the container.
		        RegisterViewsAndServices();
		        RegisterViewsWithRegions();
              
                // Besides the command chains, this also registers the two named toaster ICommand
                // singletons that LoginEventHandler resolves by name.
                RegisterCommands();
		        // Register regionAdaptors for the container
                RegionAdapterMappings regionAdapterMappings = container.Resolve<RegionAdapterMappings>();
		        // Each mapping picks the adapter the region framework uses when a region is
		        // attached to a control of that type. The sortable tab control gets the tab
		        // adapter, while the sortable items adapter serves several item-hosting control
		        // types, including context menus and the workspace menu item.
		        regionAdapterMappings.RegisterMapping(typeof(SortableTabControl), container.Resolve<TabControlRegionAdapter>());
		        regionAdapterMappings.RegisterMapping(typeof(SortableItemsControl), container.Resolve<SortableItemsControlRegionAdapter>());
		        regionAdapterMappings.RegisterMapping(typeof(SortableContextMenu), container.Resolve<SortableItemsControlRegionAdapter>());
                regionAdapterMappings.RegisterMapping(typeof(SystemTrayContextMenu), container.Resolve<SortableItemsControlRegionAdapter>());
                regionAdapterMappings.RegisterMapping(typeof(MyWorkspaceMenuItem), container.Resolve<SortableItemsControlRegionAdapter>());
                // ToolBarTray is not an ItemsControl, so it needs its own adapter type rather than
                // the sortable items one.
                regionAdapterMappings.RegisterMapping(typeof(System.Windows.Controls.ToolBarTray), container.Resolve<ToolBarTrayRegionAdapter>());

                // The handler runs synchronously on whichever thread publishes LoginEvent. The
                // final true asks the event to keep a strong reference to the handler, so this
                // module stays reachable until the subscription is removed with the stored token.
                subscriptionTokenLoginEvent = eventAggregator.GetEvent<LoginEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
		        // Both tokens are kept in fields because LogoutEventHandler needs them to
		        // unsubscribe from both events.
		        subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);

		        #region Load theme

		        // Retrieve default theme resource configuration value
		        string themeName = "Default";
			    // The theme name defaults to "Default" and is replaced only if the application
			    // settings contain a gui.theme key. A null settings collection leaves the default
			    // in place.
			    var appSettings = ConfigurationManager.AppSettings;
			    if (appSettings != null)
			    {
			        // Every key is scanned rather than indexed by name. If several indexes ever
			        // matched, the last one would win, because the loop does not stop at a match.
			        for (int i = 0; i < appSettings.Count; i++)
			        {
			            var key = appSettings.GetKey(i);
			            // The match uses exact, case-sensitive string equality. With a setting
			            // gui.theme = "Dark", themeName becomes "Dark". A key spelled "GUI.Theme"
			            // does not match, so the name stays "Default".
			            if (key == "gui.theme")
			            {
			                themeName = appSettings.Get(i);
			            }
			        }
			    }

				// Search theme in list of registered themes
		        IThemeManager themeManager = container.Resolve<IThemeManager>();
		        // Theme definitions come from the module manager's configuration. Only the name to
		        // look for comes from app settings.
		        IModuleManager config = container.Resolve<IModuleManager>();
		        var themes = config.GetThemes();
		        // foundTheme becomes true only when a matching definition is built, added and
		        // applied without throwing.
		        bool foundTheme = false;
		        // A null theme list skips the search entirely and falls through to the error log
		        // below.
		        if (themes != null)
		        {
		            foreach (var themeElement in themes)
		            {
		                // Only the first definition with exactly this name is used. With gui.theme
		                // = "Dark" and definitions named "Default" then "Dark", the first is
		                // skipped and only the second is built.
		                if (themeElement.Name == themeName)
		                {
		                    // Create Theme objet
		                    try
		                    {
		                        // The Theme copies the definition's name, display key, contrast
		                        // flag and family. It starts with one resource dictionary for the
		                        // main resource path and an empty XML dictionary list, which the
		                        // loops below fill.
		                        Theme theme = new Theme()
		                            {
		                                Name = themeElement.Name,
		                                DisplayNameKey = themeElement.DisplayNameKey,
		                                IsHighContrast = themeElement.IsHighContrast,
		                                Family = themeElement.Family,
		                                SourceDictionaries = new List<ResourceDictionary>()
		                                    {
		                                        new ResourceDictionary()
		                                            {
		                                                // The main dictionary path is parsed as a relative
		                                                // URI. A path that cannot be read as relative, or a
		                                                // dictionary that fails to load, throws inside the
		                                                // inner try and is logged there.
		                                                Source =
		                                                    new Uri(themeElement.MainResourceDictionary, UriKind.Relative)
		                                            }
		                                    },
		                                XmlDictionaries = new List<string>()
		                            };

		                        // XML dictionaries are carried over as plain path strings, in
		                        // configuration order. They are not loaded at this point.
		                        foreach (XmlDictionaryElement xmlDictionaryElement in themeElement.XmlDictionaries)
		                        {
		                            theme.XmlDictionaries.Add(xmlDictionaryElement.Path);
		                        }
		                        // Extension dictionaries are appended after the main dictionary,
		                        // in configuration order. Each path is again parsed as a relative
		                        // URI, so one bad entry abandons the whole theme.
		                        foreach (ExtensionResourceDictionary extensionResourceDictionary in
		                            themeElement.ExtensionResourceDictionaries)
		                        {
		                            theme.SourceDictionaries.Add(
		                                new ResourceDictionary()
		                                    {
		                                        Source = new Uri(extensionResourceDictionary.Path, UriKind.Relative)
		                                    });
		                        }

		                        // ChangeTheme receives only the name, so the Theme object goes
		                        // into the manager's ThemeCollection before that call.
		                        themeManager.ThemeCollection.Add(theme);
		                        log.InfoFormat("[Theme] Load theme '{0}' on initialization of WindowsModule", themeName);
		                        log.InfoFormat("[Theme] Apply theme '{0}' on initialization of WindowsModule", themeName);
		                        themeManager.ChangeTheme(themeName);
		                        // This is set only after ChangeTheme returns, so a theme whose
		                        // application throws still counts as not found.
		                        foundTheme = true;
		                    }
		                    catch (Exception e)
		                    {
		                        // The exception is logged and swallowed, so a broken theme
		                        // definition does not fail module initialization; the application
		                        // keeps whatever resources it already had.
		                        log.Error("[Theme] Impossible to create theme '" + themeElement.Name + "' Exception", e);
		                    }
		                    // The break sits outside the try, so the search ends at the first name
		                    // match whether the theme was built or failed. A later definition with
		                    // the same name is never tried.
		                    break;
		                }
		            }
		        }
		        // Log error if not theme found
		        if (!foundTheme)
		        {
		            // Logged when there is no theme list, no definition with the name, or the
		            // matching theme failed to build or apply. In the last case this entry follows
		            // the earlier creation error. Initialization continues, and no other theme is
		            // applied here.
		            log.ErrorFormat("[Theme] No definition for theme '{0}'", themeName);
		        }

		        #endregion

            }
            catch (Exception exc)
		    {
		        // exc.ToString() puts the exception type, message, stack trace and any inner
		        // exceptions into the fatal log entry.
		        log.FatalError("Error during the module initialization: " + exc.ToString());
		        // A bare throw rethrows the same exception with its original stack trace, leaving
		        // the caller to decide how module loading fails.
		        throw;
		    }
		}

        /// <summary>
        /// Registers views and services
        /// </summary>
        protected void RegisterViewsAndServices()
	    {
            // Registrations without a lifetime manager use Unity's default transient lifetime, so
            // each Resolve builds a new object. Those given a ContainerControlledLifetimeManager
            // are singletons within this container: controllers, managers and shell-level views
            // are shared by every resolve.
            log.Debug("RegisterViewsAndServices()");
            // Service and special windows
            container.RegisterType<ITraceHelperSize, TraceHelperSize>(new ContainerControlledLifetimeManager());
            // The global setting service is shared, so every consumer resolves the same instance.
            container.RegisterType<IGlobalSetting, GlobalSetting>(new ContainerControlledLifetimeManager());

            // Bootstrap
            container.RegisterType<IBootstrapController, BootstrapController>(new ContainerControlledLifetimeManager());

            // Views associated to root regions 

            container.RegisterType<ILoginController, LoginController>(new ContainerControlledLifetimeManager());
            // Each resolve of the login view produces a new control, while IMainLoginViewModel
            // always resolves to one shared instance. The page place view and its view model
            // follow the same split.
            container.RegisterType<IMainLoginView, MainLoginView>();
            container.RegisterType<IMainLoginViewModel, MainLoginViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConnectionAlert, ConnectionAlert>();
            container.RegisterType<IPagePlaceView, PagePlaceView>();
            container.RegisterType<IPagePlaceViewModel, PagePlaceViewModel>(new ContainerControlledLifetimeManager());

            // Views associated to dynamic regions 

            // Toolbar - MyPlace
            // ----------------------
			container.RegisterType<IGadgetButtonView, GadgetButtonView>(new ContainerControlledLifetimeManager());
			// The three toolbar split-button views are singletons, so every Resolve of these
			// interfaces returns the same control instance.
			container.RegisterType<IMainButtonView, MainButtonView>(new ContainerControlledLifetimeManager());
			container.RegisterType<IButtonHelpView, ButtonHelpView>(new ContainerControlledLifetimeManager());
			// Overflow menu item
			container.RegisterType<ISwitchToMainMenuItem, SwitchToMainMenuItem>();
            // Menu item types are transient. The same item type is listed in several menus (main
            // overflow, gadget, help, system tray), and a WPF element can have only one logical
            // parent, so each Resolve gives a separate control.
            container.RegisterType<IGadgetAlwaysOnTopMenuItem, GadgetAlwaysOnTopMenuItem>();
			container.RegisterType<ISwitchToGadgetMenuItem, SwitchToGadgetMenuItem>();
			container.RegisterType<IMainWindowAlwaysOnTopMenuItem, MainWindowAlwaysOnTopMenuItem>();
			container.RegisterType<IMainWindowAutoHideMenuItem, MainWindowAutoHideMenuItem>();
			container.RegisterType<IAboutInteractionWorkspaceMenuItem, AboutInteractionWorkspaceMenuItem>();
			container.RegisterType<IChangeLanguageMenuItem, ChangeLanguageMenuItem>();
			container.RegisterType<IChangeThemeMenuItem, ChangeThemeMenuItem>();
			container.RegisterType<ICheckAndUpdateMenuItem, CheckAndUpdateMenuItem>();
			container.RegisterType<IChangePasswordMenuItem, ChangePasswordMenuItem>();
			container.RegisterType<IGadgetAlwaysOnTopMenuItem, GadgetAlwaysOnTopMenuItem>();
			container.RegisterType<IHelpMenuItem, HelpMenuItem>();
			container.RegisterType<ILogOutMenuItem, LogOutMenuItem>();
            container.RegisterType<IMyMessagesMenuItem, MyMessagesMenuItem>();
			container.RegisterType<IMyWorkspaceMenuItem, MyWorkspaceMenuItem>();
			container.RegisterType<IRefinePlaceChannelInformationMenuItem, RefinePlaceChannelInformationMenuItem>();
			// Separators are transient, which is why the separator lambdas in the region tables
			// can each resolve a new instance and give it its own sort index.
			container.RegisterType<ISeparatorMenuItem, SeparatorMenuItem>();
			container.RegisterType<IAgentStatusMenuItem, AgentStatusMenuItem>();

            // Toolbar - WorkSpace
            // ----------------------
			container.RegisterType<IGlobalSettingsEditorSizeItemView, GlobalSettingsEditorSizeItemView>();
            // ApplicationCore is a singleton. LoginEventHandler binds keyboard inputs to its
            // commands, so those bindings reach the same command objects every other resolver of
            // IApplicationCore sees.
            container.RegisterType<IApplicationCore, ApplicationCore>(new ContainerControlledLifetimeManager());

		    container.RegisterType<ISystemTrayContextMenu, SystemTrayContextMenu>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IGadgetWindow, GadgetWindow>(new ContainerControlledLifetimeManager());
            container.RegisterType<IToolbarWindow, ToolbarWindow>(new ContainerControlledLifetimeManager());
            container.RegisterType<IToolbarViewModel, ToolbarViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAgentStateCommandManager, AgentStateCommandManager>(new ContainerControlledLifetimeManager());
		    // The agent state command manager is shared, but state items, command items and media
		    // items are transient and built fresh on each resolve.
		    container.RegisterType<IAgentStateCommandItem, AgentStateCommandItem>();
		    container.RegisterType<IAgentStateItem, AgentStateItem>();
			container.RegisterType<IMediaItem, MediaItem>();



            // CaseData
            container.RegisterType<ICfgToCaseData, CfgToCaseData>();
            // The case data helper is shared, while the config-to-case-data converter and the list
            // selector are created per resolve.
            container.RegisterType<ICaseDataHelper, CaseDataHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISelectFromList, SelectFromList>();

            // The workplace view model and both of its views are singletons, so the container view
            // and the button view always resolve to the one shared model instance.
            container.RegisterType<IMyWorkplaceViewModel, MyWorkplaceViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMyWorkplaceContainerView, MyWorkplaceView>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMyWorkplaceButtonView, MyWorkplaceButtonView>(new ContainerControlledLifetimeManager());

            //AlertMessage
            container.RegisterType<IAlertMessageViewModel, AlertMessageViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAlertMessageView, AlertMessageView>(new ContainerControlledLifetimeManager());


            // Interactions views
            container.RegisterType<IInteractionsWindowController, InteractionsWindowController>(new ContainerControlledLifetimeManager());
            // There is one interactions window controller, but every resolve of the window or its
            // view model creates a new one, so several interaction windows can coexist.
            container.RegisterType<IInteractionsWindow, InteractionsWindow>();
            container.RegisterType<IInteractionsWindowViewModel, InteractionsWindowViewModel>();

            // Case and bundle controllers, views and view models are all transient, so each opened
            // case or bundle gets its own set.
            container.RegisterType<ICaseController, CaseController>();
            container.RegisterType<ICaseView, CaseView>();
            container.RegisterType<ICaseHeaderView, CaseHeaderView>();
            container.RegisterType<ICaseViewModel, CaseViewModel>();

            container.RegisterType<IBundleController, BundleController>();
            container.RegisterType<IBundleView, BundleView>();
            container.RegisterType<IBundleHeaderView, BundleHeaderView>();
            container.RegisterType<IBundleViewModel, BundleViewModel>();
            container.RegisterType<IExpanderGroupOpener, ExpanderGroupOpener>();

            container.RegisterType<IMainBundleView, MainBundleView>();
            container.RegisterType<IMainBundleViewModel, MainBundleViewModel>();

            container.RegisterType<IBundlePartyView, BundlePartyView>();
            container.RegisterType<IBundlePartyViewModel, BundlePartyViewModel>();

            container.RegisterType<IPartyView, PartyView>();
            container.RegisterType<IPartyViewModel, PartyViewModel>();

            container.RegisterType<IBundleToolbarView, BundleToolbarView>();
            container.RegisterType<IBundleToolbarViewModel, BundleToolbarViewModel>();

            // Common views
            container.RegisterType<IGadgetMyWorkspaceWndSizeManager, GadgetMyWorkspaceWndSizeManager>();

            // Case data, generic data and static case data views are transient pairs. The region
            // tables below reuse IGenericDataView under several view names.
            container.RegisterType<ICaseDataView, CaseDataView>();
            container.RegisterType<ICaseDataViewModel, CaseDataViewModel>();

            container.RegisterType<IGenericDataView, GenericDataView>();
            container.RegisterType<IGenericDataViewModel, GenericDataViewModel>();

            container.RegisterType<IStaticCaseDataView, StaticCaseDataView>();
            container.RegisterType<IStaticCaseDataViewModel, StaticCaseDataViewModel>();

	        container.RegisterType<IDispositionsView, DispositionsView>();
	        container.RegisterType<IDispositionsViewModel, DispositionsViewModel>();

            container.RegisterType<IDispositionCodeView, DispositionCodeView>();
            container.RegisterType<IDispositionCodeViewModel, DispositionCodeViewModel>();
            // The disposition code search is transient, so each disposition code view that
            // resolves it gets its own search object.
            container.RegisterType<IDispositionCodeLuceneSearch, DispositionCodeLuceneSearch>();

	        container.RegisterType<INotepadView, NotepadView>();
	        container.RegisterType<INotepadViewModel, NotepadViewModel>();

            // The toaster controller is shared while toaster windows and view models are
            // transient, so more than one toaster can be shown at a time.
            container.RegisterType<IToasterController, ToasterController>(new ContainerControlledLifetimeManager());
            container.RegisterType<IToasterWindow, ToasterWindow>();
            container.RegisterType<IToasterViewModel, ToasterViewModel>();
            // This registration is named, so it can live alongside other
            // IToasterControllerBroadcastExtension mappings. It can be resolved by that name or
            // returned by ResolveAll, and the lifetime manager keeps one instance for that name.
            container.RegisterType<IToasterControllerBroadcastExtension, ToasterControllerBroadcastMessageExtension>(
                    "ToasterControllerBroadcastMessageExtension",
                    new ContainerControlledLifetimeManager());

            container.RegisterType<IToasterMessageWindow, ToasterMessageWindow>();
            container.RegisterType<IToasterMessageViewModel, ToasterMessageViewModel>();

            container.RegisterType<IToasterBroadcastMessageContentView, ToasterBroadcastMessageContentView>();
            container.RegisterType<IToasterBroadcastMessageContentViewModel, ToasterBroadcastMessageContentViewModel>();

            // The help controller and the about view model are shared, but each resolve of the
            // about window creates a new window.
            container.RegisterType<IHelpController, HelpController>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAboutWindow, AboutWindow>();
            container.RegisterType<IAboutViewModel, AboutViewModel>(new ContainerControlledLifetimeManager());

            // The gadget workspace window controller is shared, while its window and view model
            // are created per resolve.
            container.RegisterType<IGadgetMyWorkspaceWindowController, GadgetMyWorkspaceWindowController>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGadgetMyWorkspaceWindow, GadgetMyWorkspaceWindowView>();
            container.RegisterType<IGadgetMyWorkspaceWindowViewModel, GadgetMyWorkspaceWindowViewModel>();

            container.RegisterType<IMyPlaceStatusView, PlaceStatusView>();
            container.RegisterType<IPlaceStatusViewModel, PlaceStatusViewModel>();

            // PlaceStatus Menu view
            container.RegisterType<IPlaceStatusMenuView, PlaceStatusMenuView>();
            container.RegisterType<IGadgetMyChannelMenuView, GadgetMyChannelMenuView>();
            container.RegisterType<IMediaStatusItem, MediaStatusItem>();
            
            //forward
            container.RegisterType<IForwardViewModel, ForwardViewModel>();
            container.RegisterType<IForwardView, ForwardView>();

            container.RegisterType<ICancelForwardViewModel, CancelForwardViewModel>();
            container.RegisterType<ICancelForwardView, CancelForwardView>();

            container.RegisterType<IErrorView, ErrorView>();
            container.RegisterType<IErrorViewModel, ErrorViewModel>();

            container.RegisterType<ILastAlertErrorView, LastAlertErrorView>();
            container.RegisterType<ILastAlertErrorViewModel, LastAlertErrorViewModel>();

            container.RegisterType<IFormattedDisplayWindow, FormattedDisplayWindow>();
            container.RegisterType<IFormattedCfgActionCode, FormattedCfgActionCode>();

            // The update manager is a singleton, while the progress bar window registered next is
            // transient.
            container.RegisterType<IUpdateManager, UpdateManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdateProgressBarWindow, UpdateProgressBarForm>();

            // The message box view and view model interfaces are nested types of IWMessageBox and
            // are mapped through it.
            container.RegisterType<IWMessageBox.IIWMessageBoxView, IWMessageBox.IWMessageBoxView>();
            container.RegisterType<IWMessageBox.IIWMessageBoxViewModel, IWMessageBox.IWMessageBoxViewModel>();

            // The view event manager is transient, so each resolver gets its own instance.
            container.RegisterType<IViewEventManager, ViewEventManager>();

		    // The broadcast message window controller is shared, while windows, view models and
		    // message items are new on each resolve.
		    container.RegisterType<IBroadcastMessageWindowController, BroadcastMessageWindowController>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IBroadcastMessageWindow, BroadcastMessageWindow>();
		    container.RegisterType<IBroadcastMessageModelView, BroadcastMessageModelView>();
		    container.RegisterType<IBroadcastMessageItem, BroadcastMessageItem>();
		    container.RegisterType<IBroadcastMessageSystemItem, BroadcastMessageSystemItem>();

		    // The two message menu views are singletons, unlike the broadcast window and its items
		    // above.
		    container.RegisterType<IBroadcastMessageMenuView, BroadcastMessageMenuView>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IGadgetMyMessageMenuView, GadgetMyMessageMenuView>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IMyBroadcastMessageView, MyBroadcastMessageView>();
            
            container.RegisterType<IAuthenticationWindow, AuthenticationWindow>();
            // The authentication window is transient but its view model is one shared instance.
            // The change-password window and view model below are both transient.
            container.RegisterType<IAuthenticationViewModel, AuthenticationViewModel>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IMyBroadcastMessageViewModel, MyBroadcastMessageViewModel>();

			// ChangePassword
			container.RegisterType<IAuthenticationChangePasswordWindow, AuthenticationChangePasswordWindow>();
			// The interface is mapped to AuthentificationPasswordViewModel, spelled as the class
			// name stands.
			container.RegisterType<IAuthenticationChangePasswordViewModel, AuthentificationPasswordViewModel>();

		    // All size managers and size objects are transient, so each resolve computes sizes in
		    // a separate object.
		    container.RegisterType<IMainSizeManager, MainSizeManager>();
			container.RegisterType<IWorkplaceSizeManager, WorkplaceSizeManager>();
            container.RegisterType<ICaseViewSizeManager, CaseViewSizeManager>();
            container.RegisterType<IInteractionSizeManager, InteractionSizeManager>();
			container.RegisterType<IMainToolbarInteractionSizeManager,MainToolbarInteractionSizeManager>();
            container.RegisterType<ISizeManager, SizeManager>();
            container.RegisterType<IMSize, MSize>();
            container.RegisterType<IGestPanelSize, GestPanelSize>();

			// Media information View
			container.RegisterType<IMediaView, MediaView>();
			container.RegisterType<IMediaViewModel, MediaViewModel>();

            container.RegisterType<IAttachmentView, AttachmentViewer>();
            container.RegisterType<IAttachmentGraphic, AttachmentGraphic>();
            container.RegisterType<IAttachmentViewModel, AttachmentViewerModel>();
            container.RegisterType<IListAttachmentGraphic, ListAttachmentGraphic>();
            // The emoticon manager is transient, so each resolver gets its own manager. The
            // spell-check manager below is a singleton.
            container.RegisterType<IEmoticonManager, EmoticonManager>();

		    container.RegisterType<IEmoticonsView, EmoticonsView>();
		    container.RegisterType<IEmoticonsViewModel, EmoticonsViewModel>();
		    // The spell-check manager is shared across all resolvers.
		    container.RegisterType<ICheckSpellingManager, CheckSpellingManager>(new ContainerControlledLifetimeManager());

		    container.RegisterType<IAlertMessageButtonView, AlertMessageButtonView>();
		    container.RegisterType<IAlertMessageMenu, AlertMessageMenu>();

			// Media param Toolbar view
			container.RegisterType<IMediaParamView, MediaParamView>();

			// Print
			container.RegisterType<IPrintEngine, PrintEngine>();
			// The print manager is shared, but the print engine and the preview window are created
			// per resolve.
			container.RegisterType<IPrintManager, PrintManager>(new ContainerControlledLifetimeManager());
			container.RegisterType<IPrintPreviewWindow, PrintPreviewWindow>();

            // Interaction Status
            container.RegisterType<ICaseViewStatus, CaseViewStatus>();

            // Interaction window Container
            container.RegisterType<IManagerInteractionContainer, ManagerInteractionContainer>(new ContainerControlledLifetimeManager());
            // The interaction container manager and the broadcast interaction event proxy are
            // singletons, so every interaction window talks to the same pair.
            container.RegisterType<IBroadCastInteractionEventProxy, BroadCastInteractionEventProxy>(new ContainerControlledLifetimeManager());
		    // The main toolbar and popup interaction controllers are shared, while their container
		    // views and view models are created per resolve.
		    container.RegisterType<IMainToolbarInteractionsController, MainToolbarInteractionsController>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IMainToolbarInteractionContainerView, MainToolbarInteractionContainerView>();
		    container.RegisterType<IMainToolbarInteractionContainerViewModel, MainToolbarInteractionContainerViewModel>();
		    container.RegisterType<IPopupInteractionsController, PopupInteractionsController>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IPopupInteractionContainerView, PopupInteractionContainerView>();
		    container.RegisterType<IPopupInteractionContainerViewModel, PopupInteractionContainerViewModel>();

            // Flash
            container.RegisterType<IFlashHelper, FlashHelper>(new ContainerControlledLifetimeManager());

            // Insert Table
		    container.RegisterType<IInsertTableViewModel, InsertTableViewModel>();
		    container.RegisterType<IInsertTableView, InsertTableView>();

            // Table properties
		    container.RegisterType<ITablePropertiesViewModel, TablePropertiesViewModel>();
		    container.RegisterType<ITablePropertiesView, TablePropertiesView>();

            // Main button view
            container.RegisterType<IHamburgerButtonView, HamburgerButtonView>();

            // HamburgerOverlyBullet
            container.RegisterType<IHamburgerOverlyBulletController, HamburgerOverlyBulletController>(new ContainerControlledLifetimeManager());

            // MyNotifyBullet
		    container.RegisterType<IGadgetNotifyBullet, GadgetNotifyBullet>();

            //InteractionToolTipCaseDetail
            container.RegisterType<IInteractionToolTipCaseDetailManager, InteractionToolTipCaseDetailManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IBundleMouseOverDetailView, BundleMouseOverDetailViewView>();
            container.RegisterType<IBundleMouseOverDetailViewModel, BundleMouseOverDetailViewModel>();

		    // The attachment files helper is the last shared service registered here, and it is a
		    // singleton like the other helpers.
		    container.RegisterType<IAttachmentFilesHelper, AttachmentFilesHelper>(new ContainerControlledLifetimeManager());
		}

        /// <summary>
        /// Registers views with the region manager 
        /// </summary>
        private void RegisterViewsWithRegions()
		{

            // Each AddViewsToRegion call records, under a region name, the ViewActivator entries
            // the view manager uses for that region. A call with an empty list only declares the
            // name, so ViewsByRegionName holds an entry that other code can add views to.
            log.Debug("RegisterViewsWithRegions()");

            // Resolve the ViewManager managing all the view registration.
            IViewManager viewManager = container.Resolve<IViewManager>();

			// Register the list of view managed by the view manager for the different region
            // Root
		    viewManager.AddViewsToRegion(
		        "LoginWindowMainRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IMainLoginView), ViewName = "MainLogin",ActivateView = true}, new ViewActivator {ViewType = typeof (IPagePlaceView), ViewName = "PagePlace"}});

		    // The same IErrorView type backs many error and notice regions (login, place, change
		    // password, caps lock, media caps lock, SSO information). Only the ViewName tells the
		    // entries apart.
		    viewManager.AddViewsToRegion(
		        "LoginErrorRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IErrorView), ViewName = "LoginError",ActivateView = true}});

		    viewManager.AddViewsToRegion(
		        "PlaceErrorRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IErrorView), ViewName = "PlaceError",ActivateView = true}});




		    
            // The toolbar window entry is marked DynamicOnly and activated.
            viewManager.AddViewsToRegion(
		        "RootToolbarRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IToolbarWindow),ActivateView = true,ViewName = "ToolbarWindow", DynamicOnly=true} });
            // The dialer region starts with no views.
            viewManager.AddViewsToRegion("ToolbarDialerRegion", new List<ViewActivator>());

            // Three views are registered for the worksheet region, none activated up front. The
            // interaction container entry also asks for its own region manager, so regions inside
            // it are scoped to that instance.
            viewManager.AddViewsToRegion(
                "ToolbarWorksheetRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator
                            {
                                // The workplace container view is a singleton in the container, so
                                // this entry always refers to the same control.
                                ViewType = typeof (IMyWorkplaceContainerView),
                                ViewName = "MyWorkplaceContainerView",
                                ActivateView = false
                            },
						new ViewActivator
						{
							ViewType = typeof (IMainToolbarInteractionContainerView),
							ViewName = "MainToolbarInteractionContainerView",
							ActivateView = false,
							CreateNewRegionManager = true
						},
                        new ViewActivator
                            {
                                ViewType = typeof (IMyBroadcastMessageView),
                                ViewName = "MyMessagesView",
                                ActivateView = false,
                                StartEvent = delegate(ref object context)
                                                 {
                                                     // StartEvent replaces the context with a new
                                                     // dictionary: a copy of the incoming one plus
                                                     // "IsShowStatuBar" = true. The caller's dictionary
                                                     // is not changed. If the context is not an
                                                     // IDictionary<string, object>, the cast yields null
                                                     // and the Dictionary constructor throws. If the key
                                                     // already exists, the initializer's Add throws on
                                                     // the duplicate.
                                                     context =
                                                         new Dictionary<string, object>((context as IDictionary<string, object>))
                                                             {
                                                                 {"IsShowStatuBar", true}
                                                             };
                                                 }
                            }
                    });

            // The hamburger button gets SortIndexOrder 100 in its container region.
            viewManager.AddViewsToRegion(
                "ToolbarContainerHamburgerButtonRegion",
                new List<ViewActivator>()
                    {new ViewActivator {ViewType = typeof (IHamburgerButtonView), ViewName = "MyHamburgerButtonView", ActivateView = true, SortIndexOrder = 100}
                    });
            
            // These button regions start empty. ToolbarHamburgerButtonRegion must be declared
            // here, because the alert-message entry is later inserted directly into its
            // collection.
            viewManager.AddViewsToRegion("ToolbarHamburgerButtonRegion",new List<ViewActivator>());
            viewManager.AddViewsToRegion("ToolbarWorksheetButtonRegion", new List<ViewActivator>());
		    viewManager.AddViewsToRegion("CustomToolBarRegion", new List<ViewActivator>());

		    // toolbar buttons
            viewManager.AddViewsToRegion(
                "MainSplitButtonRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IMainButtonView), ViewName = "MainButtonView", ActivateView = true}});

            viewManager.AddViewsToRegion(
                "HelpSplitButtonRegion",
                new List<ViewActivator>()
                    {new ViewActivator {ViewType = typeof (IButtonHelpView), ViewName = "ButtonHelpView", ActivateView = true}});

            viewManager.AddViewsToRegion(
                "GadgetSplitButtonRegion",
                new List<ViewActivator>()
                    {new ViewActivator {ViewType = typeof (IGadgetButtonView), ViewName = "GadgetButtonView", ActivateView = true}});
            viewManager.AddViewsToRegion("GadgetCustomTrayRegion", new List<ViewActivator>());


            // The channel menu is the only view registered for the gadget workspace menu items
            // region.
            viewManager.AddViewsToRegion("GadgetMyWorkspaceMenuItemsRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (IGadgetMyChannelMenuView), ViewName = "MyChannelMenu", ActivateView = true}
                    });
                    // The notify bullet uses sort order 100, the same value the hamburger button
                    // uses in its own region.
                    viewManager.AddViewsToRegion("GadgetCustomTrayRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (IGadgetNotifyBullet), ViewName = "MyNotifyBullet", ActivateView = true, SortIndexOrder = 100}
                    });

            // Overflow menu window
            viewManager.AddViewsToRegion("MainFreeMenuItemsRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (ISwitchToGadgetMenuItem), ViewName = "SwitchToGadgetMenu", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IMainWindowAlwaysOnTopMenuItem), ViewName = "MainWindowAlwaysOnTopMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IMainWindowAutoHideMenuItem), ViewName = "MainWindowAutoHideMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IRefinePlaceChannelInformationMenuItem), ViewName = "RefinePlaceChannelInformationMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IChangeThemeMenuItem), ViewName = "ChangeThemeMenuItem", ActivateView = true},
                        new ViewActivator{ViewType = typeof (IChangeLanguageMenuItem), ViewName = "ChangeLanguageMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (ICheckAndUpdateMenuItem), ViewName = "CheckAndUpdateMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IChangePasswordMenuItem), ViewName = "ChangePasswordMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IGlobalSettingsEditorSizeItemView), ViewName = "GlobalSettingsEditorSizeItemView", ActivateView = true},
                        new ViewActivator
                            {
                                ViewType = typeof (ISeparatorMenuItem), ViewName = "SeparatorMenuItem", ActivateView = true,
                                Callback = () =>
                                           {
                                               // The lambda builds the view itself. It resolves a
                                               // fresh transient separator and sets sort index 1200
                                               // before returning it, so each menu holding a
                                               // separator gets a distinct control with its own
                                               // index.
                                               ISeparatorMenuItem newInstance = container.Resolve<ISeparatorMenuItem>();
                                               newInstance.SetSortIndex(1200);
                                               return newInstance;
                                           }
                            },
                        new ViewActivator {ViewType = typeof (ILogOutMenuItem), ViewName = "LogOutMenuItem", ActivateView = true},
                    });

		    viewManager.AddViewsToRegion(
                "HelpFreeMenuItemsRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (IHelpMenuItem), ViewName = "HelpMenuItem", ActivateView = true},
                        new ViewActivator
                            {
                                ViewName = "SeparatorHelpMenuMenuItem", ActivateView = true,
                                Callback = () =>
                                           {
                                               // This entry has no ViewType, so the lambda is its
                                               // only way to produce a view. The help menu
                                               // separator takes sort index 1350.
                                               ISeparatorMenuItem newInstance = container.Resolve<ISeparatorMenuItem>();
                                               newInstance.SetSortIndex(1350);
                                               return newInstance;
                                           }
                            },
                        new ViewActivator {ViewType = typeof (IAboutInteractionWorkspaceMenuItem), ViewName = "AboutInteractionWorkspaceMenuItem", ActivateView = true},
                    });

            viewManager.AddViewsToRegion(
                "GadgetFreeMenuItemsRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (ISwitchToMainMenuItem), ViewName = "SwitchToMainMenu", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IGadgetAlwaysOnTopMenuItem), ViewName = "GadgetAlwaysOnTopMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IRefinePlaceChannelInformationMenuItem), ViewName = "RefinePlaceChannelInformationMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IMyWorkspaceMenuItem), ViewName = "MyWorkspaceMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IMyMessagesMenuItem), ViewName = "MyMessagesMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IChangeThemeMenuItem), ViewName = "ChangeThemeMenuItem", ActivateView = true},
                        new ViewActivator{ViewType = typeof (IChangeLanguageMenuItem), ViewName = "ChangeLanguageMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (ICheckAndUpdateMenuItem), ViewName = "CheckAndUpdateMenuItem", ActivateView = true},
                        new ViewActivator {ViewType = typeof (IChangePasswordMenuItem), ViewName = "ChangePasswordMenuItem", ActivateView = true},
                        new ViewActivator
                            {
                                ViewName = "SeparatorMenuItem", ActivateView = true,
                                Callback = () =>
                                           {
                                               // The gadget menu gets two separators from two
                                               // lambdas: one with index 1200 and one with 1500.
                                               // They come from the same transient registration but
                                               // are two separate instances.
                                               ISeparatorMenuItem newInstance = container.Resolve<ISeparatorMenuItem>();
                                               newInstance.SetSortIndex(1200);
                                               return newInstance;
                                           }
                            },
                        new ViewActivator {ViewType = typeof (IHelpMenuItem), ViewName = "HelpMenuItem", ActivateView = true},                        
                        new ViewActivator {ViewType = typeof (IAboutInteractionWorkspaceMenuItem), ViewName = "AboutInteractionWorkspaceMenuItem", ActivateView = true},
                        new ViewActivator
                            {
                                ViewName = "Separator2MenuItem", ActivateView = true,
                                Callback = () =>
                                           {
                                               ISeparatorMenuItem newInstance = container.Resolve<ISeparatorMenuItem>();
                                               newInstance.SetSortIndex(1500);
                                               return newInstance;
                                           }
                            },
                        new ViewActivator {ViewType = typeof (ILogOutMenuItem), ViewName = "LogOutMenuItem", ActivateView = true},
                    });

		    // In the tray menu, only the switch-to-gadget entry has a lambda, which gives it sort
		    // index 150. Its entry in the main overflow menu resolves the item without setting an
		    // index. The tray separator takes index 1500.
		    viewManager.AddViewsToRegion(
                "SystemTrayFreeMenuItemsRegion",
                new List<ViewActivator>
                    {
                       new ViewActivator {ViewType = typeof (ISwitchToMainMenuItem), ViewName = "SwitchToMainMenu", ActivateView = true},
                       new ViewActivator
                            {ViewType = typeof (ISwitchToGadgetMenuItem), ViewName = "SwitchToGadgetMenu", ActivateView = true, Callback = () => { var newInstance = container.Resolve<ISwitchToGadgetMenuItem>(); newInstance.SetSortIndex(150); return newInstance; }},
                       new ViewActivator {ViewType = typeof (IMainWindowAlwaysOnTopMenuItem), ViewName = "MainWindowAlwaysOnTopMenuItem", ActivateView = true},
                       new ViewActivator {ViewType = typeof (IMainWindowAutoHideMenuItem), ViewName = "MainWindowAutoHideMenuItem", ActivateView = true},
                       new ViewActivator {ViewType = typeof (IGadgetAlwaysOnTopMenuItem), ViewName = "GadgetAlwaysOnTopMenuItem", ActivateView = true},
                       new ViewActivator {ViewType = typeof (IAgentStatusMenuItem), ViewName = "AgentStatusMenuItem", ActivateView = true},
                       new ViewActivator {ViewType = typeof (IRefinePlaceChannelInformationMenuItem), ViewName = "RefinePlaceChannelInformationMenuItem", ActivateView = true},
                       new ViewActivator{ViewType = typeof (IChangeThemeMenuItem), ViewName = "ChangeThemeMenuItem", ActivateView = true},
                       new ViewActivator {ViewType = typeof (ICheckAndUpdateMenuItem), ViewName = "CheckAndUpdateMenuItem", ActivateView = true},
                       new ViewActivator {ViewType = typeof (IChangePasswordMenuItem), ViewName = "ChangePasswordMenuItem", ActivateView = true},
                       new ViewActivator {ViewName = "SeparatorSystemTrayMenu", ActivateView = true, Callback = () => { var newInstance = container.Resolve<ISeparatorMenuItem>(); newInstance.SetSortIndex(1500); return newInstance; } },
                       new ViewActivator {ViewType = typeof (ILogOutMenuItem), ViewName = "LogOutMenuItem", ActivateView = true},
                    });
			
            // The gadget workspace window is dynamic-only, activated, and scoped with its own
            // region manager.
            viewManager.AddViewsToRegion(
                "RootGadgetMyWorkspaceWindowRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (IGadgetMyWorkspaceWindow), ActivateView=true, ViewName="GadgetMyWorkspaceWindow",CreateNewRegionManager=true, DynamicOnly=true}
                    });

		    // The place status menu is the single activated view in the workspace menu region.
		    viewManager.AddViewsToRegion(
		        "WorkspaceMenuRegion",
		        new List<ViewActivator> {new ViewActivator {ViewType = typeof (IPlaceStatusMenuView), ViewName = "PlaceStatusMenu", ActivateView = true}});

		    // The place status view carries ActivateOrder 50 in the workplace region.
		    viewManager.AddViewsToRegion(
                "ToolbarWorkplaceRegion",
                new List<ViewActivator>() { new ViewActivator {ViewType = typeof (IMyPlaceStatusView), ViewName= "MyPlaceStatusView",ActivateView=true, ActivateOrder=50}});


            // Root Toasters
            viewManager.AddViewsToRegion(
                "RootToasterRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator {ViewType = typeof (IToasterWindow), ActivateView = true, ViewName="ToasterWindow",CreateNewRegionManager=true, DynamicOnly=true},
                        new ViewActivator {ViewType = typeof (IToasterMessageWindow), ActivateView = true, ViewName="ToasterMessageWindow",CreateNewRegionManager=true, DynamicOnly=true},
                    });
            // ICaseDataView is registered here for toasters and again under the same view name for
            // CaseDataRegion. Each use resolves a new transient instance.
            viewManager.AddViewsToRegion(
                "ToasterCaseDataRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (ICaseDataView), ViewName = "CaseDataView", ActivateView = true}});

            viewManager.AddViewsToRegion(
                "ToasterMessageContentRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IToasterBroadcastMessageContentView), ViewName = "ToasterBroadcastMessageContentView", ActivateView = true, DynamicOnly=true}});
		    

		    

            // Gadget
		    

            // Root Gadgets
            viewManager.AddViewsToRegion(
                "RootGadgetRegion",
                new List<ViewActivator> { new ViewActivator {ViewType = typeof (IGadgetWindow), ActivateView = true, ViewName ="GadgetDialerWindow",CreateNewRegionManager=true, DynamicOnly=true} });

            viewManager.AddViewsToRegion("GadgetDialerRegion",new List<ViewActivator>());


            // Systray
            // -------
            viewManager.AddViewsToRegion(
                "RootSystemTrayRegion",
                new List<ViewActivator> { new ViewActivator {ViewType = typeof (ISystemTrayContextMenu), ActivateView = true, ViewName="SystemTrayView", DynamicOnly=true}});

            // The interactions window is dynamic-only and gets its own region manager, so its
            // inner regions are separate for each window instance.
            viewManager.AddViewsToRegion(
                "RootInteractionsRegion",
                new List<ViewActivator>
                    {
                        new ViewActivator {ViewType = typeof (IInteractionsWindow), ActivateView = true, ViewName="InteractionsWindowView",CreateNewRegionManager=true, DynamicOnly=true}
                    });

            viewManager.AddViewsToRegion(
                "CasesRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator
                            {
                                // Case views carry ActivateOrder 50 and a new region manager, so
                                // each case's inner regions (bundles, toolbar, details) do not
                                // collide with another case's.
                                ViewType = typeof (ICaseView), ActivateView = true, ActivateOrder = 50,
                                ViewName = "CaseView",CreateNewRegionManager=true, DynamicOnly=true
                            }
                    });

            // The interactions error region and the forward error region both use
            // ILastAlertErrorView under different view names.
            viewManager.AddViewsToRegion(
                "InteractionsErrorRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (ILastAlertErrorView), ViewName = "InteractionsErrorView", ActivateView = true}});
            // IBundleView appears in both MainBundleRegion and ConsultationBundlesRegion, each
            // time with a new region manager. In the consultation region it is dynamic-only and
            // sits alongside the main bundle view.
            viewManager.AddViewsToRegion(
                    "MainBundleRegion",
                    new List<ViewActivator>
                        {
                            new ViewActivator
												           {
												               ViewType = typeof (IBundleView),
												               ViewName = "BundleView",
												               ActivateView = true, 
                                                               CreateNewRegionManager=true
												           }
                        });
                    viewManager.AddViewsToRegion(
                        "ConsultationBundlesRegion",
                        new List<ViewActivator>
                            {
                                new ViewActivator
                                    {ViewType = typeof (IMainBundleView), ViewName = "MainBundleView", ActivateView = true, DynamicOnly = true},
                                new ViewActivator
												           {
												               ViewType = typeof (IBundleView),
												               ViewName = "BundleView",
												               ActivateView = true, DynamicOnly = true, CreateNewRegionManager = true
												           }
                            });

		    // The bundle party view gets no region manager of its own, while the party view below
		    // does.
		    viewManager.AddViewsToRegion(
                "BundlePartyRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IBundlePartyView), ActivateView = true, ViewName = "BundlePartyView", }});

            viewManager.AddViewsToRegion(
                "PartyRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IPartyView), ActivateView = true, ViewName = "PartyView", CreateNewRegionManager = true }});

            viewManager.AddViewsToRegion(
                "BundleToolbarContainerRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IBundleToolbarView), ActivateView = true, ViewName = "BundleToolbarView",}});
            // These bundle regions start empty.
            viewManager.AddViewsToRegion("BundleCustomButtonRegion",new List<ViewActivator>());
            viewManager.AddViewsToRegion("InteractionsBundleRegion", new List<ViewActivator>());
	        viewManager.AddViewsToRegion("CustomInfoOnInteractionsBundleRegion", new List<ViewActivator>());
		    viewManager.AddViewsToRegion(
		        "CaseDataRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (ICaseDataView), ViewName = "CaseDataView", ActivateView = true}});

            // This fetches the collection for the hamburger button region declared empty earlier;
            // the lookup depends on that earlier call. Changes made here go straight into the view
            // manager's collection.
            ObservableCollection<ViewActivator> collection = viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"];
            int insertIndex = 0;
            // Inserting at index 0 puts the alert-message entry ahead of any activators already in
            // that region's collection, instead of appending it.
            collection.Insert(insertIndex, new ViewActivator
		    {
                ViewType = typeof(IAlertMessageMenu),
		        ActivateView = true,
                ViewName = "AlertMessageView"
            });

		    viewManager.AddViewsToRegion("ToolbarTransfertConferenceRegion", new List<ViewActivator>());

		    viewManager.AddViewsToRegion(
                "InteractionDetailsRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator
                            {
                                // The dispositions view has ActivateOrder 20 and a new region
                                // manager, which gives the nested
                                // InteractionDetailsDispositionsRegion a separate scope per
                                // instance.
                                ViewType = typeof(IDispositionsView),
                                ActivateView = true,
                                ActivateOrder = 20,
                                ViewName = "DispositionsView",
                                DynamicOnly = true,
                                CreateNewRegionManager = true
                            }
                    });

            viewManager.AddViewsToRegion(
                "InteractionDetailsDispositionsRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator
                            {
                                // The disposition code view is not activated on creation and
                                // reuses the enclosing region manager rather than creating one.
                                ViewType = typeof(IDispositionCodeView),
                                ActivateView = false,
                                ViewName = "DispositionCodeView",
                                DynamicOnly = true,
                                CreateNewRegionManager = false
                            }
                    });
            
            // The interaction worksheet region starts with no views.
            viewManager.AddViewsToRegion("InteractionWorksheetRegion", new List<ViewActivator>());


            // The three case view button regions start empty.
            viewManager.AddViewsToRegion("CaseViewButtonRegion", new List<ViewActivator>());
            viewManager.AddViewsToRegion("CaseViewSideButtonRegion", new List<ViewActivator>());
            viewManager.AddViewsToRegion("CaseViewPopupSideButtonRegion", new List<ViewActivator>());
            
		    

            // The generic media parameter view gets its own region manager and is dynamic-only.
            viewManager.AddViewsToRegion(
		        "RefineMediaRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IMediaParamView), ActivateView = true, ViewName = "GenericMedia",CreateNewRegionManager=true, DynamicOnly=true}});

            // IMessageBox
            viewManager.AddViewsToRegion(
                "RootMessageBoxViewRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IWMessageBox.IIWMessageBoxView), ActivateView = true, ViewName="IWMessageBoxView",CreateNewRegionManager=true, DynamicOnly=true}});


            // Interactions
            // --------------
            // Forward
            viewManager.AddViewsToRegion(
                "RootForwardRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IForwardView), ActivateView = true, ViewName = "ForwardView",CreateNewRegionManager=true, DynamicOnly=true}});
		    // The forward error region reuses the last-alert error view, as the interactions error
		    // region does.
		    viewManager.AddViewsToRegion(
                "ForwardErrorRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (ILastAlertErrorView), ViewName = "ForwardErrorView", ActivateView = true}});
            viewManager.AddViewsToRegion(
                "RootCancelForwardRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (ICancelForwardView), ActivateView = true, ViewName = "CancelForwardView",CreateNewRegionManager=true, DynamicOnly=true}});

            // Update
		    viewManager.AddViewsToRegion(
                "RootUpdateProgressBarRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IUpdateProgressBarWindow), ActivateView = true, ViewName="UpdateProgressBarWindow", DynamicOnly=true}});

            // About
            viewManager.AddViewsToRegion(
                "RootAboutRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IAboutWindow), ActivateView = true, ViewName="AboutWindow", DynamicOnly=true}});

            // -------------------
            // Authentication
            viewManager.AddViewsToRegion(
                "RootAuthenticationRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator {ViewType = typeof (IAuthenticationWindow), ActivateView = true, ViewName="AuthenticationWindow", DynamicOnly=true, CreateNewRegionManager = true}
                    });

		    // The change-password error region reuses IErrorView under its own view name.
		    viewManager.AddViewsToRegion(
                "AuthenticationChangePasswordErrorRegion",
                new List<ViewActivator>() { new ViewActivator { ViewType = typeof(IErrorView), ViewName = "AuthenticationChangePasswordErrorView", ActivateView = true } });

            // The caps lock and media caps lock regions both host IErrorView, each with its own
            // view name.
            viewManager.AddViewsToRegion(
                "CapsLockRegion",
                new List<ViewActivator>()
                    {new ViewActivator {ViewType = typeof (IErrorView), ViewName = "CapsLockView", ActivateView = true}});

            viewManager.AddViewsToRegion(
                "MediaCapsLockRegion",
                new List<ViewActivator>()
                    {new ViewActivator {ViewType = typeof (IErrorView), ViewName = "MediaCapsLockView", ActivateView = true}});


		    // The SSO information region also uses IErrorView, named InformationView here.
		    viewManager.AddViewsToRegion(
		        "SsoInformationRegion",
		        new List<ViewActivator>()
		            {
		                new ViewActivator {ViewType = typeof (IErrorView), ViewName = "InformationView", ActivateView = true}
		            });
           
            // ChangPassword
			viewManager.AddViewsToRegion(
				"RootAuthenticationChangePasswordRegion",
				new List<ViewActivator>()
                    {
                        new ViewActivator {ViewType = typeof(IAuthenticationChangePasswordWindow), ActivateView = true, ViewName = "AuthenticationChangePasswordWindow", DynamicOnly = true, CreateNewRegionManager = true },
                    }
				);

            // The voice custom button region starts empty.
            viewManager.AddViewsToRegion("InteractionVoiceCustomButtonRegion",new List<ViewActivator>());

            // Broadcast
		    viewManager.AddViewsToRegion(
		        "RootBroadcastMessageRegion",
		        new List<ViewActivator> {new ViewActivator {ViewType = typeof (IBroadcastMessageWindow), ActivateView = true, ViewName = "BroadcastMessageWindow", CreateNewRegionManager=true, DynamicOnly=true}});

				// The media information window is dynamic-only and has its own region manager.
				viewManager.AddViewsToRegion(
"RootMediaInformationRegion",
new List<ViewActivator>()
                    {
                        new ViewActivator {ViewType = typeof(IMediaView), ActivateView = true, ViewName = "MediaInformationView", CreateNewRegionManager = true, DynamicOnly = true }
                    });

            // UpdateCaseData
            viewManager.AddViewsToRegion(
		        "UpdateCaseDataRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IGenericDataView), ActivateView = true, ViewName="UpdateCaseDataView",CreateNewRegionManager=true}});

            // StaticCaseData
		    viewManager.AddViewsToRegion(
		        "StaticCaseDataRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IGenericDataView), ActivateView = true, ViewName="StaticCaseDataView",CreateNewRegionManager=true}});

            //StaticDispositionCode
            viewManager.AddViewsToRegion(
                "StaticDispositionCodeRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IGenericDataView), ActivateView = true, ViewName = "StaticDispositionCodeView", CreateNewRegionManager = true}});

            // Custom party, interaction bar and agent status tooltip regions start with no views.
            viewManager.AddViewsToRegion("CustomBundlePartyRegion", new List<ViewActivator>());

            viewManager.AddViewsToRegion("ToolbarInteractionBarRegion", new List<ViewActivator>());
            viewManager.AddViewsToRegion("GadgetInteractionBarRegion", new List<ViewActivator>());

            viewManager.AddViewsToRegion("CustomAgentStatusTooltipRegion", new List<ViewActivator>());
            viewManager.AddViewsToRegion("CustomGadgetAgentStatusTooltipRegion", new List<ViewActivator>());

            // PrintPreview
            viewManager.AddViewsToRegion(
                "RootPrintPreviewWindowRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IPrintPreviewWindow), ActivateView = true, ViewName = "PrintPreviewWindow", DynamicOnly=true}});

            // The mouse-over detail view is dynamic-only and gets its own region manager for each
            // case tooltip.
            viewManager.AddViewsToRegion(
                "InteractionToolTipCaseDetailRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IBundleMouseOverDetailView), ActivateView = true, ViewName = "BundleMouseOverDetailViewView", DynamicOnly = true, CreateNewRegionManager=true}});

            // The popup interaction container is scoped with its own region manager, like the
            // other root windows.
            viewManager.AddViewsToRegion(
                "RootPopuInteractionRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IPopupInteractionContainerView), ActivateView = true, ViewName = "PopupInteractionContainerView", CreateNewRegionManager=true, DynamicOnly=true}});

            // InsertTable
            viewManager.AddViewsToRegion(
                "RootInsertTableRegion",
                new List<ViewActivator>() {new ViewActivator {ViewType = typeof (IInsertTableView), ActivateView = true, ViewName="InsertTableView",CreateNewRegionManager=true, DynamicOnly=true}});

            // Table properties
		    viewManager.AddViewsToRegion(
		        "RootTablePropertiesRegion",
		        new List<ViewActivator>() {new ViewActivator {ViewType = typeof (ITablePropertiesView), ActivateView = true, ViewName="TablePropertiesView",CreateNewRegionManager=true, DynamicOnly=true}});
            
		}


        /// <summary>
        /// Registers commands in the chain-of-command system
        /// </summary>
        private void RegisterCommands()
        {
            // Each AddCommandToChainOfCommand call stores, under a chain name, an ordered list of
            // CommandActivator entries naming a command type and a step name. The command classes
            // are not resolved here.
            log.Debug("RegisterCommands()");
            // The command manager is resolved once and reused for every chain registered below.
            ICommandManager commandManager = container.Resolve<ICommandManager>();
           
            // Close application
            commandManager.AddCommandToChainOfCommand(
                        "CancelConnectionCommand",
                        new List<CommandActivator>
                            {
                            });
		    // The single-step close check reuses the step name IsPossibleToClose, which other
		    // chains also use for their first step.
		    commandManager.AddCommandToChainOfCommand(
		        "PossibleToCloseAllInteractions",
		        new List<CommandActivator>
		            {
		                new CommandActivator {CommandType = typeof (PossibleToCloseAllInteractionsCommand), Name = "IsPossibleToClose"},
		            });

            // Application close steps are listed in order: the close check, closing all
            // interactions, logging channels off, then closing the application.
            commandManager.AddCommandToChainOfCommand(
                "ApplicationClose", 
                new List<CommandActivator>
                {
                    new CommandActivator {CommandType = typeof (PossibleToCloseApplicationCommand), Name = "IsPossibleToClose"},
                    new CommandActivator {CommandType = typeof(CloseAllInteractionsCommand), Name="CloseAllInteractions"},
                    new CommandActivator {CommandType = typeof(CloseApplicationChannelsLogOffCommand), Name = "ChannelsLogOff"},
                    new CommandActivator {CommandType = typeof (CloseApplicationCommand), Name="Close"},
                });

            // Interaction Window
            commandManager.AddCommandToChainOfCommand(
                "WindowInteractionClose", 
                new List<CommandActivator>  
                    {
                        new CommandActivator {CommandType = typeof (PossibleToCloseInteractionWindowCommand), Name="IsPossibleToClose"},
                        new CommandActivator {CommandType = typeof(CloseInteractionWindowCommand), Name="Close"},
                    });

			// The window close chain first checks whether the window's interactions can close,
			// then closes them.
			commandManager.AddCommandToChainOfCommand("WindowClose",
				new List<CommandActivator>  
                    {
						new CommandActivator {CommandType = typeof(PossibleToCloseInteractionsInWindowCommand), Name="IsPossibleToCloseInteractionsInWindow"},
						new CommandActivator {CommandType = typeof(CloseInteractionsInWindowCommand), Name="CloseInteractionsInWindow"},
                    });

            // Bundle
            commandManager.AddCommandToChainOfCommand(
                "BundleClose", 
                new List<CommandActivator>  
                    {
                        new CommandActivator {CommandType = typeof (PossibleToCloseBundleCommand), Name="IsPossibleToClose"},
                        new CommandActivator {CommandType = typeof (ValidateEditableDataBundleCommand), Name="ValidateEditableDataBundle"},
                        new CommandActivator {CommandType = typeof(CloseBundleCommand), Name="Close"},

                    });

            // Toaster
		    commandManager.AddCommandToChainOfCommand(
		        "ToasterShowBroadcastMessage",new List<CommandActivator>  
                    {
						new CommandActivator {CommandType = typeof(ShowToasterBroadcastMessageCommand), Name="ShowToaster"},
				     
                    });

            // Broadcast
		    commandManager.AddCommandToChainOfCommand(
		        "BroadcastMessageShow",new List<CommandActivator>  
                    {
						new CommandActivator {CommandType = typeof(ShowBroadcastMessageCommand), Name="Show"},
                    });
            // Broadcast show and close are separate one-step chains.
            commandManager.AddCommandToChainOfCommand(
                "BroadcastMessageClose", new List<CommandActivator>  
                    {
						new CommandActivator {CommandType = typeof(CloseBroadcastMessageCommand), Name="Close"},
                    });

            // Contact
            // Text control
            commandManager.AddCommandToChainOfCommand(
                "NotepadInsertTimeStamp",
                new List<CommandActivator>()
                    {new CommandActivator {CommandType = typeof (global::Torravan.Desktop.Modules.Contacts.ContactNotepad.InsertTimeStampCommand), Name = "InsertTimeStamp"}});

            // Bar Window
            commandManager.AddCommandToChainOfCommand(
                "ShowInteractionsWindow",new List<CommandActivator>()
                    {new CommandActivator {CommandType = typeof (ShowInteractionsWindowCommand), Name = "ShowInteractionsWindow"}});

            commandManager.AddCommandToChainOfCommand(
                "RestoreInteractionsWindow",
                new List<CommandActivator>()
                    {new CommandActivator {CommandType = typeof (RestoreInteractionsWindowCommand), Name = "RestoreInteractionsWindow"}});

            // Toaster
            commandManager.AddCommandToChainOfCommand(
                "ShowToasterWindow",new List<CommandActivator>()
                    {new CommandActivator {CommandType = typeof (ShowToasterWindowCommand), Name = "ShowToasterWindow"}});

            commandManager.AddCommandToChainOfCommand(
                "ShowMessageToasterWindow",
                new List<CommandActivator>()
                    {new CommandActivator {CommandType = typeof (ShowMessageToasterWindowCommand), Name = "ShowMessageToasterWindow"}});

            // The force-close chain has one step, named CloseCase.
            commandManager.AddCommandToChainOfCommand(
                "ForceToCloseCase",new List<CommandActivator>()
                    {new CommandActivator {CommandType = typeof (ForceToCloseCaseCommand), Name = "CloseCase"}});

            // Toaster inputs
            container.RegisterType<ICommand, GlobalAcceptToasterShortcutCommand>("GlobalAcceptToasterShortcutCommand", new ContainerControlledLifetimeManager());
            // Both toaster commands are named ICommand singletons. Resolving by name therefore
            // returns the same instance each time, so several key bindings share one command
            // object.
            container.RegisterType<ICommand, GlobalDeclineToasterShortcutCommand>("GlobalDeclineToasterShortcutCommand", new ContainerControlledLifetimeManager());


            // Logoff agentState
            commandManager.AddCommandToChainOfCommand(
                "AgentStateChannelsLogOff",
                new List<CommandActivator> {
                    new CommandActivator {CommandType = typeof (AgentStateChannelsLogOffCommand), Name = "LogOff"}});
        }
        #endregion


        #region handler_methods

        /// <summary>
        /// Log in event handler.
        /// </summary>
        /// <param name="o"></param>
        private void LoginEventHandler(object o)
		{
			// The payload object is not read, so the handler's effect depends only on container
			// state.
			this.log.Debug("LoginEventHandler()");

			// Resolves the shared ApplicationCore singleton, whose flags and commands drive both
			// parts of this handler.
			IApplicationCore applicationCore = container.Resolve<IApplicationCore>();

		    // Only when neither the gadget nor the main view may be shown does the tray menu
		    // receive entries that the gadget menu otherwise carries: workspace, messages, help
		    // and about.
		    if (!applicationCore.IsItPossibleShowGadgetView && !applicationCore.IsItPossibleShowMainView)
		    {
				//Add to Tray area menu items
		        IViewManager viewManager = container.Resolve<IViewManager>();
                // These activators are added directly to the tray region's live collection, after
                // the static tray entries registered at startup.
                viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator { ViewType = typeof(IMyWorkspaceMenuItem), ViewName = "MyWorkspaceMenuItem", ActivateView = true });
                viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator { ViewType = typeof(IMyMessagesMenuItem), ViewName = "MyMessagesMenuItem", ActivateView = true });
			    // The extra tray separator is built by a lambda with sort index 1200, separate
			    // from the 1500 separator already in the tray table.
			    viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator { ViewName = "Separator2SystrayMenuItem", ActivateView = true, Callback=() => {var newInstance = container.Resolve<ISeparatorMenuItem>(); newInstance.SetSortIndex(1200); return newInstance; }} );
			    viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator { ViewType = typeof(IHelpMenuItem), ViewName = "HelpMenuItem", ActivateView = true });
                viewManager.ViewsByRegionName["SystemTrayFreeMenuItemsRegion"].Add(new ViewActivator { ViewType = typeof(IAboutInteractionWorkspaceMenuItem), ViewName = "AboutInteractionWorkspaceMenuItem", ActivateView = true });
		    }
            //Keyboard hotkeys & inputs

            #region Inputs
		    {
                // Keyboard bindings are registered only at login, because they read
                // WindowsOptions.Default and bind to ApplicationCore's commands.
                IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();
                // The two bundle toolbar routed commands are registered with
                // KeyBindingSource.Shortcut and a resource key, but no command name.
                keyboardManager.RegisterInputBinding(BundleToolbarView.CloseRoutedCommand, WindowsOptions.Default.ShortcutInteractionMarkDone, KeyBindingSource.Shortcut, "keyboard.shortcut.interaction.mark-done");
                keyboardManager.RegisterInputBinding(BundleToolbarView.ConsultRoutedCommand, WindowsOptions.Default.ShortcutInteractionConsult, KeyBindingSource.Shortcut, "keyboard.shortcut.interaction.consult");
                // ApplicationCore commands bound from shortcut settings use
                // KeyBindingSource.Hotkey, and each carries a command name and a resource key.
                keyboardManager.RegisterInputBinding(applicationCore.TestAlertCommand, WindowsOptions.Default.ShortcutActionTest, KeyBindingSource.Hotkey, commandName: "ApplicationCore.TestAlertCommand", resourceKey: "keyboard.shortcut.action.test");
                keyboardManager.RegisterInputBinding(applicationCore.CloseApplicationCommand, WindowsOptions.Default.ShortcutStateLogout, KeyBindingSource.Hotkey, commandName: "ApplicationCore.CloseApplicationCommand", resourceKey: "keyboard.shortcut.state.logout");
                keyboardManager.RegisterInputBinding(applicationCore.AgentStatusReadyCommand, WindowsOptions.Default.ShortcutStateReady, KeyBindingSource.Hotkey, commandName: "ApplicationCore.AgentStatusReadyCommand", resourceKey: "keyboard.shortcut.state.ready");
                keyboardManager.RegisterInputBinding(applicationCore.AgentStatusNotReadyCommand, WindowsOptions.Default.ShortcutStateNotReady, KeyBindingSource.Hotkey, commandName: "ApplicationCore.AgentStatusNotReadyCommand", resourceKey: "keyboard.shortcut.state.not-ready");
                keyboardManager.RegisterInputBinding(applicationCore.AgentStatusNotReadyAfterCallWorkCommand, WindowsOptions.Default.ShortcutStateNotReadyAfterCallWork, KeyBindingSource.Hotkey, commandName: "ApplicationCore.AgentStatusNotReadyAfterCallWorkCommand", resourceKey: "keyboard.shortcut.state.not-ready-after-call-work");
                // The ready and not-ready commands are bound a second time with
                // KeyBindingSource.Global, using the separate hotkey settings.
                keyboardManager.RegisterInputBinding(applicationCore.AgentStatusReadyCommand, WindowsOptions.Default.HotkeyAgentReady, KeyBindingSource.Global, commandName: "ApplicationCore.AgentStatusReadyCommand", resourceKey: "keyboard.hotkey.agent-ready");
		        keyboardManager.RegisterInputBinding(applicationCore.AgentStatusNotReadyCommand, WindowsOptions.Default.HotkeyAgentNotReady, KeyBindingSource.Global, commandName: "ApplicationCore.AgentStatusNotReadyCommand", resourceKey: "keyboard.hotkey.agent-not-ready");
                // Each configured action code adds one more global binding to the not-ready
                // command, passing the action code as its parameter.
                foreach (var actionCode in WindowsOptions.Default.GetHotkeyAgentNotReadyWithReasonActionCodes())
                {
		            // For an action code "Break", this registers command name
		            // "ApplicationCore.AgentStatusNotReadyCommand(Break)" and resource key
		            // "keyboard.hotkey.agent-not-ready-with-reason.Break", with "Break" as the
		            // parameter.
		            keyboardManager.RegisterInputBinding(applicationCore.AgentStatusNotReadyCommand, WindowsOptions.Default.GetHotkeyAgentNotReadyWithReason(actionCode), KeyBindingSource.Global, param: actionCode, commandName: string.Format("ApplicationCore.AgentStatusNotReadyCommand({0})", actionCode), resourceKey: string.Format("keyboard.hotkey.agent-not-ready-with-reason.{0}", actionCode));
                }
                // The accept command is bound to three inputs: the answer-call shortcut, the
                // toaster accept shortcut and the global accept hotkey. All three resolve the same
                // singleton instance.
                keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalAcceptToasterShortcutCommand"), WindowsOptions.Default.ShortcutInteractionAnswerCall, KeyBindingSource.Hotkey, commandName: "GlobalAcceptToasterShortcutCommand", resourceKey: "keyboard.shortcut.interaction.answer-call");
                keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalAcceptToasterShortcutCommand"), WindowsOptions.Default.ShortcutToasterAccept, KeyBindingSource.Hotkey, commandName: "GlobalAcceptToasterShortcutCommand", resourceKey: "keyboard.shortcut.toaster.accept");
                keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalDeclineToasterShortcutCommand"), WindowsOptions.Default.ShortcutToasterDecline, KeyBindingSource.Hotkey, commandName: "GlobalDeclineToasterShortcutCommand", resourceKey: "keyboard.shortcut.toaster.decline");
                keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalAcceptToasterShortcutCommand"), WindowsOptions.Default.HotkeyToasterAccept, KeyBindingSource.Global, commandName: "GlobalAcceptToasterShortcutCommand", resourceKey: "keyboard.hotkey.toaster.accept");
                keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalDeclineToasterShortcutCommand"), WindowsOptions.Default.HotkeyToasterDecline, KeyBindingSource.Global, commandName: "GlobalDeclineToasterShortcutCommand", resourceKey: "keyboard.hotkey.toaster.decline");
            }
            #endregion
        }

        /// <summary>
        /// Log out event handler.
        /// </summary>
        /// <param name="o"></param>
        private void LogoutEventHandler(object o)
		{

            log.Debug("LogoutEventHandler Begin");

		    // Resolves ISystemInformation and stops it before unsubscribing.
		    var oTraceHelper = container.Resolve<ISystemInformation>();
		    oTraceHelper.Stop();
		    
            // Both subscriptions are removed with the stored tokens. After the first logout this
            // module receives no further login or logout events.
            eventAggregator.GetEvent<LoginEvent>().Unsubscribe(subscriptionTokenLoginEvent);
            eventAggregator.GetEvent<LogoutEvent>().Unsubscribe(subscriptionTokenLogoutEvent);

             // Logged after both unsubscriptions have completed.
             log.Debug("LogoutEventHandler End ");
		}
        #endregion
    }
}
