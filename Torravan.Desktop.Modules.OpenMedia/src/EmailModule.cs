/*
 * Plugs email handling into a composite desktop shell built on Unity and the composite event
 * aggregator. The constructor creates the OpenMedia options from configuration. Initialize then
 * checks the contact service, and when it reports disconnected, disables the email task and stops.
 * Otherwise it registers email types in the container, builds the routing-based email singleton,
 * places view activators into named regions, builds named command chains and keyboard shortcuts,
 * subscribes to the logout pre-event and may open a contacts channel. Registration has to run
 * before anything resolves those types. The logout subscription token is kept in a field so the
 * handler can remove itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress;
using Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Windows;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailMouseOverDetailView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InboundEmailContainerView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Outbound.InteractionOutboundEmailMouseOverDetailView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Enterprise.Protocols;
using System.Windows.Input;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// Module whose constructor only stores collaborators and creates the options. All registration
    /// work happens in Initialize, and the only teardown is the logout handler removing its own
    /// subscription.
    /// </summary>
    class EmailModule : IModule
    {
        /// <summary>
        /// Unity container shared by every step: registrations go into it, and the view manager,
        /// command manager, keyboard manager, contact service and channel manager are all taken
        /// from it.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Set to null at declaration, but the constructor always replaces it with a child logger,
        /// and being readonly it cannot change afterwards, so every log call in the class goes
        /// through the child.
        /// </summary>
        private readonly ILogger log = null;
        /// <summary>
        /// Token returned by the LogoutPreEvent subscription in Initialize and consumed by
        /// LogoutEventHandler. It stays null when Initialize returns early or throws before the
        /// subscription, and in that case no handler exists to use it.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;

        /// <summary>
        /// Used for both subscribing and unsubscribing the logout handler, so both calls look up
        /// LogoutPreEvent on the same aggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Stores the collaborators and prepares the options; no registration happens here. A null
        /// log fails at once, because CreateChildLogger is called on it first. The configManager
        /// argument is not kept in a field and is used only by the options call at the end.
        /// </summary>
        public EmailModule(IUnityContainer container, ILogger log, IConfigManager configManager, IEventAggregator eventAggregator)
        {
            this.container = container;
            // Creates a child logger named "EmailModule"; the field keeps only the child, not the
            // logger that was passed in.
            this.log = log.CreateChildLogger("EmailModule");
            this.eventAggregator = eventAggregator;

            this.log.Debug("EmailModule()");

            // Runs at construction, before Initialize, whose later steps read
            // OpenMediaOptions.Default for the contacts task flag and for every keyboard shortcut
            // value.
            OpenMediaOptions.CreateInstance(configManager);
        }


        #region IModule Members

        /// <summary>
        /// Steps run in a fixed order: availability check, type registration, eager resolve of the
        /// routing email object, region views, command chains and shortcuts, logout subscription,
        /// then the contacts channel. The availability check sits outside the try block, so an
        /// exception thrown while resolving the contact service leaves Initialize without the fatal
        /// log entry.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize()");

            // IsAvailable returns false only when a contact service is resolved and reports that
            // it is not connected. In that case the module registers nothing, so none of the email
            // views, commands or shortcuts exist for the session.
            if (!IsAvailable())
            {
                // The same task key string is logged and then passed to Extensions.DisableTask, so
                // the log line names exactly the task that is turned off.
                log.InfoFormat("EmailModule, the task '{0}' is disabled", "InteractionWorkspace.Email.canUse");
                Extensions.DisableTask("InteractionWorkspace.Email.canUse");
                return;
            }

            // Any exception from registration through OpenUCSChannel is logged as fatal and thrown
            // again. Steps after the failing one do not run, and registrations already made stay
            // in the container.
            try
            {
                // Must come first: the Resolve on the next line and the view and command steps
                // name types that are only registered here.
                RegisterViewsAndServices();
                
                // The result is discarded. IRoutingBasedInteractionEmail is registered with
                // ContainerControlledLifetimeManager, so this call builds the single instance now
                // and the container keeps it. Its construction therefore happens during module
                // start rather than on first use.
                container.Resolve<IRoutingBasedInteractionEmail>();

                RegisterViewsWithRegions();
                // Also binds the keyboard shortcuts, so it relies on the options created in the
                // constructor and on the toolbar view classes' routed commands.
                RegisterCommands();

                // Subscribes on the publisher's thread, so the handler runs synchronously inside
                // the publish call. The true argument keeps a strong reference to this module's
                // handler until LogoutEventHandler unsubscribes it.
                subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);

                // Runs last and catches its own exceptions, so a failure to open the contacts
                // channel is only logged; it does not reach the catch below or abort Initialize.
                OpenUCSChannel();
            }
            catch (Exception e)
            {
                // e.ToString() puts the exception type, message and stack trace into the single
                // fatal log entry.
                log.FatalError("Error during the module initialization: " + e.ToString());
                // Rethrowing lets the module loader see that initialization failed, after the
                // fatal entry has been written.
                throw e;
            }
        }


        #endregion

        /// <summary>
        /// Maps interfaces to concrete email classes. Registrations given a name and
        /// ContainerControlledLifetimeManager produce one shared instance per name. Unnamed
        /// registrations without a lifetime manager use Unity's default transient lifetime, so each
        /// Resolve builds a new object.
        /// </summary>
        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            //Register Interaction
            container.RegisterType<IInteractionManagerInteractionOpenMediaExtension, InteractionManagerInteractionInboundEmailExtension>("InteractionManagerInteractionInboundEmailExtension", new ContainerControlledLifetimeManager());
            // Both interaction manager extensions share one interface and differ only by name, so
            // they coexist and can be obtained together through ResolveAll. Registering another
            // type under an existing name would replace that mapping.
            container.RegisterType<IInteractionManagerInteractionOpenMediaExtension, InteractionManagerInteractionOutboundEmailExtension>("InteractionManagerInteractionOutboundEmailExtension", new ContainerControlledLifetimeManager());

            //Register each interaction control
            container.RegisterType<IInteractionControlExtension, InteractionInboundEmailControlExtension>("InteractionInboundEmail", new ContainerControlledLifetimeManager());
            // The names "InteractionInboundEmail" and "InteractionOutboundEmail" are reused for
            // IWorkItemToasterExtension further down. Unity keys a registration by interface and
            // name together, so the two sets do not collide.
            container.RegisterType<IInteractionControlExtension, InteractionOutboundEmailControlExtension>("InteractionOutboundEmail", new ContainerControlledLifetimeManager());

            //Register Interaction email (read interaction)
            container.RegisterType<IInteractionEmail, InteractionEmail>();

            //Register inbound
            container.RegisterType<IInteractionInboundEmail, InteractionInboundEmail>();

            //Register outbound
            container.RegisterType<IInteractionOutboundEmail, InteractionOutboundEmail>();

            //Register Formatter for Email
            container.RegisterType<DisplayFormat.IFormattedInteractionEmail, DisplayFormat.FormattedInteractionEmail>();

            //Register the inbound email toolbar view
            container.RegisterType<IInteractionInboundEmailToolbarView, InteractionInboundEmailToolbarView>();
            // The toolbar view and its view model are separate transient mappings; nothing in this
            // method ties one to the other.
            container.RegisterType<IInteractionInboundEmailToolbarViewModel, InteractionInboundEmailToolbarViewModel>();

            //Register inbound view
            container.RegisterType<IInteractionInboundEmailMouseOverDetailView, InteractionInboundEmailMouseOverDetailView>();
            // Container view and view model for inbound email; like the other unnamed mappings,
            // each Resolve returns a fresh instance.
            container.RegisterType<IInboundEmailContainerView, InboundEmailContainerView>();
            container.RegisterType<IInboundEmailContainerViewModel, InboundEmailContainerViewModel>();
            // IInboundEmailView is the type named by the InteractionsBundleRegion activator in
            // RegisterViewsWithRegions.
            container.RegisterType<IInboundEmailView, InboundEmailView>();
            container.RegisterType<IInboundEmailViewModel, InboundEmailViewModel>();

            // Forward view and view model; the forward view is the one activator in
            // RegisterViewsWithRegions with ActivateView set to false.
            container.RegisterType<IInteractionInboundEmailForwardView, InteractionInboundEmailForwardView>();
            container.RegisterType<IInteractionInboundEmailForwardViewModel, InteractionInboundEmailForwardViewModel>();

            //Register the outbound email toolbar view
            container.RegisterType<IInteractionOutboundEmailToolbarView, InteractionOutboundEmailToolbarView>();
            // Outbound toolbar mapping, named by the second Insert into
            // BundleToolbarContainerRegion.
            container.RegisterType<IInteractionOutboundEmailToolbarViewModel, InteractionOutboundEmailToolbarViewModel>();

            // Register Outbound view
            container.RegisterType<IInteractionOutboundEmailMouseOverDetailView, InteractionOutboundEmailMouseOverDetailView>();
            // Outbound mouse-over view and view model; the view type is named later in
            // InteractionToolTipCaseDetailRegion.
            container.RegisterType<IInteractionOutboundEmailMouseOverDetailViewModel, InteractionOutboundEmailMouseOverDetailViewModel>();
            // IOutboundEmailView is the type of the separate OutboundEmailView activator added to
            // InteractionsBundleRegion.
            container.RegisterType<IOutboundEmailView, OutboundEmailView>();
            container.RegisterType<IOutboundEmailViewModel, OutboundEmailViewModel>();

            // From Address (Email Queue/Email account/Email multisite server/Email Generic Queue object)
            container.RegisterType<IEmailFromAddressManager, EmailFromAddressManager>(new ContainerControlledLifetimeManager());
            // The from-address manager above is a container singleton, while the response and
            // address types registered here are transient, so each Resolve gives a new response or
            // address object.
            container.RegisterType<IEmailFromAddressResponse, EmailFromAddressResponse>();
            container.RegisterType<IEmailFromAddress, EmailFromAddress>();

            // Media by routing strategie
            container.RegisterType<IRoutingBaseMediaOpenMediaExtension, RoutingBasedMediaEmail>("email", new ContainerControlledLifetimeManager());
            // Singleton that Initialize resolves right after this method returns. The named
            // "email" mapping on the line above registers RoutingBasedMediaEmail as its own
            // singleton under IRoutingBaseMediaOpenMediaExtension.
            container.RegisterType<IRoutingBasedInteractionEmail, RoutingBasedInteractionEmail>(new ContainerControlledLifetimeManager());

            // Toaster controller extensions for inbound and outbound email, each with one shared
            // instance per name.
            container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionInboundEmailExtension>("ToasterControllerInteractionInboundEmailExtension", new ContainerControlledLifetimeManager());
            container.RegisterType<IToasterControllerInteractionExtension, ToasterControllerInteractionOutboundEmailExtension>("ToasterControllerInteractionOutboundEmailExtension", new ContainerControlledLifetimeManager());

            //Register Toaster extension
            container.RegisterType<IWorkItemToasterExtension, WorkItemToasterExtensionInboundEmail>("InteractionInboundEmail", new ContainerControlledLifetimeManager());
            // The work-item toaster extensions take the same names as the interaction control
            // extensions. The popup container extension that follows uses the name "email", which
            // also names the routing media extension under a different interface.
            container.RegisterType<IWorkItemToasterExtension, WorkItemToasterExtensionOutboundEmail>("InteractionOutboundEmail", new ContainerControlledLifetimeManager());

            // Register popup container extension for email
            container.RegisterType<IPopupContainerExtension, PopupContainerExtensionEmail>("email", new ContainerControlledLifetimeManager());
        }


        /// <summary>
        /// Resolves the view manager and records where each email view appears. The two toolbars
        /// are inserted straight into the region's list, while the other regions go through
        /// AddViewsToRegion. The two attachment activators leave DynamicOnly and
        /// CreateNewRegionManager at their ViewActivator defaults.
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            log.Debug("RegisterViewsWithRegions()");
            // A missing IViewManager registration makes Resolve throw, and that exception reaches
            // the catch in Initialize.
            IViewManager viewManager = container.Resolve<IViewManager>();

            // Insert at index 0 puts the view ahead of entries already in the list. The outbound
            // toolbar is inserted second, also at 0, so it ends up first: starting from [X], the
            // list becomes [InboundToolbar, X] and then [OutboundToolbar, InboundToolbar, X].
            viewManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0,
                new ViewActivator()
                {
                    ViewType = typeof(IInteractionInboundEmailToolbarView),
                    ActivateView = true,
                    ViewName = "InteractionInboundEmailToolbarView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                });
            // Same settings as the inbound toolbar, differing only in view type and view name.
            viewManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0,
                new ViewActivator()
                {
                    ViewType = typeof(IInteractionOutboundEmailToolbarView),
                    ActivateView = true,
                    ViewName = "InteractionOutboundEmailToolbarView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                });


            // Both activators go into InteractionsBundleRegion in one call, with the forward view
            // first; the forward view has ActivateView false and the inbound view has true.
            viewManager.AddViewsToRegion("InteractionsBundleRegion", new List<ViewActivator>
            {
                new ViewActivator()
                {
                    ViewType = typeof(IInteractionInboundEmailForwardView),
                    ActivateView = false,
                    ViewName = "InteractionInboundEmailForwardView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                },
                new ViewActivator()
                {
                    ViewType = typeof(IInboundEmailView),
                    ActivateView = true,
                    ViewName = "InboundEmailView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                }
            });


            // This activator sets only the type, the view name and ActivateView.
            viewManager.AddViewsToRegion("EmailAttachmentsContentControlRegion", new List<ViewActivator>
            {
                new ViewActivator()
                {
                    // IAttachmentView has no mapping among this module's registrations.
                    ViewType = typeof(IAttachmentView),
                    ViewName = "EmailAttachmentsContentControlView",
                    ActivateView = true
                }
            });


            // The outbound view is added in its own AddViewsToRegion call to the same
            // InteractionsBundleRegion, after the inbound pair.
            viewManager.AddViewsToRegion("InteractionsBundleRegion", new List<ViewActivator>
            {
                new ViewActivator()
                {
                    ViewType = typeof(IOutboundEmailView),
                    ActivateView = true,
                    ViewName = "OutboundEmailView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                }
            });


            // Same IAttachmentView type as the inbound attachments, under a different region and
            // view name, so inbound and outbound emails each get their own attachment activator.
            viewManager.AddViewsToRegion("OutboundEmailAttachmentsContentControlRegion", new List<ViewActivator>
            {
                new ViewActivator()
                {
                    ViewType = typeof(IAttachmentView),
                    ViewName = "OutboundEmailAttachmentsContentControlView",
                    ActivateView = true
                }
            });

            // Both mouse-over detail views go into the tooltip region in one call. The trailing
            // comma after the second activator is allowed by the collection initializer and adds
            // nothing.
            viewManager.AddViewsToRegion("InteractionToolTipCaseDetailRegion", new List<ViewActivator>
            {
                new ViewActivator()
                {
                    ViewType = typeof(IInteractionInboundEmailMouseOverDetailView),
                    ActivateView = true,
                    ViewName = "InteractionInboundEmailMouseOverDetailView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                },
                new ViewActivator()
                {
                    ViewType = typeof(IInteractionOutboundEmailMouseOverDetailView),
                    ActivateView = true,
                    ViewName = "InteractionOutboundEmailMouseOverDetailView",
                    DynamicOnly = true,
                    CreateNewRegionManager = true
                },
            });
        }

        /// <summary>
        /// Builds named command chains, then patches an existing chain and binds keyboard
        /// shortcuts. Each chain is a list of CommandActivator entries, mostly given by
        /// CommandType, and the list order is the order handed to the command manager. Check steps
        /// such as IsPossibleToCreate or Confirm are listed ahead of the steps that act. Several
        /// command types appear in more than one chain; SaveEmailCommand, for example, is in
        /// transfer, place-in-queue and plain save.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");

            // Resolved once and reused for every chain and for the TeamCommunicator patch below.
            ICommandManager commandManager = container.Resolve<ICommandManager>();

            // New outbound email: the creation check, then signature parameters, then Create, so
            // the signature entry sits between the check and the creation.
            commandManager.AddCommandToChainOfCommand("MediaEmailCreateNewOutboundEmail",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCreateEmailCommand),
                        Name = "IsPossibleToCreate"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddSignatureParametersMediaEmailCommand),
                        Name = "AddSignatureParameters"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CreateNewOutboundEmailCommand),
                        Name = "Create"
                    }
                });

            // Accept from a toaster is a single step; the decline chain below lists Close after
            // Decline.
            commandManager.AddCommandToChainOfCommand("ToasterInteractionEmailAccept",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaAcceptCommand),
                        Name = "Accept"
                    },
                });

            commandManager.AddCommandToChainOfCommand("ToasterInteractionEmailDecline",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaDeclineCommand),
                            Name = "Decline"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaCloseCommand),
                            Name = "Close"
                        }
                    });


            // Transfer lists Save and SetAutoClose ahead of the transfer itself.
            commandManager.AddCommandToChainOfCommand("InteractionEmailTransferAgent",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(SaveEmailCommand),
                        Name = "Save"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose),
                        Name = "SetAutoClose"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaTransferAgentCommand),
                        Name = "TransferAgent"
                    }
                });

            // Place-in-queue follows the transfer pattern of Save and SetAutoClose. It then lists
            // SaveAttachedData before PlaceInQueue, with UpdateContactInformation as the last
            // entry.
            commandManager.AddCommandToChainOfCommand("InteractionEmailPlaceInQueue",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(SaveEmailCommand),
                        Name = "Save"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose),
                        Name = "SetAutoClose"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaSaveAttachedDataCommand),
                        Name = "SaveAttachedData"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaPlaceInQueueCommand),
                        Name = "PlaceInQueue"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaUpdateContactInformationCommand),
                        Name = "UpdateContactInformation"
                    }
                });

            // Put-back validates editable data before PutBack and has no Save step.
            commandManager.AddCommandToChainOfCommand("InteractionEmailPutBack",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PutBackEmailCommand),
                        Name = "PutBack"
                    }
                });

            // Stand-alone close check; the same command type also opens the InteractionEmailClose
            // chain below.
            commandManager.AddCommandToChainOfCommand("InteractionEmailIsPossibleToClose",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionEmailPossibleToCloseCommand),
                        Name = "IsPossibleToClose"
                    }
                });

            // Close repeats IsPossibleToClose as its first entry, so the check is part of the
            // close chain itself and not only of the separate query chain.
            commandManager.AddCommandToChainOfCommand("InteractionEmailClose",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionEmailPossibleToCloseCommand),
                        Name = "IsPossibleToClose"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CloseEmailInteractionCommand),
                        Name = "Close"
                    }
                });

            // Loading an email is a single Load step.
            commandManager.AddCommandToChainOfCommand("InteractionEmailLoad",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(LoadEmailCommand),
                        Name = "Load"
                    }
                });


            // Move to workbin lists the destination check, then validation. The Save entry that
            // follows uses SetAttachedDadaInformationSaveEmailCommand rather than
            // SaveEmailCommand, and the move and a contact update come last.
            commandManager.AddCommandToChainOfCommand("InteractionEmailMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand),
                        Name = "IsWorkbinDestinationDefined"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(SetAttachedDadaInformationSaveEmailCommand),
                        Name = "Save"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(MoveToWorkbinEmailCommand),
                        Name = "MoveToWorkbin"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaUpdateContactInformationCommand),
                        Name = "UpdateContactInformation"
                    }
                });

            // Search-and-move chains, one per direction, each with a single command; the inbound
            // command type also ends the reply and inline-forward chains.
            commandManager.AddCommandToChainOfCommand("InteractionInboundEmailSearchAndMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionInboundEmailSearchAndMoveToWorkbinCommand),
                        Name = "InboundEmailSearchAndMoveToWorkbin"
                    }
                });

            commandManager.AddCommandToChainOfCommand("InteractionOutboundEmailSearchAndMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOutboundEmailSearchAndMoveToWorkbinCommand),
                        Name = "OutboundEmailSearchAndMoveToWorkbin"
                    }
                });

            // IsWorkbinDestinationDefinedOpenMediaCommand backs both possible-to-move chains and
            // is also the first entry of the move chain above.
            commandManager.AddCommandToChainOfCommand("InteractionOutboundEmailPossibleToMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand),
                        Name = "IsWorkbinDestinationDefined"
                    }
                });
            commandManager.AddCommandToChainOfCommand("InteractionInboundEmailPossibleToMoveToWorkbin",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand),
                        Name = "IsWorkbinDestinationDefined"
                    }
                });

            // Workflow prompts for done before running the workflow command.
            commandManager.AddCommandToChainOfCommand("InteractionEmailWorkflow",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaPromptForDoneCommand),
                        Name = "PromptDone"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaWorkflowCommand),
                        Name = "Workflow"
                    }
                });

            // Separate workflow chain whose one entry is InteractionOpenMediaEskdWorkflowCommand,
            // named "ESDKWorkflow".
            commandManager.AddCommandToChainOfCommand("InteractionEmailWorkflowFromInteractionESDK",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof (InteractionOpenMediaEskdWorkflowCommand),
                        Name = "ESDKWorkflow"
                    }
                });

            // Reply lists the creation check, the workbin destination check, validation, signature
            // parameters and Reply. InboundEmailSearchAndMoveToWorkbin is the final entry.
            commandManager.AddCommandToChainOfCommand("InteractionEmailReply",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCreateEmailCommand),
                        Name = "IsPossibleToCreate"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand),
                        Name = "IsWorkbinDestinationDefined"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddSignatureParametersEmailCommand),
                        Name = "AddSignatureParameters"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ReplyEmailCommand),
                        Name = "Reply"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionInboundEmailSearchAndMoveToWorkbinCommand),
                        Name = "InboundEmailSearchAndMoveToWorkbin"
                    }
                });



            // Inline forward has the same six entries as reply, except that
            // CreateInLineForwardInboundEmailCommand takes the place of ReplyEmailCommand.
            commandManager.AddCommandToChainOfCommand("InteractionEmailInLineForward",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCreateEmailCommand),
                        Name = "IsPossibleToCreate"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(IsWorkbinDestinationDefinedOpenMediaCommand),
                        Name = "IsWorkbinDestinationDefined"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddSignatureParametersEmailCommand),
                        Name = "AddSignatureParameters"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CreateInLineForwardInboundEmailCommand),
                        Name = "CreateInLineForwardInboundEmail"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionInboundEmailSearchAndMoveToWorkbinCommand),
                        Name = "InboundEmailSearchAndMoveToWorkbin"
                    }
                });

            // Forward uses its own check, PossibleToForwardEmailCommand, and has no signature
            // step. After AddForwardData it ends like place-in-queue, with SetAutoClose,
            // SaveAttachedData and PlaceInQueue.
            commandManager.AddCommandToChainOfCommand("InteractionEmailForward",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToForwardEmailCommand),
                        Name = "IsPossibleToForward"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddForwardDataInboundEmailCommand),
                        Name = "AddForwardData"
                    },
                   new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose),
                        Name = "SetAutoClose"
                    },
                                     new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaSaveAttachedDataCommand),
                        Name = "SaveAttachedData"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InteractionOpenMediaPlaceInQueueCommand),
                        Name = "PlaceInQueue"
                    }
                });

            

            // One-step chain holding IsNotOpenedIdEmailCommand; the same check also sits inside
            // the reply-by-id chain below.
            commandManager.AddCommandToChainOfCommand("InteractionEmailActionOnOpenedEmailById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(IsNotOpenedIdEmailCommand),
                        Name = "IsNotOpened"
                    }
                });

            // Reply by id uses the Id variants of the signature, reply and search-and-move
            // commands. It adds NoChildrenOpened and IsNotOpened checks ahead of them.
            commandManager.AddCommandToChainOfCommand("InteractionEmailReplyById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCreateEmailCommand),
                        Name = "IsPossibleToCreate"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(NoChildrenOpenedIdEmailCommand),
                        Name = "NoChildrenOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(IsNotOpenedIdEmailCommand),
                        Name = "IsNotOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddSignatureParametersIdEmailCommand),
                        Name = "AddSignatureParameters"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ReplyIdEmailCommand),
                        Name = "Reply"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(InboundEmailSearchAndMoveToWorkbinIdEmailCommand),
                        Name = "InboundEmailSearchAndMoveToWorkbin"
                    }
                });
            // Resend shares the creation check and the id-based signature step with reply-by-id,
            // then creates a resend outbound email.
            commandManager.AddCommandToChainOfCommand("InteractionEmailResend",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCreateEmailCommand),
                        Name = "IsPossibleToCreate"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddSignatureParametersIdEmailCommand),
                        Name = "AddSignatureParameters"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CreateResendOutboundEmailCommand),
                        Name = "Create"
                    }
                });
            // Two one-step save chains follow, one for a new outbound email and one for an
            // existing email.
            commandManager.AddCommandToChainOfCommand("InteractionEmailSaveNewOutbound",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(SaveNewOutboundEmailCommand),
                        Name = "Save"
                    }
                });

            commandManager.AddCommandToChainOfCommand("InteractionEmailSave",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(SaveEmailCommand),
                        Name = "Save"
                    }
                });

            // Delete lists Confirm, PullParentInboundEmail and Delete, then a
            // CleanConnectionInformation entry supplied through a Callback instead of a
            // CommandType.
            commandManager.AddCommandToChainOfCommand("InteractionEmailDelete",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PullParentInboundEmailCommand),
                        Name = "PullParentInboundEmail"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DeleteEmailCommand),
                        Name = "Delete"
                    },
                    new CommandActivator()
                    {
                        Callback = () => 
                        {
                            // The lambda body runs when the callback is invoked, not when the
                            // chain is registered, so the named mapping only has to exist by the
                            // time the callback runs.
                            try
                            {
                                // Looks up an IElementOfCommand registered under the name
                                // "CleanConnectionInformationCommand"; that name is not registered
                                // in this module.
                                return container.Resolve<IElementOfCommand>("CleanConnectionInformationCommand");
                            }
                            catch(Exception e)
                            {
                                // A failed lookup is logged as an error, and the callback yields
                                // null instead of throwing.
                                log.Error("don't find CleanConnectionInformationCommand, Exception", e);
                                return null;
                            }
                        },
                        Name = "CleanConnectionInformation"
                    }
                });

            // Send lists seven entries in this order: send check, close check, validation, QA
            // review data, Save through SetAttachedDadaInformationSaveEmailCommand, a field check,
            // and Send.
            commandManager.AddCommandToChainOfCommand("InteractionEmailSend",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToSendEmailCommand),
                        Name = "IsPossibleToSend"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCloseEmailCommand),
                        Name = "IsPossibleToClose"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddQAReviewDataEmailCommand),
                        Name = "AddQAReviewData"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(SetAttachedDadaInformationSaveEmailCommand),
                        Name = "Save"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CheckEmailFieldsBeforeSendEmailCommand),
                        Name = "CheckEmailFieldsBeforeSend"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(SendEmailCommand),
                        Name = "Send"
                    }
                });

            // Interim reply is the send chain with PullParentInboundEmail added just before Send.
            commandManager.AddCommandToChainOfCommand("InteractionEmailSendInterimReply",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToSendEmailCommand),
                        Name = "IsPossibleToSend"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCloseEmailCommand),
                        Name = "IsPossibleToClose"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ValidateEditableDataInteractionCommand),
                        Name = "ValidateEditableDataInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddQAReviewDataEmailCommand),
                        Name = "AddQAReviewData"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(SetAttachedDadaInformationSaveEmailCommand),
                        Name = "Save"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CheckEmailFieldsBeforeSendEmailCommand),
                        Name = "CheckEmailFieldsBeforeSend"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PullParentInboundEmailCommand),
                        Name = "PullParentInboundEmail"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(SendEmailCommand),
                        Name = "Send"
                    }
                });

            // Pull from workbin by id checks that no children and no draft with the same parent
            // are opened, then pulls, then moves an opened parent to the workbin.
            commandManager.AddCommandToChainOfCommand("InteractionEmailPullFromWorkbinById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof (NoChildrenOpenedIdEmailCommand),
                        Name = "NoChildrenOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof (NoDraftWithSameParentOpenedIdEmailCommand),
                        Name = "NoDraftWithSameParentOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PullFromWorkbinIdEmailCommand),
                        Name = "PullFromWorkbin"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(MoveToWorkbinOpenedParentIdEmailCommand),
                        Name = "MoveToWorkbinOpenedParent"
                    }
                });

            // Same tail as the pull chain above, preceded by GetInteractionState,
            // CanPullInteraction and DisplayWarningPullNotPossible.
            commandManager.AddCommandToChainOfCommand("InteractionEmailActionFromWorkbinPullById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(GetInteractionStateCommand),
                        Name = "GetInteractionState"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CanPullInteractionCommand),
                        Name = "CanPullInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DisplayWarningMessageIfPullInteractionNotPossibleCommand),
                        Name = "DisplayWarningPullNotPossible"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof (NoChildrenOpenedIdEmailCommand),
                        Name = "NoChildrenOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof (NoDraftWithSameParentOpenedIdEmailCommand),
                        Name = "NoDraftWithSameParentOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(PullFromWorkbinIdEmailCommand),
                        Name = "PullFromWorkbin"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(MoveToWorkbinOpenedParentIdEmailCommand),
                        Name = "MoveToWorkbinOpenedParent"
                    }
                });

                // Mark done by id lists NoChildrenOpened, Confirm and MarkDone.
                commandManager.AddCommandToChainOfCommand("InteractionEmailMarkDoneById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof (NoChildrenOpenedIdEmailCommand),
                        Name = "NoChildrenOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(MarkDoneIdEmailCommand),
                        Name = "MarkDone"
                    }
                });

            // The workbin variant of mark done puts the three state and pull checks first,
            // followed by NoChildrenOpened, IsDispositionMissing, Confirm and MarkDone.
            commandManager.AddCommandToChainOfCommand("InteractionEmailActionFromWorkbinMarkDoneById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(GetInteractionStateCommand),
                        Name = "GetInteractionState"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CanPullInteractionCommand),
                        Name = "CanPullInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DisplayWarningMessageIfPullInteractionNotPossibleCommand),
                        Name = "DisplayWarningPullNotPossible"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof (NoChildrenOpenedIdEmailCommand),
                        Name = "NoChildrenOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(IsDispositionMissingCommand),
                        Name = "IsDispositionMissing"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(MarkDoneIdEmailCommand),
                        Name = "MarkDone"
                    }
                });

                // Entry for entry the same list as the workbin mark-done chain, registered under a
                // history name.
                commandManager.AddCommandToChainOfCommand("InteractionEmailActionFromHistoryMarkDoneById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(GetInteractionStateCommand),
                        Name = "GetInteractionState"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CanPullInteractionCommand),
                        Name = "CanPullInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DisplayWarningMessageIfPullInteractionNotPossibleCommand),
                        Name = "DisplayWarningPullNotPossible"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof (NoChildrenOpenedIdEmailCommand),
                        Name = "NoChildrenOpened"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(IsDispositionMissingCommand),
                        Name = "IsDispositionMissing"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(MarkDoneIdEmailCommand),
                        Name = "MarkDone"
                    }
                });

            // Delete by id lists Confirm, then DeleteIdEmailCommand.
            commandManager.AddCommandToChainOfCommand("InteractionEmailDeleteById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DeleteIdEmailCommand),
                        Name = "Delete"
                    }
                });

            // Workbin delete adds the three state and pull checks ahead of Confirm and Delete,
            // without the NoChildrenOpened check used by mark done.
            commandManager.AddCommandToChainOfCommand("InteractionEmailActionFromWorkbinDeleteById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(GetInteractionStateCommand),
                        Name = "GetInteractionState"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CanPullInteractionCommand),
                        Name = "CanPullInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DisplayWarningMessageIfPullInteractionNotPossibleCommand),
                        Name = "DisplayWarningPullNotPossible"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DeleteIdEmailCommand),
                        Name = "Delete"
                    }
                });

                // Same entries as the workbin delete chain, under a history name.
                commandManager.AddCommandToChainOfCommand("InteractionEmailActionFromHistoryDeleteById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(GetInteractionStateCommand),
                        Name = "GetInteractionState"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CanPullInteractionCommand),
                        Name = "CanPullInteraction"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DisplayWarningMessageIfPullInteractionNotPossibleCommand),
                        Name = "DisplayWarningPullNotPossible"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(ConfirmEmailCommand),
                        Name = "Confirm"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(DeleteIdEmailCommand),
                        Name = "Delete"
                    }
                });

         // Print is a single step.
         commandManager.AddCommandToChainOfCommand("InteractionEmailPrint",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PrintEmailCommand),
                        Name = "Print"
                    }
                });

           // Inline forward from history by id lists the creation check and the id-based signature
           // parameters, then CreateInLineForwardIdEmailCommand.
           commandManager.AddCommandToChainOfCommand("InteractionEmailActionFromHistoryInLineForwardById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCreateEmailCommand),
                        Name = "IsPossibleToCreate"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(AddSignatureParametersIdEmailCommand),
                        Name = "AddSignatureParameters"
                    },
                    new CommandActivator()
                    {
                        CommandType = typeof(CreateInLineForwardIdEmailCommand),
                        Name = "CreateInLineForwardById"
                    }
                });

         // Pull by id holds one PullParentInteractionCommand entry named "PullInteraction".
         commandManager.AddCommandToChainOfCommand("InteractionEmailPullById",
                new List<CommandActivator>
                {
                    new CommandActivator()
                        {
                        CommandType = typeof(PullParentInteractionCommand), 
                        Name = "PullInteraction"
                        }, 
                });

            // Patches TeamCommunicatorOpenInteraction only if that chain already exists at this
            // point; if it is added later, no email check is inserted.
            if (commandManager.CommandsByName.ContainsKey("TeamCommunicatorOpenInteraction"))
            {
                // Takes the activator list stored under that name in CommandsByName.
                IList<CommandActivator> commandActivators = commandManager.CommandsByName["TeamCommunicatorOpenInteraction"];
                // Index 0 places the email check ahead of every entry already in the list; for
                // example, [A, B] becomes [IsPossibleToCloseAfterFinalAction, A, B].
                int index = 0;

                commandActivators.Insert(index,
                    new CommandActivator()
                    {
                        CommandType = typeof(PossibleToCloseEmailAfterFinalActionCommand),
                        Name = "IsPossibleToCloseAfterFinalAction"
                    });
            }

            // Each binding pairs a toolbar view's static routed command with a value from
            // OpenMediaOptions.Default, a keyboard source and a resource key string.
            IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();

               // Inbound Email
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.ReplyRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailReply, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.reply");
               // The inbound and outbound toolbars each expose their own routed commands, so
               // shared actions are bound once per toolbar.
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.ReplyAllRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailReplyAll, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.reply-all");
               // Save-in-workbin, put-back, transfer and print use the same option and resource
               // key on both toolbars; only the routed command differs.
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.SaveInWorkbinRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailSaveInWorkbin, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.save-in-workbin");
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.PutBackRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailPutBackToOriginQueue, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.put-back-to-origin-queue");
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.TransferRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailTransfer, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.transfer");
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.InLineForwardRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailInLineForward, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.inline-forward");
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.ForwardRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailForward, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.forward");
               // Complete-forward and cancel-forward are bound only for the inbound toolbar.
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.CompleteForwardRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailCompleteForward, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.completeforward");
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.CancelForwardRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailCancelForward, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.cancelforward");
               keyboardManager.RegisterInputBinding(InteractionInboundEmailToolbarView.PrintRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailPrint, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.print");

            // Outbound Email
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.SendRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailSend, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.send");
            // Send, interim send, save, add attachments and delete are bound only for the outbound
            // toolbar.
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.InterimSendRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailInterimSend, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.interim-send");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.SaveRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailSave, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.save");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.AddAttachmentsRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailAddAttachments, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.add-attachments");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.DeleteRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailDelete, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.delete");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.SaveInWorkbinRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailSaveInWorkbin, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.save-in-workbin");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.PutBackRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailPutBackToOriginQueue, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.put-back-to-origin-queue");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.TransferRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailTransfer, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.transfer");
            keyboardManager.RegisterInputBinding(InteractionOutboundEmailToolbarView.PrintRoutedCommand, OpenMediaOptions.Default.ShortcutInteractionEmailPrint, KeyBindingSource.Keyboard, "keyboard.shortcut.interaction.email.print");
        }

        #region Subscribe Methods

        /// <summary>
        /// Returns true unless a resolved contact service reports IsConnected as false. It is
        /// called before the try in Initialize, so an exception from Resolve is not caught there.
        /// </summary>
        private bool IsAvailable()
        {
            IContactService contactService = container.Resolve<IContactService>();

            // A null service yields true, a connected service yields true, and only a resolved
            // service that is not connected yields false.
            if (contactService != null && !contactService.IsConnected)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Create and OpenStraightWay a UCS Channel to use ESDK contact object
        /// </summary>
        private void OpenUCSChannel()
        {
            // The whole body is guarded: any exception, including one from resolving services or
            // registering the channel, is logged and swallowed, so Initialize continues.
            try
            {
                // When the contacts task flag is true, the method returns without touching the
                // channel; it opens the channel itself only when that flag is false.
                if (OpenMediaOptions.Default.Task["InteractionWorkspace.Contacts.canUse"])
                {
                    return;
                }

                // Both services come from the container, and contactService supplies the UCSApp
                // argument for the registration below.
                IContactService contactService = container.Resolve<IContactService>();
                IChannelManager channelManager = container.Resolve<IChannelManager>();

                // Registers a client channel for the contact service's UCSApp under the name
                // "IW@ContactService". A null result would throw on the next line and be caught
                // below.
                IClientChannel clientChannel = channelManager.Register(contactService.UCSApp, "IW@ContactService");
                // The enterprise protocol is added and the channel opened only when a protocol
                // object exists and still reports Closed. In any other state the method does
                // nothing and does not retry.
                if (clientChannel.Protocol != null &&
                  clientChannel.Protocol.State == ChannelState.Closed)
                {
                    // IsDebugEnabled guards only this message; the Debug call after the protocol
                    // is added is unguarded.
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("EmailModule tries to open ucs channel");
                    }
                    // The "contacts" entry is added only when absent, so a channel that already
                    // carries one keeps its existing entry.
                    if (!clientChannel.EnterpriseProtocols.ContainsKey("contacts"))
                    {
                        // The protocol commands are built with the string "contactsControl".
                        clientChannel.EnterpriseProtocols.Add("contacts",
                          ContactProtocolRequest.CreateCommands("contactsControl"));
                        log.Debug("Add Enterprise Protocol contacts");
                    }
                    // OpenStraightWay is called only inside the Closed branch, after the
                    // "contacts" protocol is in place, so the channel opens with that protocol
                    // attached.
                    clientChannel.OpenStraightWay();
                }
            }
            catch (Exception ex)
            {
                // Logs the exception object along with the message; the method then returns
                // normally.
                log.Error("OpenUCSChannel , Exception", ex);
            }
        }

        #endregion

        #region Logout
        /// <summary>
        /// Logout Event handler
        /// </summary>
        /// <param name="o"></param>
        private void LogoutEventHandler(Object o)
        {
            // Runs on the first LogoutPreEvent and removes its own subscription, so later
            // publications no longer reach this module and the aggregator drops its strong
            // reference to it. The payload o is ignored.
            log.Debug("LogoutEventHandler Begin");
            // Uses the token saved in Initialize. The handler is subscribed only on the line that
            // stores that token, so the token is set whenever this runs.
            eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);
            log.Debug("LogoutEventHandler End");
        }
        #endregion Logout
    }
}
