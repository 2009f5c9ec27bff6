/*
 * Plugs a SIP endpoint feature into the desktop host by filling the Unity container, adding views
 * to a region, splicing SIP steps into existing named command chains, and reacting to agent and
 * login/logout events. The constructor hooks agent events, and Initialize then does the
 * registrations and subscribes to the login and logout pre-events. Every handler resolves the same
 * container-singleton ISIPEndpointCommunication, so re-login, capacity changes and logout all act
 * on one shared instance. The handlers depend on the mappings made in RegisterViewsAndServices, so
 * Initialize must have run before any of them resolves a type. Logout unsubscribes both
 * pre-events, disposes the endpoint and detaches the agent handlers.
 */
using System;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;
using Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl;
using Torravan.Desktop.Modules.SIPEndpointCommunication.VideoControl;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    /// <summary>
    /// Module whose life runs from construction, through Initialize, to the logout pre-event, where
    /// it tears down what it set up.
    /// </summary>
    public class SipEndpointCommunicationModule : IModule
    {
        readonly ILogger log;
        readonly IAgent agent;
        readonly IEventAggregator eventAggregator;
        readonly IUnityContainer container;

        /// <summary>
        /// Tokens are kept so LogoutEventHandler can remove these exact subscriptions from the
        /// event aggregator.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;
        private SubscriptionToken subscriptionTokenLoginEvent;
        private readonly IViewManager viewManager;

        public SipEndpointCommunicationModule(IUnityContainer container, IEventAggregator eventAggregator, ILogger log, IAgent agent, IViewManager viewManager)
        {
            this.viewManager = viewManager;
            this.container = container;
            this.eventAggregator = eventAggregator;
            // The child logger is stored and used for everything else the module logs.
            this.log = log.CreateChildLogger("SipEndpointCommunicationModule");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("SipEndpointCommunicationModule()");
            }

            this.agent = agent;

            // With a null agent no handlers are attached, so the endpoint is never reinitialized
            // on login or updated on media capacity changes.
            if (agent != null)
            {
                // These handlers are attached in the constructor, before Initialize, but they
                // resolve the endpoint interface that only RegisterViewsAndServices maps.
                agent.LoggedIn += agent_LoggedIn;
                agent.MediaCapacityChangedEvent += agent_MediaCapacityChangedEvent;
            }
        }

        /// <summary>
        /// Initialize this module.
        /// </summary>
        public void Initialize()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Initialize()");
            }

            // Any failure is logged as fatal and rethrown unchanged, so the host still sees the
            // module fail to load.
            try
            {
                // Registration comes first so the types named by the region views and by the
                // command activators are mapped in the container before anything asks for them.
                this.RegisterViewsAndServices();
                this.RegisterViewsWithRegions();
                this.RegisterCommands();

                // PublisherThread runs the handler synchronously on the thread that publishes, and
                // true keeps a strong reference so the module is not collected while subscribed.
                subscriptionTokenLoginEvent = (eventAggregator.GetEvent<LoginPreEvent>()).Subscribe(this.LoginEventHandler, ThreadOption.PublisherThread, true);
                subscriptionTokenLogoutEvent = (eventAggregator.GetEvent<LogoutPreEvent>()).Subscribe(this.LogoutEventHandler, ThreadOption.PublisherThread, true);
            }
            catch (Exception e)
            {
                log.FatalError("Error during the module initialization: " + e.ToString());
                throw;
            }
        }

        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            // ContainerControlledLifetimeManager makes the endpoint a container-wide singleton;
            // the Dispose-then-Initialize in agent_LoggedIn relies on getting the same instance
            // back every time.
            container.RegisterType<ISIPEndpointCommunication, SIPEndpointCommunication>(new ContainerControlledLifetimeManager());

            // Views and view models have no lifetime manager, so each resolve builds a new
            // instance.
            container.RegisterType<ISIPEndpointSoundView, SIPEndpointSoundView>();
            container.RegisterType<ISIPEndpointSoundViewModel, SIPEndpointSoundViewModel>();

            container.RegisterType<ISIPEndpointVideoView, SIPEndpointVideoView>();
            container.RegisterType<ISIPEndpointVideoViewModel, SIPEndpointVideoViewModel>();

            // The REST client is shared as a singleton, while a request or response object is
            // created fresh on each resolve.
            container.RegisterType<IHttpRestClient, HttpRestClient>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHttpRequest, HttpRequest>();
            container.RegisterType<IHttpResponse, HttpResponse>();

            // Named registrations of ICommand; each name must match the string LoginEventHandler
            // passes to Resolve, otherwise that hotkey binding cannot find its command.
            container.RegisterType<ICommand, GlobalMuteSpeakerShortcutCommand>("GlobalMuteSpeakerShortcutCommand", new ContainerControlledLifetimeManager());
            container.RegisterType<ICommand, GlobalIncreaseSpeakerVolumeShortcutCommand>("GlobalIncreaseSpeakerVolumeShortcutCommand", new ContainerControlledLifetimeManager());
            container.RegisterType<ICommand, GlobalDecreaseSpeakerVolumeShortcutCommand>("GlobalDecreaseSpeakerVolumeShortcutCommand", new ContainerControlledLifetimeManager());
            container.RegisterType<ICommand, GlobalMuteMicrophoneShortcutCommand>("GlobalMuteMicrophoneShortcutCommand", new ContainerControlledLifetimeManager());
            container.RegisterType<ICommand, GlobalIncreaseMicrophoneVolumeShortcutCommand>("GlobalIncreaseMicrophoneVolumeShortcutCommand", new ContainerControlledLifetimeManager());
            container.RegisterType<ICommand, GlobalDecreaseMicrophoneVolumeShortcutCommand>("GlobalDecreaseMicrophoneVolumeShortcutCommand", new ContainerControlledLifetimeManager());
        }

        private void RegisterViewsWithRegions()
        {
            log.Debug("RegisterViewsWithRegions()");

            // The two SIP views go into the collection for the voice interaction's custom button
            // region.
            var viewActivatorCollection = viewManager.ViewsByRegionName["InteractionVoiceCustomButtonRegion"];

            // Inserting at Count appends, so existing buttons keep their positions and the sound
            // view lands before the video view.
            int indexToInsert = viewActivatorCollection.Count;
            viewActivatorCollection.Insert(indexToInsert, new ViewActivator { ViewType = typeof(ISIPEndpointSoundView), ViewName = "SIPEndpointSoundView", ActivateView = true });

            viewActivatorCollection.Insert(viewActivatorCollection.Count, new ViewActivator { ViewType = typeof(ISIPEndpointVideoView), ViewName = "SIPEndpointVideoView", ActivateView = true });
        }

        /// <summary>
        /// Registers the command just before the regular login command. Also registers the commands for logoff, call clearing, answer, make call and close.
        /// </summary>
        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");

            ICommandManager commandManager = container.Resolve<ICommandManager>();

            // Each splice checks that the host chain exists first, so a missing chain is skipped
            // and module loading continues.
            if(commandManager.CommandsByName.ContainsKey("MediaVoiceLogOn"))
            {
                // Puts the SIP log-on step immediately before the chain's "LogOn" step, so it runs
                // ahead of the regular voice log-on.
                commandManager.InsertCommandToChainOfCommandBefore(
                    "MediaVoiceLogOn",
                    "LogOn",
                    new[]
                    {
                        new CommandActivator
                        {
                            CommandType = typeof(SipEndpointLogOnCommand),
                            Name = "SipEndpointLogOn"
                        }
                    });
            }

            // Log-off gets two steps: a check inserted before "LogOff", and SipEndpointLogOff
            // appended at the end, so it runs after the rest of the chain.
            if (commandManager.CommandsByName.ContainsKey("MediaVoiceLogOff"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "MediaVoiceLogOff",
                    "LogOff",
                    new[]
                    {
                        new CommandActivator
                        {
                            CommandType = typeof(SipEndpointPossibleToLogOffCommand),
                            Name = "SipEndpointPossibleToLogOff"
                        }
                    });

                commandManager.AddCommandToChainOfCommand(
                    "MediaVoiceLogOff",
                    new[]
                    {
                        new CommandActivator
                        {
                            CommandType = typeof(SipEndpointLogOffCommand),
                            Name = "SipEndpointLogOff"
                        }
                    });
            }

            // This is the only call with no ContainsKey check; the step is appended to
            // "SIPEndpointHasRemainingCalls" unconditionally.
            commandManager.AddCommandToChainOfCommand(
                "SIPEndpointHasRemainingCalls",
                new[]
                {
                    new CommandActivator
                    {
                        CommandType = typeof(SipEndpointNeedClearSEPCallsCommand),
                        Name = "SipEndpointNeedClearSEPCalls"
                    }
                });

            // Closing a bundle first runs the SIP ask step, ahead of the "IsPossibleToClose"
            // check.
            if (commandManager.CommandsByName.ContainsKey("BundleClose"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "BundleClose",
                    "IsPossibleToClose",
                    new[]
                        {
                            new CommandActivator
                            {
                                CommandType = typeof(SipEndpointAskClearSEPCallsCommand),
                                Name = "SipEndpointAskClearSEPCalls"
                            }
                        });
            }

            // Before a voice interaction's "Close" step, any SEP calls are cleared without asking.
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceBeforeClose"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "InteractionVoiceBeforeClose",
                    "Close",
                    new[]
                        {
                            new CommandActivator
                            {
                                CommandType = typeof(SipEndpointClearSEPCallsCommand),
                                Name = "SipEndpointClearSEPCalls"
                            }
                        });
            }

            // Application close brackets the existing check: the ask step before
            // "IsPossibleToClose" and the clear step after it, giving the order ask, check, clear.
            if (commandManager.CommandsByName.ContainsKey("ApplicationClose"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "ApplicationClose",
                    "IsPossibleToClose",
                    new[]
                        {
                            new CommandActivator
                            {
                                CommandType = typeof(SipEndpointAskClearSEPCallsCommand),
                                Name = "SipEndpointAskClearSEPCalls"
                            }
                        });

                // "After" here anchors on the same step as the previous insert, so the clear step
                // follows the check rather than the ask step.
                commandManager.InsertCommandToChainOfCommandAfter(
                    "ApplicationClose",
                    "IsPossibleToClose",
                    new[]
                        {
                            new CommandActivator
                            {
                                CommandType = typeof(SipEndpointClearSEPCallsCommand),
                                Name = "SipEndpointClearSEPCalls"
                            }
                        });
            }

            // Same clear-before-"Close" placement as InteractionVoiceBeforeClose, applied to the
            // conditional close chain.
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceIfPossibleCloseInteraction"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "InteractionVoiceIfPossibleCloseInteraction",
                    "Close",
                    new[]
                        {
                            new CommandActivator
                            {
                                CommandType = typeof(SipEndpointClearSEPCallsCommand),
                                Name = "SipEndpointClearSEPCalls"
                            }
                        });
            }

            // For window close the ask step comes after "IsPossibleToCloseInteractionsInWindow",
            // unlike the bundle and application chains, where it precedes the check.
            if (commandManager.CommandsByName.ContainsKey("WindowClose"))
            {
                commandManager.InsertCommandToChainOfCommandAfter(
                    "WindowClose",
                    "IsPossibleToCloseInteractionsInWindow",
                    new[]
                        {
                            new CommandActivator
                            {
                                CommandType = typeof(SipEndpointAskClearSEPCallsCommand),
                                Name = "SipEndpointAskClearSEPCalls"
                            }
                        });
            }

            // Before a call is answered, the combined ask-and-clear step runs so existing SEP
            // calls are handled first.
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceAnswerCall"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "InteractionVoiceAnswerCall",
                    "AnswerCall",
                    new[]
                    {
                        new CommandActivator
                        {
                            CommandType = typeof(SipEndpointAskAndClearSEPCallsCommand),
                            Name = "SipEndpointAskAndClearSEPCalls"
                        }
                    });
            }

            // Making a call runs the same ask-and-clear step, placed before
            // "CleanUpInteractionCode".
            if (commandManager.CommandsByName.ContainsKey("MediaVoiceMakeCall"))
            {
                commandManager.InsertCommandToChainOfCommandBefore(
                    "MediaVoiceMakeCall",
                    "CleanUpInteractionCode",
                    new[]
                    {
                        new CommandActivator
                        {
                            CommandType = typeof(SipEndpointAskAndClearSEPCallsCommand),
                            Name = "SipEndpointAskAndClearSEPCalls"
                        }
                    });
            }
        }

        /// <summary>
        /// Runs on the agent's LoggedIn event.
        /// </summary>
        private void agent_LoggedIn(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("agent_LoggedIn Begin");
            }
            ISIPEndpointCommunication sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();
            // Disposing before Initialize on the singleton lets a repeated login rebuild the
            // endpoint from a torn-down state instead of initializing it twice.
            sipEndpointCommunication.Dispose();
            sipEndpointCommunication.Initialize();
            if (log.IsDebugEnabled)
            {
                log.Debug("agent_LoggedIn End");
            }
        }

        /// <summary>
        /// Runs when the agent's media capacity changes and asks the shared endpoint to Update
        /// instead of rebuilding it.
        /// </summary>
        private void agent_MediaCapacityChangedEvent(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("agent_MediaCapacityChangedEvent Begin");
            }
            ISIPEndpointCommunication sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();
            sipEndpointCommunication.Update();
            if (log.IsDebugEnabled)
            {
                log.Debug("agent_MediaCapacityChangedEvent End");
            }
        }


        // Events
        // LoginEventHandler
        private void LoginEventHandler(object o)
        {
            // Runs on LoginPreEvent and binds six application-level hotkeys, one for each named
            // shortcut command registered earlier.
            if (log.IsDebugEnabled)
            {
                log.Debug("LoginEventHandler Begin");
            }

            // Each binding resolves its singleton command by name and casts the matching
            // SIPEndpointOptions setting to InputGesture; a setting that is not an InputGesture
            // makes the cast throw InvalidCastException.
            IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();

            // Arguments in order are the command, the gesture, the binding source, a null, the
            // command's registration name and a setting key string.
            keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalMuteSpeakerShortcutCommand"),
                (InputGesture) SIPEndpointOptions.Default.HotkeyMuteSpeakerForActiveSIPCall, KeyBindingSource.Application, null,
                "GlobalMuteSpeakerShortcutCommand", "keyboard.hotkey.mute-speaker-active-sip-call");

            keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalIncreaseSpeakerVolumeShortcutCommand"),
                (InputGesture) SIPEndpointOptions.Default.HotkeyIncreaseSpeakerVolumeForActiveSIPCall, KeyBindingSource.Application, null,
                "GlobalIncreaseSpeakerVolumeShortcutCommand", "keyboard.hotkey.increase-speaker-volume-active-sip-call");

            keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalDecreaseSpeakerVolumeShortcutCommand"),
                (InputGesture) SIPEndpointOptions.Default.HotkeyDecreaseSpeakerVolumeForActiveSIPCall, KeyBindingSource.Application, null,
                "GlobalDecreaseSpeakerVolumeShortcutCommand", "keyboard.hotkey.decrease-speaker-volume-active-sip-call");


            // The three microphone bindings follow the same pattern as the three speaker bindings
            // above.
            keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalMuteMicrophoneShortcutCommand"),
                (InputGesture)SIPEndpointOptions.Default.HotkeyMuteMicrophoneForActiveSIPCall, KeyBindingSource.Application, null,
                "GlobalMuteMicrophoneShortcutCommand", "keyboard.hotkey.mute-microphone-active-sip-call");

            keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalIncreaseMicrophoneVolumeShortcutCommand"),
                (InputGesture)SIPEndpointOptions.Default.HotkeyIncreaseMicrophoneVolumeForActiveSIPCall, KeyBindingSource.Application, null,
                "GlobalIncreaseMicrophoneVolumeShortcutCommand", "keyboard.hotkey.increase-microphone-volume-active-sip-call");

            keyboardManager.RegisterInputBinding(container.Resolve<ICommand>("GlobalDecreaseMicrophoneVolumeShortcutCommand"),
                (InputGesture)SIPEndpointOptions.Default.HotkeyDecreaseMicrophoneVolumeForActiveSIPCall, KeyBindingSource.Application, null,
                "GlobalDecreaseMicrophoneVolumeShortcutCommand", "keyboard.hotkey.decrease-microphone-volume-active-sip-call");

            if (log.IsDebugEnabled)
            {
                log.Debug("LoginEventHandler End");
            }
        }

        // LogoutEventHandler
        private void LogoutEventHandler(object o)
        {
            // Runs on LogoutPreEvent and removes both pre-event subscriptions, so neither handler
            // fires again unless something subscribes them anew.
            if (log.IsDebugEnabled)
            {
                log.Debug("LogoutEventHandler Begin");
            }

            // Unregister LogOffEvent and LogOutEvent
            eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(this.subscriptionTokenLogoutEvent);
            
            eventAggregator.GetEvent<LoginPreEvent>().Unsubscribe(this.subscriptionTokenLoginEvent);

            // Exceptions from resolving or disposing the endpoint are swallowed so logout goes on.
            // If Dispose throws, the agent handlers below are skipped and stay attached.
            try
            {
                ISIPEndpointCommunication sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();
                sipEndpointCommunication.Dispose();

                if (agent != null)
                {
                    // Detaching these stops later agent events from reaching the disposed
                    // endpoint.
                    agent.LoggedIn -= agent_LoggedIn;
                    agent.MediaCapacityChangedEvent -= agent_MediaCapacityChangedEvent;
                }
            }
            catch (Exception)
            {
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("LogoutEventHandler End");
            }
        }
    }
}
