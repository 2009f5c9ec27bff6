/*
 * Sets up the voice and instant-message features of the desktop client inside a Unity container.
 * The constructor builds the voice options from configuration. Initialize then subscribes to view
 * events, sets two static trigger flags from those options, passes extra system keys to the
 * parser, registers types, places views in named regions, builds command chains, and finally
 * resolves two routing singletons so they exist from the start. A failure anywhere in that
 * registration sequence is logged as fatal and rethrown. Later, a "Login" string event binds
 * keyboard shortcuts and global hotkeys, and a "Logout" event unsubscribes the handler.
 */
#region System Namespaces

using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;
using Torravan.Desktop.Modules.Voice.DisplayFormat;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.RoutingBase;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMView;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceView;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMMouseOverDetailView;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMToolbarView;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceMouseOverDetailView;
using Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceToolbarView;
using Torravan.Desktop.Modules.Voice.Windows.MediaParam;
using Torravan.Desktop.Modules.Voice.Windows.Toaster;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;
using Torravan.Desktop.Modules.Windows.Views.Toaster;

#endregion

namespace Torravan.Desktop.Modules.Voice
{
	/// <summary>
	/// Module entry point with no access modifier, so it is internal to its assembly. The
	/// constructor prepares state, and Initialize does the setup work by calling the protected and
	/// private register helpers in a fixed order. The remaining method is the view-event handler
	/// that Initialize subscribes. Nothing here runs on its own: Initialize has to be called after
	/// construction for any registration to happen.
	/// </summary>
	class VoiceModule: IModule
	{
		#region Private Members

        /// <summary>
        /// Six extra key names passed to KeyValueCollectionParser during Initialize. The debug log
        /// then echoes them back through KeysToString. The field is static readonly, which in C#
        /// fixes only the array reference and not its elements. This class only reads the array and
        /// passes it in a single call.
        /// </summary>
        private static readonly string[] SystemKeys = new string[] { 
            "IW_RoutingBasedLocation" , 
            "GD_TransferTargetLocation" ,
            "IW_FirstMessage" ,
            "IW_AcceptWho" ,
            "IW_RejectReason" ,
            "IW_RejectWho"
        };
		/// <summary>
		/// Container shared by every method in this class. The constructor stores it, the register
		/// helpers add mappings, views and named commands to it, and Initialize and the event
		/// handler resolve services from it. Among those resolved services are the shortcut
		/// commands registered by name at the end of RegisterCommands.
		/// </summary>
		private readonly IUnityContainer container;
		/// <summary>
		/// Child logger created in the constructor from the injected logger; only this child is
		/// kept. Every step logs its entry through it. Initialize also checks its IsDebugEnabled
		/// flag before formatting the system-key dump.
		/// </summary>
		private readonly ILogger log;

		#endregion
		
		#region Public Methods

		/// <summary>
		/// Stores the container, derives the child logger and creates the voice options from the
		/// config manager. The options are created here, ahead of Initialize, which reads
		/// VoiceOptions.Default for its two trigger flags. The Login branch of the event handler
		/// reads it again for every shortcut and hotkey value.
		/// </summary>
		public VoiceModule(IUnityContainer container, ILogger log, IConfigManager configManager)
		{
			this.container = container;
			this.log = log.CreateChildLogger("VoiceModule");
			this.log.Debug("VoiceModule()");

            // VoiceOptions is reached everywhere else in this class through its type name and
            // Default. The options therefore live in static state rather than in a field of this
            // module instance.
            VoiceOptions.CreateInstance(configManager);
		}

		/// <summary>
		/// Performs the module setup after construction, in a fixed order. First the event
		/// subscription, then the two static flags, then registration of system keys, types, views
		/// and commands. Last comes the eager resolution of two routing singletons, which only
		/// succeeds because RegisterViewsAndServices has already registered their types. Everything
		/// after the flags sits in one try block, so any failure is logged as fatal before it
		/// propagates to the caller.
		/// </summary>
		public void Initialize()
		{
			log.Debug("Initialize()");

			// The handler is subscribed before any registration runs, yet its Login branch
			// resolves the named shortcut commands registered at the end of RegisterCommands. A
			// Login event is therefore handled fully only once Initialize has completed. The
			// handler unsubscribes itself on Logout, and nothing in this class subscribes it
			// again.
			container.Resolve<IViewEventManager>().Subscribe(MyEventHandler);

            // Each flag is only ever set to true here. When the matching option is false, the flag
            // keeps whatever value it already had. InteractionTriggerParties is reached through
            // its type name, so these flags are static state outside this module instance and can
            // be seen by any code that reads them.
            if (VoiceOptions.Default.IsUsedEventUserEventProtoptypeParty)
            {
                InteractionTriggerParties.IsUserEventTrigger = true;
            }
            if (VoiceOptions.Default.VoiceEnableCallMonitoringToolMode)
            {
                InteractionTriggerParties.IsCallMonitoringToolMode = true;
            }

            // Key registration, type registration, view placement, command chains and the two
            // resolutions share one catch. An exception from any of them aborts the steps after
            // it. Registrations made before the failure stay in the container, because Unity keeps
            // mappings as soon as RegisterType returns.
            try
            {
                // All six SystemKeys go to the parser in one call. The debug dump below is guarded
                // by IsDebugEnabled, so the KeysToString call and the string formatting are
                // skipped when debug output is off.
                KeyValueCollectionParser.AddKeyToParser(SystemKeys);
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Add voice system keys \nSystem Keys:{0}", KeyValueCollectionParser.KeysToString());
                }

                // The three register helpers run in this order. Type registration must come before
                // the two Resolve calls below. RegisterCommands also registers the named ICommand
                // singletons that the Login handler looks up later.
                RegisterViewsAndServices();
                RegisterViewsWithRegions();
                RegisterCommands();

                // Both interfaces are registered with ContainerControlledLifetimeManager, so these
                // calls create their single shared instances now instead of on first use
                // elsewhere. The returned objects are discarded; the lifetime manager holds them
                // for later resolves. The media object is resolved before the interaction object.
                container.Resolve<IRoutingBasedMediaVoice>();
                container.Resolve<IRoutingBasedInteractionVoice>();

            }
            catch (Exception e)
            {
                // FatalError records the exception with a message prefix. The bare throw then
                // rethrows the original exception with its stack trace intact, so the caller of
                // Initialize still sees the failure, and the container keeps whatever was
                // registered before it.
                log.FatalError("Error during the module initialization: ", e); 
                throw;
            }
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Maps interfaces to implementations in the container. Registrations without a lifetime
		/// manager get Unity's default transient lifetime, so every Resolve builds a new object.
		/// Those given ContainerControlledLifetimeManager return one shared instance per
		/// registration. Named registrations let several implementations sit under one interface
		/// without the later one replacing the earlier. Each interface here is registered unnamed
		/// at most once, so no unnamed mapping in this method overrides another.
		/// </summary>
		protected void RegisterViewsAndServices()
		{
			log.Debug("RegisterViewsAndServices()");

			// The registration name is the ToString text of MediaExtensionType.MediaVoice, so
			// anything resolving this extension by name must produce that same text. The extension
			// is kept as one shared instance.
			container.RegisterType<IMediaExtension, MediaVoiceExtension>(MediaExtensionType.MediaVoice.ToString(),
			                                              new ContainerControlledLifetimeManager());

			// The display formatter and the SIP cluster, disaster recovery, HA, media, reservation
			// and data-center types that follow are all transient. Each Resolve returns a new
			// object, so any state one of them keeps is not shared with other resolvers.
			container.RegisterType<IFormattedDisplayMediaVoice, FormattedDisplayMediaVoice>();
            container.RegisterType<ISIPClusterNodeHA, SIPClusterNodeHA>();
            container.RegisterType<ISIPDisasterRecovery, SIPDisasterRecovery>();
            container.RegisterType<ISIPClusterCheckConnection, SIPClusterCheckConnection>();
            container.RegisterType<ISIPClusterDisasterRecovery, SIPClusterDisasterRecovery>();
            container.RegisterType<ISuperHA, SuperHA>();
			container.RegisterType<IMediaVoice, MediaVoice>();
            container.RegisterType<IAgentReservationManager, AgentReservationManager>();
            container.RegisterType<ISIPClusterDataCenter, SIPClusterDataCenter>();
            // Voice media extension for the interaction manager, held as one named singleton.
            container.RegisterType<IInteractionManagerMediaExtension, InteractionManagerMediaVoiceExtension>(
				"InteractionManagerMediaVoiceExtension",
				new ContainerControlledLifetimeManager());

			// Voice and IM extensions share the IInteractionManagerInteractionExtension interface.
			// The two different names keep both registrations in the container, and each is a
			// singleton of its own.
			container.RegisterType<IInteractionManagerInteractionExtension, InteractionManagerInteractionVoiceExtension>(
				"InteractionManagerInteractionVoiceExtension",
				new ContainerControlledLifetimeManager());

			container.RegisterType<IInteractionManagerInteractionExtension, InteractionManagerInteractionIMExtension>(
				"InteractionManagerInteractionIMExtension",
				new ContainerControlledLifetimeManager());

			// Control extensions for IM and voice, named InteractionIM and InteractionVoice. As
			// with the pair above, distinct names keep both under the same interface, each as one
			// shared instance.
			container.RegisterType<IInteractionControlExtension, InteractionIMControlExtension>(
				"InteractionIM",
				new ContainerControlledLifetimeManager());

			container.RegisterType<IInteractionControlExtension, InteractionVoiceControlExtension>(
				"InteractionVoice",
				new ContainerControlledLifetimeManager());

			// Toaster controller extensions for voice and IM, again one named singleton each under
			// a shared interface.
			container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionVoiceExtension>(
				"ToasterControllerInteractionVoiceExtension",
				new ContainerControlledLifetimeManager());

			container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionIMExtension>(
				"ToasterControllerInteractionIMExtension",
				new ContainerControlledLifetimeManager());

			// Both party evaluators are shared singletons. The interaction models InteractionVoice
			// and InteractionIM just after them are transient, so each Resolve produces a separate
			// interaction object.
			container.RegisterType<IEvaluateVoiceParty, EvaluateVoiceParty>(new ContainerControlledLifetimeManager());
			container.RegisterType<IEvaluateVoiceParty2, EvaluateVoiceParty2>(new ContainerControlledLifetimeManager());
            container.RegisterType<IInteractionVoice, InteractionVoice>();
			container.RegisterType<IInteractionIM, InteractionIM>();
			
			// CommandHelper is a singleton. Of the three routing-based types, only the interaction
			// and media ones are singletons, and those two are the ones Initialize resolves
			// eagerly. IRoutingBasedVoice stays transient.
			container.RegisterType<ICommandHelper, CommandHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRoutingBasedVoice, RoutingBasedVoice>();
            container.RegisterType<IRoutingBasedInteractionVoice, RoutingBasedInteractionVoice>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<IRoutingBasedMediaVoice, RoutingBasedMediaVoice>(
                new ContainerControlledLifetimeManager());

			// Views and view models are registered as transient pairs, so each caller that
			// resolves one through this container gets its own instance rather than a shared one.
			container.RegisterType<IToasterVoiceContentView, ToasterVoiceContentView>();
			container.RegisterType<IToasterVoiceContentViewModel, ToasterVoiceContentViewModel>();

			container.RegisterType<IInteractionVoiceToolbarView, InteractionVoiceToolbarView>();
			container.RegisterType<IInteractionVoiceToolbarViewModel, InteractionVoiceToolbarViewModel>();

			container.RegisterType<IInteractionIMToolbarView, InteractionIMToolbarView>();
			container.RegisterType<IInteractionIMToolbarViewModel, InteractionIMToolbarViewModel>();

			container.RegisterType<IInteractionVoiceMouseOverDetailView, InteractionVoiceMouseOverDetailView>();
			container.RegisterType<IInteractionVoiceMouseOverDetailViewModel, InteractionVoiceMouseOverDetailViewModel>();

			container.RegisterType<IInteractionIMMouseOverDetailView, InteractionIMMouseOverDetailView>();

			// IIMCallView is the interface added to InteractionsBundleRegion in
			// RegisterViewsWithRegions. InteractionIMMainRegion names the concrete IMCallView type
			// instead.
			container.RegisterType<IIMCallView, IMCallView>();
			container.RegisterType<IIMCallViewModel, IMCallViewModel>();

			// Two unrelated IIMMessage and IIMMessageParty pairs are in scope through the using
			// directives: one in the Windows views namespace and one in this module's model. The
			// short names would be ambiguous, so the view pair is spelled out in full here.
			container.RegisterType<Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IIMMessage, Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMMessage>();
			container.RegisterType<Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IIMMessageParty, Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMMessageParty>();

			// Model.Interactions resolves relative to the enclosing Torravan.Desktop.Modules.Voice
			// namespace, which selects the model versions of the message and message-party types.
			// Both are transient.
			container.RegisterType<Model.Interactions.IIMMessage, Model.Interactions.IMMessage>();
			container.RegisterType<Model.Interactions.IIMMessageParty, Model.Interactions.IMMessageParty>();
			
			// The dial plan manager is one shared instance. Rules and dial numbers are transient,
			// so each Resolve yields a fresh rule or number object.
			container.RegisterType<IDialPlanManager, DialPlanManager>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDialPlanRule, DialPlanRule>();
			container.RegisterType<IDialNumber, DialNumber>();

			// VoiceParamView is the view later added to RefineMediaRegion under the name
			// MediaVoice; it is transient like the other views.
			container.RegisterType<IVoiceParamView, VoiceParamView>();

            // Named DefaultIM and registered without a lifetime manager, this disposition code
            // extension is transient. Every other named registration in this method is a
            // ContainerControlledLifetimeManager singleton.
            container.RegisterType<IDispositionCodeEnablementExtension, DefaultIMDispositionCodeEnablementExtension>("DefaultIM");

		}

		/// <summary>
		/// Gives the view manager lists of ViewActivator entries, one call per region name. Each
		/// entry sets the view type, the name the view has in the region, whether to activate it,
		/// and the DynamicOnly and CreateNewRegionManager settings. An entry that omits a setting
		/// leaves that property at its default. Region names are plain strings, so a misspelt name
		/// is not caught by the compiler.
		/// </summary>
		private void RegisterViewsWithRegions()
		{
			log.Debug("RegisterViewsWithRegions()");

			// The view manager is resolved here rather than stored. It must already be in the
			// container when Initialize runs, because this module does not register it.
			var viewManager = container.Resolve<IViewManager>();

			// The IM call view goes into the interactions bundle by its interface, with
			// activation, DynamicOnly and a new region manager all requested.
			viewManager.AddViewsToRegion("InteractionsBundleRegion",
												 new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IIMCallView),
				                                 				ActivateView = true,
				                                 				ViewName = "IMView",
				                                 				DynamicOnly = true,
																CreateNewRegionManager = true,
				                                 			}
				                                 	});

			// This entry names the concrete IMCallView type rather than the IIMCallView interface
			// used above. It leaves DynamicOnly unset, so that property keeps its default for this
			// view.
			viewManager.AddViewsToRegion("InteractionIMMainRegion",
                                         new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IMCallView),
				                                 				ActivateView = true,
				                                 				ViewName = "CallView",
                                                                CreateNewRegionManager = true,
				                                 			}
				                                 	});

			// Voice and IM toolbars share this region. Both set DynamicOnly and
			// CreateNewRegionManager, and they differ only in view type and view name.
			viewManager.AddViewsToRegion("BundleToolbarContainerRegion",
							   new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IInteractionVoiceToolbarView),
				                                 				ActivateView = true,
				                                 				ViewName = "InteractionVoiceToolbarView",
				                                 				DynamicOnly = true,
                                                                CreateNewRegionManager = true
				                                 			},
                                                        new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IInteractionIMToolbarView),
				                                 				ActivateView = true,
				                                 				ViewName = "InteractionIMToolbarView",
				                                 				DynamicOnly = true,
																CreateNewRegionManager = true,
				                                 			}
				                                 	});

			// The same two toolbar view types, names and settings are added again to the
			// interaction bar region, so each region holds its own pair of entries. Both toolbar
			// views are registered as transient, so resolving them through the container for each
			// region gives separate instances.
			viewManager.AddViewsToRegion("InteractionBarToolbarRegion",
							   new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
															ViewType = typeof (IInteractionVoiceToolbarView),
				                                 			ActivateView = true,
				                                 			ViewName = "InteractionVoiceToolbarView",
															DynamicOnly = true,
															CreateNewRegionManager = true
															},
				                                        new ViewActivator
				                                            {
															ViewType = typeof (IInteractionIMToolbarView),
				                                 			ActivateView = true,
				                                 			ViewName = "InteractionIMToolbarView",
															DynamicOnly = true,
															CreateNewRegionManager = true,
				                                 			}
				                                 	});

			// The toaster content entry sets DynamicOnly but not CreateNewRegionManager. It is the
			// only entry in this method that leaves that property at its default.
			viewManager.AddViewsToRegion("ToasterContentRegion",
							   new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IToasterVoiceContentView),
				                                 				ViewName =  "ToasterVoiceContentView",
				                                 				ActivateView = true,
				                                 				DynamicOnly = true
				                                 			}
				                                 	});

			// The voice parameter view goes into the media refinement region under the name
			// MediaVoice, with activation, DynamicOnly and a new region manager.
			viewManager.AddViewsToRegion("RefineMediaRegion",
							   new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IVoiceParamView),
				                                 				ActivateView = true,
				                                 				ViewName = "MediaVoice",
																CreateNewRegionManager = true,
																DynamicOnly = true
				                                 			},
				                                 	});


            // Mouse-over detail views for voice and IM both go into the tooltip region, each with
            // DynamicOnly and a new region manager.
            viewManager.AddViewsToRegion("InteractionToolTipCaseDetailRegion",
                               new List<ViewActivator>
				                                 	{
				                                 		new ViewActivator
				                                 			{
				                                 				ViewType = typeof (IInteractionVoiceMouseOverDetailView),
				                                 				ActivateView = true,
				                                 				ViewName = "InteractionVoiceMouseOverDetailView",
                                                                DynamicOnly = true,
																CreateNewRegionManager = true,
				                                 			},
				                                 		new ViewActivator
				                                 			{
																ViewType = typeof (IInteractionIMMouseOverDetailView),
				                                 				ActivateView = true,
				                                 				ViewName = "InteractionIMMouseOverDetailView",
                                                                DynamicOnly = true,
																CreateNewRegionManager = true,
				                                 			},
				                                 	});
		}

		/// <summary>
		/// Builds named command chains in the command manager. Each call passes a chain name and an
		/// ordered list of CommandActivator entries, and each entry pairs a command type with a
		/// step name. Where a chain has several steps, checks and preparation such as reservation
		/// checks, end prompts and call-monitoring setup are listed ahead of the step that does the
		/// work. Three calls insert into chains not built here and are skipped when those chains
		/// are missing. The method ends by registering three shortcut commands as named ICommand
		/// singletons.
		/// </summary>
		private void RegisterCommands()
		{
			log.Debug("RegisterCommands()");

			// The command manager is resolved from the container. Like the view manager, it is not
			// registered by this module.
			var commandManager = container.Resolve<ICommandManager>();

			// Logging on has a single step. Logging off lists the agent reservation check ahead of
			// the log-off command.
			commandManager.AddCommandToChainOfCommand("MediaVoiceLogOn",
			                                          new List<CommandActivator>
			                                          	{
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (LogOnVoiceCommand),
			                                          				Name = "LogOn"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("MediaVoiceLogOff",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
                                                                    CommandType = typeof(CheckAgentReservationVoiceChangeStateCommand),
			                                          				Name = "CheckAgentReservationChangeState"
			                                          			},
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (LogOffVoiceCommand),
			                                          				Name = "LogOff"
			                                          			},
			                                          	});

			// Ready has no reservation check. NotReady lists
			// CheckAgentReservationVoiceChangeStateCommand first, as LogOff does and DNDOn does
			// below. DNDOff, like Ready, holds only its own command.
			commandManager.AddCommandToChainOfCommand("MediaVoiceReady",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
																	CommandType = typeof (ReadyVoiceCommand),
			                                          				Name = "Ready"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("MediaVoiceNotReady",
			                                          new List<CommandActivator>
			                                          	{
                                                                new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CheckAgentReservationVoiceChangeStateCommand),
			                                          				Name = "CheckAgentReservationChangeState"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (NotReadyVoiceCommand),
			                                          				Name = "NotReady"
			                                          			},
															
			                                          	});

			commandManager.AddCommandToChainOfCommand("MediaVoiceDNDOn",
			                                          new List<CommandActivator>
			                                          	{
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CheckAgentReservationVoiceChangeStateCommand),
			                                          				Name = "CheckAgentReservationChangeState"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (DNDOnVoiceCommand),
			                                          				Name = "DNDOn"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("MediaVoiceDNDOff",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (DNDOffVoiceCommand),
			                                          				Name = "DNDOff"
			                                          			},
			                                          	});

			// ApplicationClose is not built in this method, so the insertion is guarded by a
			// CommandsByName lookup and skipped when that chain is absent when this runs. The exit
			// reservation check is placed after the step named ChannelsLogOff in that chain.
			if (commandManager.CommandsByName.ContainsKey("ApplicationClose"))
			{
			    commandManager.InsertCommandToChainOfCommandAfter(
			        "ApplicationClose",
			        "ChannelsLogOff",
			        new List<CommandActivator>
			            {
			                new CommandActivator
			                    {
                                    CommandType = typeof (CheckAgentReservationVoiceIsItPossibleToExitCommand),
			                        Name = "CheckAgentReservationForExit"
			                    },
			            });
			}


			// From here to the listen chains, most call-control chains hold one command. The
			// exceptions are release, reconnect, transfer and conference initiation, and
			// conference deletion.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceAnswerCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AnswerCallCommand),
			                                          				Name = "AnswerCall"
			                                          			},
			                                          	});

			// Release lists PromptForEndVoiceCommand, step name PromptEnd, ahead of
			// ReleaseCallCommand. The reconnect chain further down uses the same prompt step
			// before ReconnectCallCommand.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceReleaseCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (PromptForEndVoiceCommand),
			                                          				Name = "PromptEnd"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ReleaseCallCommand),
			                                          				Name = "ReleaseCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceRedirectCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (RedirectCallCommand),
			                                          				Name = "RedirectCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceHoldCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (HoldCallCommand),
			                                          				Name = "HoldCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceRetrieveCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (RetrieveCallCommand),
			                                          				Name = "RetrieveCall"
			                                          			},
			                                          	});

			// Transfer initiation lists SetCallMonitoringGlobalCallUUIDCommand before
			// InitTransferCommand, under the step name GlobalCallUUID. The conference chain below
			// uses the same command type under a different step name,
			// CallMonitoringGlobalCallUUID. Anything that locates that step by name must therefore
			// use the name from the chain in question.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceInitTransfer",
			                                          new List<CommandActivator>
			                                          	{
															new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SetCallMonitoringGlobalCallUUIDCommand),
			                                          				Name = "GlobalCallUUID"
			                                          			},
															new CommandActivator
			                                          			{
			                                          				CommandType = typeof (InitTransferCommand),
			                                          				Name = "InitTransfer"
			                                          			},
			                                          	});

			// The single-step transfer and conference chains hold only their own command, without
			// the call-monitoring step that the two-step variants list first.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceSingleStepTransfer",
			                                          new List<CommandActivator>
			                                          	{
		                                          		new CommandActivator
		                                          			{
		                                          				CommandType = typeof (SingleStepTransferCommand),
		                                          				Name = "SingleStepTransfer"
		                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceInitConference",
			                                          new List<CommandActivator>
			                                          	{
															new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SetCallMonitoringGlobalCallUUIDCommand),
			                                          				Name = "CallMonitoringGlobalCallUUID"
			                                          			},
															new CommandActivator
			                                          			{
			                                          				CommandType = typeof (InitConferenceCommand),
			                                          				Name = "InitConference"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceSingleStepConference",
			                                          new List<CommandActivator>
			                                          	{
													new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SingleStepConferenceCommand),
			                                          				Name = "SingleStepConference"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceCompleteTransfer",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CompleteTransferCommand),
			                                          				Name = "CompleteTransfer"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceCompleteConference",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CompleteConferenceCommand),
			                                          				Name = "CompleteConference"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceAlternateCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AlternateCallCommand),
			                                          				Name = "AlternateCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceReconnectCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (PromptForEndVoiceCommand),
			                                          				Name = "PromptEnd"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ReconnectCallCommand),
			                                          				Name = "ReconnectCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceResume",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ResumeCommand),
			                                          				Name = "Resume"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceMuteOn",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (MuteOnCommand),
			                                          				Name = "MuteOn"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceMuteOff",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (MuteOffCommand),
			                                          				Name = "MuteOff"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceSendDTMF",
			                                          new List<CommandActivator>
			                                          	{
            new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SendDTMFCommand),
			                                          				Name = "SendDTMF"
			                                          			},
			                                          	});

			// Removing a party from a conference lists SetCallMonitoringLocationCommand, step name
			// CallMonitoringLocation, before DeleteFromConferenceCommand.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceDeleteFromConference",
			                                          new List<CommandActivator>
			                                          	{
															new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SetCallMonitoringLocationCommand),
			                                          				Name = "CallMonitoringLocation"
			                                          			},
															new CommandActivator
			                                          			{
			                                          				CommandType = typeof (DeleteFromConferenceCommand),
			                                          				Name = "DeleteFromConference"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceListenDisconnect",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ListenDisconnectCommand),
			                                          				Name = "ListenDisconnect"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceListenReconnect",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ListenReconnectCommand),
			                                          				Name = "ListenReconnect"
			                                          			},
			                                          	});

			// Making a call is the longest chain here, with five steps in this order: the agent
			// reservation check, CleanUpVoiceInteractionCommand, validation of editable
			// interaction data, the call-monitoring global call UUID step, and finally
			// MakeCallCommand. The GlobalCallUUID step name matches the one in the transfer chain.
			commandManager.AddCommandToChainOfCommand("MediaVoiceMakeCall",
			                                          new List<CommandActivator>
			                                          	{
                                                        new CommandActivator
                                                            {
                                                                CommandType = typeof (CheckAgentReservationVoiceMakeCallCommand),
                                                                Name = "CheckAgentReservationMakeCall"
                                                            },
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CleanUpVoiceInteractionCommand),
			                                          				Name = "CleanUpInteractionCode"
			                                          			},
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ValidateEditableDataInteractionCommand),
			                                          				Name = "ValidateEditableDataInteraction"
			                                          			},
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SetCallMonitoringGlobalCallUUIDCommand),
			                                          				Name = "GlobalCallUUID"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (MakeCallCommand),
			                                          				Name = "MakeCall"
			                                          			},
			                                          	});

			// In the IM chains, making an IM, starting a session and sending a message each have
			// one step. Releasing lists PromptForEndIMCommand ahead of ReleaseIMCommand, the same
			// pattern as the voice release chain.
			commandManager.AddCommandToChainOfCommand("MediaVoiceMakeIM",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (MakeIMCommand),
			                                          				Name = "MakeIM"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("MediaVoiceStartIMSession",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (StartIMCommand),
			                                          				Name = "Start"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionIMSendMessage",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (SendMessageCommand),
			                                          				Name = "SendMessage"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionIMReleaseIM",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (PromptForEndIMCommand),
			                                          				Name = "PromptEnd"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ReleaseIMCommand),
			                                          				Name = "Release"
			                                          			},
			                                          	});

			// Toaster chains for IM reject and accept, and for preview accept and decline, each
			// hold one step. The step names Accept and Decline recur across several chains with
			// different command types.
			commandManager.AddCommandToChainOfCommand("ToasterInteractionIMReject",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (RejectIMCommand),
			                                          				Name = "Reject"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("ToasterInteractionIMAccept",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AcceptIMCommand),
			                                          				Name = "Accept"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("ToasterAcceptPreview",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AcceptPreviewCommand),
			                                          				Name = "Accept"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("ToasterDeclinePreview",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (DeclinePreviewCommand),
			                                          				Name = "Decline"
			                                          			},
			                                          	});

			// Recording control: start, pause, resume and stop each map to a single-command chain
			// of their own.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceRecordCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (RecordCallCommand),
			                                          				Name = "RecordCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoicePauseRecordCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (PauseRecordCallCommand),
			                                          				Name = "PauseRecordCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceResumeRecordCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ResumeRecordCallCommand),
			                                          				Name = "ResumeRecordCall"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceStopRecordCall",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (StopRecordCallCommand),
			                                          				Name = "StopRecordCall"
			                                          			},
			                                          	});

			// Reporting bad media quality is a single-step chain.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceReportBadQualityOfMedia",
													  new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
																	CommandType = typeof (ReportBadQualityOfMediaCommand),
																	Name = "ReportBadQualityOfMedia"
			                                          			},
			                                          	});

			// Voice close check lists the mark-done check first, then completion of the
			// disposition code, then validation of editable data. The IfPossibleCloseInteraction
			// chain further down repeats the first two steps but ends with CloseInteractionCommand
			// instead of the validation.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceIsPossibleToClose",
													  new List<CommandActivator>
			                                          	{
													            new CommandActivator
			                                          			{
			                                          				CommandType = typeof (PossibleToMarkDoneCommand),
			                                          				Name = "IsPossibleToMarkDone"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CompleteVoiceDispositionCodeCommand),
			                                          				Name = "CompleteDispositionCode"
			                                          			},
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (ValidateEditableDataInteractionCommand),
			                                          				Name = "ValidateEditableDataInteraction"
			                                          			},
			                                          	});

			// The IM close check is a single InteractionIMPossibleToClose step. The same type
			// opens the InteractionIMClose chain below.
			commandManager.AddCommandToChainOfCommand("InteractionIMIsPossibleToClose",
													  new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (InteractionIMPossibleToClose),
			                                          				Name = "IsPossibleToClose"
			                                          			},
			                                          	});

            // BundleClose is not built here either. When it exists, the bundle disposition code
            // step is inserted right after its step named IsPossibleToClose; otherwise nothing is
            // added.
            if (commandManager.CommandsByName.ContainsKey("BundleClose"))
            {
                commandManager.InsertCommandToChainOfCommandAfter(
                    "BundleClose",
                    "IsPossibleToClose",
                    new List<CommandActivator>
			            {
			                new CommandActivator
			                    {
			                        CommandType = typeof (CompleteVoiceDispositionCodeOnBundleCommand),
			                        Name = "CompleteDispositionCodeOnBundle"
			                    },
			            });
            }

		    // CloseInteractionCommand appears in three chains: this one,
		    // IfPossibleCloseInteraction and InteractionVoiceBeforeClose. Each time it has the
		    // step name Close.
		    commandManager.AddCommandToChainOfCommand("InteractionVoiceClose",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CloseInteractionCommand),
			                                          				Name = "Close"
			                                          			},
			                                          	});

			// Lists, in order, the mark-done check, disposition code completion and close. The
			// first two step names match those of the same command types in the IsPossibleToClose
			// chain above.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceIfPossibleCloseInteraction",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (PossibleToMarkDoneCommand),
			                                          				Name = "IsPossibleToMarkDone"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CompleteVoiceDispositionCodeCommand),
			                                          				Name = "CompleteDispositionCode"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CloseInteractionCommand),
			                                          				Name = "Close"
			                                          			},
			                                          	});

			// Closing an IM lists the close check before CloseIMInteractionCommand.
			commandManager.AddCommandToChainOfCommand("InteractionIMClose",
			                                          new List<CommandActivator>
			                                          	{
																new CommandActivator
			                                          			{
			                                          				CommandType = typeof (InteractionIMPossibleToClose),
			                                          				Name = "IsPossibleToClose"
			                                          			},
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CloseIMInteractionCommand),
			                                          				Name = "Close"
			                                          			},
			                                          	});

			// Auto-closing a consultation is a single step.
			commandManager.AddCommandToChainOfCommand("InteractionVoiceAutoCloseConsult",
													  new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AutoCloseConsultationCommand),
			                                          				Name = "AutoCloseConsult"
			                                          			},
			                                          	});


			// Accept, decline and their preview variants for general interactions each hold one
			// command.
			commandManager.AddCommandToChainOfCommand("ToasterInteractionAccept",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AcceptInteractionCommand),
			                                          				Name = "Accept"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("ToasterInteractionDecline",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (DeclineInteractionCommand),
			                                          				Name = "Decline"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("ToasterInteractionPreviewAccept",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (AcceptPreviewInteractionCommand),
			                                          				Name = "Accept"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("ToasterInteractionPreviewDecline",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (DeclinePreviewInteractionCommand),
			                                          				Name = "Decline"
			                                          			},
			                                          	});

			commandManager.AddCommandToChainOfCommand("InteractionVoiceBeforeClose",
					                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
			                                          				CommandType = typeof (CloseInteractionCommand),
			                                          				Name = "Close"
			                                          			},
			                                          	});

            // Second guarded insertion into ApplicationClose. This one goes before the step named
            // IsPossibleToClose, and its own step name is MediaVoiceIsPossibleToClose. Both
            // ApplicationClose insertions depend on that chain being present when RegisterCommands
            // runs.
            if (commandManager.CommandsByName.ContainsKey("ApplicationClose"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "ApplicationClose",
                    "IsPossibleToClose",
                    new List<CommandActivator>
			            {
			                new CommandActivator
			                    {
			                        CommandType = typeof (IsPossibleToCloseApplicationCommand),
			                        Name = "MediaVoiceIsPossibleToClose"
			                    },
			            });
            }

		    // The chain and the command type share the name ReportInFocusTimeTlib; the step itself
		    // is named TReportInFocusTime.
		    commandManager.AddCommandToChainOfCommand("ReportInFocusTimeTlib",
			                                          new List<CommandActivator>
			                                          	{
			                                          		new CommandActivator
			                                          			{
                                                                    CommandType = typeof(ReportInFocusTimeTlib),
			                                          				Name = "TReportInFocusTime"
			                                          			},
			                                          	});

            // These three shortcut commands are registered on the container as named ICommand
            // singletons, not as chains. The Login handler resolves the release and hold commands
            // by these exact names. The singleton lifetime means every such lookup returns the
            // same instance.
            container.RegisterType<ICommand, GlobalAnswerCallShortcutCommand>(
                "GlobalAnswerCallShortcutCommand",
                new ContainerControlledLifetimeManager());

            container.RegisterType<ICommand, GlobalReleaseCallShortcutCommand>(
                "GlobalReleaseCallShortcutCommand",
                new ContainerControlledLifetimeManager());

            container.RegisterType<ICommand, GlobalHoldCallShortcutCommand>(
                "GlobalHoldCallShortcutCommand",
                new ContainerControlledLifetimeManager());

		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Handles view events that arrive as strings. Any other event object, and any string other
		/// than Login or Logout, is ignored. Login registers input bindings with the shortcut
		/// values read from VoiceOptions.Default and WindowsOptions.Default at that moment. Logout
		/// unsubscribes this handler.
		/// </summary>
		private void MyEventHandler(object eventObject)
		{
			// The is test keeps the cast in the switch from throwing on non-string events; a null
			// event also fails the test and is ignored.
			if (eventObject is string)
			{
				switch ((string)eventObject)
				{
					case "Login":
                    {
						// The keyboard manager is resolved on each Login rather than kept in a
						// field. Each RegisterInputBinding call pairs a routed command from a
						// toolbar view with a shortcut value from the options, the Options binding
						// source and a dotted string identifier.
						var keyboardManager = container.Resolve<IKeyboardManager>();

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.AnswerCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceAnswerCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.answer-call");

                        // Release gets two bindings to ReleaseCallRoutedCommand. One uses the
                        // general interaction disconnect shortcut from WindowsOptions, and the
                        // next call uses the voice-specific release shortcut.
                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.ReleaseCallRoutedCommand,
                            WindowsOptions.Default.ShortcutInteractionDisconnect,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.disconnect");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.ReleaseCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceReleaseCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.release-call");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.ReconnectCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceReconnectCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.reconnect-call");

                        // Hold and resume use separate option values and separate routed commands,
                        // so each can be given its own key.
                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.HoldCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceHoldCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.hold-call");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.ResumeCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceResumeCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.resume-call");

                        // Single-step transfer and conference each get their own shortcut, bound
                        // to the matching toolbar routed commands.
                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.SingleStepTransferRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceSingleStepTransfer,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.single-step-transfer");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.SingleStepConferenceRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceSingleStepConference,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.single-step-conference");

                        // The four recording shortcuts bind start, stop, pause and resume to their
                        // routed commands on the voice toolbar view.
                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.StartRecordingCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceStartRecordingCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.start-recording-call");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.StopRecordingCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceStopRecordingCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.stop-recording-call");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.PauseRecordingCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoicePauseRecordingCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.pause-recording-call");

                        keyboardManager.RegisterInputBinding(
                            InteractionVoiceToolbarView.ResumeRecordingCallRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionVoiceResumeRecordingCall,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.voice.resume-recording-call");

                        // The only IM binding here is release, which uses the routed command from
                        // the IM toolbar view.
                        keyboardManager.RegisterInputBinding(
                            InteractionIMToolbarView.ReleaseRoutedCommand,
                            VoiceOptions.Default.ShortcutInteractionIMRelease,
                            KeyBindingSource.Options,
                            "keyboard.shortcut.interaction.im.release");

                        // Hotkey
                        keyboardManager.RegisterInputBinding(
                            container.Resolve<ICommand>(
                            "GlobalReleaseCallShortcutCommand"),
                            VoiceOptions.Default.HotkeyReleaseActiveVoiceCall,
                            KeyBindingSource.HotkeyOptions,
                            null,
                            "GlobalReleaseCallShortcutCommand"
                            ,"keyboard.hotkey.release-active-call");

                        // Hotkeys use the HotkeyOptions source and a container-resolved ICommand
                        // instead of a routed command. They pass null in the fourth position and
                        // add the registration name before the dotted identifier. The names must
                        // match those registered in RegisterCommands, or Unity's Resolve throws
                        // for the missing named mapping.
                        keyboardManager.RegisterInputBinding(
                            container.Resolve<ICommand>(
                            "GlobalHoldCallShortcutCommand"),
                            VoiceOptions.Default.HotkeyHoldActiveVoiceCall,
                            KeyBindingSource.HotkeyOptions,
                            null,
                            "GlobalHoldCallShortcutCommand",
                            "keyboard.hotkey.hold-active-call");

					    break;
					}
					// Logout removes this handler from the view event manager. Only Initialize
					// subscribes it, so later Login events on this instance no longer register
					// bindings.
					case "Logout":
						container.Resolve<IViewEventManager>().Unsubscribe(MyEventHandler);
						break;
					// Any other string falls through to this empty default.
					default:
						break;
				}
			}
		}

		#endregion
	}
}
