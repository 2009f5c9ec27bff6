/*
 * Adds SMS support to the desktop application's module system. The constructor builds the shared
 * OpenMediaOptions from configuration. Initialize then runs four steps in a fixed order: it
 * registers the SMS types in the Unity container, creates the routing-based SMS interaction
 * singleton straight away, adds the SMS views to named UI regions through the view manager, and
 * builds named command chains in the command manager. Any exception in these steps is logged as
 * fatal and rethrown, so module loading fails instead of going on with a partly wired module.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// Module entry point for SMS. It has no access modifier, so it is internal to its assembly.
    /// All of its state is the injected container and a child logger, and both are set once in the
    /// constructor.
    /// </summary>
    class SmsModule : IModule
    {
        /// <summary>
        /// Shared by all three registration steps. Everything registered here stays in this
        /// container, and later resolves of the same interfaces depend on it.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Child logger created in the constructor, so this module's messages carry the "SmsModule"
        /// name.
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// The configuration manager is used only to build OpenMediaOptions and is not stored. The
        /// container and logger are kept for Initialize.
        /// </summary>
        public SmsModule(IUnityContainer container,
            ILogger log,
            IConfigManager configManager
            )
        {
            this.container = container;
            // The injected logger is not kept. Only the child created from it is stored and used
            // from here on.
            this.log = log.CreateChildLogger("SmsModule");
            this.log.Debug("SmsModule()");

            // As SmsModule needs the OpenMediaOptions,
            // make sure they are both built in the same way.
            OpenMediaOptions.CreateInstance(configManager);
        }

        #region IModule Members
        /// <summary>
        /// The order inside the try block matters. The resolve on the next lines and the later
        /// steps need the registrations from RegisterViewsAndServices to already exist in the
        /// container.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize()");

            try
            {
                RegisterViewsAndServices();
                // IRoutingBasedInteractionSms is registered below with
                // ContainerControlledLifetimeManager, so this call creates the one shared instance
                // now, before any view or command asks for it. The return value is thrown away
                // because the container keeps the instance. If this call ran before
                // RegisterViewsAndServices, Unity could not map the interface and resolution would
                // fail.
                container.Resolve<Model.RoutingBase.IRoutingBasedInteractionSms>();
                RegisterViewsWithRegions();
                RegisterCommands();
            }
            catch (System.Exception genErr)
            {
                // Concatenating the exception uses its ToString output, so the log gets the
                // exception type, message and stack trace. The plain throw then rethrows the
                // exception with its original stack trace.
                log.FatalError("Error during the module initialization: " + genErr);
                throw;
            }
        }
        #endregion

        #region Private/Protected Members

        /// <summary>
        /// Registers with two lifetimes. Registrations with ContainerControlledLifetimeManager give
        /// one instance per container. Registrations without a lifetime manager give a new instance
        /// on every resolve. Named registrations let this module add its own implementation of a
        /// shared extension interface next to other named implementations of that interface. In
        /// Unity, ResolveAll returns only named registrations.
        /// </summary>
        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            // The name "sms" is the key for this SMS implementation of the routing-based media
            // extension. It is a singleton, so every resolve by this name returns the same object.
            container.RegisterType<Model.RoutingBase.IRoutingBaseMediaOpenMediaExtension, Model.RoutingBase.RoutingBasedMediaSms>("sms", new ContainerControlledLifetimeManager());
            // Named "InteractionSms". A registration name only has to be unique per interface, so
            // the same name is reused for other interfaces further down.
            container.RegisterType<Model.Interactions.IInteractionManagerInteractionOpenMediaExtension, Model.Interactions.Sms.InteractionManagerInteractionOpenMediaExtensionSms>("InteractionSms", new ContainerControlledLifetimeManager());

            // Transient, so each resolve builds a separate SMS interaction object, and the same
            // goes for its formatted display wrapper on the next line.
            container.RegisterType<Model.Interactions.Sms.IInteractionSms, Model.Interactions.Sms.InteractionSms>();
            container.RegisterType<DisplayFormat.IFormattedInteractionSms, DisplayFormat.FormattedInteractionSms>();

            #region IWindows

            // Same name "InteractionSms" as the interaction-manager extension above. There is no
            // clash because the name is keyed per interface.
            container.RegisterType<IInteractionControlExtension, Windows.Interactions.MediaView.InteractionSmsControlExtension>("InteractionSms", new ContainerControlledLifetimeManager());

            #region Sms IWindow
            // The toolbar view and its view model are both transient, so each resolve gets its own
            // pair rather than sharing one across interactions.
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView.IInteractionSmsToolbarView, Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView.InteractionSmsToolbarView>();
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView.IInteractionSmsToolbarViewModel, Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView.InteractionSmsToolbarViewModel>();

            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsMouseOverDetailView.IInteractionSmsMouseOverDetailView, Windows.Interactions.MediaView.Sms.InteractionSmsMouseOverDetailView.InteractionSmsMouseOverDetailView>();

            // The from-number manager is a single shared instance. The response and from-number
            // objects registered after it are transient, so a new object comes back on every
            // resolve.
            container.RegisterType<Model.Interactions.Sms.FromNumber.ISmsFromNumberManager,
                                   Model.Interactions.Sms.FromNumber.SmsFromNumberManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<Model.Interactions.Sms.FromNumber.ISmsFromNumberResponse,
                                   Model.Interactions.Sms.FromNumber.SmsFromNumberResponse>();
            container.RegisterType<Model.Interactions.Sms.FromNumber.ISmsFromNumber,
                                   Model.Interactions.Sms.FromNumber.SmsFromNumber>();

            // This singleton is the one that Initialize resolves right after this method returns.
            container.RegisterType<Model.RoutingBase.IRoutingBasedInteractionSms, Model.RoutingBase.RoutingBasedInteractionSms>(
                      new ContainerControlledLifetimeManager());

            // Message, thread message and message party types are transient. Each resolve gives a
            // separate object.
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.ISmsMessage, Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessage>();
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.ISmsThreadMessage, Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsThreadMessage>();
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.ISmsMessageParty, Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessageParty>();

            // The SMS view and view model are transient. SmsView is the type named for the
            // interactions bundle region in RegisterViewsWithRegions.
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsView.ISmsView, Windows.Interactions.MediaView.Sms.InteractionSmsView.SmsView>();
            container.RegisterType<Windows.Interactions.MediaView.Sms.InteractionSmsView.ISmsViewModel, Windows.Interactions.MediaView.Sms.InteractionSmsView.SmsViewModel>();

            // Both toaster extensions are named singletons. The name "InteractionSms" appears
            // again here under a different interface.
            container.RegisterType<IToasterControllerInteractionExtension, Windows.Toaster.ToasterControllerInteractionSmsExtension>("ToasterControllerInteractionSmsExtension", new ContainerControlledLifetimeManager());
            container.RegisterType<Windows.Toaster.IWorkItemToasterExtension, Windows.Toaster.WorkItemToasterExtensionSms>("InteractionSms", new ContainerControlledLifetimeManager());

            // Named singleton that plugs the SMS content pre-processing extension into the contact
            // interaction content handling.
            container.RegisterType<IIWInteractionContentPreProcessExtension, Windows.Contacts.OpenMediaContactDetailContentView.SMSInteractionContentPreProcessExtension>("SMSInteractionContentPreProcessExtension", new ContainerControlledLifetimeManager());
            #endregion // End IWindows

            #endregion
        }

        /// <summary>
        /// Call this method after IWindows has been registered through RegisterViewsAndServices
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            // Must run after RegisterViewsAndServices. The ViewActivators here refer to view
            // interfaces by type, and those are mapped to concrete types only by that method.
            log.Debug("RegisterViewsWithRegions()");

            // The view manager is not registered in this file, so it must already be in the
            // container when this runs.
            var viewManager = container.Resolve<IViewManager>();

            #region Interaction Workspace Bundle Toolbar Region

            // Insert at index 0 puts the SMS toolbar ahead of any views already listed for this
            // region. The other two regions use AddViewsToRegion instead.
            viewManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0,
                        new ViewActivator
                        {
                            ViewType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView.IInteractionSmsToolbarView),
                            ActivateView = true,
                            ViewName = "InteractionSmsToolbarView",
                            DynamicOnly = true,
                            CreateNewRegionManager = true
                        });

            #endregion

            #region Interaction Workspace Region

            // The SMS view is added to the interactions bundle region with the same activator
            // flags as the toolbar and tooltip entries.
            viewManager.AddViewsToRegion("InteractionsBundleRegion",
                    new List<ViewActivator> {
                        (new ViewActivator
                        {
                            ViewType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsView.ISmsView),
                            ActivateView = true,
                            ViewName = "SmsView",
                            DynamicOnly = true,
                            CreateNewRegionManager = true
                        })
                    } );

            #endregion

            #region Tooltip

            // Tooltip region entry. It uses the mouse-over detail view interface, which is
            // registered as transient above.
            viewManager.AddViewsToRegion("InteractionToolTipCaseDetailRegion",
                    new List<ViewActivator> 
                    {
                        new ViewActivator
                        {
                            ViewType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsMouseOverDetailView.IInteractionSmsMouseOverDetailView),
                            ActivateView = true,
                            ViewName = "InteractionSmsMouseOverDetailView",
                            DynamicOnly = true,
                            CreateNewRegionManager = true
                        }
                    } );
            #endregion
        }

        /// <summary>
        /// Each call maps a chain name to an ordered list of CommandActivators. Each activator
        /// pairs a step name with a command type. The list order is the order the steps are given
        /// to the command manager.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");
            var commandManager = container.Resolve<ICommandManager>();

            #region Interaction Bar Case

            // One-step chain whose only step is named "Disconnect".
            commandManager.AddCommandToChainOfCommand("InteractionSmsDisconnectSmsSessionChannel", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "Disconnect",
                    CommandType = typeof(Model.Interactions.Sms.DisconnetSmsSessionChannelCommand)
                }) } );

            // One-step chain whose only step is named "Accept".
            commandManager.AddCommandToChainOfCommand("InteractionSmsAccept", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "Accept",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsAcceptCommand)
                }) } );
            
            // Two steps in order: the open-media decline command, then the open-media close
            // command. Both are generic open-media commands rather than SMS-specific ones.
            commandManager.AddCommandToChainOfCommand("InteractionSmsDecline", new List<CommandActivator> {
                 new CommandActivator
                {
                    Name = "Decline",
                    CommandType = typeof(Model.Interactions.InteractionOpenMediaDeclineCommand)
                },
                 new CommandActivator
                {
                    Name = "Close",
                    CommandType = typeof(Model.Interactions.InteractionOpenMediaCloseCommand)
                },
            });

            // The disposition-code check and editable-data validation come before the send step.
            // The window step comes last, after the send.
            commandManager.AddCommandToChainOfCommand("InteractionSmsSendMessage", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "IsDispositionCodeMandatory",
                    CommandType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsView.IsDispositionCodeMandatory)
                }),
                (new CommandActivator
                {
                    Name = "ValidateEditableDataSMS",
                    CommandType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsView.ValidateEditableDataSMSCommand)
                }),
                (new CommandActivator
                {
                    Name = "SendMessage",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsSendMessageCommand)
                }),
                (new CommandActivator
                {
                    Name = "MimizeWindow",
                    CommandType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsView.MimizeWindow)
                })} );

            // The confirmation step comes before the page-mode delete.
            commandManager.AddCommandToChainOfCommand("InteractionSmsDelete", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "Confirm",
                    CommandType = typeof(Model.Interactions.Sms.ConfirmSmsCommand)
                }),
                (new CommandActivator
                {
                    Name = "Delete",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPageModeDelete)
                })} );

            #endregion

            #region PlaceInQueue Custom Commands

            // Attached data is saved first. Then the page-mode auto-close is set, the interaction
            // is placed in the queue, the session-mode auto-close is set, and the party is
            // released last.
            commandManager.AddCommandToChainOfCommand("InteractionSmsPlaceInQueue", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "SaveAttachedData",
                    CommandType = typeof(Model.Interactions.InteractionOpenMediaSaveAttachedDataCommand)
                }),
                (new CommandActivator
                {
                    Name = "SetAutoClosePageMode",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPageModeSetInteractionAutoClose)
                }),
                (new CommandActivator
                {
                    Name = "PlaceInQueue",
                    CommandType = typeof(Model.Interactions.InteractionOpenMediaPlaceInQueueCommand)
                }),
                (new CommandActivator
                {
                    Name = "SetAutoCloseSessionMode",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsSessionModeSetInteractionAutoClose)
                }),
                (new CommandActivator
                {
                    Name = "ReleaseParty",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsReleaseParty)
                })} );

            #endregion

            #region Transfer Custom Commands

            // Same shape as the queue chain without the save step: page-mode auto-close, transfer,
            // session-mode auto-close, then party release.
            commandManager.AddCommandToChainOfCommand("InteractionSmsTransferAgent", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "SetAutoClosePageMode",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPageModeSetInteractionAutoClose)
                }),
                (new CommandActivator
                {
                    Name = "TransferAgent",
                    CommandType = typeof(Model.Interactions.InteractionOpenMediaTransferAgentCommand)
                }),
                (new CommandActivator
                {
                    Name = "SetAutoCloseSessionMode",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsSessionModeSetInteractionAutoClose)
                }),
                (new CommandActivator
                {
                    Name = "ReleaseParty",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsReleaseParty)
                })} );

            #endregion

            #region Workflow Custom Commands

            // The prompt-for-done step comes first, then the join-issue exit and party release,
            // and the open-media workflow command runs last.
            commandManager.AddCommandToChainOfCommand("InteractionSmsWorkflow", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "PromptDone",
                    CommandType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsView.InteractionSmsPromptForDoneCommand)
                }),
                (new CommandActivator
                {
                    Name = "ExitJoinIssue",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsExitJoinIssue)
                }),
                (new CommandActivator
                {
                    Name = "ReleaseParty",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsReleaseParty)
                }),
                (new CommandActivator
                {
                    Name = "Workflow",
                    CommandType = typeof(Model.Interactions.InteractionOpenMediaWorkflowCommand)
                })} );

            #endregion

            #region Handling Custom Commands

            // These two chains are not created here. They are changed only if the command manager
            // already holds them. If a key is missing, its SMS steps are skipped without error.
            // Insert at index 0 puts the SMS party release ahead of every existing step in the
            // out-of-service chain.
            if (commandManager.CommandsByName.ContainsKey("InteractionOpenMediaCloseOnOutOfService"))
                commandManager.CommandsByName["InteractionOpenMediaCloseOnOutOfService"].Insert(0,
                    new CommandActivator
                    {
                        Name = "SmsReleaseParty",
                        CommandType = typeof(Model.Interactions.Sms.InteractionSmsReleaseParty)
                    });

            // Adds the session-mode auto-close and party release ahead of the step named "Close"
            // in the existing handling-timeout chain, in that order.
            if (commandManager.CommandsByName.ContainsKey("InteractionOpenMediaHandlingTimeout"))
                commandManager.InsertCommandToChainOfCommandBefore("InteractionOpenMediaHandlingTimeout", "Close", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "SetAutoCloseSessionMode",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsSessionModeSetInteractionAutoClose)
                }),
                (new CommandActivator
                {
                    Name = "SmsReleaseParty",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsReleaseParty)
                }) } );


            #endregion

            #region History Navigation

            // One-step chain whose only step is named "Processing". It uses the historic message
            // command from the SMS view namespace.
            commandManager.AddCommandToChainOfCommand("InteractionSmsGetHistoricMessage", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "Processing",
                    CommandType = typeof(Windows.Interactions.MediaView.Sms.InteractionSmsView.InteractionSmsGetHistoricMessage)
                })});

            // Both the create check and the send check come before the reply context is set. The
            // last step is the same create command used by MediaSmsCreateNewOutboundPageMode
            // below.
            commandManager.AddCommandToChainOfCommand("InteractionSmsCreateReplyMessage", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "IsPossibleToCreate",
                    CommandType = typeof(Model.Interactions.Sms.IsItPossibleToCreatePageSmsCommand)
                }),
                (new CommandActivator
                {
                    Name = "IsItPossibleToSendPageSms",
                    CommandType = typeof(Model.Interactions.Sms.IsItPossibleToSendPageSmsCommand)
                }),
                (new CommandActivator
                {
                    Name = "SetContext",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPageModeSetReplyContext)
                }),
                (new CommandActivator
                {
                    Name = "Create",
                    CommandType = typeof(Model.Interactions.Sms.CreateInteractionSmsPageModeCommand)
                })} );

            // The send check comes first, then the silent page-mode send. The parent interaction
            // is closed last.
            commandManager.AddCommandToChainOfCommand("InteractionSmsSendReplyMessage", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "IsItPossibleToSendPageSms",
                    CommandType = typeof(Model.Interactions.Sms.IsItPossibleToSendPageSmsCommand)
                }),
                (new CommandActivator
                {
                    Name = "Send",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPageModeSilentSend)
                }),
                (new CommandActivator
                {
                    Name = "CloseParentInteraction",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsCloseParentInteraction)
                }) } );

            #endregion

            #region Create new Outbound Message

            // The send check comes before the page-mode send. This chain uses the non-silent send
            // command, unlike the reply chain above.
            commandManager.AddCommandToChainOfCommand("InteractionSmsSendNewMessage", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "IsItPossibleToSendPageSms",
                    CommandType = typeof(Model.Interactions.Sms.IsItPossibleToSendPageSmsCommand)
                }),
                (new CommandActivator
                {
                    Name = "Send",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPageModeSend)
                })} );

            // Create check, then create. These are the same two command types as the first and
            // last steps of the reply-creation chain, without its send check or reply context
            // step.
            commandManager.AddCommandToChainOfCommand("MediaSmsCreateNewOutboundPageMode", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "IsPossibleToCreate",
                    CommandType = typeof(Model.Interactions.Sms.IsItPossibleToCreatePageSmsCommand)
                }),
                (new CommandActivator
                {
                    Name = "Create",
                    CommandType = typeof(Model.Interactions.Sms.CreateInteractionSmsPageModeCommand)
                })} );

            #endregion
            
            #region Valiate if it is possible to close Interaction

            // One-step chain whose only step is the SMS possible-to-close command.
            commandManager.AddCommandToChainOfCommand("InteractionSmsIsPossibleToClose", new List<CommandActivator> {
                (new CommandActivator
                {
                    Name = "IsPossibleToClose",
                    CommandType = typeof(Model.Interactions.Sms.InteractionSmsPossibleToCloseCommand)
                })} );

            #endregion
        }
        #endregion
    }
}
