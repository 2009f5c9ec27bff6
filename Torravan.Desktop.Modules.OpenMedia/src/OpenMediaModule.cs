/*
 * Wires the open media channel into the desktop application: Initialize maps interfaces to
 * implementations in the Unity container, places three views into named regions, builds named
 * command chains and keyboard shortcuts, then listens to application-wide view events. The
 * constructor has to run first because it creates the OpenMediaOptions instance whose Default
 * shortcuts RegisterCommands reads. Inside Initialize the type mappings come before everything
 * else, because the routing object, the region views, the connection state and the agent object
 * are all resolved from those mappings afterwards. After setup, MyEventHandler reacts to two
 * string events. One logs the multimedia place on when its group is empty; the other undoes the
 * subscription and the connection-state registration and logs off in management mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Windows;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;
using Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.ContactDetail;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatConsultToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia
{
	/// <summary>
	/// Keeps the container, logger and event manager from construction for use by Initialize and
	/// the event handler; its only other state is the connection-state object acquired during
	/// Initialize.
	/// </summary>
	internal class OpenMediaModule : IModule
	{
		#region Members

		/// <summary>
		/// Used both to register types during Initialize and to resolve services later, including
		/// inside MyEventHandler long after start-up.
		/// </summary>
		private readonly IUnityContainer container;
		private readonly ILogger log;
		/// <summary>
		/// Needed twice: to subscribe MyEventHandler at the end of Initialize and to unsubscribe it
		/// when the Logout event arrives.
		/// </summary>
		private readonly IViewEventManager viewEventManager;
		/// <summary>
		/// Not readonly because it is only resolved during Initialize; it stays null until then,
		/// which is why the Logout branch checks it before calling Unregister.
		/// </summary>
		private IUcsConnectionState ucsConnectionState;
		#endregion

		#region Constructor & Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenMediaModule"/> class.
		/// </summary>
		public OpenMediaModule(
			IUnityContainer container,
			ILogger log,
			IConfigManager configManager,
			IViewEventManager viewEventManager)
		{
			this.container = container;
			this.viewEventManager = viewEventManager;

			// Every later log message, including the fatal one in Initialize, goes through this
			// child logger rather than the injected one.
			this.log = log.CreateChildLogger("OpenMediaModule");
			this.log.Debug("OpenMediaModule()");

			// Creating the options here, before Initialize, matters because RegisterCommands reads
			// OpenMediaOptions.Default for every keyboard shortcut it binds.
			OpenMediaOptions.CreateInstance(configManager);
		}
		#endregion

		#region IModule Members

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
			this.log.Debug("Initialize()");
			// Any failure in the steps below is logged as fatal and then rethrown, so the caller
			// still sees that start-up failed.
			try
			{
				// Must run first: the routing object resolved next, the views placed in regions
				// and the connection state are all obtained through the mappings made here.
				// Resolving IRoutingBaseMediaOpenMedia right after it builds that singleton during
				// start-up rather than on its first use elsewhere.
				this.RegisterViewsAndServices();

				// Create OpenMediaTeamCommunicator object
				container.Resolve<IRoutingBaseMediaOpenMedia>(); 

				// Region setup names the view interfaces registered above, so it must follow
				// RegisterViewsAndServices.
				this.RegisterViewsWithRegions();
				// Also binds keyboard shortcuts, which read the OpenMediaOptions created in the
				// constructor.
				this.RegisterCommands();

				// Resolves the singleton registered for IUcsConnectionState and keeps it, so
				// Logout calls Unregister on the same instance that was registered here.
				this.ucsConnectionState = container.Resolve<IUcsConnectionState>();
				ucsConnectionState.Register();

				// Subscribed last, so events only reach the handler once every step above has
				// succeeded; an exception earlier leaves the module unsubscribed.
				this.viewEventManager.Subscribe(this.MyEventHandler);
			}
			catch (Exception e)
			{
				// Convert.ToString on the exception yields its full text, including message, inner
				// exceptions and stack trace, not just the message.
				this.log.FatalError("Error during the module initialization: " + Convert.ToString(e));
				// A bare throw rethrows the same exception with its original stack trace intact.
				throw;
			}
		}
		#endregion OpenMediaModule Members
		#region Private Methods
		/// <summary>
		/// Registers the views and services.
		/// </summary>
		protected void RegisterViewsAndServices()
		{
			// Each call only adds a mapping, so order matters only where the same interface and
			// name would be registered twice; a later registration of the same pair replaces the
			// earlier one.
			this.log.Debug("RegisterViewsAndServices()");

			#region Agents
			// ContainerControlledLifetimeManager makes Unity return one shared instance per
			// container. MyEventHandler relies on this, because its Resolve calls get the same
			// agent object the rest of the module uses.
			container.RegisterType<IAgentMultimedia, AgentMultimedia>(
					new ContainerControlledLifetimeManager());
			// No lifetime manager means Unity's default transient lifetime: every Resolve builds a
			// new MediaOpenMedia, unlike its extension below, which is shared.
			container.RegisterType<IMediaOpenMedia, MediaOpenMedia>(
					);
			// Registered under a name so that several IMediaExtension implementations, this one
			// and the bundle one below, exist side by side; an unnamed registration holds only one
			// mapping per interface.
			container.RegisterType<IMediaExtension, MediaOpenMediaExtension>("MediaOpenMedia", new ContainerControlledLifetimeManager());
			/// MediaBundle
			container.RegisterType<IMediaBundleOpenMedia, MediaBundleOpenMedia>();
			// Same pattern for the bundle variant: the media object above is transient, while its
			// named extension is a singleton.
			container.RegisterType<IMediaExtension, MediaBundleOpenMediaExtension>("MediaBundleOpenMedia", new ContainerControlledLifetimeManager());

			// Singleton, so the instance registered in Initialize is the one unregistered on
			// Logout.
			container.RegisterType<IUcsConnectionState, UcsConnectionState>(
					new ContainerControlledLifetimeManager());

			#endregion Agents

			#region Interactions

			// The two interaction-manager media extensions use distinct names; reusing one name
			// for the same interface would let the later registration overwrite the earlier.
			container.RegisterType<IInteractionManagerMediaExtension, InteractionManagerMediaOpenMediaExtension>("InteractionManagerMediaOpenMediaExtension", new ContainerControlledLifetimeManager());
			/// MediaBundle
			container.RegisterType<IInteractionManagerMediaExtension, InteractionManagerMediaBundleOpenMediaExtension>("InteractionManagerMediaBundleOpenMediaExtension", new ContainerControlledLifetimeManager());

			// Only for OPEN_MEDIA
			container.RegisterType<IInteractionManagerInteractionExtension, InteractionManagerControlInteractionOpenMediaExtension>("InteractionManagerInteractionOpenMediaExtension", new ContainerControlledLifetimeManager());

			// One shared evaluator instance for the whole container.
			container.RegisterType<IEvaluateOpenMediaParty, EvaluateOpenMediaParty>(
					new ContainerControlledLifetimeManager());

			#endregion Interactions

			#region Routing

			/// Creates the singleton containing OpenMediaTeamCommunicator object
			container.RegisterType<IRoutingBaseMediaOpenMedia, RoutingBaseMediaOpenMedia>(new ContainerControlledLifetimeManager());

			#endregion

			#region Views

			#region End Workflow OpenMedia
			// View and view model are transient here, so each Resolve of these interfaces builds a
			// new object instead of returning a shared one.
			this.container.RegisterType<IEndWorkflowOpenMediaViewModel, EndWorkflowOpenMediaViewModel>();
			this.container.RegisterType<IEndWorkflowOpenMediaView, EndWorkflowOpenMediaView>();
			#endregion

			#region Toaster OpenMedia
			// The toaster extension is a named singleton, while the content view and view model
			// registered beneath it are transient.
			this.container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionOpenMediaExtension>("ToasterControllerInteractionOpenMediaExtension", new ContainerControlledLifetimeManager());
			this.container.RegisterType<IToasterOpenMediaContentView, ToasterOpenMediaContentView>();
			this.container.RegisterType<IToasterOpenMediaContentViewModel, ToasterOpenMediaContentViewModel>();
			#endregion

			#region ContactDetail OpenMedia
			// Same split as the toaster: singleton named extension, transient view and view model.
			this.container.RegisterType<IContactDetailControlExtension, OpenMediaContactDetailControlExtension>("OpenMediaContactDetailControlExtension", new ContainerControlledLifetimeManager());
			this.container.RegisterType<IOpenMediaContactDetailContentView, OpenMediaContactDetailContentView>();
			this.container.RegisterType<IOpenMediaContactDetailContentViewModel, OpenMediaContactDetailContentViewModel>();
			#endregion
			
			#region InternalConference OpenMedia
			// Transient helper types for the internal conference invite feature; each Resolve
			// gives a fresh object.
			this.container.RegisterType<IExtendedAction, ExtendAction>();
			this.container.RegisterType<IItemInvite, ItemInvite>();

			// The invite manager is a singleton, while InteractionInternalConferenceInvite below
			// is transient, so each Resolve yields a new invite object but always the same
			// manager.
			this.container.RegisterType<IInteractionInternalConferenceInviteManager, InteractionInternalConferenceInviteManager>(new ContainerControlledLifetimeManager());
			// The name InteractionInternalConferenceInvite is reused across several interfaces in
			// this block; Unity keys registrations by interface and name together, so these do not
			// collide.
			this.container.RegisterType<IInteractionManagerInteractionOpenMediaExtension, InteractionManagerInteractionOpenMediaExtensionInternalConferenceInvite>("InteractionInternalConferenceInvite", new ContainerControlledLifetimeManager());
			this.container.RegisterType<IInteractionControlExtension, InteractionInternalConferenceInviteControlExtension>("InteractionInternalConferenceInvite", new ContainerControlledLifetimeManager());
			this.container.RegisterType<IInteractionInternalConferenceInvite, InteractionInternalConferenceInvite>();
			this.container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionInternalConferenceInviteExtension>("ToasterControllerInteractionChatInviteExtension", new ContainerControlledLifetimeManager());
			this.container.RegisterType<IWorkItemToasterExtension, WorkItemToasterExtensionInternalConferenceInvite>("InteractionInternalConferenceInvite", new ContainerControlledLifetimeManager());
			#endregion
			// Shared singleton helper, registered after the conference block but still inside the
			// views section.
			this.container.RegisterType<IAttachmentsInfoHelper, AttachmentsInfoHelper>(new ContainerControlledLifetimeManager());

			#endregion
		}

		/// <summary>
		/// Registers the views with regions.
		/// </summary>
		private void RegisterViewsWithRegions()
		{
			this.log.Debug("RegisterViewsWithRegions()");

			// Resolved from the container but not registered by this module, so a mapping for it
			// must already exist when Initialize runs; resolving an unmapped interface makes Unity
			// throw.
			var viewManager = container.Resolve<IViewManager>();

			// Each call adds a list of activators to one region name; here every list holds a
			// single view. ViewType is the interface mapped in RegisterViewsAndServices, not the
			// concrete class.
			viewManager.AddViewsToRegion(
					"ToasterContentRegion",
					new List<ViewActivator>
					{
						new ViewActivator
						{
								ViewType = typeof(IToasterOpenMediaContentView), 
								ViewName = "ToasterOpenMediaContentView",
								ActivateView = true,
								DynamicOnly = true
						}
					});

			// Unlike the toaster view, this view and the contact-detail view below also set
			// CreateNewRegionManager.
			viewManager.AddViewsToRegion(
					"RootEndWorkflowOpenMediaRegion",
					new List<ViewActivator>
					{
						new ViewActivator
						{
							ViewType = typeof(IEndWorkflowOpenMediaView), 
							ActivateView = true, 
							ViewName = "EndWorkflowOpenMediaView",
							CreateNewRegionManager = true,
							DynamicOnly = true
						}
					});

			viewManager.AddViewsToRegion(
					"ContactDetailRegion",
					new List<ViewActivator>
					{
						new ViewActivator
						{
								ViewType = typeof(IOpenMediaContactDetailContentView), 
								ActivateView = true, 
								ViewName = "OpenMediaContactDetailContentView",
								DynamicOnly = true,
								CreateNewRegionManager = true
						}
					});

		}

		/// <summary>
		/// Registers the commands.
		/// </summary>
		private void RegisterCommands()
		{
			this.log.Debug("RegisterCommands()");

			// Each AddCommandToChainOfCommand call below names a chain and lists its activators in
			// order. Several chains reuse one command type under the same activator name;
			// InteractionOpenMediaCloseCommand, for example, appears as Close in the decline,
			// close, out-of-service, handling-timeout and invite-decline chains.
			var commandManager = container.Resolve<ICommandManager>();

			#region OpenMedia
			// Media OpenMedia LogOnPlace
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaLogOnPlace",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(LogOnPlaceOpenMediaCommand), Name = "LogOnPlace"}
					});

			// Media OpenMedia LogOffPlace
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaLogOffPlace",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(LogOffPlaceOpenMediaCommand), Name = "LogOffPlace"}
					});

			// Media OpenMedia LogOn
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaLogOn",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(LogOnOpenMediaCommand), Name = "LogOn"}
					});

			// Media OpenMedia LogOff
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaLogOff",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(LogOffOpenMediaCommand), Name = "LogOff"}
					});

			// Media OpenMedia Ready
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaReady",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(ReadyOpenMediaCommand), Name = "Ready"}
					});

			// Media OpenMedia NotReady
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaNotReady",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(NotReadyOpenMediaCommand), Name = "NotReady"}
					});

			// Media OpenMedia ChangeStateReason
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaChangeStateReason",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(ChangeStateReasonOpenMediaCommand), Name = "ChangeStateReason"}
					});

			// Media OpenMedia DNDOn
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaDNDOn",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(DNDOnOpenMediaCommand), Name = "DNDOn"}
					});

			// Media OpenMedia DNDOff
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaDNDOff",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(DNDOffOpenMediaCommand), Name = "DNDOff"}
					});

			// OpenMedia Interaction PlaceInQueue
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaPlaceInQueue",
				new List<CommandActivator>
				{
					// Save attributes
					new CommandActivator{CommandType = typeof(InteractionOpenMediaSaveAttachedDataCommand), Name = "SaveAttachedData"},
					// Set interaction autoclose
					new CommandActivator{CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose), Name = "SetAutoClose"},
					// Place in the queue
					new CommandActivator{CommandType = typeof(InteractionOpenMediaPlaceInQueueCommand), Name = "PlaceInQueue"},
					// Now update contact information
					new CommandActivator{CommandType = typeof(InteractionOpenMediaUpdateContactInformationCommand), Name = "UpdateContactInformation"}
				});

			// OpenMedia Interaction TransferAgent
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaTransferAgent",
				new List<CommandActivator>
				{
						// Set interaction autoclose
						new CommandActivator{CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose), Name = "SetAutoClose"},
						new CommandActivator{CommandType = typeof(InteractionOpenMediaTransferAgentCommand), Name = "TransferAgent"},
				});

			// OpenMedia Interaction ConferenceAgent
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaConferenceAgent",
				new List<CommandActivator>
				{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaConferenceAgentCommand), Name = "ConferenceAgent"}
				});

			// ToasterInteractionOpenMedia Accept
			commandManager.AddCommandToChainOfCommand(
					"ToasterInteractionOpenMediaAccept",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaAcceptCommand), Name = "Accept"}
					});

			// ToasterInteractionOpenMedia Decline
			commandManager.AddCommandToChainOfCommand(
					"ToasterInteractionOpenMediaDecline",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaDeclineCommand), Name = "Decline"},
						new CommandActivator{CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close"}
					});

			// OpenMedia Interaction Workflow
			commandManager.AddCommandToChainOfCommand(
					"InteractionOpenMediaWorkflow",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaPromptForDoneCommand), Name = "PromptDone"},
						new CommandActivator{CommandType = typeof(InteractionOpenMediaWorkflowCommand), Name = "Workflow"}
					});

			// OpenMedia Interaction Close
			commandManager.AddCommandToChainOfCommand(
					"InteractionOpenMediaClose",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close"}
					});

			// OpenMedia Interaction CloseOnOutOfService
			commandManager.AddCommandToChainOfCommand(
					"InteractionOpenMediaCloseOnOutOfService",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close"},
						new CommandActivator{CommandType = typeof(InteractionOpenMediaDeleteReferenceCommand), Name = "DeleteReference"},
					});

			// OpenMedia Interaction Restore
			commandManager.AddCommandToChainOfCommand(
					"InteractionOpenMediaRestore",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaRestoreCommand), Name = "Restore"}
					});

			// OpenMedia Interaction HandlingTimeout
			commandManager.AddCommandToChainOfCommand(
					"InteractionOpenMediaHandlingTimeout",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close"},
					});

			// OpenMedia Interaction IsItPossibleToMoveToWorkbin
			commandManager.AddCommandToChainOfCommand(
					"InteractionPossibleToMoveToWorkbin",
					new List<CommandActivator>
					{
							new CommandActivator { CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand), Name = "IsWorkbinDestinationDefined" },
					});

			// Multi handling OpenMedia Interaction PullFromWorkbin
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaPullFromWorkbinById",
				new List<CommandActivator>
				{
					// Get the interaction state from the server
					new CommandActivator{CommandType = typeof(GetInteractionStateCommand), Name = "GetInteractionState"},
                    // Check if this agent can pull the interaction
					new CommandActivator{CommandType = typeof(CanPullInteractionCommand), Name = "CanPullInteraction"},
                    // Display a warning if the interaction cannot be pull
					new CommandActivator{CommandType = typeof(DisplayWarningMessageIfPullInteractionNotPossibleCommand), Name = "DisplayWarningPullNotPossible"},
                    //Now really pull the interaction
					new CommandActivator{CommandType = typeof(PullFromWorkbinIdOpenMediaCommand), Name = "PullFromWorkbin"}
				});

			// OpenMedia Interaction GetInteractionStateById
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaGetInteractionStateById",
				new List<CommandActivator>
				{
					// Get the interaction state from the server
					new CommandActivator{CommandType = typeof(GetInteractionStateCommand), Name = "GetInteractionState"}
				});

			// OpenMedia Interaction CanPullInteraction
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaCanPullInteraction",
				new List<CommandActivator>
				{
                    // Check if this agent can pull the interaction
					new CommandActivator{CommandType = typeof(CanPullInteractionCommand), Name = "CanPullInteraction"}
				});

			// OpenMedia Interaction PullById
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaPullById",
				new List<CommandActivator>
				{
                    // Now really pull the interaction
					new CommandActivator{CommandType = typeof(PullInteractionOpenMediaCommand), Name = "PullInteraction"}
				});

			// OpenMedia Interaction MoveToQueueById
			commandManager.AddCommandToChainOfCommand(
				"InteractionManagementMoveToQueueById",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(ConfirmEmailCommand), Name = "Confirm"},
					new CommandActivator{CommandType = typeof(PlaceInQueueIdOpenMediaCommand), Name = "PlaceInQueue"}
				});

			// OpenMedia Interaction InteractionOpenMediaMoveToQueue
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaMoveToQueue",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionOpenMediaPlaceInQueueCommand), Name = "PlaceInQueue"}
				});
			
			// OpenMedia Interaction MoveToWorkbinById
			commandManager.AddCommandToChainOfCommand(
				"InteractionManagementMoveToWorkbinById",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(ConfirmEmailCommand), Name = "Confirm"},
					new CommandActivator{CommandType = typeof(MoveToWorkbinIdOpenMediaCommand), Name = "MoveToWorkbin"}
				});

			// OpenMedia Interaction InteractionOpenMediaMoveToWorkbin
			commandManager.AddCommandToChainOfCommand(
				"InteractionOpenMediaMoveToWorkbin",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionOpenMediaMoveToWorkbinCommand), Name = "MoveToWorkbin"}
				});
			
			// MultipleInteractions FromWorkbin OpenMedia
			commandManager.AddCommandToChainOfCommand(
				"MultipleInteractionsActionFromWorkbinById",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(ConfirmMultipleInteractionsCommand), Name = "Confirm"},
					new CommandActivator{CommandType = typeof(MultipleInteractionsCommand), Name = "MultipleInteractionsCommand"}
				});
						
			// MultipleInteractions FromHistory OpenMedia
			commandManager.AddCommandToChainOfCommand(
				"MultipleInteractionsActionFromHistoryById",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(ConfirmMultipleInteractionsCommand), Name = "Confirm"},
					new CommandActivator{CommandType = typeof(MultipleInteractionsCommand), Name = "MultipleInteractionsCommand"}
				});
			
			
			
			// OpenMedia TeamLead Interaction MediaTypeSetAttribute
			commandManager.AddCommandToChainOfCommand(
				"InteractionManagementSetAttachedData",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionManagementSetAttachedDataCommand), Name = "TeamLeadSetAttachedData"}
				});

			// OpenMedia TeamLead Interaction MediaTypeMarkDone
			commandManager.AddCommandToChainOfCommand(
				"InteractionManagementMarkDone",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionManagementMediaTypeMarkDoneCommand), Name = "MediaTypeMarkDone"}
				});

			// OpenMedia Interaction SetAttributeAndPutBack
			commandManager.AddCommandToChainOfCommand(
				"SetAttachedDataAndPutBack",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionEsdkSetAttachedDataCommand), Name = "EsdkSetAttachedData"},
					new CommandActivator{CommandType = typeof(InteractionOpenMediaPutBackCommand), Name = "PutBack"},
					new CommandActivator{CommandType = typeof(UpdateCaseDataInteractionsFilterCommand), Name = "UpdateCaseDataInteractionsFilter"},
				});

			// OpenMedia Esdk Interaction PutBackInOriginalLocation
			commandManager.AddCommandToChainOfCommand(
				"OpenMediaEsdkInteractionPutBackInOriginalLocation",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionOpenMediaPutBackCommand), Name = "PutBack"}
				});
			
			// OpenMedia InteractionInternalConferenceInvite SendInvite
			commandManager.AddCommandToChainOfCommand(
				"InteractionInternalConferenceInviteSendInvite",
				new List<CommandActivator>
				{
					new CommandActivator{CommandType = typeof(InteractionInternalConferenceInviteSetContextQueueCommand), Name = "SetCollaborationQueueContext"},
					new CommandActivator{CommandType = typeof(InteractionInternalConferenceInviteSetOwnerCommand), Name = "SetOwner"},
					new CommandActivator{CommandType = typeof(InteractionInternalConferenceInvitePlaceInQueueCommand), Name = "PlaceInQueueCollaboration"},
				});
			// OpenMedia Interaction InteractionInternalConferenceInvite Accept
			commandManager.AddCommandToChainOfCommand(
					"InteractionInternalConferenceInviteAccept",
					new List<CommandActivator>
					{
							new CommandActivator{CommandType = typeof(InteractionOpenMediaAcceptCommand), Name = "Accept"}
						});

			// OpenMedia Interaction InteractionInternalConferenceInvite Decline
			commandManager.AddCommandToChainOfCommand(
					"InteractionInternalConferenceInviteDecline",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(InteractionOpenMediaDeclineCommand), Name = "Decline"},
						new CommandActivator{CommandType = typeof(InteractionOpenMediaCloseCommand), Name = "Close"}
					});
						
			// OpenMedia Interaction InteractionInternalConferenceInvite ConferenceAgent
			commandManager.AddCommandToChainOfCommand(
				"InteractionInternalConferenceInviteConferenceAgent",
				new List<CommandActivator>
				{
						new CommandActivator{CommandType = typeof(InteractionInternalConferenceInviteConferenceAgentCommand), Name = "ConferenceAgent"}
				});

			// InteractionInternalConferenceInvite InteractionOpenMediaStopProcessing
			commandManager.AddCommandToChainOfCommand(
				"InteractionInternalConferenceInviteStopProcessing",
				new List<CommandActivator>
				{
						// Stop processing interaction by esdk
						new CommandActivator { CommandType = typeof(InteractionInternalConferenceInviteStopProcessingCommand), Name = "StopProcessing" }
				});
			// OpenMedia Interaction InteractionInternalConferenceInvite Pull
			commandManager.AddCommandToChainOfCommand(
				"InteractionInternalConferenceInvitePull",
				new List<CommandActivator>
				{
                    // Get the interaction properties
					new CommandActivator{CommandType = typeof(InteractionInternalConferenceInviteGetInteractionPropertiesCommand), Name = "GetInteractionProperties"},
                    //Now really pull the interaction
					new CommandActivator{CommandType = typeof(InteractionInternalConferenceInvitePullCommand), Name = "Pull"}
				});
			#endregion OpenMedia
			
			#region Add another command
			// The channels log-off chain is not built by this method, so it is checked for first
			// rather than inserting into a chain that may not exist. When it is present, the open
			// media check is placed ahead of that chain's LogOff entry so it runs before log-off.
			if (commandManager.CommandsByName.ContainsKey("AgentStateChannelsLogOff"))
			{
				// Check if it's possible to do channel log off (no open media items)
				commandManager.InsertCommandToChainOfCommandBefore(
					"AgentStateChannelsLogOff", "LogOff",
					new List<CommandActivator>
					{
						new CommandActivator{CommandType = typeof(IsItPossibleToChannelsLogOffCommand), Name = "IsItPossibleOpenMediaLogOff"}
					});
			}

			// Added unconditionally, unlike the insertion above.
			commandManager.AddCommandToChainOfCommand(
				"ReportInFocusTimeIxnlib",
				new List<CommandActivator>
				{
						new CommandActivator { CommandType = typeof(ReportInFocusTimeIxnlib), Name = "IxnReportInFocusTime" }
				});
			#endregion

			#region OpenMedia input bindings


			// Key bindings take their gestures from OpenMediaOptions.Default; the last argument is
			// the configuration key each binding is tied to. The chat consult End binding reuses
			// both the chat End shortcut and its key, so changing that one option affects both
			// toolbars.
			var inputManager = container.Resolve<IKeyboardManager>();

			// OpenMedia Chat End
			inputManager.RegisterInputBinding(
				 InteractionChatToolbarView.EndRoutedCommand,
					OpenMediaOptions.Default.ShortcutInteractionChatEnd,
					KeyBindingSource.Configuration,
					"keyboard.shortcut.interaction.chat.end");

			// OpenMedia Chat Transfer
			inputManager.RegisterInputBinding(
					InteractionChatToolbarView.TransferRoutedCommand,
					OpenMediaOptions.Default.ShortcutInteractionChatTransfer,
					KeyBindingSource.Configuration,
					"keyboard.shortcut.interaction.chat.transfer");

			// OpenMedia Chat Conference
			inputManager.RegisterInputBinding(
					InteractionChatToolbarView.ConferenceRoutedCommand,
					OpenMediaOptions.Default.ShortcutInteractionChatConference,
					KeyBindingSource.Configuration,
					"keyboard.shortcut.interaction.chat.conference");

			// OpenMedia Chat Consult End
			inputManager.RegisterInputBinding(
					InteractionChatConsultToolbarView.EndRoutedCommand,
					OpenMediaOptions.Default.ShortcutInteractionChatEnd,
					KeyBindingSource.Configuration,
					"keyboard.shortcut.interaction.chat.end");

			// OpenMedia Sms Delete
			inputManager.RegisterInputBinding(
					InteractionSmsToolbarView.DeleteRoutedCommand,
					OpenMediaOptions.Default.ShortcutInteractionSmsDelete,
					KeyBindingSource.Configuration,
					"keyboard.shortcut.interaction.sms.delete");

			// OpenMedia Sms Transfer
			inputManager.RegisterInputBinding(
					InteractionSmsToolbarView.TransferRoutedCommand,
					OpenMediaOptions.Default.ShortcutInteractionSmsTransfer,
					KeyBindingSource.Configuration,
					"keyboard.shortcut.interaction.sms.transfer");

			#endregion


		}

		/// <summary>
		/// handler of the events, sent by main application objects.
		/// </summary>
		/// <param name="eventObject"></param>
		private void MyEventHandler(object eventObject)
		{
			// Events arrive as plain objects; only strings are handled, and the as cast turns any
			// other type into null so it is ignored.
			string eventName = eventObject as string;

			if (eventName != null)
			{
				// Names are compared exactly and case-sensitively; any other string falls through
				// with no action.
				switch (eventName)
				{
				// On Loggin, the place is logged on only when its group is empty. Example: a
				// DevicePlace whose Group.Count is 0 gets LogOn; one whose group holds 2 entries
				// is left alone.
				case "Loggin":
					if (container != null)
					{
						// Returns the singleton registered in RegisterViewsAndServices, so the
						// log-on state changed here is the one the rest of the module sees.
						IAgentMultimedia agentmultimedia = container.Resolve<IAgentMultimedia>();
						// Without a device place there is no group to inspect, so nothing happens.
						if ((agentmultimedia != null) && (agentmultimedia.DevicePlace != null))
						{
							var group = agentmultimedia.DevicePlace.Group;
							if (group.Count == 0)
							{
								log.Info("Log on the place with no open media");
								agentmultimedia.LogOn();
							}
						}
					}
					break;
				// Logout tears down in reverse of setup: unsubscribe this handler, unregister the
				// connection state Initialize registered, then log off if the mode calls for it.
				case "Logout":
					// Unsubscribing first keeps later events from reaching this handler after
					// logout has begun.
					viewEventManager.Unsubscribe(this.MyEventHandler);
					if (this.ucsConnectionState != null)
						this.ucsConnectionState.Unregister();
					// Same singleton agent object as in the Loggin branch.
					IAgentMultimedia agentmultimedia2 = container.Resolve<IAgentMultimedia>();
					// Only a Mode exactly equal to Management triggers LogOff; any other value,
					// including null, leaves the place as it is.
					if ((agentmultimedia2 != null) && (agentmultimedia2.Mode == "Management"))
					{
						log.InfoFormat("Log off the place by {0}", "Management");
						agentmultimedia2.LogOff();
					}

					break;
				}
			}
		}
	#endregion
	}

}
