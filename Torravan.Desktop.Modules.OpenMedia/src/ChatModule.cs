/*
 * Sets up the chat media channel in a Unity-based desktop shell. The constructor builds the shared
 * OpenMediaOptions instance from configuration. Initialize then runs four steps in a fixed order:
 * container registrations, an eager resolve of the routing chat singleton, view-to-region
 * mappings, and the attachment shortcut plus the named command chains. Most chains are created
 * here, while three existing chains (BundleClose, InteractionOpenMediaCloseOnOutOfService,
 * InteractionOpenMediaHandlingTimeout) are extended in place only if they are already present. The
 * container and the child logger are the only fields, and both are used again outside Initialize
 * by the logout handler and by a deferred lookup in one chain.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.ChatMouseOverDetail;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatConsultToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatToolbarView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.PushedUrl;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.Emoticons;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.Interactions.Chat;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// This module registers the chat channel's types, views, shortcut and command chains, and
    /// frees pushed links at logout.
    /// </summary>
    internal class ChatModule : IModule
    {
        /// <summary>
        /// The container is used well beyond the registrations and resolves in Initialize, because
        /// LogoutEventHandler and the AddRecentCall callback also resolve through it.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// This is a child logger scoped to this module. Every Debug, Error and FatalError call in
        /// the class goes through it, not through the injected parent logger.
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// The container and logger are kept. configManager is used only once, to build the options
        /// singleton, and is not stored.
        /// </summary>
        public ChatModule(IUnityContainer container, ILogger log, IConfigManager configManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ChatModule");
            this.log.Debug("ChatModule()");

            // The options instance is built in the constructor so OpenMediaOptions.Default is
            // ready before RegisterCommands reads the attachment shortcut from it.
            OpenMediaOptions.CreateInstance(configManager);
        }


        /// <summary>
        /// The order matters here. Types must be registered before anything is resolved, the
        /// routing object is created next, and views and command chains are then wired against the
        /// registered types.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize()");

            // A single try block covers every step of Initialize, so an exception from any
            // registration, resolve or chain setup reaches the same log-and-rethrow handler.
            try
            {
                // This must come first, because the resolve below and the view and command setups
                // all look up types that exist in the container only after this call.
                RegisterViewsAndServices();

                // Implicit interaction creation.
                container.Resolve<IRoutingBasedInteractionChat>();

                // This needs IViewManager from the container and the view interfaces registered in
                // RegisterViewsAndServices.
                RegisterViewsWithRegions();
                // The attachment shortcut read here comes from OpenMediaOptions.Default, created
                // in the constructor. The method then builds new chains and extends the three
                // existing ones.
                RegisterCommands();
                // Passing true keeps a strong reference to the handler, so the subscription, and
                // this module with it, stays alive without the module being held elsewhere.
                container.Resolve<IEventAggregator>().GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, true);
            } catch (Exception e)
            {
                // Concatenating the exception calls its ToString, so the log line carries the
                // exception type, message and stack trace, not only the message.
                log.FatalError("Error during the module initialization: " + e);
                // The error is logged and then rethrown, so a failed chat setup stops the module
                // from loading instead of leaving it half registered.
                throw;
            }
        }

        /// <summary>
        /// Maps the chat interfaces to their implementations. An entry given a
        /// ContainerControlledLifetimeManager becomes one shared instance per container. An entry
        /// with a name string is a named registration, so several implementations of one interface
        /// can sit side by side without replacing each other. The two IInteractionControlExtension
        /// entries are an example.
        /// </summary>
        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            // Extension Registration
            container.RegisterType<IInteractionManagerInteractionOpenMediaExtension,
                Model.Interactions.Chat.InteractionManagerInteractionOpenMediaExtensionChat>("InteractionChat", new ContainerControlledLifetimeManager());

            // This uses the same name as the model extension above but a different interface, so
            // the two do not clash. The consult variant below uses its own name so it does not
            // overwrite this one.
            container.RegisterType<IInteractionControlExtension,
                Windows.Interactions.MediaView.InteractionChatControlExtension>("InteractionChat", new ContainerControlledLifetimeManager());
            // Registrations without a lifetime manager are transient, so each resolve gives a new
            // chat, view or view model for each interaction.
            container.RegisterType<
                IInteractionChat, InteractionChat>();
            // Like the chat model above, this formatted wrapper is transient, so each resolve
            // creates a new one.
            container.RegisterType<
                DisplayFormat.IFormattedInteractionChat, DisplayFormat.FormattedInteractionChat>();
            container.RegisterType<
                IInteractionChatConsult, InteractionChatConsult>();
            // This is registered under the name InteractionChatConsult. A second registration with
            // the same interface and name would replace it in the container.
            container.RegisterType<IInteractionControlExtension,
                Windows.Interactions.MediaView.InteractionChatConsultControlExtension>("InteractionChatConsult", new ContainerControlledLifetimeManager());
            // This is a container-controlled lifetime, so the instance created during Initialize
            // is the one every later resolve receives.
            container.RegisterType<IRoutingBasedInteractionChat, RoutingBasedInteractionChat>(new ContainerControlledLifetimeManager());
            // The toolbar view and its view model are both transient. Each resolve yields a new
            // instance, so two chats never share one toolbar view model through the container.
            container.RegisterType<
                IInteractionChatToolbarView, InteractionChatToolbarView>();
            container.RegisterType<
                IInteractionChatToolbarViewModel, InteractionChatToolbarViewModel>();
            // The mouse-over detail view is transient as well, so each resolve yields a separate
            // detail view.
            container.RegisterType<
                IChatMouseOverDetailView, ChatMouseOverDetailView>();
            // The consult toolbar pair is registered the same way as the ordinary toolbar pair
            // above. It is also transient.
            container.RegisterType<
                IInteractionChatConsultToolbarView, InteractionChatConsultToolbarView>();
            container.RegisterType<
                IInteractionChatConsultToolbarViewModel, InteractionChatConsultToolbarViewModel>();
            // The chat view type is the one mapped to InteractionsBundleRegion in
            // RegisterViewsWithRegions. It also declares the attachment routed command that
            // RegisterCommands binds to a key.
            container.RegisterType<
                IChatView, ChatView>();
            container.RegisterType<
                IChatViewModel, ChatViewModel>();
            // The message and party types are transient, so each resolve produces a new message or
            // party object.
            container.RegisterType<
                IChatMessage, ChatMessage>();
            container.RegisterType<
                IChatMessageParty, ChatMessageParty>();
            // This is a singleton, so the Release call in LogoutEventHandler reaches the same
            // manager that tracked the pushed links during the session.
            container.RegisterType<
                IPushedUrlManager, PushedUrlManager>(new ContainerControlledLifetimeManager());
            // This extension is named after its implementation, not after the media name used by
            // the other extensions. Only the name string tells it apart from other toaster
            // extensions in the container.
            container.RegisterType<IToasterControllerInteractionExtension,
               ToasterControllerInteractionChatExtension>("ToasterControllerInteractionChatExtension", new ContainerControlledLifetimeManager());
            // The empty InjectionMember array adds no injection configuration, so this
            // registration behaves the same as one without it.
            container.RegisterType<
                IWorkItemToasterExtension,
                WorkItemToasterExtensionChat>("InteractionChat", new ContainerControlledLifetimeManager(), new InjectionMember[] { });

            // The "chat" name keys the conference-invite extensions for this media. The model and
            // control extensions share that name.
            container.RegisterType<
                IInteractionInternalConferenceInviteExtension,
                ChatInteractionInternalConferenceInviteExtension>("chat", new ContainerControlledLifetimeManager());

            // This shares the name "chat" with the model invite extension above. The interfaces
            // differ, so both registrations stand.
            container.RegisterType<
                IInternalConferenceInviteControlExtension,
                ChatInternalConferenceInviteControlExtension>("chat", new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Each AddViewsToRegion call pairs a region name with a list of view activators. The view
        /// types named here have to be registered first, which Initialize ensures by calling
        /// RegisterViewsAndServices before this method.
        /// </summary>
        private void RegisterViewsWithRegions()
        {
            log.Debug("RegisterViewsWithRegions()");

            //View registration
            var viewManager = container.Resolve<IViewManager>();
            // Both toolbar entries set DynamicOnly and CreateNewRegionManager to true, as do the
            // tooltip and chat view entries. The attachment and emoticons entries leave those two
            // properties at their defaults.
            viewManager.AddViewsToRegion(
                "BundleToolbarContainerRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator()
                            {
                                // These are the toolbar views for an ordinary chat and a consult
                                // chat, both placed in the bundle toolbar region.
                                ViewType = typeof (IInteractionChatToolbarView),
                                ActivateView = true,
                                ViewName = "InteractionChatToolbarView",
                                DynamicOnly = true,
                                CreateNewRegionManager = true
                            },
                        new ViewActivator()
                            {
                                ViewType = typeof (IInteractionChatConsultToolbarView),
                                ActivateView = true,
                                ViewName = "InteractionChatConsultToolbarView",
                                DynamicOnly = true,
                                CreateNewRegionManager = true
                            }
                    });

            // The mouse-over detail view goes into the tooltip region used for interaction case
            // details.
            viewManager.AddViewsToRegion(
                "InteractionToolTipCaseDetailRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator()
                            {
                                ViewType = typeof (IChatMouseOverDetailView),
                                ActivateView = true,
                                ViewName = "ChatMouseOverDetailView",
                                DynamicOnly = true,
                                CreateNewRegionManager = true
                            }
                    });

             // The main chat view is placed in the interactions bundle region, with the same
             // activator settings as the toolbar and tooltip views.
             viewManager.AddViewsToRegion(
                "InteractionsBundleRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator()
                            {
                                ViewType = typeof (IChatView),
                                ActivateView = true,
                                ViewName = "ChatView",
                                DynamicOnly = true,
                                CreateNewRegionManager = true
                            }
                    });
            // This is the attachment view hosted in the chat's attachment region. The emoticons
            // view below is set up the same way for its own region.
            viewManager.AddViewsToRegion(
                  "ChatAttachmentsContentControlRegion",
                  new List<ViewActivator>()
                    {
                        new ViewActivator() { ViewType = typeof (IAttachmentView), ViewName = "ChatAttachmentsContentControlView", ActivateView = true }
                    });

            viewManager.AddViewsToRegion(
                "ChatAttachmentsContentControlRegion",
                new List<ViewActivator>()
                {
                });
            viewManager.AddViewsToRegion(
                "ChatEmoticonsContentControlRegion",
                new List<ViewActivator>()
                    {
                        new ViewActivator() { ViewType = typeof (IEmoticonsView), ViewName = "ChatEmoticonsContentControlView", ActivateView = true }
                    });
        }

        /// <summary>
        /// Sets up the attachment key binding first and then the named chains. Each
        /// CommandActivator carries a Name plus either a CommandType or a Callback, and the list
        /// passed for a chain gives its steps in order. Most chains are created here, while the
        /// three chains checked with ContainsKey are only extended.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");

            // The keyboard manager is resolved from the container. A missing registration would
            // throw, and that exception would be caught, logged and rethrown by Initialize.
            IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();
            // The key gesture comes from configuration through OpenMediaOptions. The string names
            // the configuration entry, and KeyBindingSource.Interaction scopes the binding to
            // interaction windows.
            keyboardManager.RegisterInputBinding(
                ChatView.AddAttachmentsRoutedCommand,
                OpenMediaOptions.Default.ShortcutInteractionChatAddAttachments,
                KeyBindingSource.Interaction,
                "keyboard.shortcut.interaction.chat.add-attachments");

            // Commands Chains

            ICommandManager commandManager = container.Resolve<ICommandManager>();

            // This single-step chain ends the chat session channel. Its command type name is used
            // as it stands.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatDisconnectChatSessionChannel",
                new List<CommandActivator>
                    {
                        // Disconnect Chat Session
                        new CommandActivator()
                        {
                            CommandType = typeof(DisconnetChatSessionChannelCommand),
                            Name = "Disconnect",
                        }
                    }
            );

            // Accepting and joining are separate single-step chains, each bound to its own chat
            // command type.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatAcceptChat",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatAcceptCommand),
                            Name = "Accept",
                        }
                    }
            );

            commandManager.AddCommandToChainOfCommand(
                "InteractionChatJoinChat",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatJoinCommand),
                            Name = "Join",
                        }
                    }
            );

            // After the decline is sent, the shared open-media close command closes the
            // interaction in the same chain.
            commandManager.AddCommandToChainOfCommand(
               "InteractionChatDeclineChat",
               new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // The decline step is chat-specific, while the close step after it is
                            // the generic open-media command shared with other media.
                            CommandType = typeof(InteractionChatDeclineCommand),
                            Name = "Decline",
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaCloseCommand),
                            Name = "Close"
                        }
                    }
           );


            // The prompt is placed ahead of the disconnect, so it runs first when the agent ends a
            // chat.
            commandManager.AddCommandToChainOfCommand(
               "InteractionChatDisconnectChat",
               new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // PromptForEndChatCommand is also the only step of the
                            // InteractionChatConsultPromptForEnd chain further down.
                            CommandType = typeof(PromptForEndChatCommand),
                            Name = "PromptEnd",
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatDisconnectCommand),
                            Name = "Disconnect",
                        }
                    }
           );

            // Monitored chats have no prompt step, unlike InteractionChatDisconnectChat, and go
            // straight to the disconnect.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatDisconnectMonitoredChat",
              new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatDisconnectCommand),
                            Name = "Disconnect",
                        }
                    }
          );

            // Coached-chat monitoring has its own disconnect command type and activator name,
            // distinct from the ones used for ordinary monitored chats.
            commandManager.AddCommandToChainOfCommand(
             "InteractionChatDisconnectMonitoredCoachChat",
             new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatDisconnectCoachedCommand),
                            Name = "DisconnectCoach",
                        }
                    }
         );

            // The notify chain has one step and no setup step in front of it.
            commandManager.AddCommandToChainOfCommand(
               "InteractionChatNotify",
               new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatSendNotifyCommand),
                            Name = "ChatNotify",
                        }
                    }
           );

            // Sending a message is a single step, with no attached-data save or other step before
            // it in this chain.
            commandManager.AddCommandToChainOfCommand(
               "InteractionChatSendMessage",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatSendMessageCommand),
                            Name = "SendMessage",
                        }
                    }
           );

            // Typing started and typing stopped are separate one-step chains, so each can be
            // triggered on its own.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatTypingStarted",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatTypingStartedCommand),
                            Name = "TypingStarted",
                        }
                    }
            );

            commandManager.AddCommandToChainOfCommand(
               "InteractionChatTypingStopped",
               new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatTypingStoppedCommand),
                            Name = "TypingStopped",
                        }
                    }
           );
            // Pushing a URL is a single step, with its own chat command type.
            commandManager.AddCommandToChainOfCommand(
               "InteractionChatPushUrl",
               new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatPushUrlCommand),
                            Name = "PushUrl",
                        }
                    }
           );

            // Reconnect reuses the activator name Join with its own command type.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatReconnect",
              new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReconnectCommand),
                            Name = "Join"
                        }
                    }
          );

            // Only the agent's own party is released here. Closing the interaction is left to
            // InteractionChatAutoCloseInteraction.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatAutoDisconnect",
              new List<CommandActivator>
                    {
                        // Marks the interaction as disconnected.
                        new CommandActivator()
                        {
                            CommandType = typeof (InteractionChatReleaseMyPartyCommand),
                            Name = "ReleaseMyParty"
                        }
                    }
          );

            // The consultation reset runs before the close, and the consult close runs after it.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatAutoCloseInteraction",
              new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                             // The first two entries share the name Close but have different
                             // command types, so within this chain the name alone does not tell
                             // them apart.
                             CommandType = typeof(ResetInteractionChatConsultationCommand),
                             Name = "Close"
                        },
                        new CommandActivator()
                        {
                             CommandType = typeof(InteractionChatCloseCommand),
                             Name = "Close"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatCloseConsultCommand),
                            Name = "CloseConsultation",
                        }
                    }
              );

            // The close step is preceded by IsPossibleToClose.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatCloseInteraction",
              new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // The check comes first so that the close step follows it.
                            // InteractionChatCloseCommand is the same type used in
                            // InteractionChatAutoCloseInteraction, which has no such check in
                            // front of it.
                            CommandType = typeof(InteractionChatPossibleToCloseCommand),
                            Name = "IsPossibleToClose"
                        },
                        new CommandActivator()
                        {
                             CommandType = typeof(InteractionChatCloseCommand),
                             Name = "Close"
                        }
                    }
              );

            // The transfer is issued first. The interaction is then marked to close on its own,
            // and finally the agent's party leaves the chat.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatTransferAgent",
              new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // The first two steps are generic open-media commands and only the
                            // final release is chat-specific. The same two trailing steps also end
                            // InteractionChatPlaceInQueue.
                            CommandType = typeof(InteractionOpenMediaTransferAgentCommand),
                            Name = "TransferAgent",
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose),
                            Name = "SetAutoClose"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReleaseMyPartyCommand),
                            Name = "ReleaseMyParty"
                        }
                    }
              );

            // Attached data is saved before the interaction is queued so the queued interaction
            // carries the edits. Auto-close and leaving the chat follow, as in the transfer chain.
            commandManager.AddCommandToChainOfCommand(
              "InteractionChatPlaceInQueue",
              new List<CommandActivator>
                    {
                       new CommandActivator()
                        {
                            // Three of this chain's four steps are generic open-media commands.
                            // The party release at the end is the chat-specific one.
                            CommandType = typeof(InteractionOpenMediaSaveAttachedDataCommand),
                            Name = "SaveAttachedData",
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaPlaceInQueueCommand),
                            Name = "PlaceInQueue",
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaSetInteractionAutoClose),
                            Name = "SetAutoClose"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReleaseMyPartyCommand),
                            Name = "ReleaseMyParty"
                        }
                    }
            );

            // Starting a consultation, completing a transfer and completing a conference are each
            // a single chat-specific step.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatInitConsultation",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatInitConsultationCommand),
                            Name = "InitConsultation",
                        }
                    });

            commandManager.AddCommandToChainOfCommand(
                "InteractionChatCompleteTransferAgent",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatCompleteTransferCommand),
                            Name = "CompleteTransfer",
                        }
                    });

            commandManager.AddCommandToChainOfCommand(
                "InteractionChatCompleteConferenceAgent",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatCompleteConferenceCommand),
                            Name = "CompleteConference",
                        }
                    }
            );

            // Starting a conference uses the generic open-media command, whereas completing one
            // through InteractionChatCompleteConferenceAgent uses a chat-specific type.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatConferenceAgent",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaConferenceAgentCommand),
                            Name = "ConferenceAgent",
                        }
                    }
            );
            // This is the check-only form of closing. It runs the same possibility test as
            // InteractionChatCloseInteraction, followed by the disposition-code check, with no
            // close step.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatIsPossibleToClose",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // This is the same possibility check as in
                            // InteractionChatCloseInteraction. The disposition-code check after it
                            // uses its type name as it stands.
                            CommandType = typeof(InteractionChatPossibleToCloseCommand),
                            Name = "IsPossibleToClose"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaIsAvailbleDispositionCodeCommand),
                            Name = "IsAvailbleDispositionCode"
                        }
                    }
             );

            // Releasing a party from a conference and releasing one from a consult are separate
            // chains. Both use the activator name ReleaseParty, but with different command types.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatReleasePartyFromConference",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReleasePartyCommand),
                            Name = "ReleaseParty",
                        }
                    }
            );
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatReleasePartyFromConsult",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatConsultReleasePartyCommand),
                            Name = "ReleaseParty",
                        }
                    }
            );

            // The consult release uses its own command type and the name Release, separate from
            // the two ReleaseParty chains above.
            commandManager.AddCommandToChainOfCommand(
               "InteractionChatConsultRelease",
               new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(ReleaseChatConsultCommand),
                            Name = "Release",
                        }
                    }
           );
           
            // This reuses PromptForEndChatCommand, the first step of
            // InteractionChatDisconnectChat, but has no disconnect step after it.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatConsultPromptForEnd",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(PromptForEndChatCommand),
                            Name = "PromptEnd",
                        }
                    }
           );

            // The consult is closed and any join problem is exited before the generic open-media
            // workflow step runs.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatWorkflow",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // InteractionChatCloseConsultCommand also appears in
                            // InteractionChatAutoCloseInteraction, and it is inserted into the
                            // out-of-service and handling-timeout chains below. Here it runs under
                            // the name CloseConsult.
                            CommandType = typeof(InteractionChatCloseConsultCommand),
                            Name = "CloseConsult"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatExit),
                            Name = "ExitJoinIssue"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionOpenMediaWorkflowCommand),
                            Name = "Workflow"
                        }
                    }
            );

            // The guard keeps the indexer below from being used with a chain name that has no
            // entry. For example, if BundleClose holds [A, B], after the insert it holds
            // [ResetInteractionChatConsultation, A, B].
            if (commandManager.CommandsByName.ContainsKey("BundleClose"))
            {
                // Insert(0) makes the consultation reset run before every command another module
                // already put in BundleClose. The chain must already exist when this module
                // initializes. If it doesn't, nothing is added and later registrations of
                // BundleClose will not include the reset.
                commandManager.CommandsByName["BundleClose"].Insert(0, new CommandActivator()
                    {
                        CommandType = typeof(ResetInteractionChatConsultationCommand),
                        Name = "ResetInteractionChatConsultation"
                    });
            }

            // Leaving a conference is its own single-step chain, separate from the two
            // ReleaseParty chains.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatLeaveInteractionFromConference",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatLeaveCommand),
                            Name = "Leave",
                        }
                    }
            );

            // This runs only if InteractionOpenMediaCloseOnOutOfService was registered before this
            // module initialized. If the key is absent, the chat steps are silently skipped.
            if (commandManager.CommandsByName.ContainsKey("InteractionOpenMediaCloseOnOutOfService"))
            {
                // After this first insert the chain is CloseConsult followed by its earlier
                // entries. The insert after it pushes CloseConsult to the second position.
                commandManager.CommandsByName["InteractionOpenMediaCloseOnOutOfService"].Insert(0,
                    new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatCloseConsultCommand),
                            Name = "CloseConsult"
                        });

                // Both inserts go to index 0, so this one ends up first. The resulting order is
                // ReleaseMyParty, then CloseConsult, then the chain's existing commands. Swapping
                // the two calls swaps that order.
                commandManager.CommandsByName["InteractionOpenMediaCloseOnOutOfService"].Insert(0,
                    new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReleaseMyPartyCommand),
                            Name = "ReleaseMyParty"
                        });
            }

            // This runs only if another module registered InteractionOpenMediaHandlingTimeout
            // first. Otherwise chat adds nothing to the timeout handling.
            if (commandManager.CommandsByName.ContainsKey("InteractionOpenMediaHandlingTimeout"))
            {
                // This chain gets the same pair of inserts as the out-of-service chain. For
                // example, a chain holding [T] becomes [CloseConsult, T] after this insert and
                // then [ReleaseMyParty, CloseConsult, T].
                commandManager.CommandsByName["InteractionOpenMediaHandlingTimeout"].Insert(0,
                    new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatCloseConsultCommand),
                            Name = "CloseConsult"
                        });

                // As with the out-of-service chain, the second insert at index 0 wins. The
                // handling-timeout chain therefore starts with ReleaseMyParty, then CloseConsult,
                // then whatever it already held.
                commandManager.CommandsByName["InteractionOpenMediaHandlingTimeout"].Insert(0,
                    new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReleaseMyPartyCommand),
                            Name = "ReleaseMyParty"
                        });
            }

            // Reopening the chat channel is a single step, with its own chat command type.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatReopenChannel",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatReopenChannel),
                            Name = "Reopen"
                        }
                    }
            );


            // The steps run in listed order. The queue context and collaboration context are set
            // before the collaboration is created, and the recent-call entry is added last.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatInitiateConferenceOtherType",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            // The first three steps name command types directly, and the fourth is
                            // given as a callback.
                            CommandType = typeof(InteractionChatInviteSetContextQueueCommand),
                            Name = "SetCollaborationQueueContext"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatInviteSetContextCommand),
                            Name = "SetCollaborationContext"
                        },
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatInviteCreateCommand),
                            Name = "CreateCollaboration"
                        },
                        new CommandActivator()
                        {
                            Callback = () =>
                            {
                                // The lambda body runs only when the callback is invoked, not when
                                // the chain is registered. The AddRecentCallCommand registration
                                // therefore does not need to exist while this module initializes.
                                try {
                                    // This is a named resolve of IElementOfCommand. If no
                                    // registration exists under that name, Unity throws a
                                    // resolution exception instead of returning null, and the
                                    // catch turns it into a logged error.
                                    return container.Resolve<IElementOfCommand>("AddRecentCallCommand");
                                } catch (Exception ex)
                                {
                                    log.Error("don't find AddRecentCallCommand, Exception", ex);
                                    // On failure the callback returns null, so no exception leaves
                                    // the lambda.
                                    return null;
                                }
                            },
                            Name = "AddRecentCall"
                        }
                    });
            // Removing and adding an inviting party are separate one-step chains, each with its
            // own invite command type.
            commandManager.AddCommandToChainOfCommand(
                "InteractionChatInviteRemoveInvitingParty",
                new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatInviteRemoveInvitingPartyCommand),
                            Name = "RemoveParty"
                        }
                    });
            commandManager.AddCommandToChainOfCommand(
                 "InteractionChatInviteAddInvitingParty",
                 new List<CommandActivator>
                    {
                        new CommandActivator()
                        {
                            CommandType = typeof(InteractionChatInviteAddInvitingPartyCommand),
                            Name = "AddParty"
                        }
                    });
        }

        /// <summary>
        /// Any exception from releasing pushed links is logged and swallowed, so logout goes on
        /// regardless.
        /// </summary>
        void LogoutEventHandler(object o)
        {
            // The handler never reads its event argument.
            log.Debug("LogoutEventHandler Begin");
            try
            {
                // The resolve is inside the try as well, so a resolution failure is handled the
                // same way as a failure in Release.
                container.Resolve<IPushedUrlManager>().Release();
            }
            catch (Exception ex)
            {
                log.Error("LogoutEventHandler  Chat Module Exception,", ex);
            }


            container.Resolve<IEventAggregator>().GetEvent<LoginPostEvent>().Unsubscribe(LogoutEventHandler);

            log.Debug("LogoutEventHandler End");
        }
    }
}
