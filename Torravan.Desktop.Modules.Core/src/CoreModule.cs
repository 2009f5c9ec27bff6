/*
 * Builds the core module's service set in a Unity container and runs its start-up steps. The
 * constructor keeps the container and a child logger and logs the entry assembly's version.
 * Initialize first maps core interfaces to implementations and registers one command chain, and
 * only then resolves from the container, because the services it resolves, such as the
 * configuration dictionaries, the exception analyzers, ISystemInformation and
 * IMediaInformationManager, are mapped in RegisterViewsAndServices. After that it creates the
 * option singletons, seeds the configuration chain, registers the system keys with the parser,
 * binds analyzers to exception types and starts two services. Any exception during these steps is
 * logged as fatal and rethrown.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
using Torravan.Desktop.Modules.Core.DataCenter;
using Torravan.Desktop.Modules.Core.DisasterRecovery;
using Torravan.Desktop.Modules.Core.ExceptionAnalyze;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Exceptions.Channel;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.Utils.VDI;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Core.Utils.Controller;
using Torravan.Desktop.Modules.Core.Utils.Lucene;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.Core.Model.Agents.ActionCode;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using System.Reflection;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Core
{
	/// <summary>
	/// Module entry point: the host constructs it with a container and a logger and calls
	/// Initialize once. All registrations go into the container passed to the constructor, so every
	/// later resolve against that container sees them.
	/// </summary>
	class CoreModule : IModule
	{
		/// <summary>
		/// Shared container that every registration goes into and every resolve reads from; the
		/// module holds a reference to it but does not create it.
		/// </summary>
		private readonly IUnityContainer container;
		private readonly ILogger log;
		/// <summary>
		/// Attached-data key names handed to KeyValueCollectionParser.AddKeyToParser during
		/// Initialize. They are static, so every instance of the module adds the same fourteen
		/// names.
		/// </summary>
		private static readonly string[] SystemKeys = new[]
		{
			"IW_RoutingBasedOriginalEmployeeId",
			"IW_RoutingBasedRequestType",
			"IW_RoutingBasedTargetId",
			"IW_RoutingBasedTargetType",
			"GD_TransferrerEmployeeId",
			"GD_TransferTargetId",
			"GD_TransferTargetType",
			"IWAttachedDataInformation",
			"IW_CallType",
			"IW_BundleUid","IW_CaseUid",
			"IW_EmbeddedBundleUid" ,
			"DisplayContact" ,
			"MediaType",
		};

        
		/// <summary>
		/// Stores its dependencies and writes a version banner before any registration happens, so
		/// the version reaches the log even if Initialize fails later.
		/// </summary>
		public CoreModule(IUnityContainer container, ILogger log)
		{
	        this.container = container;
			// Later messages from this class go through a child logger named "CoreModule" rather
			// than the logger that was passed in.
			this.log = log.CreateChildLogger("CoreModule");

            var version = Assembly.GetEntryAssembly().GetName().Version;
            log.InfoFormat("Version:{0:D}.{1:D}.{2:D3}.{3:D2}", version.Major, version.Minor, version.Build, version.Revision);

            if (log.IsDebugEnabled) this.log.Debug("CoreModule()");
			
		}

		/// <summary>
		/// Start-up sequence for the module. Its steps depend on order: types must be registered
		/// before they are resolved, and the options must be created from the config manager before
		/// later services read settings.
		/// </summary>
		public void Initialize()
		{
			log.Debug("Initialize()");

			try
			{
				// Registration comes first. The Resolve calls below, for the config dictionaries,
				// analyzers, ISystemInformation and IMediaInformationManager, rely on the mappings
				// this call adds.
				RegisterViewsAndServices();
				RegisterCommands();

				// The config manager is taken from the container and shared by both option
				// singletons and by the dictionary chain set up just after.
				var configManager = container.Resolve<IConfigManager>();
				CoreOptions.CreateInstance(configManager);
				Torravan.Desktop.Modules.Core.SDK.Presence.PresenceOptions.CreateInstance(configManager);
				// Before login the chain holds the agent's local settings, then the application's
				// appSettings (login.url and the connection settings the login reads).
				configManager.DictionaryChain.Add(container.Resolve<IConfigDictionary>(ConfigLocalUser.OwnName));
				// Both dictionaries are resolved by their OwnName registration names. They were
				// registered without a lifetime manager, so each of these Resolve calls builds a
				// new instance.
				configManager.DictionaryChain.Add(container.Resolve<IConfigDictionary>(ConfigAppSettings.OwnName));

				// Adds all SystemKeys at once. The debug line that follows builds the key string
				// only when debug logging is on.
				KeyValueCollectionParser.AddKeyToParser(SystemKeys);
				if (log.IsDebugEnabled) log.DebugFormat("System Keys:{0}", KeyValueCollectionParser.KeysToString());

				// The three analyzers were registered as container-controlled singletons, so these
				// are the same instances any other component resolving the interfaces gets.
				IExceptionAnalyzerManager exceptionAnalyzeManager = container.Resolve<IExceptionAnalyzerManager>();
				IInteractionWorkspaceExceptionAnalyzer workspaceExceptionAnalyze = container.Resolve<IInteractionWorkspaceExceptionAnalyzer>();
				IChannelExceptionAnalyzer channelExceptionAnalyze = container.Resolve<IChannelExceptionAnalyzer>();
				IProtocolExceptionAnalyzer protocolExceptionAnalyze = container.Resolve<IProtocolExceptionAnalyzer>();

				// Each analyzer is bound to a single exception type: workspace, channel and
				// protocol exceptions go to their own analyzer through the manager.
				exceptionAnalyzeManager.Subscribe(typeof(InteractionWorkspaceException), workspaceExceptionAnalyze);
				exceptionAnalyzeManager.Subscribe(typeof(ChannelException), channelExceptionAnalyze);
				exceptionAnalyzeManager.Subscribe(typeof(ProtocolException), protocolExceptionAnalyze);

				// These two services start last, after the options, config chain, parser keys and
				// analyzers are in place.
				container.Resolve<ISystemInformation>().Start();
				container.Resolve<IMediaInformationManager>().Initialize();
			}
			catch (Exception ex)
			{
				// Logs the full exception text, including the stack, as fatal. The bare throw then
				// rethrows the same exception with its original stack, so the host sees the
				// failure and the module does not count as initialized.
				log.FatalError("Error during the module initialization: " + ex.ToString());
				throw;
			}
			
		}
		#region Services Registration

		/// <summary>
		/// Maps interfaces to implementations without resolving anything besides the enterprise
		/// service provider it builds itself. Registrations passed a
		/// ContainerControlledLifetimeManager return one shared instance per container; those
		/// without one return a new object on each resolve. For example, IAgent is shared, while
		/// IPlace and ICase are built fresh each time.
		/// </summary>
		protected void RegisterViewsAndServices()
		{
			log.Debug("RegisterViewsAndServices()");

		    // A single SecondTimer instance is shared by every component that resolves
		    // ISecondTimer.
		    container.RegisterType<ISecondTimer, SecondTimer>(new ContainerControlledLifetimeManager());
			
			// Object
			container.RegisterInstance<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>(new Torravan.Enterprise.Services.EnterpriseServiceProvider(container, log.CreateChildLogger("ESDK")));
			container.RegisterType<IFolderManager, FolderManager>(new ContainerControlledLifetimeManager());
			container.RegisterType<IAgent, Agent>(new ContainerControlledLifetimeManager());
			// IPlace has no lifetime manager, so unlike IAgent above, each resolve yields a
			// separate Place.
			container.RegisterType<IPlace, Place>();
			container.RegisterType<IPlaceGroupManager, PlaceGroupManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStateDurationHelper, StateDurationHelper>(new ContainerControlledLifetimeManager());
			container.RegisterType<IMyAgentState, MyAgentState>();

			// Service
			container.RegisterType<IProtocolManagerService, ProtocolManagerService>("configServer", new ContainerControlledLifetimeManager());
			// The same implementation is registered under two names, "configServer" and
			// "otherServer". Each named registration has its own container-controlled lifetime, so
			// a resolve with each name gets its own ProtocolManagerService.
			container.RegisterType<IProtocolManagerService, ProtocolManagerService>("otherServer", new ContainerControlledLifetimeManager());
			container.RegisterType<IHostHelper, HostHelper>(new ContainerControlledLifetimeManager());
			container.RegisterType<IServerHost, ServerHost>();
            container.RegisterType<IServerInformation, ServerInformation>();
            container.RegisterType<IServerInformationManager, ServerInformationManager>(new ContainerControlledLifetimeManager());
			container.RegisterType<IChannelManager, ChannelManager85106>(new ContainerControlledLifetimeManager());
            container.RegisterType<IProtocolConfiguration, ProtocolConfigurationInformation>();
            container.RegisterType<IProtocolConfiguration2, ProtocolConfigurationInformation2>();
            container.RegisterType<IEndPointConfiguration, EndPointConfiguration>();
		    container.RegisterType<IEventConfReadObjects, EventConfReadObjects>();
            container.RegisterType<IConfigurationService, ConfigurationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStatServerService, StatServerService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IContactService, ContactService>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IPresenceService, PresenceService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPresenceServiceEx, PresenceService>(new ContainerControlledLifetimeManager());

			// Environment
			container.RegisterType<IFormattedEnv, FormattedEnv>(new ContainerControlledLifetimeManager());

            // Environment
            container.RegisterType<ILoggerManager, LoggerManager>(new ContainerControlledLifetimeManager());
            // ISystemInformation is a singleton, so the instance Initialize starts is the one
            // every later resolver receives.
            container.RegisterType<ISystemInformation, SystemInformation>(new ContainerControlledLifetimeManager());

			// Config
			container.RegisterType<IConfigDictionary, ConfigAppSettings>(ConfigAppSettings.OwnName);
            // Configuration dictionaries are told apart only by their OwnName registration name.
            // Resolving IConfigDictionary has to pass one of these names, as Initialize does for
            // the local-user and app-settings ones.
            container.RegisterType<IConfigDictionary, ConfigLocalUser>(ConfigLocalUser.OwnName);
		    container.RegisterType<IConfigDictionary, ConfigExternalUser>(ConfigExternalUser.OwnName);
		    container.RegisterType<IConfigMigrateManager, ConfigMigrateManager>(new ContainerControlledLifetimeManager());

			container.RegisterType<IConfigDictionary, ConfigApplication>(ConfigApplication.OwnName);
            container.RegisterType<IConfigDictionary, ConfigTenant>(ConfigTenant.OwnName);
            container.RegisterType<IConfigDictionary, ConfigAgentGroup>(ConfigAgentGroup.OwnName);
            container.RegisterType<IConfigDictionary, ConfigAgent>(ConfigAgent.OwnName);
		    container.RegisterType<IConfigDictionary, ConfigTasks>(ConfigTasks.OwnName);


            // The attached-data manager is shared, while the ConfigAttachedData dictionary
            // registered next is created anew on each named resolve.
            container.RegisterType<IConfigAttachedDataManager, ConfigAttachedDataManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConfigDictionary, ConfigAttachedData>(ConfigAttachedData.OwnName);
            container.RegisterType<IConfigDictionary, ConfigVolatile>(ConfigVolatile.OwnName);
		    container.RegisterType<IConfigDictionary, ConfigPlace>(ConfigPlace.OwnName);

            container.RegisterType<IAlertManager, AlertManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMediaInformationManager, MediaInformationManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IErrorCodeManager, ErrorCodeManager>(new ContainerControlledLifetimeManager());

			// Interaction model
			container.RegisterType<ICase, Case>();
			container.RegisterType<IInteractionsBundle, InteractionsBundle>();
            container.RegisterType<IMediaState, MediaState>();
            container.RegisterType<IIdTranslator, IdTranslator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IInteractionManager, InteractionManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IBusinessAttributeValue, BusinessAttributeValue>();
            container.RegisterType<IBusinessAttributeValueNone, BusinessAttributeValueNone>();
            container.RegisterType<IDispositionCode, DispositionCode>();
            container.RegisterType<IDispositionCodeValue, DispositionCodeValue>();
            container.RegisterType<IDispositionCodeValueNone, DispositionCodeValueNone>();
            container.RegisterType<IContactAttributeValue, ContactAttributeValue>();
            container.RegisterType<IContactAttributeValueNone, ContactAttributeValueNone>();
            container.RegisterType<IActionCodeUtil, ActionCodeUtil>();
            container.RegisterType<IActionCodeUtilReverse, ActionCodeUtilReverse>();
            container.RegisterType<IActionCodeManager, ActionCodeManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConfigurationHelper, ConfigurationHelper>(new ContainerControlledLifetimeManager());

			// Exception
			container.RegisterType<IInteractionWorkspaceExceptionAnalyzer, InteractionWorkspaceExceptionAnalyzer>(new ContainerControlledLifetimeManager());
			container.RegisterType<IChannelExceptionAnalyzer, ChannelExceptionAnalyzer>(new ContainerControlledLifetimeManager());
			container.RegisterType<IProtocolExceptionAnalyzer, ProtocolExceptionAnalyzer>(new ContainerControlledLifetimeManager());

			// DisplayFormat
			container.RegisterType<IFormattedCfgACDQueue, FormattedCfgACDQueue>();
			container.RegisterType<IFormattedCfgVirtualQueue, FormattedCfgVirtualQueue>();
			container.RegisterType<IFormattedCfgInteractionQueue, FormattedCfgInteractionQueue>();
		    container.RegisterType<IFormattedCfgRoutingPoint, FormattedCfgRoutingPoint>();
            container.RegisterType<IFormattedCfgAgent, FormattedCfgAgent>();
			container.RegisterType<IFormattedCfgAgentGroup, FormattedCfgAgentGroup>();
			container.RegisterType<IFormattedfgSkill, FormattedCfgSkill>();
            container.RegisterType<IFormattedCfgApplication, FormattedCfgApplication>();
			container.RegisterType<IFormattedDisplayLabel, FormattedDisplayLabel>();
			container.RegisterType<IFormattedCfgContact, FormattedCfgContact>();
			container.RegisterType<IFormattedCfgBusinessAttribute, FormattedCfgBusinessAttribute>();
			container.RegisterType<IFormattedCfgInteractionWorkbin, FormattedCfgInteractionWorkbin>();
			
			// Formatted model wrappers are all transient: every resolve gives a new object.
			container.RegisterType<IFormattedCase, FormattedCase>();
			container.RegisterType<IFormattedBundle, FormattedBundle>();
			container.RegisterType<IFormattedParty, FormattedParty>();
			container.RegisterType<IFormattedBundleParty, FormattedBundleParty>();
			container.RegisterType<IFormattedInteractionVoice, FormattedInteractionVoice>();
			container.RegisterType<IFormattedInteractionIM, FormattedInteractionIM>();
            container.RegisterType<IFormattedChatAgentParty, FormattedChatAgentParty>();

			// Routingbase
            container.RegisterType<IRoutingBasedManager, RoutingBasedManager>(new ContainerControlledLifetimeManager());
			container.RegisterType<IRoutingBasedTargetObject, RoutingBasedTargetObject>();
			container.RegisterType<IRoutingBaseInformation, RoutingBaseInformation>();

			// Sound
			container.RegisterType<IJukebox, Jukebox>(new ContainerControlledLifetimeManager());
			container.RegisterType<ISong, Song>();
			container.RegisterType<IDSFrontEnd, DSFrontEnd>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDSPlayer, DSPlayer>();

            container.RegisterType<IBroadcastManager, BroadcastManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IBroadcastMessage, BroadcastMessage>();
            container.RegisterType<IBroadcastMessageSystem, BroadcastMessageSystem>();

            // The publisher is constructed here rather than by the container and is registered
            // under two interfaces. Resolving either IMediaPublisher or IMediaPublisherSubscriber
            // therefore returns this one object, so whatever is published through one interface
            // reaches subscribers registered through the other.
            var mediaPublisher = new MediaPublisher();
            container.RegisterInstance<IMediaPublisher>(mediaPublisher, new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMediaPublisherSubscriber>(mediaPublisher, new ContainerControlledLifetimeManager());

            container.RegisterType<ILuceneHelper, LuceneHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IKVListDirectory, KVListDirectory>();

            container.RegisterType<ITerminalServerHelper, TerminalServerHelper>(new ContainerControlledLifetimeManager());

			// chain of command
            container.RegisterType<IRequestChainOfCommandController, RequestChainOfCommandController>(new ContainerControlledLifetimeManager());

			container.RegisterType<IContextManager, ContextManager>(new ContainerControlledLifetimeManager());

            // media
            container.RegisterType<IMediaController, MediaController>(new ContainerControlledLifetimeManager());

            // Timer
            container.RegisterType<IInactivityTimer, InactivityTimer>(new ContainerControlledLifetimeManager());

            // disaster recovery
            container.RegisterType<ICfgDisasterRecoveryPrefCheck, CfgDisasterRecoveryPrefCheck>(new ContainerControlledLifetimeManager());
            // The disaster-recovery and data-center helpers are all container-controlled
            // singletons, each shared by every resolver of its interface.
            container.RegisterType<ICfgDisasterRecovery, CfgDisasterRecovery>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICfgDisasterRecoveryCluster, CfgDisasterRecoveryCluster>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDataCenterManager, DataCenterManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDataCenterHelper, DataCenterHelper>(new ContainerControlledLifetimeManager());

            // data center feature
		    container.RegisterType<IDataCenterConfigurationServerManager, DataCenterConfigurationServerManager>(new ContainerControlledLifetimeManager());
            // Unlike its manager above, IDataCenterConfigurationServer is transient, so each
            // resolve yields a separate object.
            container.RegisterType<IDataCenterConfigurationServer, DataCenterConfigurationServer>();
            
            container.RegisterType<IClusterApplication, ClusterApplication>();
            container.RegisterType<IConnectionHelper, ConnectionHelper>(new ContainerControlledLifetimeManager());
		    container.RegisterType<IEServicesManager, EServicesManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMmsHelper, MmsHelper>(new ContainerControlledLifetimeManager());

            // This is a named registration, so it is returned when all
            // IDispositionCodeEnablementExtension registrations are resolved together with
            // ResolveAll, which yields only named entries.
            container.RegisterType<IDispositionCodeEnablementExtension, DefaultDispositionCodeEnablementExtension>("DefaultForAll");
		}

		#endregion


		#region Commands Registration

		/// <summary>
		/// Registers one chain of command with the command manager taken from the container. It
		/// runs in Initialize right after type registration and before the options are created.
		/// </summary>
		private void RegisterCommands()
		{
			log.Debug("RegisterCommands()");
			var commandManager = container.Resolve<ICommandManager>();
			
			// chain of command 
			commandManager.AddCommandToChainOfCommand("InteractionSetAttachedDataWithDelay",
				new List<CommandActivator>
				{
					new CommandActivator 
					{
						// The chain "InteractionSetAttachedDataWithDelay" holds a single
						// activator, named "SetAttachedData", which supplies
						// InteractionSetAttachedDataWithDelayCommand as its command type.
						CommandType = typeof(InteractionSetAttachedDataWithDelayCommand),
						Name = "SetAttachedData"
					}
				});
		}

		#endregion
        
	}
}
