/*
 * Wires the team communicator into the desktop shell and ties its lifetime to the agent's login
 * session. Initialize first registers the module's types in the Unity container, places views in
 * named regions and builds its command chains, and only then resolves the manager those
 * registrations define. It then fills ContactTCView's static fields and subscribes to the login
 * and logout events. At login the handler appends an AddRecentCall step to each known interaction
 * command chain that exists, registers the lookup and starts watching the contact store's index
 * state. At logout it unregisters the lookup, stops and releases the session singletons, detaches
 * the index watcher and unsubscribes from both events, so these handlers run for at most one
 * session per Initialize.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    #region using

    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Infrastructure.Configuration;
    using Torravan.Desktop.Infrastructure.ViewManager;
    using Torravan.Desktop.Modules.Core.SDK.Contact;
    using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
    using Torravan.Desktop.Modules.Windows.Interactions;

    using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
    using Torravan.Desktop.Modules.TeamCommunicator.Common;
    using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
    using Torravan.Desktop.Modules.TeamCommunicator.Container;
    using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
    using Torravan.Desktop.Modules.TeamCommunicator.Extension;
    using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
    using Torravan.Desktop.Modules.TeamCommunicator.NewContact;
    using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
    using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
    using Torravan.Desktop.Modules.Contacts.Requests;
    using Torravan.Desktop.Infrastructure.Events;

    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Regions;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Composite.Wpf.Events;

    using Torravan.Platform.Commons.Logging;

    using System.Collections.Generic;

    using System.ComponentModel;
    using Torravan.Desktop.Modules.Core.Model.RoutingBase;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    #endregion

    /// <summary>
    /// Built by the container, which supplies the six constructor dependencies; Initialize must
    /// then be called once to register everything and hook the session events.
    /// </summary>
    public class TeamCommunicatorModule : IModule
    {
        #region Fields

        /// <summary>
        /// Used for every registration and resolution in the module; singletons registered here are
        /// the instances that the logout handler later stops and releases.
        /// </summary>
        private readonly IUnityContainer container;

        private readonly IRegionManager regionManager;

        private readonly IConfigManager configManager;

        /// <summary>The event aggregator.</summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Stays null until the login handler resolves it; the logout handler checks for null
        /// before detaching the change handler, which covers a logout without a successful login.
        /// </summary>
        private IContactRequests contactRequests;

        /// <summary>
        /// Captured at login from the contact service so AlertContactIndex can pass it as the
        /// alert's parameter.
        /// </summary>
        private string ucsApplicationName;

        /// <summary>
        /// Kept so LogoutEventHandler can remove the login subscription; without the token the
        /// strongly held subscription could not be removed.
        /// </summary>
        private SubscriptionToken subscriptionTokenLoginEvent;

        /// <summary>
        /// Removed by LogoutEventHandler itself, so after one logout this module no longer reacts
        /// to later logouts.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;

        /// <summary>The command manager.</summary>
        private readonly ICommandManager commandManager;

        /// <summary> Logger central </summary>
        private readonly ILogger log;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the injected services; nothing is registered or subscribed until Initialize
        /// runs.
        /// </summary>
        public TeamCommunicatorModule(IUnityContainer container, IRegionManager regionManager, IEventAggregator eventAggregator, ILogger log, ICommandManager commandManager, IConfigManager configManager)
        {
            // A child logger named after the module, so its messages can be told apart from those
            // of the parent logger.
            this.log = log.CreateChildLogger("TeamCommunicatorModule");
            this.log.Debug("TeamCommunicatorModule()");
            this.container = container;
            this.configManager = configManager;
            this.regionManager = regionManager;
            this.eventAggregator = eventAggregator;
            this.commandManager = commandManager;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Must come first: ITeamCommunicatorManager and the other interfaces resolved below
            // only gain a mapping inside RegisterViewsAndServices, so resolving before it would
            // find no registration.
            this.RegisterViewsAndServices();

            // Launch the production of team communicator manager, this manager will check if all conditions are fullfilled
            // in order to activate team communicator
            this.container.Resolve<ITeamCommunicatorManager>().Initialize();

            // These are static fields, so every ContactTCView instance shares the same config
            // manager, logger, routing manager, agent and event aggregator set here.
            ContactTCView.configManager = this.container.Resolve<IConfigManager>();
            // Builds the options instance from the container's config manager, the same instance
            // ContactTCView receives on the line above.
            TeamCommunicatorOptions.CreateInstance(this.container.Resolve<IConfigManager>());
            // The child logger is derived from the field log, which is already a child named after
            // the module, so its names nest one level further.
            ContactTCView.log = log.CreateChildLogger("ContactTCView");
            ContactTCView.routingBaseManager = this.container.Resolve<IRoutingBasedManager>();
            ContactTCView.agent = this.container.Resolve<IAgent>();
            ContactTCView.eventAggregator = this.eventAggregator;

            // PublisherThread runs the handler synchronously on whatever thread publishes the
            // event, and passing true keeps a strong reference, so the subscription lasts until it
            // is unsubscribed with the stored token.
            this.subscriptionTokenLoginEvent = this.eventAggregator.GetEvent<LoginPostEvent>().Subscribe(
                this.LoginEventHandler,
                ThreadOption.PublisherThread,
                true);
            // LogoutPreEvent is handled before logout proceeds, so the release steps in
            // LogoutEventHandler run before the session is torn down.
            this.subscriptionTokenLogoutEvent = this.eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(
                this.LogoutEventHandler,
                ThreadOption.PublisherThread,
                true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the views and services.
        /// </summary>
        protected void RegisterViewsAndServices()
        {
            // ContainerControlledLifetimeManager makes each of these three Lucene types a single
            // instance per container; the logout handler resolves and releases those same
            // instances.
            this.container.RegisterType<ILuceneConfigServer, LuceneConfigServer>(new ContainerControlledLifetimeManager());
            this.container.RegisterType<ILuceneFavorites, LuceneFavorites>(new ContainerControlledLifetimeManager());
            this.container.RegisterType<ILuceneRecents, LuceneRecents>(new ContainerControlledLifetimeManager());
            // Registered without a lifetime manager, so every resolve yields a new instance,
            // unlike the three Lucene registrations above.
            this.container.RegisterType<ILuceneIxnFavorites, LuceneIxnFavorites>();
            // A named registration, so it sits beside any other ITeamComControlExtension mappings
            // instead of replacing a default one.
            this.container.RegisterType<ITeamComControlExtension, PanelContactTeamComControlExtension>(
                "PanelContactTeamComControlExtension",
                new ContainerControlledLifetimeManager());
            // The view and view-model pairs are transient: each resolve builds a fresh object,
            // which lets more than one region host its own ITeamCommunicatorView.
            this.container.RegisterType<ITeamCommunicatorView, TeamCommunicatorView>();
            this.container.RegisterType<ITeamCommunicatorViewModel, TeamCommunicatorViewModel>();
            this.container.RegisterType<IContainerView, ContainerView>();
            this.container.RegisterType<IContainerViewModel, ContainerViewModel>();
            this.container.RegisterType<INewContactView, NewContactView>();
            this.container.RegisterType<INewContactViewModel, NewContactViewModel>();

            // The team communicator object types are transient, so each resolve gives a separate
            // object.
            this.container.RegisterType<IObjectTC, ObjectTC>();
            this.container.RegisterType<IAgentTC, Agent>();
            this.container.RegisterType<IAgentGroupTC, AgentGroup>();
            this.container.RegisterType<ISkillTC, Skill>();
            this.container.RegisterType<IQueueTC, ACDQueue>();
            this.container.RegisterType<IRoutingPointTC, RoutingPoint>();
            this.container.RegisterType<IContactTC, Contact>();
            this.container.RegisterType<ICustomContactTC, CustomContact>();

            // ConfigParser is transient, so the instance resolved for MigrateData is used once and
            // not shared.
            this.container.RegisterType<IConfigParser, ConfigParser>();
            this.container.RegisterType<ITCFavoriteRecord, TCFavoriteRecord>();
            this.container.RegisterType<IKVListDirectory, KVListDirectory>();
            this.container.RegisterType<IComboListRefDico, ComboListRefDico>();
            this.container.RegisterType<IActiveConsultations, ActiveConsultations>();

            // Initialisation des Manager
            this.container.RegisterType<ITeamCommunicatorManager, TeamCommunicatorManager>(new ContainerControlledLifetimeManager());
            // The manager is a singleton, but its model is transient, so each resolve of the model
            // yields a new instance.
            this.container.RegisterType<ITeamCommunicatorManagerModel, TeamCommunicatorManagerModel>();

            this.container.RegisterType<ITCPopupInteractionView, TCPopupInteractionView>();
            this.container.RegisterType<IMemoPopup, MemoPopup>();

            this.container.RegisterType<IGestPopup, GestPopup>();

            // A named singleton; the login handler appends activators that name this same command
            // type to other modules' chains.
            this.container.RegisterType<IElementOfCommand, AddRecentCallCommand>("AddRecentCallCommand", new ContainerControlledLifetimeManager());
            // The contact object manager and the external source extension manager are singletons,
            // while the data contact and attribute info types below are created anew on each
            // resolve.
            this.container.RegisterType<ITeamComContactObjectManager, TeamComContactObjectManager>(new ContainerControlledLifetimeManager());
            this.container.RegisterType<ITeamCommunicatorDataContact, TeamComDataContact>();
            this.container.RegisterType<ITeamCommunicatorContactAttributeInfo, TeamComContactAttributeInfo>();
            this.container.RegisterType<ITeamComExternalSourceExtensionManager, TeamComExternalSourceExtensionManager>(
                new ContainerControlledLifetimeManager());

            // A singleton, so Stop in the logout handler reaches the same recent queue manager
            // that served the session.
            this.container.RegisterType<IRecentQueueManager, RecentQueueManager>(new ContainerControlledLifetimeManager());
            // Runs during registration, once per Initialize call, on a freshly resolved transient
            // parser.
            this.container.Resolve<IConfigParser>().MigrateData();
            // A singleton, so Register at login and Unregister at logout act on one lookup object.
            this.container.RegisterType<ITeamCommunicatorLookup, TeamCommunicatorLookup>(new ContainerControlledLifetimeManager());

            // Configure the view manager to display the relevant views at startup.
            var viewManager = this.container.Resolve<IViewManager>();
            // Inserting at index 0 places the dialer ahead of every view already listed for this
            // region rather than appending it.
            viewManager.ViewsByRegionName["ToolbarDialerRegion"].Insert(
                0,
                new ViewActivator
                {
                    ViewType = typeof(ITeamCommunicatorView),
                    ViewName = "ToolbarDialerView",
                    ActivateView = true
                });

            // The gadget region reuses the same view interface under a different view name, again
            // placed first in the region's list.
            viewManager.ViewsByRegionName["GadgetDialerRegion"].Insert(
              0,
              new ViewActivator
              {
                  ViewType = typeof(ITeamCommunicatorView),
                  ViewName = "GadgetDialer",
                  ActivateView = true
              });

            // AddViewsToRegion is used here instead of Insert, so no position at the head of the
            // list is requested.
            viewManager.AddViewsToRegion(
                  "FavoriteViewErrorRegion",
                  new List<ViewActivator> {
                    new ViewActivator
                    {
                        // The error view type comes from the Windows module; only its placement
                        // under this region name is configured here.
                        ViewType = typeof(Windows.Views.Error.Last.ILastAlertErrorView),
                        ViewName = "FavoriteViewErrorView",
                        ActivateView = true
                    }
               });

            viewManager.AddViewsToRegion(
                  "RootContainerFavoriteViewRegion",
                  new List<ViewActivator> {
                    new ViewActivator
                    {
                        // The container view carries the CreateNewRegionManager and DynamicOnly
                        // flags, which the view manager reads when it activates the view.
                        ViewType = typeof(IContainerView),
                        ActivateView = true,
                        ViewName = "ContainerView",
                        CreateNewRegionManager = true,
                        DynamicOnly = true
                    }
               });

            viewManager.AddViewsToRegion(
                  "FavoriteViewRegion",
                  new List<ViewActivator> {
                    new ViewActivator
                    {
                        ViewType = typeof(INewContactView),
                        ViewName = "NewContactView",
                        ActivateView = true
                    }
               });

            // The two calls on the same chain name are made in this order so that
            // ValidateEditableDataInteraction is added before Open.
            commandManager.AddCommandToChainOfCommand("TeamCommunicatorOpenInteraction",
                new List<CommandActivator>
                {
                    new CommandActivator
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    }
                });
            commandManager.AddCommandToChainOfCommand("TeamCommunicatorOpenInteraction",
               new List<CommandActivator>
                {
                    new CommandActivator
                    {
                        CommandType = typeof(OpenTeamCommunicatorInteraction),
                        Name = "Open"
                    }
                });

            // Register Command AddObjectToFavorite and ModifyFavorite
            commandManager.AddCommandToChainOfCommand("TeamCommunicatorAddToFavorite",
                new List<CommandActivator>
                {
                    new CommandActivator
                    {
                        CommandType = typeof(AddObjectTCToFavoriteCommand),
                        Name = "AddObjectTCToFavorite"
                    }
                });

            commandManager.AddCommandToChainOfCommand("TeamCommunicatorModifyFavorite",
                  new List<CommandActivator>
                {
                    new CommandActivator
                    {
                        CommandType = typeof(ModifyFavoriteCommand),
                        Name = "ModifyFavorite"
                    }
                });
        }

        /// <summary>
        /// Handles LoginPostEvent, so it runs once the login has completed and the other modules'
        /// command chains are in place. For each of 22 fixed chain names it appends an
        /// AddRecentCall activator only if that chain exists, so chains missing at login are
        /// silently skipped. It then registers the lookup and sets up the contact index alert.
        /// </summary>
        private void LoginEventHandler(object o)
        {
            // ADD MAKE CALL COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("MediaVoiceMakeCall"))
            {
                // The ContainsKey test guards the indexer, and Add puts AddRecentCall after
                // whatever commands the chain holds at this moment. Every block below repeats this
                // pattern with the same activator.
                this.commandManager.CommandsByName["MediaVoiceMakeCall"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD MAKE IM COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("MediaVoiceMakeIM"))
            {
                // The IM chain gets the same recent-entry step as voice calls, so IM targets also
                // go through AddRecentCallCommand.
                this.commandManager.CommandsByName["MediaVoiceMakeIM"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD SINGLE STEP CONFERENCE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceSingleStepConference"))
            {
                this.commandManager.CommandsByName["InteractionVoiceSingleStepConference"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INIT CONFERENCE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceInitConference"))
            {
                this.commandManager.CommandsByName["InteractionVoiceInitConference"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD SINGLE STEP TRANSFER COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceSingleStepTransfer"))
            {
                this.commandManager.CommandsByName["InteractionVoiceSingleStepTransfer"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INIT TRANSFER COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionVoiceInitTransfer"))
            {
                this.commandManager.CommandsByName["InteractionVoiceInitTransfer"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD CHAT TRANSFER TO AGENT COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionChatTransferAgent"))
            {
                // The chat, open media, SMS and email blocks that follow cover both transfers and
                // conferences or queue placements for each media type.
                this.commandManager.CommandsByName["InteractionChatTransferAgent"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD CHAT CONFERENCE TO AGENT COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionChatConferenceAgent"))
            {
                this.commandManager.CommandsByName["InteractionChatConferenceAgent"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD CHAT INIT CONSULTATION COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionChatInitConsultation"))
            {
                this.commandManager.CommandsByName["InteractionChatInitConsultation"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD CHAT PLACE IN QUEUE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionChatPlaceInQueue"))
            {
                this.commandManager.CommandsByName["InteractionChatPlaceInQueue"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION OPENMEDIA TRANSFER AGENT COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionOpenMediaTransferAgent"))
            {
                this.commandManager.CommandsByName["InteractionOpenMediaTransferAgent"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION OPENMEDIA PLACE IN QUEUE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionOpenMediaPlaceInQueue"))
            {
                this.commandManager.CommandsByName["InteractionOpenMediaPlaceInQueue"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION SMS TRANSFER AGENT COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsTransferAgent"))
            {
                this.commandManager.CommandsByName["InteractionSmsTransferAgent"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION SMS PLACE IN QUEUE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionSmsPlaceInQueue"))
            {
                this.commandManager.CommandsByName["InteractionSmsPlaceInQueue"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION EMAIL NEW COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("MediaEmailCreateNewOutboundEmail"))
            {
                // Outbound creation chains, such as this email one and the SMS one further down,
                // also get the step, not only transfers of existing interactions.
                this.commandManager.CommandsByName["MediaEmailCreateNewOutboundEmail"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION EMAIL TRANSFER AGENT COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionEmailTransferAgent"))
            {
                this.commandManager.CommandsByName["InteractionEmailTransferAgent"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION EMAIL PLACE IN QUEUE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionEmailPlaceInQueue"))
            {
                this.commandManager.CommandsByName["InteractionEmailPlaceInQueue"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION EMAIL FORWARD COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionEmailForward"))
            {
                this.commandManager.CommandsByName["InteractionEmailForward"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION EMAIL MOVE TO QUEUE COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionManagementMoveToQueueById"))
            {
                // The two interaction management move chains get the same activator; the handler
                // sets no separate type for queue or workbin moves.
                this.commandManager.CommandsByName["InteractionManagementMoveToQueueById"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION EMAIL MOVE TO WORKBIN COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("InteractionManagementMoveToWorkbinById"))
            {
                this.commandManager.CommandsByName["InteractionManagementMoveToWorkbinById"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }
            // ADD INTERACTION SMS NEW COMMAND TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("MediaSmsCreateNewOutboundPageMode"))
            {
                this.commandManager.CommandsByName["MediaSmsCreateNewOutboundPageMode"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }

            // ADD ABSTRACT ADDNEWCALLBACK TO RECENT QUEUE COMMAND
            if (this.commandManager.CommandsByName.ContainsKey("AddNewCallback"))
            {
                // This is the last of the 22 chains; supporting another chain means adding one
                // more guarded block with the same activator.
                this.commandManager.CommandsByName["AddNewCallback"].Add(
                    new CommandActivator
                    {
                        CommandType = typeof(AddRecentCallCommand),
                        Name = "AddRecentCall"
                    });
            }

            // Resolves the singleton lookup; LogoutEventHandler unregisters this same object.
            ITeamCommunicatorLookup lookup = this.container.Resolve<ITeamCommunicatorLookup>();
            lookup.Register();

            // For act as contact_UCS alert when contact not indexed
            try
            {
                // The whole block sits in an empty catch, so a failure resolving the contact
                // service or the requests, or inside AlertContactIndex, is swallowed and login
                // carries on without the index alert.
                this.ucsApplicationName = container.Resolve<IContactService>().UCSName;
                this.contactRequests = container.Resolve<IContactRequests>();
                // Attaching only when the resolve returns an object keeps the logout null check in
                // step with this one.
                if (this.contactRequests != null)
                {
                    // From now on every change of IndexContactProperty triggers a fresh check
                    // through contactRequests_PropertyChanged.
                    this.contactRequests.PropertyChanged += new PropertyChangedEventHandler(contactRequests_PropertyChanged);
                }
                // Checks once at login, since the property may already be False before any change
                // notification arrives.
                AlertContactIndex();
            }
            catch
            {
            } 
        }

        /// <summary>
        /// Handles LogoutPreEvent and undoes the login work: it unregisters the lookup, stops and
        /// releases the session singletons, detaches the index watcher and unsubscribes both
        /// events.
        /// </summary>
        private void LogoutEventHandler(object o)
        {
            this.log.Debug("LogoutEventHandler Begin");
            // This call sits outside the try, so it runs before any of the release steps.
            ITeamCommunicatorLookup lookup = this.container.Resolve<ITeamCommunicatorLookup>();
            lookup.Unregister();
            try
            {
                // Steps run in this order inside one try: the recent queue stops, then the manager
                // and the three Lucene singletons are released. If one step throws, the steps
                // after it are skipped, but the exception is logged and the handler still goes on
                // to detach and unsubscribe.
                this.container.Resolve<IRecentQueueManager>().Stop();
                this.container.Resolve<ITeamCommunicatorManager>().Release();
                this.container.Resolve<ILuceneConfigServer>().Release();
                this.container.Resolve<ILuceneFavorites>().Release();
                this.container.Resolve<ILuceneRecents>().Release();
            }
            catch (System.Exception e)
            {
                this.log.Error("LogoutEventHandler Release Lucene Module Exception,", e);
            }

            // Stays null if the login handler never ran or its resolve failed, in which case there
            // is nothing to detach.
            if (this.contactRequests != null)
            {
                // Removal works with a new delegate instance because delegates compare equal when
                // target and method match, so this detaches the handler attached at login.
                this.contactRequests.PropertyChanged -= new PropertyChangedEventHandler(contactRequests_PropertyChanged);
            }

            // Both subscriptions are removed, so a later login does not reach LoginEventHandler
            // again unless Initialize subscribes anew.
            this.eventAggregator.GetEvent<LoginPostEvent>().Unsubscribe(this.subscriptionTokenLoginEvent);
            this.eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(this.subscriptionTokenLogoutEvent);
            this.log.Debug("LogoutEventHandler End");
        }

        #endregion

        /// <summary>
        /// Publishes a public warning alert when the contact store reports its index properties as
        /// unusable, unless the core options suppress it. It expects contactRequests to be set and
        /// is called at login and on each matching property change.
        /// </summary>
        private void AlertContactIndex()
        {
            // IndexPropertyValue.False means the contact store cannot be searched through the
            // configured index properties.
            if (this.contactRequests.IndexContactProperty == IndexPropertyValue.False)
            {
                // This informational log is written even when the alert itself is suppressed.
                this.log.InfoFormat("Contact search impossible ");
                // SuppressIndexAlert is read on each call, so changing the core option affects
                // later checks without resubscribing.
                if (!Core.CoreOptions.Default.SuppressIndexAlert)
                {// Raise Alert to tell the UCS contact properties do not fit Contact DB
                    var service = this.eventAggregator.GetEvent<AlertEvent>();
                    // The alert goes to the public section, and its single parameter is the UCS
                    // application name captured at login.
                    var e = new AlertWarning(AlertSection.Public)
                    {
                        Id = "TeamCommunicator.ContactHandling.UCSNoContactIndex",
                        Target = "Text",
                        Parameters = new object[] { ucsApplicationName }
                    };

                    // Published each time the check finds False, so repeated change notifications
                    // that keep the value False publish the alert again.
                    service.Publish(e);
                }
            }
        }

        /// <summary>
        /// Filters the contact requests' change notifications down to IndexContactProperty.
        /// </summary>
        private void contactRequests_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an exact name match triggers the check; a notification with a null or empty
            // PropertyName, which by the INotifyPropertyChanged convention means all properties
            // changed, is ignored.
            if ("IndexContactProperty" == e.PropertyName)
            {
                // Rechecks the current value instead of trusting the event, so the alert reflects
                // the property's state at the time of the notification.
                AlertContactIndex();
            }
        }
    }
}
