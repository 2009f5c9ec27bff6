/*
 * Drives the desktop login sequence. It shows the login window and connects to the configuration
 * server, either interactively, from command-line parameters, or by single sign-on with a service
 * principal name. It then builds the configuration dictionary chain, loads themes and modules,
 * picks a place and logs the agent's medias in before publishing the event that shows the main
 * window. The constructor wires this controller's handlers into the main-login and place-page view
 * models: the Connect command leads to NextStep, which either shows the place page or calls
 * LoginAgent, and the place page's Change command leads to ChangePlaceCommandHandler. Place
 * availability comes from the stat server, and a place group becomes a shuffled list of free
 * places tried one at a time. loginWindow, statServerService, alertThread and the agent's place
 * are shared state that these paths create, replace and clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Deployment.Application;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
using Torravan.Desktop.Infrastructure.FontSize;
using Torravan.Desktop.Infrastructure.ImageSize;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisasterRecovery;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.LRMSupport;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Login;
using Torravan.Desktop.Modules.Windows.Update;
using Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Login.MainLogin;
using Torravan.Desktop.Modules.Windows.Views.Login.Page2;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon.Parse;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Window = System.Windows.Window;
namespace Torravan.Desktop.Modules.Windows.Views.Login
{
	/// <summary>
	/// The fields below are shared by the login, change-place and cancel paths, so two flows
	/// running on one instance at once would overwrite each other's window and place.
	/// </summary>
	internal class LoginController : ILoginController
	{
		private readonly IUnityContainer container;
		private readonly Torravan.Platform.Commons.Logging.ILogger log;
		private readonly IRegionManager regionManager;
		private readonly IAgent agent;
		private readonly IConfigManager configManager;
		private readonly IConfigurationService configurationService;
		private readonly IInteractionManager interactionManager;
		private readonly IMainLoginViewModel mainLoginViewModel;
		private readonly IPagePlaceViewModel pagePlaceViewModel;
		private readonly IViewManager viewManager;
		private readonly IExceptionAnalyzerManager exceptionAnalyzerManager;
		private readonly IModuleLoader moduleLoader;
		private readonly IFontSizeManager fontSizeManager;
		private readonly IImageSizeManager imagesizeManager;
		/// <summary>
		/// Display object whose formatted string becomes the login window title. Its
		/// PropertyChanged drives RefreshTitleChannelInformation, and NextStep adds the agent and
		/// application descriptions to it.
		/// </summary>
		private IFormattedDisplayWindow iWDisplayWindow;
		/// <summary>
		/// Resolved again on every place check. CancelConnectionCommandHandler disposes it and sets
		/// it to null.
		/// </summary>
		private IStatServerService statServerService;
		/// <summary>
		/// Created by PromptLogin, PromptChangePlace or NextStep, and set to null each time this
		/// class closes it, so code that runs after a close must create a new window before using
		/// it.
		/// </summary>
		private Window loginWindow;
		/// <summary>
		/// Last background thread that publishes a delayed place alert. IsFreePlace aborts it if it
		/// is still alive before starting a new check.
		/// </summary>
		private Thread alertThread;
		/// <summary>
		/// True while Instance_PropertyChanged is attached to LanguageContext, so ShowPagePlace and
		/// NextStep detach it at most once for each attach done in ShowMainLogin.
		/// </summary>
		private bool isInstancePropertyChanged;

		/// <summary>
		/// Receives its services through the container and binds every login and place-page command
		/// to a handler here. CancelPlaceCommand starts as the connection cancel; PromptChangePlace
		/// later swaps it for CancelChangePlaceCommandHandler.
		/// </summary>
		public LoginController(IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger log,
		                       IRegionManager regionManager, IAgent agent, IConfigManager configManager,
		                       IConfigurationService configurationService, IInteractionManager interactionManager,
		                       IMainLoginViewModel mainLoginViewModel, IPagePlaceViewModel pagePlaceViewModel,
		                       IFormattedDisplayWindow iWDisplayWindow, IViewManager viewManager,
		                       IExceptionAnalyzerManager exceptionAnalyzerManager, IModuleLoader moduleLoader,
		                       IFontSizeManager fontSizeManager, IImageSizeManager imagesizeManager)
		{
			this.container = container;
			// The child logger tags every entry from this class with the controller name.
			this.log = log.CreateChildLogger("LoginController");
			this.log.Debug("LoginController()");
			this.regionManager = regionManager;
			this.agent = agent;
			this.configManager = configManager;
			this.configurationService = configurationService;
			this.interactionManager = interactionManager;
			this.mainLoginViewModel = mainLoginViewModel;
			this.pagePlaceViewModel = pagePlaceViewModel;
			this.iWDisplayWindow = iWDisplayWindow;
			this.viewManager = viewManager;
			this.exceptionAnalyzerManager = exceptionAnalyzerManager;
			this.moduleLoader = moduleLoader;
			this.fontSizeManager = fontSizeManager;
			this.imagesizeManager = imagesizeManager;
			((INotifyPropertyChanged)iWDisplayWindow).PropertyChanged += iWDisplayWindow_PropertyChanged;
			this.mainLoginViewModel.ConnectCommand = new DelegateCommand<object>(ConnectCommandHandler);
			this.mainLoginViewModel.CancelConnectionCommand = new DelegateCommand<object>(CancelConnectionCommandHandler);
			this.pagePlaceViewModel.ChangePlaceCommand = new DelegateCommand<object>(ChangePlaceCommandHandler);
			this.pagePlaceViewModel.CancelPlaceCommand = new DelegateCommand<object>(CancelConnectionCommandHandler);
			this.pagePlaceViewModel.ChangeLoginAccount = new DelegateCommand<object>(ChangeLoginAccountCommandHandler);
		}


		/// <summary>
		/// Fills the configuration cache on a below-normal-priority thread, so the login path that
		/// calls it does not wait for the server. The thread is neither stored nor joined, so
		/// nothing waits for it to finish or stops it.
		/// </summary>
		private void PreloadCacheObjects()
		{
			new Thread(

				delegate()
					{
						if (log.IsDebugEnabled)
						{
							log.Debug("PreloadCacheObjects");
						}
						configurationService.PreloadCacheObjects();
					}
				)
			{
				Priority = ThreadPriority.BelowNormal
			}.Start();
		}

		/// <summary>
		/// After a disaster-recovery switchover, the configuration server notifications are
		/// registered again on the new connection. LogOnMedias and NextStep attach this handler.
		/// </summary>
		private void configurationService_DRSwitchover(object sender, EventArgs e)
		{
			configurationService.RegisterNotification();
		}

		/// <summary>
		/// Detaches the display window handler when the garbage collector finalizes this object.
		/// </summary>
		~LoginController()
		{
			((INotifyPropertyChanged)iWDisplayWindow).PropertyChanged -= iWDisplayWindow_PropertyChanged;
		}

		/// <summary>
		/// Creates a fresh login window, seeds the agent user name and the connection settings from
		/// the stored options, subscribes to the close event and shows the main login page without
		/// blocking. It returns true at once; the real outcome arrives later through
		/// ConnectCommandHandler.
		/// </summary>
		public bool PromptLogin()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("PromptLogin()");
			}
			loginWindow = new LoginWindow(container, regionManager, viewManager);

			agent.UserName = WindowsOptions.Default.LoginUserName;
			if (log.IsDebugEnabled)
			{
				log.Debug("Loading the local UserName (user.config) '" + agent.UserName + "'");
			}
			configurationService.URL = WindowsOptions.Default.LoginURL;
			if (log.IsDebugEnabled)
			{
				log.Debug("Loading the URL (user.config) '" + WindowsOptions.Default.LoginURL + "'");
			}
			
			configurationService.ClientAddress = WindowsOptions.Default.ClientAddress;
			if(log.IsDebugEnabled)
			{
				log.Debug("Loading the Client Address (AppSettings) '" + WindowsOptions.Default.ClientAddress + "'");
			}
			configurationService.ClientPort = WindowsOptions.Default.ClientPort;
			if(log.IsDebugEnabled)
			{
				log.Debug("Loading the Client port (AppSettings) '" + WindowsOptions.Default.ClientPort + "'");
			}

			// Each read of GetPossibleConfigServers builds a new dictionary from the current host
			// and the saved list, so the view model receives a snapshot rather than a live view.
			mainLoginViewModel.PossibleConfigServers = GetPossibleConfigServers;

			// The subscription is made on the publisher thread and keeps a strong reference.
			// LoginEventHandler unsubscribes itself on its first call, so the window is closed
			// once per subscription.
			container.Resolve<IEventAggregator>().GetEvent<CloseLoginWindowEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
			// ShowMainLogin casts loginWindow to LoginWindow, so the window must be created before
			// this call.
			ShowMainLogin();
			loginWindow.Show();
			return true;
		}

		/// <summary>
		/// Set to true once medias are logged in or a place change succeeds. The cancel paths set
		/// it to false before ShowMainWindow, so whatever handles the main window event can tell a
		/// finished login from an aborted one.
		/// </summary>
		public bool IsReady { get; protected set; }

		/// <summary>
		/// Disables the login window rather than closing it, starts inactivity tracking and
		/// publishes ShowMainWindowEvent from a lowest-priority thread, so this method returns
		/// before any subscriber runs.
		/// </summary>
		private void ShowMainWindow()
		{
			if (loginWindow != null)
			{
				loginWindow.IsEnabled = false;
			}	
			container.Resolve<IInactivityTimer>().Start();
			// Delivered on the UI thread, so the lock window is created on the dispatcher
			// whichever thread detects inactivity.
			container.Resolve<IEventAggregator>().GetEvent<InactivityDetectedEvent>().Subscribe(InactivityDetectedHandler, ThreadOption.UIThread, true);
			new Thread(SendShowMainWindowEvent) {Priority = ThreadPriority.Lowest}.Start();
		}

		/// <summary>
		/// Opens the lock window once: its shell is removed when it closes on unlock.
		/// </summary>
		private void InactivityDetectedHandler(object o)
		{
			// A count of zero means no authentication shell is open; further inactivity events
			// while one is shown do nothing.
			if (viewManager.GetAllShellViews("IAuthenticationWindow").Length == 0)
			{
				((Window)viewManager.InstantiateShell("RootAuthenticationRegion", "AuthenticationWindow", "AuthenticationWindow", null).View).Show();
			}
		}

		/// <summary>
		/// Runs on the thread started by ShowMainWindow; the string is the event's only payload.
		/// </summary>
		private void SendShowMainWindowEvent()
		{
			container.Resolve<IEventAggregator>().GetEvent<ShowMainWindowEvent>().Publish("ShowMainWindow");
		}

		/// <summary>
		/// Clears the four login regions before closing the window, so a later login window built
		/// with the same region manager does not find the old views. loginWindow is null
		/// afterwards.
		/// </summary>
		private void LoginEventHandler(Object o)
		{
			container.Resolve<IEventAggregator>().GetEvent<CloseLoginWindowEvent>().Unsubscribe(LoginEventHandler);
			viewManager.RemoveAllViewsInRegion(regionManager, "RefineMediaRegion");
			viewManager.RemoveAllViewsInRegion(regionManager, "PlaceErrorRegion");
			viewManager.RemoveAllViewsInRegion(regionManager, "MediaCapsLockRegion");
			viewManager.RemoveAllViewsInRegion(regionManager, "LoginWindowMainRegion");
			loginWindow.Close();
			loginWindow = null;
		}

		/// <summary>
		/// Opens a new login window as a modal dialog on the place page, with Cancel bound to
		/// CancelChangePlaceCommandHandler. Returns the dialog result, with null counted as false.
		/// Both the change and the cancel handlers set DialogResult to true for a ChangePlace
		/// caller, so IsReady is what tells them apart.
		/// </summary>
		public bool PromptChangePlace()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("PromptChangePlace()");
			}
			loginWindow = new LoginWindow(container, regionManager, viewManager);

			// Replaces the cancel binding set in the constructor; CancelChangePlaceCommandHandler
			// clears this property again when it runs.
			pagePlaceViewModel.CancelPlaceCommand = new DelegateCommand<object>(CancelChangePlaceCommandHandler);
			ShowPagePlace(CallerChangePlace.ChangePlace);
			// Setting the owner can fail while the main window is closing or has no handle. The
			// dialog then opens without an owner.
			try
			{
				loginWindow.Owner = Application.Current.MainWindow;
			}
			catch (InvalidOperationException)
			{
				// Impossible to set the owner when MainWindow is Closing
			}
			catch (ArgumentException)
			{
				// Impossible to set the owner with the Handle of Main
			}
			bool? result = loginWindow.ShowDialog();
			// A null result, from a window closed without a DialogResult, is reported as false.
			return (result == null) ? false : result.Value;
		}


		/// <summary>
		/// Discards the detailed response and reports only the service's connection state, so an
		/// exception swallowed by ConnectToConfigServerEx also ends as false.
		/// </summary>
		public bool ConnectToConfigServer()
		{
			ConnectToConfigServerEx();
			return configurationService.IsConnected;
		}

		/// <summary>
		/// Connects without any user interaction. Client address and port come from the options,
		/// and the URL always comes from '-url' (null when the flag is missing). User name and
		/// password come from '-u' and '-p' only when no SPN is configured; with an SPN the
		/// credentials are left as they are. Any exception is logged and turns into a null
		/// response.
		/// </summary>
		public IConfigurationServerResponse ConnectToConfigServerEx()
		{
			IConfigurationServerResponse response = null;
			try
			{
				string servicePrincipalName = WindowsOptions.Default.LoginKerberosSPN;
				if (!String.IsNullOrEmpty(servicePrincipalName))
				{
					log.InfoFormat("[Kerberos] ConnectToConfigServer(), SPN {0}",servicePrincipalName);
				}
				else
				{
					log.Info("ConnectToConfigServer()");
				}

				configurationService.ClientAddress = WindowsOptions.Default.ClientAddress;
				if(log.IsDebugEnabled)
				{
					log.Debug("Loading the Client Address (user.config) '" + WindowsOptions.Default.ClientAddress + "'");
				}
				configurationService.ClientPort = WindowsOptions.Default.ClientPort;
				if(log.IsDebugEnabled)
				{
					log.Debug("Loading the Client port (user.config) '" + WindowsOptions.Default.ClientPort + "'");
				}
				// Retrieve command line parameter for auto connection
				configurationService.URL = GetCommandLineParameter("-url");
				if (String.IsNullOrEmpty(servicePrincipalName))
				{
					configurationService.UserName = GetCommandLineParameter("-u");
					// A missing '-p' becomes an empty password rather than null. For example,
					// arguments '-u agent1' connect with UserName 'agent1' and Password ''.
					if (String.IsNullOrEmpty(GetCommandLineParameter("-p")))
					{
						configurationService.Password = String.Empty;
					}
					else
					{
						configurationService.Password = GetCommandLineParameter("-p");
					}
				}

				// Kerberos 
				configurationService.ServicePrincipalName = servicePrincipalName;
				// The SPN is set just before ConnectEx. A null or empty value means password
				// authentication, which matches the branch above.
				response = configurationService.ConnectEx();
			}
			catch (Exception e)
			{
				log.Error("Error connect to config Server\n\r{0}", e);
				return null;
			}
			return response;
		}

		/// <summary>
		/// Automatic login after ConnectToConfigServer. It repeats NextStep's dictionary setup,
		/// loads modules, takes the place from '-place' or from the agent's default place DBID,
		/// checks that the place is free, then runs LoginAgentMedias, cycling through the free
		/// places of a group. Returns true on a successful media login, or if the attempts end with
		/// the agent initialized. Every exception becomes false.
		/// </summary>
		public bool LogOnMedias()
		{
			log.Info("LogOnMedias()");
			// Nothing is loaded unless the configuration service is already connected.
			if (!configurationService.IsConnected)
			{
				log.Error("Error the config server is not connected");
				return false;
			}

			try
			{
				// The credentials come from the service, which ConnectToConfigServerEx filled from
				// the command line.
				agent.UserName = configurationService.UserName;
				agent.Password = configurationService.Password;

				agent.Load();
				agent.FormattedApplication.Name = configurationService.ApplicationName;

				log.Info("Load Dictionaries ConfigApplication,ConfigTenant,ConfigAgentGroup,ConfigAgent,ConfigTasks");

				// ConfigLocalUser is taken out first, so the server dictionaries can be pushed in
				// front of where it was. It is put back further down at a position chosen by the
				// record-locally option.
				IConfigDictionary configLocalUser0 =
					configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				if (configLocalUser0 != null)
				{
					configManager.DictionaryChain.Remove(configLocalUser0);
				}

				// Each Insert(0) pushes to the front. With record-locally-only set, the chain ends
				// up front to back as ConfigTasks, ConfigLocalUser, ConfigAgent, ConfigAgentGroup,
				// ConfigTenant, ConfigApplication, then the entries that were already there.
				configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigApplication"));
				configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigTenant"));
				configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigAgentGroup"));
				// Data migration starts after the group, tenant and application dictionaries are
				// in the chain and before the agent dictionary is added; moving it changes which
				// dictionaries it sees.
				container.Resolve<IConfigMigrateManager>().StartDataMigration();

				IConfigDictionary configAgent = container.Resolve<IConfigDictionary>("ConfigAgent");
				configManager.DictionaryChain.Insert(0, configAgent);
				var irconfigAgent = configAgent as IConfigRecordLocally;
				if (irconfigAgent != null)
				{
					// Only a dictionary that implements IConfigRecordLocally gets this
					// initialization; any other is inserted unchanged.
					irconfigAgent.InitializeRecordLocally();
				}

				// 
				if (configLocalUser0 != null)
				{
					// Always use local dictionary of agent's configuration
					if (CoreOptions.Default.OptionsRecordLocallyOnly)
					{
						// With record-locally-only, the local user dictionary goes to the very
						// front, ahead of every server dictionary inserted so far.
						log.Info("Use record locally record");
						configManager.DictionaryChain.Insert(0, configLocalUser0);
					}
					else
					{
						// Otherwise it is placed relative to ConfigAgent by InsertAfter. The
						// external user dictionary is pushed to the front only when a record
						// location is configured.
						configManager.InsertAfter(configLocalUser0, "ConfigAgent");
						if (!String.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
						{
							configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigExternalUser"));
						}
					}
				}

				// ConfigTasks is inserted last, so it ends up at the front of the chain.
				var configTasks = container.Resolve<IConfigDictionary>("ConfigTasks");
				configManager.DictionaryChain.Insert(0, configTasks);

				// Notifications are registered once on the service. Then every dictionary in the
				// chain registers itself, including those that were present before login.
				configurationService.RegisterNotification();
				foreach (var configDictionary in configManager.DictionaryChain)
				{
					configDictionary.Register();
				}
				// The cache is filled in the background while the steps below continue.
				PreloadCacheObjects();

				configurationService.DRSwitchover += configurationService_DRSwitchover;
				container.Resolve<ISystemInformation>().ResfreshIntervalCapture();

				// Disaster Recovery
				var dr = container.Resolve<ICfgDisasterRecoveryCluster>();
				dr.UpateConfiguration(configurationService);
				if (dr.IsEnabled)
				{
					// Init for not preoccuping connection with the preferred config Server
					IConnectionDefinition preferred = dr.GetConnectionDefinitionPreferredSite();
					if (preferred != null
							&& !String.IsNullOrEmpty(preferred.EnvironmentName)
							)
					{
						if (log.IsDebugEnabled)
						{
							log.DebugFormat("[DisasterRecovery] Save login URL from ClusterEnvironmentName:'{0}'", preferred.EnvironmentName);
						}
						WindowsOptions.Default.LoginURL = string.Format("tcp://{0}/{1}", preferred.EnvironmentName, configurationService.ApplicationName);
					}
				}

				// Themes are applied before the size ratios, and both the font and the image ratio
				// use the same GUIFontSizeRatio option.
				RefreshThemes();
				if (log.IsDebugEnabled) { log.Debug("[.FontSize.] LoginController::LogOnMedias()... ApplyFontSizeRatio()"); }
				fontSizeManager.ApplyFontSizeRatio(WindowsOptions.Default.GUIFontSizeRatio);
				imagesizeManager.ApplyImageSizeRatio(WindowsOptions.Default.GUIFontSizeRatio);

				// These registrations replace the container's mappings for the two view
				// interfaces, so later resolutions get the radio-button views instead of the tree.
				if (!WindowsOptions.Default.IsDispostionCodeDisplayModeTree)
				{
					container.RegisterType<IDispositionsView, DispositionsRadioButtonsView>();
					container.RegisterType<IDispositionCodeView, DispositionCodeRadioButtonsView>();
				}

				// LoadModules asks configManager which tasks are granted, so it needs the task
				// dictionary to be in the chain and registered. It ends by loading the agent's
				// media extensions.
				LoadModules();

				container.Resolve<IConfigAttachedDataManager>().Register();
				ILoggerManager loggerManager = container.Resolve<ILoggerManager>();
				loggerManager.UpdateLog();

				configurationService.TraceConfiguredConnections();

				configManager.DisplayDictionary();

				EmojisHelper.FontName = WindowsOptions.Default.EmojisFontName;
				EmojisHelper.FontSize = WindowsOptions.Default.EmojisFontSize;

				// The interaction views are set up before the interaction manager is initialized
				// with the agent's enterprise service.
				InitInteractionManagerViews();
				interactionManager.Initialize(agent.EntrepriseService);

				// Init the LRM
				try
				{
					// Resolving the monitor is enough to create it. A failure is logged and login
					// goes on without it.
					container.Resolve<ILRMInteractionMonitor>();
				}
				catch (Exception exINTM)
				{
					log.Error("Impossible to resolve ILRMInteractionMonitor Exception", exINTM);	
				}

				// Init for not preoccuping connection with the preferred config Server
				container.Resolve<IEServicesManager>().Initialize();
				container.Resolve<IBroadcastManager>().Initialize();
				container.Resolve<Broadcast.IBroadcastMessageWindowController>().Initialize();
				container.Resolve<IDataCenterConfigurationServerManager>().RefreshConfigurationInformation();

				// The jukebox is initialized only when resolution returns an instance.
				IJukebox jukebox = container.Resolve<IJukebox>();
				if (jukebox != null)
				{
					jukebox.Initialize();
				}


				// A fresh place object is assigned before its name is known. The name comes from
				// '-place' when given, otherwise from the place that the agent's configuration
				// references by DBID.
				agent.Place = container.Resolve<IPlace>();
				if (String.IsNullOrEmpty(GetCommandLineParameter("-place")))
				{
					// A null or zero DBID means the agent has no default place, and login stops
					// with false.
					if (agent.ConfPerson.AgentInfo.GetPlaceDBID() != null
							&& agent.ConfPerson.AgentInfo.GetPlaceDBID().Value != 0
							)
					{
						try
						{
							CfgPlace cfgPlace = configurationService.RetrieveObject<CfgPlace>(
								new CfgPlaceQuery
									{
										Dbid = agent.ConfPerson.AgentInfo.GetPlaceDBID().Value
									});
							agent.Place.PlaceName = cfgPlace.Name;
						}
						catch (Exception e)
						{
							log.Error("RetrieveObject CfgPlace DBID:" + agent.ConfPerson.AgentInfo.GetPlaceDBID().Value + ", Exception", e);
							log.ErrorFormat("No default place defined for agent='{0}'", agent.UserName);
							return false;
						}
					}
					else
					{
						log.ErrorFormat("No default place defined for agent='{0}'", agent.UserName);
						return false;
					}
				}
				else
				{
					agent.Place.PlaceName = GetCommandLineParameter("-place");
				}

				// Place-less environments skip the stat-server check. Otherwise a busy place
				// clears agent.Place, restores the cursor and ends the login.
				if (!agent.Place.IsPlaceForPlaceLessEnvironment)
				{
					if (!IsFreePlace(agent.Place.PlaceName, true))
					{
						agent.Place = null;
						if (loginWindow != null)
						{
							loginWindow.Cursor = Cursors.Arrow;
						}

						return false;
					}
				}

				// Loads the place, records it as recent where allowed, and stores the media login
				// input.
				LoadPlace();

				bool askPlace = false;
				//Get Free Place from Place's group
				bool oneLoginTry = true;
				IList<string> freePlaces = null;
				// For a place group, the loop below runs until the free list is used up. A plain
				// place gets exactly one attempt, because oneLoginTry stays true.
				if (agent.Place.TypePlace == TypePlace.PlaceGroup)
				{
					askPlace = true;
					oneLoginTry = false;
					freePlaces = GetFreePlacesFromPlaceGroup(agent.Place.PlaceName);
					// Null (no stat server data) and an empty list both count as a busy group.
					if (freePlaces == null || (freePlaces != null && freePlaces.Count == 0))
					{
						if (log.IsDebugEnabled)
						{
							log.DebugFormat("[LogOnMedias]Place Group '{0}' is busy", agent.Place.PlaceName);
						}
						return false;
					}
				}

				do
				{
					try
					{
						if (askPlace)
						{
							string currentPlace = "";
							try
							{
								// Takes the first place of the shuffled list and removes it. When
								// that was the last one, oneLoginTry becomes true and this is the
								// final pass. With three free places, the passes leave two, one
								// and zero entries, and the third pass ends the loop.
								currentPlace = freePlaces.FirstOrDefault();
								freePlaces.Remove(currentPlace);
								if (freePlaces.Count == 0)
								{
									oneLoginTry = true;
								}
								if (log.IsDebugEnabled)
								{
									log.DebugFormat("[LogOnMdedias] Free Place is {0}", currentPlace);
								}
								CfgPlaceQuery query = new CfgPlaceQuery();
								query.Name = currentPlace;
								query.TenantDbid = configurationService.WorkingTenant;
								// Replaces the group with a concrete place of the working tenant.
								// A failed lookup is only logged, and the attempt goes ahead with
								// the technical place already set.
								CfgPlace cfgPlace = configurationService.RetrieveObject<CfgPlace>(query);
								agent.Place.RefreshTechnicalPlace(cfgPlace);
							}
							catch (Exception exGetPlaceFromPG)
							{
								if (log.IsWarnEnabled)
								{
									log.Warn("[LogOnMedias] It is not possible to load place " + currentPlace + "' of '" +
											 agent.Place.PlaceName + "'", exGetPlaceFromPG);
								}
							}
						}

						// Provides the login parameter
						string acdQueue = GetCommandLineParameter("-acd-queue");
						string switchPassword = GetCommandLineParameter("-switch-password");
						if (!String.IsNullOrEmpty(acdQueue)
							|| !String.IsNullOrEmpty(switchPassword)
							)
						{
							foreach (IMedia media in agent.Place.ListOfPossibleMedia)
							{
								throw new Exception("Module Voice");
							}
						}
						// A successful media login returns true at once. A false result lets the
						// loop go on to the next free place, or ends it when oneLoginTry is true.
						if (LoginAgentMedias())
						{
							return true;
						}
					}
					catch (Exception exLogin)
					{
						// A timeout gets special handling: emergency log-off and release, then the
						// next free place, or false when none remains. Any other exception is
						// swallowed, and the loop condition alone decides whether to try again.
						if (exLogin is InteractionWorkspaceException
								&& (exLogin as InteractionWorkspaceException).ErrorCode
									== InteractionWorkspaceExceptionErrorCode.Timeout
							)
						{
							// the place is probably busy (Workspace is currently saving intercation)
							agent.LogEmergencyLogOff();
							agent.EmergencyRelease(true);
							if (freePlaces == null || freePlaces.Count == 0)
							{
								if (loginWindow != null)
								{
									loginWindow.Cursor = Cursors.Arrow;
								}
								if (log.IsWarnEnabled)
								{
									log.WarnFormat("no available connection to Place Group '{0}'", pagePlaceViewModel.Place.PlaceName);
								}
								return false;
							}
						}
					}
				} while (!oneLoginTry);

				// Reached when every attempt is used up without a true result. The agent's
				// initialized state then decides the outcome.
				if (!agent.IsInitialized)
				{
					return false;
				}
				return true;
			}
			catch (Exception exception)
			{
				log.ErrorFormat("Error on LogOnMedias, UserName='{0}'\r\n{1}", agent.UserName, exception.ToString());
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the theme manager's collection from the configured theme names that match an
		/// available theme element, in configured order, then applies one theme. If exactly one
		/// theme exists, that one is used. Otherwise the saved gui theme name is used, falling back
		/// to the first collected theme, whose name is then saved.
		/// </summary>
		private void RefreshThemes()
		{
			string[] themesNameFromConfig = WindowsOptions.Default.GUIThemes();

			var themeManager = container.Resolve<IThemeManager>();
			var moduleManager = container.Resolve<IModuleManager>();

			ThemeElement[] themesAvailable = moduleManager.GetThemes();

			// Reset first, so themes from an earlier login do not remain in the collection.
			themeManager.Reset();

			if (themesAvailable != null)
			{
				// An empty 'gui.themes' list leaves the collection empty and is only logged.
				if (themesNameFromConfig.Count() > 0)
				{
					foreach (string themeName in themesNameFromConfig)
					{
						// Names match exactly and case-sensitively. The break stops at the first
						// element with that name, so duplicate element names add only the first.
						foreach (ThemeElement theme in themesAvailable)
						{
							if (themeName == theme.Name)
							{
								try
								{
									// Each theme gets its main dictionary first and its extension
									// dictionaries after it, all as relative URIs. An invalid path
									// throws here, and only that theme is skipped.
									var t = new Theme
										{
											Name = theme.Name,
											DisplayNameKey = theme.DisplayNameKey,
											IsHighContrast = theme.IsHighContrast,
											Family = theme.Family,
											SourceDictionaries = new List<ResourceDictionary>
												{
													new ResourceDictionary {Source = new Uri(theme.MainResourceDictionary, UriKind.Relative)}
												},
											XmlDictionaries = new List<string>()
										};

									foreach (XmlDictionaryElement xmlDictionaryElement in theme.XmlDictionaries)
									{
										t.XmlDictionaries.Add(xmlDictionaryElement.Path);
									}

									foreach (ExtensionResourceDictionary extensionResourceDictionary in theme.ExtensionResourceDictionaries)
									{
										t.SourceDictionaries.Add(new ResourceDictionary
											{
												Source = new Uri(extensionResourceDictionary.Path, UriKind.Relative)
											});
									}
									if (log.IsInfoEnabled)
									{
										log.InfoFormat("[Theme] Add theme {0}:{1}", themeName, theme.ToString());
									}
									themeManager.ThemeCollection.Add(t);
								}
								catch (Exception ex)
								{
									log.Error("[Theme] Impossible to create theme '" + theme.Name + "' Exception", ex);
								}
								break;
							}
						}
					}
				}
				else
				{
					log.ErrorFormat("[Theme] 'gui.themes' is empty");
				}
			}
			else
			{
				log.ErrorFormat("[Theme] No definition for themes");
			}
			// A single theme is applied and saved as the gui theme, so the name lookup just below
			// finds that same theme.
			if (themeManager.ThemeCollection.Count == 1)
			{
				themeManager.ChangeTheme(themeManager.ThemeCollection[0]);
				if (log.IsInfoEnabled)
				{
					log.InfoFormat("[Theme] Apply the unique theme {0}", themeManager.CurrentTheme.Name);
				}
				WindowsOptions.Default.GUITheme = themeManager.CurrentTheme.Name;
			}
			// An unknown name makes ChangeTheme return false, and the fallback uses the first
			// theme. With no themes at all, nothing is applied.
			if (!themeManager.ChangeTheme(WindowsOptions.Default.GUITheme))
			{
				if (log.IsWarnEnabled)
				{
					log.WarnFormat("[Theme] No Definition for the 'gui.theme' theme '{0}'", WindowsOptions.Default.GUITheme);
				}
				if (themeManager.ThemeCollection.Count > 0)
				{
					themeManager.ChangeTheme(themeManager.ThemeCollection[0]);
					if (log.IsInfoEnabled)
					{
						log.InfoFormat("[Theme] Apply first theme {0}", themeManager.CurrentTheme.Name);
					}
					WindowsOptions.Default.GUITheme = themeManager.CurrentTheme.Name;
				}
			}
			else if (log.IsInfoEnabled)
			{
				log.InfoFormat("[Theme] Apply theme {0}", WindowsOptions.Default.GUITheme);
			}
		}

		/// <summary>
		/// Finds the first exact occurrence of the flag and returns the argument after it. Returns
		/// null when the flag is missing or is the last argument. For arguments 'app.exe -place
		/// P1', '-place' gives 'P1' and '-u' gives null. The value itself is not checked, so '-u
		/// -p' makes '-u' return '-p'.
		/// </summary>
		private static string GetCommandLineParameter(string parameter)
		{
			string[] args = Environment.GetCommandLineArgs();
			int indexOfParameters = Array.IndexOf(args, parameter);
			if (indexOfParameters != -1 && indexOfParameters + 1 < args.Length)
			{
				return args[indexOfParameters + 1];
			}
			return null;
		}

		/*****************************/
		/* StatServer                */
		private IList<string> GetFreePlacesFromPlaceGroup(string placeGroupId)
		{
			// Asks the stat server for the status of every place in a group and returns the free
			// ones in random order. Returns null when the service or its channel is missing, when
			// the server has not started by the end of the wait, or when no group data comes back;
			// callers treat null like an empty list.
			IList<string> freePlaces = null;
			statServerService = container.Resolve<IStatServerService>();
			if (statServerService != null)
			{
				// No stat server channel only produces a warning; the method then returns null.
				if (statServerService.StatServerChannel == null)
				{
					log.Warn(
						"Warning: StatServer is not available in current Environment - proceed to login witout checking Place status");
				}
				else
				{
					if (!statServerService.IsStarted)
					{
						// While the first connection is still opening, waits up to
						// LoginPlaceStateTimeoutSec seconds; a value of 10 gives a 10000 ms wait.
						// The event is reset first, so an earlier signal cannot end the wait.
						if (statServerService.IsInitialConnectionOpenning)
						{
							if (log.IsDebugEnabled)
							{
								log.Debug("GetFreePlacesFromPlaceGroup: Connection of Stat Server is in progress");
							}
							statServerService.StatServerConnectedEvent.Reset();
							statServerService.StatServerConnectedEvent.WaitOne(CoreOptions.Default.LoginPlaceStateTimeoutSec * 1000);
						}

						if (!statServerService.IsStarted)
						{
							if (log.IsErrorEnabled)
							{
								log.Error(
									"Stat Server is not available, Message:The availability of your place cannot be controlled. Please contact your administrator");
							}
							// Publishes a login alert that place status cannot be checked, then
							// returns null.
							container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
								new AlertError(AlertSection.Login)
									{
										Id = "Windows.ErrorLoginView.PlaceStatusNotAvailable",
										Target = "Text",
										Parameters = null
									});
							return freePlaces;
						}
					}

					// The stat queries authenticate with the tenant's name and password.
					string myTenantName = agent.Tenant.Name;
					string myTenantPassword = agent.Tenant.Password;

					PlaceGroup psplaceGroup = statServerService.GetStatusFromPlaceGroup(placeGroupId, myTenantName, myTenantPassword);
					if (psplaceGroup != null && psplaceGroup.Places != null)
					{
						freePlaces = new List<string>();
						foreach (PlaceStatus ps in psplaceGroup.Places)
						{
							// A place is free only if each of its DNs passes. A DN with no
							// recorded actions marks the place busy. A DN whose last action is
							// neither LoggedOut nor NotMonitored marks it busy if LoggedIn appears
							// anywhere in its history. Actions [LoggedIn, LoggedOut] leave the
							// place free; [LoggedIn, X], with X any other action, make it busy. A
							// place with no DNs counts as free.
							bool thisIsAFreePlace = true;
							foreach (DnStatus ds in ps.DnStatuses)
							{
								if (ds.ActionCount > 0)
								{
									if (ds.Actions[ds.ActionCount - 1].Action != DnActions.LoggedOut
										&& ds.Actions[ds.ActionCount - 1].Action != DnActions.NotMonitored)
									{
										// Current state of this device is something other than logout or none
										for (int i = 0; i < ds.ActionCount; i++)
										{
											if (ds.Actions[i].Action == DnActions.LoggedIn)
											{
												// this device has been already used in this session
												thisIsAFreePlace = false;
												// Only the inner loop ends here. The remaining DNs
												// are still visited, but the place is already marked
												// busy.
												break;
											}
										}
									}
								}
								else
								{
									// this device has not been started for the current session
									thisIsAFreePlace = false;
								}
							}

							if (thisIsAFreePlace)
							{
								freePlaces.Add(ps.PlaceId);
							}
						}

						// The random order spreads the first choice across the free places;
						// Shuffle is applied to the list in place.
						if (freePlaces.Count > 0)
						{
							// Shuffle the places
							freePlaces.Shuffle();
						}
					}
				}
			}

			return freePlaces;
		}

		/// <summary>
		/// Returns whether the agent may log in on the named place. Returns false when another
		/// employee holds the place; when checkMyLogInPlace is set and the agent is logged in
		/// elsewhere; when the agent is already on this place and the same-place option is 'false'
		/// or the prompt is answered No; or when the stat server cannot be started under 'false' or
		/// 'prompt'. A missing channel returns true.
		/// </summary>
		private bool IsFreePlace(string placeName, bool checkMyLogInPlace)
		{
			// A previous delayed alert still waiting is aborted, so it cannot appear after the
			// result of this new check. Any exception from the abort is ignored.
			if (alertThread != null && alertThread.IsAlive)
			{
				try
				{
					alertThread.Abort();
					alertThread = null;
				}
				catch
				{
				}
			}

			statServerService = container.Resolve<IStatServerService>();
			if (statServerService != null)
			{
				if (statServerService.StatServerChannel == null)
				{
					log.Warn(
						"Warning: StatServer is not available in current Environment - proceed to login witout checking Place status");
					return true;
				}

				// The wait for an unstarted stat server applies only when the same-place option is
				// 'false' or 'prompt'. With any other value, the queries below run against the
				// service as it is.
				if (!statServerService.IsStarted)
				{
					// Only in case If Backup StatServer doesn't stat-monitor the statistics of the EventPlaceStatus
					if (WindowsOptions.Default.LoginEnableSameAgentPlace == "false"
						|| WindowsOptions.Default.LoginEnableSameAgentPlace == "prompt")
					{
						if (statServerService.IsInitialConnectionOpenning)
						{
							if (log.IsDebugEnabled)
							{
								log.Debug("IsFreePlace: Connection of Stat Server is in progress");
							}
							statServerService.StatServerConnectedEvent.Reset();
							statServerService.StatServerConnectedEvent.WaitOne(CoreOptions.Default.LoginPlaceStateTimeoutSec * 1000);
						}

						if (!statServerService.IsStarted)
						{
							if (log.IsErrorEnabled)
							{
								log.Error(
									"Stat Server is not available, Message:The availability of your place cannot be controlled. Please contact your administrator");
							}
							container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
								new AlertError(AlertSection.Login)
									{
										Id = "Windows.ErrorLoginView.PlaceStatusNotAvailable",
										Target = "Text",
										Parameters = null
									});
							return false;
						}
					}
				}

				string myTenantName = agent.Tenant.Name;
				string myTenantPassword = agent.Tenant.Password;

				// Two lookups: which employee occupies the place, and which place this employee
				// occupies. An empty result means none.
				string agentLoggedInPlace = statServerService.GetAgentFromPlace(placeName, myTenantName, myTenantPassword);
				string myLogInPlace = statServerService.GetPlaceFromAgent(agent.ConfPerson.EmployeeID, myTenantName, myTenantPassword);

				// An occupant whose ID differs from this agent's employee ID means the place is
				// taken.
				if (!String.IsNullOrEmpty(agentLoggedInPlace) && agentLoggedInPlace != agent.ConfPerson.EmployeeID)
				{
					log.Error(string.Format("The place is already used by the agent {0}", agentLoggedInPlace));
					var para = new object[] { agentLoggedInPlace };
					// Publishes the alert from a background thread after sleeping 2000 ms. The
					// thread is kept in alertThread so the next check can abort it.
					alertThread = new Thread(
							delegate()
							{
								Thread.Sleep(2000);
								container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
									new AlertError(AlertSection.Login)
										{
											Id = "Windows.ErrorLoginView.PlaceAlreadyInUse",
											Target = "Text",
											Parameters = para
										});
							}
						)
					{
						IsBackground = true
					};
					alertThread.Start();

					return false;
				}

				// ChangePlaceCommandHandler passes false for a ChangePlace caller, so an agent
				// moving away from its current place is not refused for being logged in there.
				if (checkMyLogInPlace)
				{
					if (!String.IsNullOrEmpty(myLogInPlace) && myLogInPlace != placeName)
					{
						log.Error(string.Format("You are already logged in on the place {0}", myLogInPlace));
						var para = new object[] { myLogInPlace };
						alertThread = new Thread(
								delegate()
								{
									Thread.Sleep(2000);
									container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
										new AlertError(AlertSection.Login)
											{
												Id = "Windows.ErrorLoginView.AgentAlreadyLoggedIn",
												Target = "Text",
												Parameters = para
											});
								}
							)
						{
							IsBackground = true
						};
						alertThread.Start();
						return false;
					}
					else if (!String.IsNullOrEmpty(myLogInPlace) && myLogInPlace == placeName)
					{
						// 'false' refuses, 'prompt' asks and refuses on No, and any other value
						// allows logging in again on the same place.
						switch (WindowsOptions.Default.LoginEnableSameAgentPlace)
						{
							case "false":
								log.ErrorFormat("You are already logged in on this place {0}", myLogInPlace);
								var parafalse = new object[] { myLogInPlace };
								alertThread = new Thread(
										delegate()
										{
											Thread.Sleep(2000);
											container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
												new AlertError(AlertSection.Login)
													{
														Id = "Windows.ErrorLoginView.AgentAlreadyLoggedIn",
														Target = "Text",
														Parameters = parafalse
													});
										}
									)
								{
									IsBackground = true
								};
								alertThread.Start();
								return false;
							case "prompt":
								string message = LanguageDictionary.Current.TranslateFormat("MessageBox.LoginSamePlace", "String", myLogInPlace);
								// value is true when the answer is No; DestroyBoxResult is called
								// right after the answer is read.
								bool value = IWMessageBoxView.Show(container, container.Resolve<IViewManager>(), Application.Current.MainWindow, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning) == IWMessageBoxResult.No;
								IWMessageBoxView.DestroyBoxResult();
								log.WarnFormat("Ask the question to agent log in on this place {0}, because he is already logged in on it. Response: {1}", myLogInPlace, value);
								if (value)
								{
									return false;
								}
								
								break;
							default:
								break;
						}
					}
				}
			}
			else
			{
				// Without a stat server service the check is skipped, and the place counts as
				// free.
				log.ErrorFormat("StatServerService is not available! statistics about place is assertable, continue with no stats... ");
			}

			return true;
		}

		/// <summary>
		/// Reloads the place if it is flagged for reload. Unless a default place is in use, records
		/// it as the recent place, or an empty string when recent places are not stored. Then
		/// stores each possible media's login input for the next login.
		/// </summary>
		private void LoadPlace()
		{
			log.Debug("LoadPlace()");
			if (agent.Place.MustReload)
			{
				agent.Place.Load();
			}
			if (!UseDefaultPlace)
			{
				if (WindowsOptions.Default.LoginStoreRecentPlace)
				{
					WindowsOptions.Default.StoreRecentPlace(agent.Place.PlaceName);
				}
				else
				{
					WindowsOptions.Default.StoreRecentPlace("");
				}
			}

			//save login input for relogin convinient
			StoreLoginInformation(agent.Place.ListOfPossibleMedia);
		}

		/// <summary>
		/// Each media saves its own login input; an empty collection does nothing.
		/// </summary>
		protected static void StoreLoginInformation(ObservableCollection<IMedia> medias)
		{
			foreach (IMedia media in medias)
			{
				media.StoreLoginInformation();
			}
		}


		/// <summary>
		/// Initializes the agent on the current technical place and logs it in. Returns false when
		/// the agent must reload, when the shared-DN question is declined (after running the place
		/// cancel command), or when no media is selected after login. Returns true otherwise.
		/// Exceptions go up to the callers' retry loops.
		/// </summary>
		private bool LoginAgentMedias()
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("LoginAgentMedias() {0}", agent.Place.TechnicalPlaceName);
			}
			agent.Initialize();
			// Check if DN is already in use and new place is on different DN
			if (agent.MustReload)
			{
				return false;
			}

			if (agent.AskReload)
			{
				string message = LanguageDictionary.Current.TranslateFormat("MessageBox.LoginClusterSameDN", "String", "Cluster");

				// Yes continues the login. No runs CancelPlaceCommand, which is the connection
				// cancel or the change-place cancel depending on which flow bound it.
				bool value = IWMessageBoxView.Show(container, container.Resolve<IViewManager>(), Application.Current.MainWindow, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning) == IWMessageBoxResult.Yes;
				IWMessageBoxView.DestroyBoxResult();
				log.WarnFormat("Ask the question to agent log in on this DN {0}, because he is already logged in on it. Response: {1}", "Cluster", value);
				if (!value)
				{
					pagePlaceViewModel.CancelPlaceCommand.Execute(null);
					return false;
				}
				
			}

			// Kerberos
			interactionManager.Initialize(agent.EntrepriseService);

			// The media check comes after agent.Login, so a place with no selected media returns
			// false with the agent already logged in.
			agent.Login();
			if (IsNoMediaOnPlace(agent.Place.ListOfMedia))
			{
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.NoSelectedMedia",
							Target = "Text"
						});
				return false;
			}
			return true;
		}

		/// <summary>
		/// Interactive version of the media-login loop in LogOnMedias. On success it sets IsReady
		/// and shows the main window; failures publish alerts instead of returning a value. A place
		/// group is tried one free place at a time, and only a timeout moves on to the next place.
		/// </summary>
		private void LoginAgent()
		{
			log.Debug("LoginAgent()");
			bool askPlace = false;
			//Get Free Place from Place's group
			bool oneLoginTry = true;
			IList<string> freePlaces = null;
			if (agent.Place.TypePlace == TypePlace.PlaceGroup)
			{
				askPlace = true;
				oneLoginTry = false;
				freePlaces = GetFreePlacesFromPlaceGroup(agent.Place.PlaceName);
				// A busy or unknown group publishes the PlaceGroupBusy alert with the group name,
				// and no login is attempted.
				if (freePlaces == null || (freePlaces != null && freePlaces.Count == 0))
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("[LoginAgent]Place Group '{0}' is busy", agent.Place.PlaceName);
					}
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.Error.PlaceGroupBusy",
								Target = "Text",
								Parameters = new object[] {agent.Place.PlaceName}
							});
					return;
				}
			}
			do
			{
				if (askPlace)
				{
					string currentPlace = "";
					try
					{
						currentPlace = freePlaces.FirstOrDefault();
						freePlaces.Remove(currentPlace);
						if (freePlaces.Count == 0)
						{
							oneLoginTry = true;
						}
						if (log.IsDebugEnabled)
						{
							log.DebugFormat("[LoginAgent] Free Place is {0}", currentPlace);
						}
						CfgPlaceQuery query = new CfgPlaceQuery();
						query.Name = currentPlace;
						query.TenantDbid = configurationService.WorkingTenant;
						CfgPlace cfgPlace = configurationService.RetrieveObject<CfgPlace>(query);
						agent.Place.RefreshTechnicalPlace(cfgPlace);
					}
					catch (Exception exGetPlaceFromPG)
					{
						if (log.IsWarnEnabled)
						{
							log.Warn(
								"[LoginAgent] It is not possible to load place " + currentPlace + "' of '" + agent.Place.PlaceName + "'",
								exGetPlaceFromPG);
						}
					}
				}
				try
				{
					// A false result ends the loop at once, even when free places of the group
					// remain.
					if (!LoginAgentMedias())
					{
						if (loginWindow != null)
						{
							loginWindow.Cursor = Cursors.Arrow;
						}
						break;
					}
					IsReady = true;
					ShowMainWindow();
					break;
				}
				catch (Exception ex)
				{
					log.Error("[LoginAgent] Exception", ex as Exception);
					// Exceptions other than a timeout are only logged. The loop condition then
					// decides whether another free place is tried.
					if (ex is InteractionWorkspaceException
							&& (ex as InteractionWorkspaceException).ErrorCode
							== InteractionWorkspaceExceptionErrorCode.Timeout
						)
					{
						// the place is probably busy (Workspace is currently saving intercation)
						agent.LogEmergencyLogOff();
						agent.EmergencyRelease(true);
						if (freePlaces == null || freePlaces.Count == 0)
						{
							if (log.IsWarnEnabled)
							{
								log.WarnFormat("no available connection to Place Group '{0}'", pagePlaceViewModel.Place.PlaceName);
							}
							container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
								new AlertError(AlertSection.Login)
									{
										Id = "Windows.ErrorLoginView.Error.PlaceGroupBusy",
										Target = "Text",
										Parameters = new object[] {agent.Place.PlaceName}
									});
							loginWindow.Cursor = Cursors.Arrow;
							break;
						}
						// In a do-while, continue goes to the condition, which the place selection
						// already set to true when the list ran out.
						continue;
					}
				}
			} while (!oneLoginTry);
		}

		// Kerberos 
		public IConfigurationServerResponse ConnectToConfigServerBySSO()
		{
			// Connect to config server with Kerberos
			configurationService.ServicePrincipalName = WindowsOptions.Default.LoginKerberosSPN;

			// Single sign-on connection: sets the SPN, URL and stored user name, copies the name
			// to the agent and, on a response without error, goes straight on to NextStep. Returns
			// the response, or null when anything throws, including an exception from NextStep
			// after the connection succeeded.
			IConfigurationServerResponse result = null;
			bool connected = false;

			try
			{
				configurationService.URL = WindowsOptions.Default.LoginURL;
				configurationService.UserName = WindowsOptions.Default.LoginUserName;
				// Force the login of the agent in case of SSO
				agent.UserName = configurationService.UserName;

				result = configurationService.ConnectEx();
				// A null response would throw here and end in the catch, so the method returns
				// null.
				connected = (result.IsError == false);
				// Connect to Config Server with Kerberos
				if (connected)
					NextStep();
			}
			catch (Exception e)
			{
				result = null;
				log.Error("ConnectToConfigServerBySSO , Exception", e);
			}

			return result;
		}

		/// <summary>
		/// Runs when the user presses Connect. It checks port, host and application name, remembers
		/// the host and port pair, saves the user name, connects, handles a required password
		/// change and then calls NextStep. Connection failures show alerts and expand the
		/// connection section. Exceptions from NextStep disconnect the place, the agent and the
		/// configuration.
		/// </summary>
		private void ConnectCommandHandler(object parameter)
		{
			container.Resolve<IAlertManager>().ResetSection(AlertSection.Login);
			loginWindow.Cursor = Cursors.Wait;
			log.Debug("ConnectCommandHandler()");

			bool paramAlert = false;
			// Check Port
			int port = 0;
			// An empty port passes this check. A non-numeric one such as '20a0' fails TryParse and
			// raises the port alert, with the text as its parameter.
			if (!String.IsNullOrEmpty(configurationService.ConfigServerPort)
				&& !Int32.TryParse(configurationService.ConfigServerPort, out port)
				)
			{
				log.Error("The Configuration Server port '" + configurationService.ConfigServerPort + "' is not correct ");
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.ConfigurationServerPortIncorrect",
							Target = "Text",
							Parameters = new object[] {configurationService.ConfigServerPort}
						});
				paramAlert = true;
			}

			// Check Host
			if (String.IsNullOrEmpty(configurationService.ConfigServerHost))
			{
				log.Error("The Configuration Server Host is not correct ");
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.ConfigurationServerHostIncorrect",
							Target = "Text"
						});
				paramAlert = true;
			}

			// Check application name
			if (String.IsNullOrEmpty(configurationService.ApplicationName))
			{
				log.Error("The Application Name is not correct");
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.ApplicationNameIncorrect",
							Target = "Text"
						});
				paramAlert = true;
			}

			// All three checks run before this point, so each invalid field gets its own alert in
			// a single pass.
			if (paramAlert)
			{
				container.Resolve<IEventAggregator>().GetEvent<ConnectionEvent>().Publish(
					new ConnectionAlert()
						{
							ExpandConnectionInformation = true
						});
				loginWindow.Cursor = Cursors.Arrow;
				return;
			}

			// Save values
			if (mainLoginViewModel.PossibleConfigServers.ContainsKey(configurationService.ConfigServerHost))
			{
				// Updates the port for a known host, or adds the pair. NextStep later saves this
				// dictionary to ConfigLocalUser.
				mainLoginViewModel.PossibleConfigServers[configurationService.ConfigServerHost] =
					configurationService.ConfigServerPort;
			}
			else
			{
				mainLoginViewModel.PossibleConfigServers.Add(configurationService.ConfigServerHost, configurationService.ConfigServerPort);
			}
			if (!mainLoginViewModel.PossibleConfigServerPorts.Contains(configurationService.ConfigServerPort))
			{
				mainLoginViewModel.PossibleConfigServerPorts.Add(configurationService.ConfigServerPort);
			}

			try
			{
				// A failure to save the user name is logged and does not stop the connection.
				try
				{
					log.DebugFormat("Saving the local UserName='{0}' (user.config)", agent.UserName);
					WindowsOptions.Default.LoginUserName = agent.UserName;
				}
				catch (Exception exception)
				{
					log.ErrorFormat("Cannot save UserName='{0}' in the user.config\r\n{1}", agent.UserName, exception.ToString());
				}

				bool ipassword = false;
				try
				{
					configurationService.UserName = agent.UserName;
					configurationService.Password = agent.Password;

					// ipassword records whether the login can go on: either a response without
					// error, or an error that the change-password dialog resolved.
					IConfigurationServerResponse response = configurationService.ConnectEx();
					ipassword = (response.IsError == false);
					if (response.IsError && response.CfgErrorType.HasValue)
					{
						// then check CfgErrorType, if error type is CFGPwdChangeRqd ( Password Expires )
						if (response.CfgErrorType.Value == CfgErrorType.CFGUserMustChangePassword)
						{
							// IMPORTANT :
							// Before showing the ChangePassword windows, the connection to Configuration Server 
							//   was successfully (with username & password in password table in db or with SSO)
							// displaying the ChangePassword*  windows after the connection 
							
							var changePassword =
								container.Resolve<IViewManager>().InstantiateShell("RootAuthenticationChangePasswordRegion",
									"AuthenticationChangePasswordWindow", "AuthenticationChangePasswordWindow",
									new Dictionary<string, object>
										{
											{
												"AuthentificationChangePasswordMode",
												AuthentificationChangePasswordMode.ChangePasswordRegistration
											}
										}).View as
								IAuthenticationChangePasswordWindow;
							var changePasswordWindow = changePassword as Window;
							if (changePasswordWindow != null)
							{
								// Login alerts are reset and the owner window is hidden while the
								// modal dialog runs. The owner is shown again for a true, false or
								// null result.
								container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);
								changePasswordWindow.Owner = Application.Current.MainWindow;
								changePasswordWindow.Owner.Visibility = Visibility.Collapsed;
								bool? result = changePasswordWindow.ShowDialog();
								if (result != null)
								{
									changePasswordWindow.Owner.Visibility = Visibility.Visible;
									if (result.Value)
									{
										// After a successful change, the agent copies the
										// service's password, so later agent connections use the
										// new value.
										ipassword = true;
										agent.Password = configurationService.Password;
										container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
											new AlertInformation(AlertSection.Public)
												{
													Id = "Windows.AuthenticationChangePassword.Successfully",
													Target = "Text"
												});
									}
									else
									{
										log.InfoFormat("AuthenticationChangePasswordWindow returns false", result);
										// A refusal runs the connection cancel, which shows the
										// main window with IsReady false. ipassword stays false,
										// so the check below also expands the connection section
										// and returns.
										CancelConnectionCommandHandler(null);
									}
								}
								else
								{
									changePasswordWindow.Owner.Visibility = Visibility.Visible;
									ipassword = false;
								}
							}
						}
					}

					//Set Callback Configuration Server
					if (ipassword)
						configurationService.SwitchOverUserMustChangePasswordEvent +=
							configurationService_SwitchOverUserMustChangePasswordEvent;
				}
				catch (UriFormatException e)
				{
					// Cannot connect to the LoginURL
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.URLIncorrect",
								Target = "Text",
								Parameters = new object[] {configurationService.URL}
							});
					container.Resolve<IEventAggregator>().GetEvent<ConnectionEvent>().Publish(
						new ConnectionAlert()
							{
								ExpandConnectionInformation = true
							});
					log.ErrorFormat("The URL is not correct, the URL of connection '{0}' (UserName='{1}')\r\n{2}", configurationService.URL,
					                configurationService.UserName, e.ToString());
					// Made visible again because the change-password branch may have collapsed the
					// main window.
					Application.Current.MainWindow.Visibility = Visibility.Visible;
					loginWindow.Cursor = Cursors.Arrow;
					return;
				}
				catch (ProtocolException e)
				{
					// Cannot connect to the LoginURL
					object[] para =
						new object[]
							{
								configurationService.URL, configurationService.ConfigServerHost, configurationService.ConfigServerPort,
								configurationService.ApplicationName, configurationService.UserName
							};
					// Protocol errors go through the exception analyzer, with URL, host, port,
					// application and user as message parameters.
					exceptionAnalyzerManager.Publish(e, AlertSection.Login, para);
					container.Resolve<IEventAggregator>().GetEvent<ConnectionEvent>().Publish(
						new ConnectionAlert()
						{
							ExpandConnectionInformation = true
						});
					log.ErrorFormat("Cannot connect to the URL of connection '{0}' (UserName='{1}')\r\n{2}", configurationService.URL,
									configurationService.UserName, e.ToString());
					Application.Current.MainWindow.Visibility = Visibility.Visible;
					loginWindow.Cursor = Cursors.Arrow;
					return;
				}

				// Check bool connected variable 
				if (!ipassword)
				{
					// Reached for a plain error response, or for a password dialog that was
					// refused or closed.
					container.Resolve<IEventAggregator>().GetEvent<ConnectionEvent>().Publish(
						new ConnectionAlert()
						{
							ExpandConnectionInformation = true
						});
					log.ErrorFormat("Cannot connect to the URL of connection '{0}' (UserName='{1}')", configurationService.URL,
									configurationService.UserName);
					Application.Current.MainWindow.Visibility = Visibility.Visible;
					loginWindow.Cursor = Cursors.Arrow;
					return;
				}
				
				// All is clean go to the next step
				NextStep();
				// the next step is executed synchronously
			}
			catch (ProtocolException exception)
			{
				log.Error("Exception, ", exception);
				if (exception.InnerException != null)
				{
					// Prefers the inner exception's message for the alert text when there is one.
					object[] para = new object[] {exception.InnerException.Message};
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.Error",
								Target = "Text",
								Parameters = para
							});
				}
				else
				{
					object[] para = new object[] {exception.Message};
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.Error",
								Target = "Text",
								Parameters = para
							});
				}
				// Cleanup follows the reverse of setup: place, agent, then the configuration
				// connection. Each step logs and swallows its own failure, so all three always
				// run.
				DisconnectPlace();
				DisconnectAgent();
				DisconnectConfiguration();
			}
			catch (ArgumentException exception)
			{
				log.Error("Exception, ", exception);
				object[] para = new object[] {exception.Message};
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.Error",
							Target = "Text",
							Parameters = para
						});
				DisconnectPlace();
				DisconnectAgent();
				DisconnectConfiguration();
			}
			catch (InteractionWorkspaceException errorMessageException)
			{
				exceptionAnalyzerManager.Publish(errorMessageException, AlertSection.Login);
				DisconnectPlace();
				DisconnectAgent();
				DisconnectConfiguration();
			}
			catch (Exception exception)
			{
				log.Error("Exception in ConnectCommandHandler", exception);
				object[] para = new object[] {exception.Message};
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.Error",
							Target = "Text",
							Parameters = para
						});
				DisconnectPlace();
				DisconnectAgent();
				DisconnectConfiguration();
			}
			// Reached after NextStep returns normally and after each outer catch; the early
			// returns above reset the cursor themselves.
			loginWindow.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Continues an interactive or single sign-on login after the configuration connection. It
		/// saves the URL and server list, loads the agent, builds and registers the dictionary
		/// chain, checks role-based tasks, loads themes and modules, and initializes services. It
		/// then either shows the place page or logs in directly on a default or recent place. Under
		/// single sign-on, an agent without tasks ends the process; under password login it returns
		/// to the login page.
		/// </summary>
		private void NextStep()
		{
			bool viewerror = false;

			// Disaster Recovery
			if (!String.IsNullOrEmpty(configurationService.ClusterEnvironmentName))
			{
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("Save login URL from ClusterEnvironmentName:'{0}'", configurationService.ClusterEnvironmentName);
				}
				WindowsOptions.Default.LoginURL = string.Format("tcp://{0}/{1}", configurationService.ClusterEnvironmentName, configurationService.ApplicationName);
			}
			else
			{
				WindowsOptions.Default.LoginURL = string.Format("tcp://{0}/{1}", configurationService.ConfigurationKey, configurationService.ApplicationName);
			}

			SavePossibleConfigServers(mainLoginViewModel.PossibleConfigServers);

			var contactService = agent.EntrepriseService.Resolve<IContactService>("contactService");

			contactService.CreatorAppId = configurationService.MyApplication.DBID;
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Set CreatorAppId '{0}' for ESDK contactService", contactService.CreatorAppId);
			}

			try
			{
				// A load failure is logged and rethrown. ConnectCommandHandler then disconnects
				// everything; the single sign-on method returns null.
				agent.Load();
			}
			catch (Exception exception)
			{
				log.ErrorFormat("Cannot load the agent UserName='{0}'\r\n{1}", agent.UserName, exception.ToString());
				throw;
			}

			agent.FormattedApplication.Name = configurationService.ApplicationName;

			log.Info("Load Dictionaries ConfigApplication,ConfigTenant,ConfigAgentGroup,ConfigAgent,ConfigTasks");

			IConfigDictionary configLocalUser0 =
				configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (configLocalUser0 != null)
			{
				configManager.DictionaryChain.Remove(configLocalUser0);
			}

			// Same dictionary order as in LogOnMedias; the two sequences must stay alike for both
			// login paths to build the same chain.
			configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigApplication"));
			configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigTenant"));
			configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigAgentGroup"));
			container.Resolve<IConfigMigrateManager>().StartDataMigration();

			IConfigDictionary configAgent = container.Resolve<IConfigDictionary>("ConfigAgent");
			configManager.DictionaryChain.Insert(0, configAgent);
			var irconfigAgent = configAgent as IConfigRecordLocally;
			if (irconfigAgent != null)
			{
				irconfigAgent.InitializeRecordLocally();
			}

			// 
			if (configLocalUser0 != null)
			{
				// Always use local dictionary of agent's configuration
				if (CoreOptions.Default.OptionsRecordLocallyOnly)
				{
					log.Info("Use record locally record");
					configManager.DictionaryChain.Insert(0, configLocalUser0);
				}
				else
				{
					configManager.InsertAfter(configLocalUser0, "ConfigAgent");
					if (!String.IsNullOrEmpty(ConfigExternalUser.RecordLocation))
					{
						configManager.DictionaryChain.Insert(0, container.Resolve<IConfigDictionary>("ConfigExternalUser"));
					}
				}
			}

			// Kerberos
			if (!WindowsOptions.Default.LoginStoreUsername)
			{
				// With user-name storage off, the name saved by ConnectCommandHandler is cleared
				// again once the connection has succeeded.
				log.DebugFormat("Clean the local UserName (user.config)");
				WindowsOptions.Default.LoginUserName = "";
			}

			var configTasksDictionary = container.Resolve<IConfigDictionary>("ConfigTasks");
			configManager.DictionaryChain.Insert(0, configTasksDictionary);

			// Check RBAC tasks only in case of RBAC
			var configTasks = configTasksDictionary as IConfigTasks;
			// The task check runs only when RBAC is enabled and the tasks dictionary implements
			// IConfigTasks. With no tasks, a password login shows an alert and stops. A single
			// sign-on login shows a message box and ends the process with exit code 0.
			if (configTasks != null && WindowsOptions.Default.RBACEnabled && !configTasks.HasTasks())
			{
				log.Error("The agent has no tasks");
				if (String.IsNullOrEmpty(configurationService.ServicePrincipalName))
				{
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
					{
						Id = "Windows.ErrorLoginView.NoTasks",
						Target = "Text"
					});
					viewerror = true;
				}
				else
				{
					//Kerberos Logging
					string message = LanguageDictionary.Current.TranslateFormat("Windows.ErrorLoginView.NoTasks", "Text");
					IWMessageBoxView.Show(message, IWMessageBoxButtons.Ok, MessageBoxIcon.Warning);
					log.InfoFormat("[Kerberos] Exit, The agent has no tasks");
					Application.Current.Shutdown();
					Environment.Exit(0);
				}
			}

			// Kerberos
			if (viewerror)
			{
				// The connection section is expanded and the cursor reset only if a login window
				// exists; the single sign-on path may not have one.
				if(loginWindow != null)
				{
					container.Resolve<IEventAggregator>().GetEvent<ConnectionEvent>().Publish(
					new ConnectionAlert()
					{
						ExpandConnectionInformation = true
					});
					loginWindow.Cursor = Cursors.Arrow;
				}
				return;
			}

			// Registration happens after the RBAC check, so a refused agent leaves its
			// dictionaries in the chain without registering them.
			configurationService.RegisterNotification();
			foreach (var configDictionary in configManager.DictionaryChain)
			{
				configDictionary.Register();
			}
			PreloadCacheObjects();

			configurationService.DRSwitchover += configurationService_DRSwitchover;
			container.Resolve<ISystemInformation>().ResfreshIntervalCapture();

			RefreshThemes();
			if (log.IsDebugEnabled) { log.Debug("[.FontSize.] LoginController::ConnectCommandHandler()... ApplyFontSizeRatio()"); }

			fontSizeManager.ApplyFontSizeRatio(WindowsOptions.Default.GUIFontSizeRatio);
			imagesizeManager.ApplyImageSizeRatio(WindowsOptions.Default.GUIFontSizeRatio);

			if (!WindowsOptions.Default.IsDispostionCodeDisplayModeTree)
			{
				container.RegisterType<IDispositionsView, DispositionsRadioButtonsView>();
				container.RegisterType<IDispositionCodeView, DispositionCodeRadioButtonsView>();
			}

			// Disaster Recovery
			var dr = container.Resolve<ICfgDisasterRecoveryCluster>();
			dr.UpateConfiguration(configurationService);
			if (dr.IsEnabled)
			{
				// Init for not preoccuping connection with the preferred config Server
				IConnectionDefinition preferred = dr.GetConnectionDefinitionPreferredSite();
				if (preferred != null
					&& !String.IsNullOrEmpty(preferred.EnvironmentName)
					)
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("[DisasterRecovery] Save login URL from ClusterEnvironmentName:'{0}'", preferred.EnvironmentName);
					}
					WindowsOptions.Default.LoginURL = string.Format("tcp://{0}/{1}", preferred.EnvironmentName, configurationService.ApplicationName);
				}
			}

			// LoadModules ends with agent.LoadMediaExtension, so the media task loop below sees
			// the extensions of the modules just loaded.
			LoadModules();

			if (configTasks != null && WindowsOptions.Default.RBACEnabled)
			{
				// Collects the task names declared by each media extension and each media
				// management extension. Unless login without channel is enabled, at least one of
				// them must be granted for login to go on.
				List<string> mediaTasks = new List<string>();
				foreach (IMediaExtension mediaExt in agent.MediaExtensions)
				{
					string[] requestTask = mediaExt.MediaTask();
					if (requestTask != null)
					{
						foreach(string t in requestTask)
						{
							mediaTasks.Add(t);
						}
					}
				}

				var mediaManagementExtensions = container.ResolveAll<IMediaManagementExtension>();
				if (mediaManagementExtensions != null)
				{
					foreach (IMediaManagementExtension mediaManagementExtension in mediaManagementExtensions)
					{
						string[] managementTask = mediaManagementExtension.ManagementTask();
						if (managementTask != null)
						{
							foreach(string m in managementTask)
							{
								mediaTasks.Add(m);
							}
						}
					}
				}


				// No granted media task: password login shows alerts and returns, while single
				// sign-on shows a message box and ends the process.
				if (!CoreOptions.Default.LoginEnableLoginWithoutChannel
						&& !configTasks.HasMediaTasks(mediaTasks)
						)
				{
					log.Error("The agent has no media tasks");
					if (String.IsNullOrEmpty(configurationService.ServicePrincipalName))
					{
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.NoMediaTasks",
							Target = "Text"
						});

						container.Resolve<IEventAggregator>().GetEvent<ConnectionEvent>().Publish(
						new ConnectionAlert()
						{
							ExpandConnectionInformation = true
						});
						if (loginWindow != null)
						{
							loginWindow.Cursor = Cursors.Arrow;
						}
					
						return;
					}
					else
					{
						//Kerberos Logging
						string message = LanguageDictionary.Current.TranslateFormat("Windows.ErrorLoginView.NoMediaTasks", "Text");
						IWMessageBoxView.Show(message, IWMessageBoxButtons.Ok, MessageBoxIcon.Warning);
						log.InfoFormat("[Kerberos] Exit, The agent has no media tasks");
						Application.Current.Shutdown();
						Environment.Exit(0);
					}	
				}
			}

			container.Resolve<IConfigAttachedDataManager>().Register();
			ILoggerManager loggerManager = container.Resolve<ILoggerManager>();
			loggerManager.UpdateLog();

			configurationService.TraceConfiguredConnections();

			configManager.DisplayDictionary();

			EmojisHelper.FontName = WindowsOptions.Default.EmojisFontName;
			EmojisHelper.FontSize = WindowsOptions.Default.EmojisFontSize;

			// Init the LRM
			try
			{
				container.Resolve<ILRMInteractionMonitor>();
			}
			catch (Exception exINTM)
			{
				log.Error("Impossible to resolve ILRMInteractionMonitor Exception", exINTM);	
			}

			// Init for not preoccuping connection with the preferred config Server
			container.Resolve<IEServicesManager>().Initialize();
			container.Resolve<IBroadcastManager>().Initialize();
			container.Resolve<Broadcast.IBroadcastMessageWindowController>().Initialize();
			container.Resolve<IDataCenterConfigurationServerManager>().RefreshConfigurationInformation();

			//display interaction's thumbnail
			iWDisplayWindow.TitleKey = "Windows.ChannelInformationView";
			// The agent and application descriptions feed the display object, whose text becomes
			// the login window title.
			iWDisplayWindow.AddFormattedObject(agent.FormattedAgent);
			iWDisplayWindow.AddFormattedObject(agent.FormattedApplication);

			InitInteractionManagerViews();
			interactionManager.Initialize(agent.EntrepriseService);

			// Try to initialize default place
			string defaultPlace = null;
			// defaultPlace ends as null (no default found), '' (recent place not kept), a place
			// name, or one of the marker strings set further down. taskDefaultPlace is true only
			// when a place object for the default place was created.
			bool taskDefaultPlace = false;
			if (!String.IsNullOrEmpty(WindowsOptions.Default.LoginDefaultPlace))
			{
				// Set as soon as a default-place option exists, even if no name is found;
				// LoadPlace and ChangePlaceCommandHandler then no longer store the recent place.
				UseDefaultPlace = true;
				// '$Agent.DefaultPlace$' means the place that the agent's configuration
				// references; any other value is taken as a place name.
				if ("$Agent.DefaultPlace$" == WindowsOptions.Default.LoginDefaultPlace)
				{
					if (agent.ConfPerson.AgentInfo.GetPlaceDBID() != null
							&& agent.ConfPerson.AgentInfo.GetPlaceDBID().Value != 0
							)
					{
						try
						{
							CfgPlace cfgPlace = configurationService.RetrieveObject<CfgPlace>(
								new CfgPlaceQuery
									{
										Dbid = agent.ConfPerson.AgentInfo.GetPlaceDBID().Value
									});
							defaultPlace = cfgPlace.Name;
						}
						catch (Exception e)
						{
							log.Error("RetrieveObject CfgPlace DBID:" + agent.ConfPerson.AgentInfo.GetPlaceDBID().Value + ", Exception", e);
							log.ErrorFormat("Cannot get the default place for the agent UserName='{0}'", agent.UserName);
						}
					}
					else
					{
						log.ErrorFormat("Cannot get the default place for the agent UserName='{0}'", agent.UserName);
					}
				}
				else
				{
					defaultPlace = WindowsOptions.Default.LoginDefaultPlace;
				}
				if (!String.IsNullOrEmpty(defaultPlace))
				{
					try
					{
						agent.Place = container.Resolve<IPlace>();
						agent.Place.PlaceName = defaultPlace;
						taskDefaultPlace = true;
					}
					catch (Exception e)
					{
						log.ErrorFormat("Cannot get the default place for the agent UserName='{0}'\r\n{1}", agent.UserName, e.ToString());
					}
				}
				else
				{
					log.ErrorFormat("Cannot get the default place for the agent UserName='{0}', the option login.default-place is empty ", agent.UserName);
				}
			}
			else if (!WindowsOptions.Default.LoginKeepRecentPlace)
			{
				if(log.IsDebugEnabled)
				{
					log.Debug("Don't keep the recent place");
				}
				// Not keeping the recent place also clears agent.Place, so the code below creates
				// a new place object.
				defaultPlace = "";
				agent.Place = null;
			}
			else
			{
				defaultPlace = WindowsOptions.Default.DiscoverRecentPlace();
			}

			// The place page is skipped only when PromptPlace is off and either a default place
			// object was built or a kept recent place is known.
			bool promptPlaceView = true;

			if (!WindowsOptions.Default.PromptPlace)
			{
				if (UseDefaultPlace)
				{
					if (taskDefaultPlace)
					{
						promptPlaceView = false;
					}
				}
				else
				{
					if (WindowsOptions.Default.LoginKeepRecentPlace
							&& !String.IsNullOrEmpty(WindowsOptions.Default.DiscoverRecentPlace())
							)
					{
						promptPlaceView = false;
					}
				}
			}

			// A SIP-cluster-only environment uses a marker place and never prompts. After such a
			// login, the stored recent place is that marker, so the next login elsewhere turns off
			// keeping recent places.
			if(IsOnlyDataCenterSipClusterEnvironment())
			{
				log.Info("IsOnlyDataCenterSipClusterEnvironment");
				defaultPlace = "#IsOnlyDataCenterSipClusterEnvironment#";
				promptPlaceView = false;
			}
			else if(WindowsOptions.Default.DiscoverRecentPlace() == "#IsOnlyDataCenterSipClusterEnvironment#")
			{
				log.Info("First Login to traditional Environment after using Sip ClusterEnvironment");
				WindowsOptions.Default.LoginKeepRecentPlace = false;
			}

			// Check even if it is necessary to prompt place page 
			if (promptPlaceView && CoreOptions.Default.LoginEnableLoginWithoutChannel)
			{
				// When login without channel is allowed, the place page is also skipped if none of
				// the media or management tasks is granted. The no-place marker is then used as
				// the place name.
				List<string> mediaTasksCheck = new List<string>();
				foreach (IMediaExtension mediaExt in agent.MediaExtensions)
				{
					string[] requestTask = mediaExt.MediaTask();
					if (requestTask != null)
					{
						foreach(string m in requestTask)
						{
							mediaTasksCheck.Add(m);
						}
					}
				}
				var mediaManagementExtensions = container.ResolveAll<IMediaManagementExtension>();
				if (mediaManagementExtensions != null)
				{
					foreach (IMediaManagementExtension mediaManagementExtension in mediaManagementExtensions)
					{
						string[] managementTask = mediaManagementExtension.ManagementTask();
						if (managementTask != null)
						{
							foreach (string m in managementTask)
							{
								mediaTasksCheck.Add(m);
							}
						}
					}
				}

				bool tryLogin = false;
				foreach (string t in mediaTasksCheck)
				{
					// Task[t] looks up whether the named task is granted; the first granted task
					// is enough.
					if (WindowsOptions.Default.Task[t])
					{
						tryLogin = true;
						break;
					}
				}
				if (!tryLogin)
				{
					defaultPlace = "#IsNoRequiredPlace#";
					promptPlaceView = false;
				}
			}

			IJukebox jb = container.Resolve<IJukebox>();
			if (jb != null)
			{
				jb.Initialize();
			}

			if (promptPlaceView)
			{
				// The single sign-on path may have no login window yet. A new one is created,
				// subscribed to the close event and shown before the place page goes into it.
				if (loginWindow == null)
				{
					loginWindow = new LoginWindow(container, regionManager, viewManager);
					container.Resolve<IEventAggregator>().GetEvent<CloseLoginWindowEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
					loginWindow.Show();
				}

				ShowPagePlace(CallerChangePlace.Login);
				return;
			}
			try
			{
				// agent.Place is null here when recent places are not kept; a new place named
				// after defaultPlace is created.
				if (agent.Place == null)
				{
					agent.Place = container.Resolve<IPlace>();
					agent.Place.PlaceName = defaultPlace;
				}
				promptPlaceView = false;
				if (!agent.Place.IsPlaceForPlaceLessEnvironment)
				{
					if (IsFreePlace(agent.Place.PlaceName, true))
					{
						LoadPlace();
					}
					else
					{
						// A busy place with prompting off ends the login here, with only the
						// cursor reset. With prompting on, the place page is shown instead.
						if (!WindowsOptions.Default.PromptPlace)
						{
							loginWindow.Cursor = Cursors.Arrow;
							return;
						}
						agent.Place = null;
						promptPlaceView = true;
					}
				}
				else
				{
					LoadPlace();
				}

				if (!promptPlaceView)
				{
					// Is there at least one media available to ask for permission to login?
					foreach (IMedia media in agent.Place.ListOfPossibleMedia)
					{
						// The page is shown anyway when any media can be selected or asks for
						// prompt information. Medias that need neither are skipped.
						if (media.IsSelectable)
						{
							promptPlaceView = true;
							break;
						}
						if (!media.IsPromptInformation)
						{
							continue;
						}
						// One information field
						promptPlaceView = true;
						break;
					}
				}
				if (promptPlaceView)
				{
					if (loginWindow == null)
					{
						loginWindow = new LoginWindow(container, regionManager, viewManager);
						container.Resolve<IEventAggregator>().GetEvent<CloseLoginWindowEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
						loginWindow.Show();
					}

					ShowPagePlace(CallerChangePlace.Login);
					loginWindow.Cursor = Cursors.Arrow;
					return;
				}
			}
			catch (Exception e)
			{
				// Any exception while preparing the place falls back to the place page, creating a
				// window if needed.
				log.Warn("Exception in ConnectCommandHandler", e as Exception);
				if (loginWindow == null)
				{
					loginWindow = new LoginWindow(container, regionManager, viewManager);
					container.Resolve<IEventAggregator>().GetEvent<CloseLoginWindowEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
					loginWindow.Show();
				}
				ShowPagePlace(CallerChangePlace.Login);
				loginWindow.Cursor = Cursors.Arrow;
				return;
			}
			// Once login goes ahead directly, language changes no longer refresh the login title.
			if (isInstancePropertyChanged)
			{
				LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
				isInstancePropertyChanged = false;
			}
			// Logs in on the place prepared above and shows the main window on success.
			LoginAgent();
		}

		/// <summary>
		/// Raised after a switchover when the server requires a new password. It re-posts itself to
		/// the dispatcher when called off the UI thread, then shows the change-password dialog in
		/// switchover mode. On success it restarts the inactivity timer and updates the agent
		/// password. On refusal it cancels the connection only if the application has not finished
		/// initializing.
		/// </summary>
		private void configurationService_SwitchOverUserMustChangePasswordEvent(object sender, EventArgs e)
		{
			// Connections is done asynchronously , so this callback is called  outside of the UI thread
			if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
			{
				// BeginInvoke queues the same handler at Send priority and returns at once, so the
				// raising thread does not wait for the dialog.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
				                                  new EventHandler(configurationService_SwitchOverUserMustChangePasswordEvent),
				                                  sender, new object[] { e });
				return;
			}
			var changePassword =
				container.Resolve<IViewManager>().InstantiateShell("RootAuthenticationChangePasswordRegion",
				                                                   "AuthenticationChangePasswordWindow",
				                                                   "AuthenticationChangePasswordWindow",
				                                                   new Dictionary<string, object>
					                                                   {
						                                                   {
							                                                   "AuthentificationChangePasswordMode",
							                                                   AuthentificationChangePasswordMode.
								                                                   SwitchOverPasswordRegistration
						                                                   }
					                                                   }).View as
				IAuthenticationChangePasswordWindow;

			var changePasswordWindow = changePassword as Window;
			if (changePasswordWindow != null)
			{
				// The WPF recommended way to specify the owner of a window is 
				// to use the Owner property available on the child window.
				changePasswordWindow.Owner = Application.Current.MainWindow;
				changePasswordWindow.Owner.Visibility = Visibility.Collapsed;
				// ShowDialog blocks this UI call until the dialog closes. The owner is shown again
				// only for a non-null result.
				bool? result = changePasswordWindow.ShowDialog();
				if (result != null)
				{
					changePasswordWindow.Owner.Visibility = Visibility.Visible;
					if (result.Value)
					{
						container.Resolve<IInactivityTimer>().Restart();
						agent.Password = configurationService.Password;
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
							new AlertInformation(AlertSection.Public)
								{
									Id = "Windows.AuthenticationChangePassword.Successfully",
									Target = "Text"
								});
					}
					else
					{
						log.InfoFormat("AuthenticationChangePasswordWindow returns false", result);
						// Cancel de login : close the LoginWindow if No
						//  ConfigurationService.ApplicationIsInitialized = false while Loading ConfigServer
						if (!configurationService.ApplicationIsInitialized)
						{
							CancelConnectionCommandHandler(null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Releases the agent's place. A failure is logged as a warning, so the cleanup steps that
		/// follow still run.
		/// </summary>
		private void DisconnectPlace()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("DisconnectPlace");
			}
			try
			{
				agent.Release();
			}
			catch (Exception e)
			{
				log.Warn("Exception in DisconnectPlace ", e as Exception);
			}
		}

		/// <summary>
		/// Unloads the agent; exceptions are logged and swallowed, as in DisconnectPlace.
		/// </summary>
		private void DisconnectAgent()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("DisconnectAgent");
			}
			try
			{
				agent.Unload();
			}
			catch (Exception e)
			{
				log.Warn("Exception in DisconnectAgent ", e as Exception);
			}
		}

		/// <summary>
		/// Closes the configuration server connection; exceptions are logged and swallowed.
		/// </summary>
		private void DisconnectConfiguration()
		{
			try
			{
				configurationService.Disconnect();
			}
			catch (Exception e)
			{
				log.Warn("Exception in DisconnectConfiguration ", e as Exception);
			}
		}

		/// <summary>
		/// Confirm command of the place page, for both first login and place change. If the agent
		/// is already logged in on the same or a place-less place, only its media selection is
		/// updated after the refine-channel checks. Otherwise the agent logs off and releases the
		/// old place, takes a clone of the chosen place and logs in again, trying the free places
		/// of a group one by one. Every exit clears CheckingPlaceInProgress.
		/// </summary>
		private void ChangePlaceCommandHandler(object parameter)
		{
			log.Debug("ChangePlaceCommandHandler()");
			pagePlaceViewModel.CheckingPlaceInProgress = true;

			IList<string> freePlaces = null;

			// False for a ChangePlace caller. The free-place check then skips the
			// already-logged-in-elsewhere test, and the refine-channel checks run before log-off.
			bool placeLogoff = true;
			if (CallerChangePlace.ChangePlace == pagePlaceViewModel.Caller)
			{
				placeLogoff = false;
			}

			container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);
			if (pagePlaceViewModel.Place == null)
			{
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.NoSelectedMedia",
							Target = "Text"
						});
				pagePlaceViewModel.CheckingPlaceInProgress = false;
				return;
			}
			if (IsNoMediaOnPlace(pagePlaceViewModel.Place.ListOfPossibleMedia))
			{
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
					new AlertError(AlertSection.Login)
						{
							Id = "Windows.ErrorLoginView.NoSelectedMedia",
							Target = "Text"
						});
				pagePlaceViewModel.CheckingPlaceInProgress = false;
				return;
			}
			loginWindow.Cursor = Cursors.Wait;

			// True when the chosen place is the one the agent already holds (same configuration
			// DBID) or is place-less; such a choice updates medias instead of logging in again.
			bool placeManagementAgent = false;
			if (pagePlaceViewModel.Place.IsPlaceForPlaceLessEnvironment)
			{
				placeManagementAgent = true;
			}
			else if (agent.Place != null && agent.Place.ConfPlace != null)
			{
				placeManagementAgent = agent.Place.ConfPlace.DBID.Equals(pagePlaceViewModel.Place.ConfPlace.DBID);
			}
			if (pagePlaceViewModel.Place.TypePlace == TypePlace.PlaceGroup)
			{
				freePlaces = GetFreePlacesFromPlaceGroup(pagePlaceViewModel.Place.PlaceName);
				if (freePlaces == null || (freePlaces != null && freePlaces.Count == 0))
				{
					if (log.IsDebugEnabled)
					{
						log.DebugFormat("Place Group '{0}' is busy", pagePlaceViewModel.Place.PlaceName);
					}
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.Error.PlaceGroupBusy",
								Target = "Text",
								Parameters = new object[] {pagePlaceViewModel.Place.PlaceName}
							});
					loginWindow.Cursor = Cursors.Arrow;
					pagePlaceViewModel.CheckingPlaceInProgress = false;
					return;
				}
			}

			// Update path: the agent is initialized and already holds a loaded copy of the chosen
			// place.
			if (agent.Place != null
					&& agent.Place.IsLoaded
					&& placeManagementAgent
					&& agent.IsInitialized
					)
			{
				// Only medias currently logged in, in service and not logged off are checked,
				// namely those being deselected or whose login information changed. An extension
				// that refuses any of them stops the change and publishes its alert in the Login
				// section, if it gave one.
				IEnumerable<IRefineChannelExtension> refineChannelExtensions = container.ResolveAll<IRefineChannelExtension>();
				if (refineChannelExtensions != null && refineChannelExtensions.Count() > 0)
				{
					IList<IMedia> mediasList = new List<IMedia>();
					foreach (IMedia mediachanging in pagePlaceViewModel.Place.ListOfPossibleMedia)
					{
						if (agent.Place.ListOfMedia.Contains(mediachanging))
						{
							IMedia mediaNotChanged = GetMedia(mediachanging, agent.Place.ListOfMedia);
							if (mediaNotChanged != null && !mediaNotChanged.IsOutOfService && !mediaNotChanged.IsLogOff)
							{
								if (!mediachanging.IsSelected)
								{
									mediasList.Add(mediaNotChanged);
								}
								else if (!mediachanging.IsSameLoginInformation(mediaNotChanged))
								{
									mediasList.Add(mediaNotChanged);
								}
							}
						}
					}
					Alert alert;
					foreach (IMedia media in mediasList)
					{
						foreach (IRefineChannelExtension refineChannelExtension in refineChannelExtensions)
						{
							if (!refineChannelExtension.IsItPossibleToRefineChannel(media, out alert))
							{
								if (alert != null)
								{
									alert.Section = AlertSection.Login;
									container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(alert);
								}
								loginWindow.Cursor = Cursors.Arrow;
								pagePlaceViewModel.CheckingPlaceInProgress = false;
								return;
							}
						}
					}
				}

				// Applies the page's media selection to the agent's place, then requires that at
				// least one media remains selected.
				agent.UpdateMediaOnPlace(pagePlaceViewModel.Place.ListOfPossibleMedia);
				if (IsNoMediaOnPlace(agent.Place.ListOfMedia))
				{
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
						new AlertError(AlertSection.Login)
							{
								Id = "Windows.ErrorLoginView.NoSelectedMedia",
								Target = "Text"
							});
					loginWindow.Cursor = Cursors.Arrow;
					pagePlaceViewModel.CheckingPlaceInProgress = false;
					return;
				}

				IsReady = true;
				pagePlaceViewModel.CheckingPlaceInProgress = false;
				// For a place change, the login regions are cleared, media input is stored and the
				// dialog closes with DialogResult true. For first login, the main window is shown.
				if (CallerChangePlace.ChangePlace == pagePlaceViewModel.Caller)
				{
					viewManager.RemoveAllViewsInRegion(regionManager, "RefineMediaRegion");
					viewManager.RemoveAllViewsInRegion(regionManager, "PlaceErrorRegion");
					viewManager.RemoveAllViewsInRegion(regionManager, "MediaCapsLockRegion");
					viewManager.RemoveAllViewsInRegion(regionManager, "LoginWindowMainRegion");
					StoreLoginInformation(agent.Place.ListOfMedia);
					loginWindow.DialogResult = true;
					loginWindow.Cursor = Cursors.Arrow;
					loginWindow.Close();
					loginWindow = null;
				}
				else
				{
					ShowMainWindow();
				}
			}
			else
			{
				bool askFreePlace = false;

				// Set true to not use freePlaces (except in case of error available one)
				bool unusefreePlaces = true;

				// A plain place makes one pass. A group keeps looping until taking its last free
				// place sets unusefreePlaces.
				if (pagePlaceViewModel.Place.TypePlace == TypePlace.PlaceGroup)
				{
					askFreePlace = true;
					unusefreePlaces = false;
				}
				do
				{
					if (askFreePlace)
					{
						string currentPlace = "";
						try
						{
							currentPlace = freePlaces.FirstOrDefault();
							freePlaces.Remove(currentPlace);
							if (freePlaces.Count == 0)
							{
								unusefreePlaces = true;
							}
							if (log.IsDebugEnabled)
							{
								log.DebugFormat("[ChangePlace] Free Place is {0}", currentPlace);
							}
							// Convert in technical place
							CfgPlaceQuery query = new CfgPlaceQuery();
							query.Name = currentPlace;
							query.TenantDbid = configurationService.WorkingTenant;
							CfgPlace cfgPlace = configurationService.RetrieveObject<CfgPlace>(query);
							pagePlaceViewModel.Place.RefreshTechnicalPlace(cfgPlace);
						}
						catch (Exception exGetPlaceFromPG)
						{
							if (log.IsWarnEnabled)
							{
								log.Warn(
									"[ChangePlaceCommandHandler] It is not possible to load place " + currentPlace + "' of '" + agent.Place.PlaceName + "'",
									exGetPlaceFromPG);
							}
						}
					}
					if (pagePlaceViewModel.Place != null)
					{
						// this is for "centrex sans hostname"
						if (!pagePlaceViewModel.Place.IsPlaceForPlaceLessEnvironment)
						{
							// Runs for each candidate place; a busy one ends the handler with
							// IsFreePlace false on the page.
							bool isAFreePlace = IsFreePlace(pagePlaceViewModel.Place.PlaceName, placeLogoff);
							if (!isAFreePlace)
							{
								pagePlaceViewModel.IsFreePlace = false;
								pagePlaceViewModel.CheckingPlaceInProgress = false;
								loginWindow.Cursor = Cursors.Arrow;
								return;
							}
						}
						pagePlaceViewModel.IsFreePlace = true;
					}
					
					try
					{
						// An agent already logged in elsewhere is logged off first. For a
						// ChangePlace caller, every logged-in media must pass the refine checks
						// before that; an exception from log-off is only logged.
						if (agent.IsInitialized)
						{
							if (!placeLogoff)
							{
								IEnumerable<IRefineChannelExtension> refineChannelExtensions =
									container.ResolveAll<IRefineChannelExtension>();
								if (refineChannelExtensions != null)
								{
									Alert alert;
									foreach (IMedia media in agent.Place.ListOfMedia)
									{
										foreach (IRefineChannelExtension refineChannelExtension in refineChannelExtensions)
										{
											if (!refineChannelExtension.IsItPossibleToRefineChannel(media, out alert))
											{
												if (alert != null)
												{
													alert.Section = AlertSection.Login;
													container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(alert);
												}
												loginWindow.Cursor = Cursors.Arrow;
												pagePlaceViewModel.CheckingPlaceInProgress = false;
												return;
											}
										}
									}
								}
							}
							agent.LogOff();
						}
					}
					catch (Exception e)
					{
						log.Warn("Exception in ChangePlaceCommandHandler ", e);
					}

					try
					{
						// The old place is released before agent.Place gets a clone of the page's
						// place, not the page's own object.
						if (agent.IsInitialized)
						{
							agent.Release();
						}
						agent.Place = pagePlaceViewModel.Place.Clone();
						LoadPlace();
						if (!UseDefaultPlace)
						{
							if (WindowsOptions.Default.LoginStoreRecentPlace)
							{
								WindowsOptions.Default.StoreRecentPlace(agent.Place.PlaceName);
							}
							else
							{
								WindowsOptions.Default.StoreRecentPlace("");
							}
						}

						if (!LoginAgentMedias())
						{
							loginWindow.Cursor = Cursors.Arrow;
							pagePlaceViewModel.CheckingPlaceInProgress = false;
							return;
						}
						IsReady = true;
						pagePlaceViewModel.CheckingPlaceInProgress = false;
						if (CallerChangePlace.ChangePlace == pagePlaceViewModel.Caller)
						{
							viewManager.RemoveAllViewsInRegion(regionManager, "RefineMediaRegion");
							viewManager.RemoveAllViewsInRegion(regionManager, "PlaceErrorRegion");
							viewManager.RemoveAllViewsInRegion(regionManager, "MediaCapsLockRegion");
							viewManager.RemoveAllViewsInRegion(regionManager, "LoginWindowMainRegion");
							loginWindow.DialogResult = true;
							loginWindow.Cursor = Cursors.Arrow;
							loginWindow.Close();
							loginWindow = null;
						}
						else
						{
							ShowMainWindow();
						}
						// The return still runs the finally block below, which clears the progress
						// flag and resets the cursor.
						return;
					}
					catch (ProtocolException exception)
					{
						object[] para = new object[] {exception.Message};
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
							new AlertError(AlertSection.Login)
								{
									Id = "Windows.ErrorLoginView.Error",
									Target = "Text",
									Parameters = para
								});
						log.Error("ChangePlaceCommandHandler", exception);
						DisconnectPlace();
					}
					catch (ArgumentException exception)
					{
						object[] para = new object[] {exception.Message};
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
							new AlertError(AlertSection.Login)
								{
									Id = "Windows.ErrorLoginView.Error",
									Target = "Text",
									Parameters = para
								});
						log.Error("ChangePlaceCommandHandler", exception);
						DisconnectPlace();
					}
					catch (Exception exception)
					{
						// On a timeout: emergency log-off and release, then the next free place.
						// With none left, the busy-group alert is published and the loop ends.
						// Other errors publish a generic alert and release the place.
						InteractionWorkspaceException iwException = exception as InteractionWorkspaceException;
						if (iwException != null
								&& iwException.ErrorCode == InteractionWorkspaceExceptionErrorCode.Timeout
							)
						{
							// the place is probably busy (Workspace is currently saving intercation)
							agent.LogEmergencyLogOff();
							agent.EmergencyRelease(true);
							if (freePlaces == null || freePlaces.Count == 0)
							{
								if (log.IsWarnEnabled)
								{
									log.WarnFormat("no available connection yo Place Group '{0}'", pagePlaceViewModel.Place.PlaceName);
								}
								container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
									new AlertError(AlertSection.Login)
										{
											Id = "Windows.ErrorLoginView.Error.PlaceGroupBusy",
											Target = "Text",
											Parameters = new object[] {agent.Place.PlaceName}
										});
								loginWindow.Cursor = Cursors.Arrow;
								pagePlaceViewModel.CheckingPlaceInProgress = false;
								break;
							}
							// continue goes to the loop condition, so the loop ends if the last
							// free place was just used.
							continue;
						}
						object[] para = new object[] {exception.Message};
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
							new AlertError(AlertSection.Login)
								{
									Id = "Windows.ErrorLoginView.Error",
									Target = "Text",
									Parameters = para
								});
						log.Error("ChangePlaceCommandHandler", exception);
						DisconnectPlace();
					}
					finally
					{
						// finally is called before the control is return to the caller
						pagePlaceViewModel.CheckingPlaceInProgress = false;
						if (loginWindow != null)
						{
							loginWindow.Cursor = Cursors.Arrow;
						}
					}
				} while (!unusefreePlaces);
				pagePlaceViewModel.CheckingPlaceInProgress = false;
				loginWindow.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Reverses the login: removes and unregisters the server-side dictionaries and attached
		/// data, unloads the place, disconnects and resets login alerts. Then it restarts the
		/// process with the same arguments plus 'ChangeAccount' (and 'MoreOptionsIsExpanded' while
		/// that section is open) and shuts down. When the command line names the hosting-process
		/// executable, it shows the main login page instead of restarting.
		/// </summary>
		private void ChangeLoginAccountCommandHandler(object parameter)
		{
			log.Debug("ChangeLoginAccountCommandHandler()");

			IConfigDictionary configAgent = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigAgent");
			IConfigDictionary configApplication = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigApplication");
			IConfigDictionary configTenant = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigTenant");
			IConfigDictionary configAgentGroup = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigAgentGroup");
			IConfigDictionary configTask = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigTasks");
			IConfigDictionary configVolatile = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigVolatile");
			if (configApplication != null)
			{
				configManager.DictionaryChain.Remove(configApplication);
				configApplication.Unregister();
			}
			if (configTenant != null)
			{
				configManager.DictionaryChain.Remove(configTenant);
				configTenant.Unregister();
			}

			if (configAgentGroup != null)
			{
				configManager.DictionaryChain.Remove(configAgentGroup);
				configAgentGroup.Unregister();
			}

			if (configAgent != null)
			{
				configManager.DictionaryChain.Remove(configAgent);
				configAgent.Unregister();
			}

			if (configTask != null)
			{
				configManager.DictionaryChain.Remove(configTask);
				configTask.Unregister();
			}
			if (configVolatile != null)
			{
				configManager.DictionaryChain.Remove(configVolatile);
				configVolatile.Unregister();
			}

			container.Resolve<IConfigAttachedDataManager>().Unregister();

			agent.Place = null;
			pagePlaceViewModel.Place.Unload();

			configurationService.Disconnect();
			container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);

			viewManager.RemoveAllViewsInRegion(regionManager, "LoginWindowMainRegion");

			agent.UserName = WindowsOptions.Default.LoginUserName;
			if (log.IsDebugEnabled)
			{
				log.Debug("Loading the local UserName (user.config) '" + agent.UserName + "'");
			}

			mainLoginViewModel.PossibleConfigServers = GetPossibleConfigServers;

			string[] args = Environment.GetCommandLineArgs();
			string parametrs = "";

			if (Environment.CommandLine.Contains("InteractionWorkspace.vshost.exe"))
		    {
                log.InfoFormat("ChangeLoginAccountCommandHandler No Reset Modules");
                
			    ShowMainLogin();
			    return;
                
		    }
			// Joins arguments 1 to n, each followed by a space. For 'app.exe -u a' this gives '-u
			// a ', and with the section collapsed the line below makes '-u a  ChangeAccount'.
			for (int j = 1; j < args.Length; j++)
			{
				parametrs = parametrs + args[j] + " ";
			}
			if (mainLoginViewModel.MoreOptionsIsExpanded)
			{
				if (!parametrs.Contains("MoreOptionsIsExpanded"))
				{
					parametrs += " MoreOptionsIsExpanded";
				}
			}
			else
			{
				// Collapsed section: the marker is removed by plain substring replacement wherever
				// it appears.
				parametrs = parametrs.Replace("MoreOptionsIsExpanded", "");
			}
			if (!parametrs.Contains("ChangeAccount"))
			{
				parametrs += " ChangeAccount";
			}
			log.InfoFormat("ChangeLoginAccountCommandHandler Command:'{0}' Args:'{1}'", args[0], parametrs);
			// UseShellExecute false starts the executable directly with the rebuilt argument
			// string.
			System.Diagnostics.Process.Start(new ProcessStartInfo(args[0], parametrs){ UseShellExecute = false});
			Application.Current.Shutdown();
		}

		/// <summary>
		/// Disposes the stat server service, runs the 'CancelConnectionCommand' chain if one is
		/// registered, and publishes the main-window event with IsReady false, so subscribers see
		/// an aborted login.
		/// </summary>
		private void CancelConnectionCommandHandler(object parameter)
		{
			log.Debug("CancelConnectionCommandHandler()");

			if (statServerService != null)
			{
				statServerService.Dispose();
				statServerService = null;
			}

			ICommandManager commandManager = container.Resolve<ICommandManager>();
			IChainOfCommand command = commandManager.GetChainOfCommandByName("CancelConnectionCommand");
			if (command != null)
				command.Execute();

			IsReady = false;
			ShowMainWindow();
		}

		/// <summary>
		/// Cancel for the place page opened by PromptChangePlace.
		/// </summary>
		private void CancelChangePlaceCommandHandler(object parameter)
		{
			log.Debug("CancelChangePlaceCommandHandler()");
			// Clearing the command removes this binding; PromptChangePlace sets it again on its
			// next call.
			pagePlaceViewModel.CancelPlaceCommand = null;
			IsReady = false;
			if (CallerChangePlace.ChangePlace == pagePlaceViewModel.Caller)
			{
				viewManager.RemoveAllViewsInRegion(regionManager, "RefineMediaRegion");
				viewManager.RemoveAllViewsInRegion(regionManager, "PlaceErrorRegion");
				viewManager.RemoveAllViewsInRegion(regionManager, "MediaCapsLockRegion");
				viewManager.RemoveAllViewsInRegion(regionManager, "LoginWindowMainRegion");
				// DialogResult is true even on cancel, so PromptChangePlace returns true; IsReady
				// false is what separates a cancel from a change.
				loginWindow.DialogResult = true;
				loginWindow.Close();
				loginWindow = null;
			}
			else
			{
				ShowMainWindow();
			}
		}

		/// <summary>
		/// Reuses the 'LoginError' view if the region already holds it; otherwise instantiates the
		/// region's views and activates it. Either way the view shows alerts of the Login section.
		/// </summary>
		private void ShowLoginErrorPage()
		{
			log.Debug("ShowLoginErrorPage()");

			IErrorView errorView = (viewManager.GetViewInRegion(null, "LoginErrorRegion", "LoginError") as IErrorView);
			if (errorView != null)
			{
				IRegion loginErrorRegion = regionManager.Regions["LoginErrorRegion"];
				loginErrorRegion.Activate(errorView);
				errorView.Model.AlertSection = AlertSection.Login;
			}
			else
			{
				viewManager.InstantiateViewsInRegion(null, "LoginErrorRegion");
				errorView = viewManager.ActivateViewInRegion(null, "LoginErrorRegion", "LoginError") as IErrorView;
				if (errorView != null)
				{
					errorView.Model.AlertSection = AlertSection.Login;
				}
			}
		}

		/// <summary>
		/// Same reuse-or-create pattern for the caps-lock view, which shows alerts of the CapsLock
		/// section.
		/// </summary>
		private void ShowCapsLock()
		{
			log.Debug("ShowCapsLock()");

			IErrorView errorView = (viewManager.GetViewInRegion(null, "CapsLockRegion", "CapsLockView") as IErrorView);
			if (errorView != null)
			{
				IRegion loginErrorRegion = regionManager.Regions["CapsLockRegion"];
				loginErrorRegion.Activate(errorView);
				errorView.Model.AlertSection = AlertSection.CapsLock;
			}
			else
			{
				viewManager.InstantiateViewsInRegion(null, "CapsLockRegion");
				errorView = viewManager.ActivateViewInRegion(null, "CapsLockRegion", "CapsLockView") as IErrorView;
				if (errorView != null)
				{
					errorView.Model.AlertSection = AlertSection.CapsLock;
				}
			}
		}

		/// <summary>
		/// Same pattern for the place error view, which shows Login section alerts on the place
		/// page.
		/// </summary>
		private void ShowPlaceErrorPage()
		{
			log.Debug("ShowPlaceErrorPage()");

			IErrorView errorView = (viewManager.GetViewInRegion(null, "PlaceErrorRegion", "PlaceError") as IErrorView);
			if (errorView != null)
			{
				IRegion PlaceErrorRegion = regionManager.Regions["PlaceErrorRegion"];
				PlaceErrorRegion.Activate(errorView);
				errorView.Model.AlertSection = AlertSection.Login;
			}
			else
			{
				viewManager.InstantiateViewsInRegion(null, "PlaceErrorRegion");
				errorView = viewManager.ActivateViewInRegion(null, "PlaceErrorRegion", "PlaceError") as IErrorView;
				if (errorView != null)
				{
					errorView.Model.AlertSection = AlertSection.Login;
				}
			}
		}

		/// <summary>
		/// Binds the window's close menu to the connection cancel, follows language changes for the
		/// title, applies the image ratio and activates the main login view, then adds the error
		/// and caps-lock views. The cast requires loginWindow to be a LoginWindow.
		/// </summary>
		private void ShowMainLogin()
		{
			log.Debug("ShowMainLogin()");

			var window = loginWindow as LoginWindow;
			window.CloseMenuCommand = mainLoginViewModel.CancelConnectionCommand;

			// Attached here and detached in ShowPagePlace or NextStep; the flag below keeps attach
			// and detach paired.
			LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
			isInstancePropertyChanged = true;
			imagesizeManager.ApplyImageSizeRatio(WindowsOptions.Default.GUIFontSizeRatio);

			IMainLoginView mainLoginView = viewManager.GetViewInRegion(regionManager, "LoginWindowMainRegion", "MainLogin") as IMainLoginView;
			if (mainLoginView != null)
			{
				IRegion loginMainRegion = regionManager.Regions["LoginWindowMainRegion"];
				loginMainRegion.Activate(mainLoginView);
			}
			else
			{
				viewManager.InstantiateViewsInRegion(null, "LoginWindowMainRegion");
				viewManager.ActivateViewInRegion(null, "LoginWindowMainRegion", "MainLogin");
			}

			RefreshLogInTitle();
			ShowLoginErrorPage();
			ShowCapsLock();
		}

		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RefreshLogInTitle();
		}

		/// <summary>
		/// PropertyChanged may be raised off the UI thread. The handler re-posts itself to the
		/// dispatcher at Send priority and updates the title only on the UI thread.
		/// </summary>
		private void iWDisplayWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// refreshTitleChannelInformation() / Invoke cross thread
			if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
																  new PropertyChangedEventHandler(iWDisplayWindow_PropertyChanged),
																  sender, new object[] { e });
				return;
			}
			RefreshTitleChannelInformation();
		}

		/// <summary>
		/// Main-login title from the language dictionary; a null window is skipped.
		/// </summary>
		private void RefreshLogInTitle()
		{
			if (loginWindow != null)
			{
				loginWindow.Title = LanguageDictionary.Current.Translate<string>("Windows.LoginWindow", "Title");
			}
		}

		/// <summary>
		/// Switches the login region to the place page for the given caller and binds the close
		/// menu to the current place cancel command. It stops language-driven title refresh, since
		/// the title now shows channel information, and resets login alerts. For first login it
		/// adds a 'logged in as' notice with the agent's formatted name.
		/// </summary>
		private void ShowPagePlace(CallerChangePlace caller)
		{
			log.Debug("ShowPagePlace()");
			
			pagePlaceViewModel.Caller = caller;

			if (loginWindow != null)
			{
				var window = loginWindow as LoginWindow;
				window.CloseMenuCommand = pagePlaceViewModel.CancelPlaceCommand;
			}

			if (isInstancePropertyChanged)
			{
				LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
				isInstancePropertyChanged = false;
			}

			IPagePlaceView placeView = viewManager.GetViewInRegion(regionManager, "LoginWindowMainRegion", "PagePlace") as IPagePlaceView;
			if (placeView != null)
			{
				IRegion loginMainRegion = regionManager.Regions["LoginWindowMainRegion"];
				// The inactivity timer starts only when an existing place view is reused, not when
				// the views are first created.
				container.Resolve<IInactivityTimer>().Start();
				loginMainRegion.Activate(placeView);
			}
			else
			{
				viewManager.InstantiateViewsInRegion(null, "LoginWindowMainRegion");
				viewManager.ActivateViewInRegion(null, "LoginWindowMainRegion", "PagePlace");
			}

			container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);

			var eventAggregator = container.Resolve<IEventAggregator>();

			if (CallerChangePlace.Login.Equals(caller))
			{
				eventAggregator.GetEvent<AlertEvent>().Publish(
					new AlertInformation(AlertSection.Login)
						{
							Id = "Windows.Common.Label.LoggedInAs",
							Target = "Text",
							Parameters = new object[] { agent.FormattedAgent.FormattedString }
						});
			}
			RefreshTitleChannelInformation();
			ShowPlaceErrorPage();
		}

		/// <summary>
		/// Returns the list element equal to media under IMedia.Equals, so the caller works with
		/// the agent's own instance rather than the page's; null when no element matches.
		/// </summary>
		private IMedia GetMedia(IMedia media, ObservableCollection<IMedia> list)
		{
			foreach (IMedia item in list)
			{
				if (media.Equals(item))
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// The option picks the display format, and the resulting formatted string becomes the
		/// window title.
		/// </summary>
		private void RefreshTitleChannelInformation()
		{
			if (loginWindow != null)
			{
				iWDisplayWindow.OptionId = WindowsOptions.Default.ChannelInformationWindowTitle;
				loginWindow.Title = iWDisplayWindow.FormattedString;
			}
		}

		/// <summary>
		/// True when login would have no channel. Returns false at once if login without channel is
		/// allowed or any management task is granted. Otherwise returns true for an empty list or
		/// when no media is selected. For example, two medias with one selected give false.
		/// </summary>
		protected bool IsNoMediaOnPlace(ObservableCollection<IMedia> medias)
		{
			if (CoreOptions.Default.LoginEnableLoginWithoutChannel)
			{
				return false;
			}

			var mediaManagementExtensions = container.ResolveAll<IMediaManagementExtension>();
			if (mediaManagementExtensions != null)
			{
				foreach (IMediaManagementExtension mediaManagementExtension in mediaManagementExtensions)
				{
					string[] managementTask = mediaManagementExtension.ManagementTask();
					if (managementTask != null)
					{
						foreach (string m in managementTask)
						{
							if (WindowsOptions.Default.Task[m])
							{
								return false;
							}
						}
					}
				}
			}

			if (medias.Count == 0) return true;

			foreach (IMedia media in medias)
			{
				if (media.IsSelected) return false;
			}
			return true;
		}

		#region Configuration Servers
		/// <summary>
		/// Parses 'configuration-servers' from ConfigLocalUser as comma-separated host:port pairs,
		/// such as 'cs1:2020,cs2:2021'. The current host is added first and wins over a saved entry
		/// for the same host. Items without exactly one colon are skipped.
		/// </summary>
		protected IDictionary<string, string> GetPossibleConfigServers
		{
			get
			{
				IDictionary<string, string> result = new Dictionary<string, string>();
				if (!String.IsNullOrEmpty(configurationService.ConfigServerHost))
				{
					result.Add(configurationService.ConfigServerHost, configurationService.ConfigServerPort);
				}

				string configServers = "";

				IConfigDictionary configLocalUser = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				if (configLocalUser == null)
				{
					log.Warn("GetPossibleConfigServers: No acces to ConfigLocalUser ");
				}
				else
				{
					configServers = configLocalUser["configuration-servers"] as string;
					if (String.IsNullOrEmpty(configServers))
					{
						configServers = "";
					}
				}

				// An empty setting splits into one empty item, which has no colon and adds
				// nothing.
				string[] servers = configServers.Split(new char[] {','});

				foreach (string server in servers)
				{
					string[] serverCouple = server.Split(new char[] {':'});
					if (serverCouple.Count() == 2
						&& !result.ContainsKey(serverCouple[0])
						)
					{
						result.Add(serverCouple[0], serverCouple[1]);
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Writes the reverse format: non-empty hosts joined as 'host:port' with commas, so
		/// {cs1:2020, cs2:2021} gives 'cs1:2020,cs2:2021', then saves the dictionary. A null
		/// argument or a missing ConfigLocalUser leaves the stored value unchanged.
		/// </summary>
		protected void SavePossibleConfigServers(IDictionary<string, string> possibleConfigServers)
		{
			if (possibleConfigServers == null)
			{
				return;
			}

			IConfigDictionary configLocalUser = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (configLocalUser == null)
			{
				log.Warn("SetPossibleConfigServers: No acces to ConfigLocalUser ");
				return;
			}

			string configServers = "";

			foreach (string server in possibleConfigServers.Keys)
			{
				if (!String.IsNullOrEmpty(server))
				{
					if (!String.IsNullOrEmpty(configServers))
					{
						configServers += ",";
					}
					configServers += server + ":" + possibleConfigServers[server];
				}
			}
			configLocalUser["configuration-servers"] = configServers;
			configLocalUser.Save();
		}
		#endregion

		/// <summary>
		/// Initializes either the quick-access interaction bar proxy or the interactions window
		/// controller, never both, then resolves the toaster controller so that it exists.
		/// </summary>
		private void InitInteractionManagerViews()
		{
			bool isIWApplication = true;
			// Init InteractionBarView only if IW Quick Acess is used
			if (Torravan.Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.InteractionBar.canUse"]
					&& container.Resolve<IApplicationCore>().CanUseShowMainView
					&& Torravan.Desktop.Modules.Core.CoreOptions.Default.InteractionBarEnableQuickAccess
					)
			{
				container.Resolve<IBroadCastInteractionEventProxy>().Initialize();
				isIWApplication = false;
			}

			// Init interactions view. It creates the IWWindow if applications don't use IW by EventShowMainWindow
			if (isIWApplication)
			{
				container.Resolve<IInteractionsWindowController>().Initialize();
			}

			// Refresh toaster
			container.Resolve<IToasterController>();
		}

		/// <summary>
		/// Set by NextStep when a login default place is configured; LoadPlace and
		/// ChangePlaceCommandHandler then skip storing the recent place.
		/// </summary>
		private bool UseDefaultPlace { get; set; }
		#region Application Modules
		/// <summary>
		/// For each task that configManager grants, collects the ClickOnce groups and module names
		/// the task lists, without duplicates. It downloads missing groups when network deployed,
		/// initializes each listed module separately and finally loads the agent's media
		/// extensions. A failure is logged for that group or module and does not stop the rest.
		/// </summary>
		public void LoadModules()
		{
			log.Info("LoadModule");

			log.Info("Optionaly load the on demand module");
			var moduleManager = container.Resolve<IModuleManager>();

			List<string> clickOnceGroupsToDownload = new List<string>();
			List<string> modulesToInitOnDemand = new List<string>();
			foreach (TaskElement m in moduleManager.GetTasks())
			{
				if (configManager.Task(m.Name))
				{
					// Splits on commas, spaces and tabs and drops empty entries, so 'g1, g2' gives
					// 'g1' and 'g2'.
					string[] clickOnceGroups = m.ClickOnceGroupsToDownload.Split(new[] {',', ' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
					foreach (string clickOnceGroup in clickOnceGroups)
					{
						if (!clickOnceGroupsToDownload.Contains(clickOnceGroup))
						{
							clickOnceGroupsToDownload.Add(clickOnceGroup);
						}
					}
					string[] modules = m.ModulesToLoad.Split(new[] {',', ' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
					foreach (string module in modules)
					{
						if (!modulesToInitOnDemand.Contains(module))
						{
							modulesToInitOnDemand.Add(module);
						}
					}
				}
				else
				{
					log.DebugFormat("ModuleLoader Task {0} denied module {1} will not be loaded...", m.Name, m.ModulesToLoad);
				}
			}
			bool isDeployed = false;
			try
			{
				// IsNetworkDeployed can throw outside a ClickOnce deployment, which is treated as
				// not deployed.
				isDeployed = ApplicationDeployment.IsNetworkDeployed;
			}
			catch
			{
				// Doesn't use ClickOnce
			}
			if (isDeployed)
			{
				// The application is deployed with ClickOnce
				log.Info("The application is deployed with ClickOnce");
				ApplicationDeployment deploy = ApplicationDeployment.CurrentDeployment;
				log.Info("The deployment version is " + deploy.CurrentVersion);

				if (clickOnceGroupsToDownload != null && clickOnceGroupsToDownload.Count > 0)
				{
					IUpdateManager updateWindow = container.Resolve<IUpdateManager>();
					// The progress step is one group's share; four groups give 0.25.
					updateWindow.ShowProgressWindow(true, 1.0/clickOnceGroupsToDownload.Count);

					Stopwatch stopw = new Stopwatch();
					DispatcherFrame frame = new DispatcherFrame();
					DownloadFileGroupCompletedEventHandler anonDelegate =
						delegate { frame.Continue = false; };
					// One completion handler serves every download by ending the nested frame,
					// which lets the loop go on to the next group.
					deploy.DownloadFileGroupCompleted += anonDelegate;
					
					// each time the download is completed the method DownloadFileGroupCompletedEventHandler is called ! see MS Doc
					foreach (string clickOnceGroup in clickOnceGroupsToDownload)
					{
						// Start on a running stopwatch does nothing, so each logged time counts
						// from the first group.
						stopw.Start();
						try
						{
							if (!deploy.IsFileGroupDownloaded(clickOnceGroup))
							{
								log.InfoFormat("Downloading the ClickOnce group: '{0}'...", clickOnceGroup);
								// DownloadFileGroupAsync returns at once. A background-priority
								// callback sets Continue to true, and PushFrame then runs a nested
								// dispatcher loop that keeps the UI responsive until the
								// completion handler sets Continue to false.
								deploy.DownloadFileGroupAsync(clickOnceGroup);
								frame.Continue = true;

								Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (DispatcherOperationCallback)delegate(object f)
								{
									((DispatcherFrame)f).Continue = true;
									return null;
								}, frame);
								// stops execution of the current thread until frame.Continue = false
								Dispatcher.PushFrame(frame);
								log.InfoFormat("ClickOnce group '{0}' downloaded in {1:F3} seconds", clickOnceGroup, stopw.Elapsed.TotalSeconds);
							}
						}
						catch (InvalidDeploymentException exception)
						{
							log.ErrorFormat("Cannot download the ClickOnce file group '{0}': {1}", clickOnceGroup, exception.ToString());
						}
					}
					// when download is ready = clean up
					deploy.DownloadFileGroupCompleted -= anonDelegate;
					// Hide the progress window
					updateWindow.CloseProgressWindow();
				}
			}
			else
			{
				log.Info("The application is not deployed with ClickOnce");
			}
			foreach (string moduleName in modulesToInitOnDemand)
			{
				log.InfoFormat("Initializing the dynamic module: {0}", moduleName);
				Stopwatch stop = new Stopwatch();
				stop.Start();
				try
				{
					// Each module is initialized on its own, so a missing or failing module does
					// not stop the next one.
					Microsoft.Practices.Composite.Modularity.ModuleInfo moduleInfo = moduleManager.GetModule(moduleName);
					if (moduleInfo != null)
					{
						Microsoft.Practices.Composite.Modularity.ModuleInfo[] moduleInfos = new[] {moduleInfo};
						moduleLoader.Initialize(moduleInfos);
						log.InfoFormat("Module {0} initialized in {1:F3} seconds", moduleName, stop.Elapsed.TotalSeconds);
					}
					else
					{
						log.ErrorFormat("An error occurs while initializing the module {0}. The module {0} does not exist!", moduleName);
					}
				}
				catch (Exception exception)
				{
					log.ErrorFormat("An error occurs while initializing the module {0}. Check the <modules> and <tasks> sections in the app.exe.config file\r\n{1}",
					                moduleName, exception.ToString());
				}
				stop.Stop();
			}

			// Runs after all modules are initialized, so the extensions they register are
			// available to the agent.
			agent.LoadMediaExtension();
		}

		/// <summary>
		/// Returns false as soon as any readable connected application is a cluster application.
		/// Otherwise returns true only if SIP cluster data center locations are configured.
		/// </summary>
		private bool IsOnlyDataCenterSipClusterEnvironment()
		{
			if(configurationService.ReadableConnectedApplications != null
					&& configurationService.ReadableConnectedApplications.Count > 0
					)
			{
				foreach(CfgApplication cfgApplication in configurationService.ReadableConnectedApplications)
				{
					if(cfgApplication.Type == CfgAppType.CFGApplicationCluster)
					{
						return false;
					}
				}
			}
			string[] sipClusterDataCenters = CoreOptions.Default.SipClusterDataCenterLocations;
			if(sipClusterDataCenters != null
					&& sipClusterDataCenters.Count() > 0
					)
			{
				return true;	
			}
			return false;
		}

		/// <summary>
		/// Runs a nested dispatcher loop until work queued at Background priority or higher has
		/// run; the queued callback ends the frame. A frame passed in is reused instead of a new
		/// one.
		/// </summary>
		public void DoEvents(DispatcherFrame newFrame = null)
		{
			var frame = newFrame ?? new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (DispatcherOperationCallback)delegate(object f)
			{
				((DispatcherFrame)f).Continue = false;
				return null;
			}, frame);
			Dispatcher.PushFrame(frame);
		}
		#endregion
	}
}
