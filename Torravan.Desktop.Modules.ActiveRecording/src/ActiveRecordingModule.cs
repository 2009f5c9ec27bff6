/*
 * Wires the active-recording feature into the desktop shell, but only when the agent's
 * configuration grants the "InteractionWorkspace.ActiveRecording.canUse" task. Initialize loads
 * ActiveRecordingOptions, registers types and command chains in the Unity container, places
 * monitor views in shell regions, resolves the shared recording objects and subscribes to the
 * login and logout pre-events. Registration has to come before the Resolve calls, because the
 * named singletons only exist once RegisterViewsAndServices has run. LoginEventHandler starts the
 * screen recorder and recording client and starts tracking agent media changes. LogoutEventHandler
 * undoes this in reverse and drops both subscriptions, so later logins reach neither handler
 * unless Initialize runs again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;
using Torravan.Desktop.Modules.ActiveRecording.Model.Monitor;
using Torravan.Desktop.Modules.ActiveRecording.Model.Recording;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.ActiveRecording
{
	internal class ActiveRecordingModule : IModule
	{
		/// <summary>
		/// Child logger named "ActiveRecordingModule", created in the constructor from the injected
		/// logger.
		/// </summary>
		private readonly ILogger log;
		private readonly IAgent agent;
		private readonly IEventAggregator eventAggregator;
        private readonly IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly IConfigManager configManager;

		/// <summary>
		/// Set in Initialize after the container registrations; they stay null when the canUse
		/// check returns early, and the event handlers assume they are set.
		/// </summary>
		private IActiveRecordingControl control;
		private IActiveVoiceInteractions activeVoiceInteractions;
	    private IScreenRecorderManager screenRecorderManager;
        /// <summary>
        /// Kept so that LogoutEventHandler can remove exactly the subscriptions Initialize made.
        /// </summary>
        private SubscriptionToken subscriptionTokenLogoutEvent;
        private SubscriptionToken subscriptionTokenLoginEvent;
		private IScreenRecordingClientManager screenRecordingClientManager;

		#region Ctor
		/// <summary>
		/// Only stores the injected services; every registration and subscription waits for
		/// Initialize.
		/// </summary>
		public ActiveRecordingModule(IUnityContainer container, IEventAggregator eventAggregator, ILogger log, IAgent agent, IViewManager viewManager, IConfigManager configManager)
		{
            this.viewManager = viewManager;
            this.container = container;
			this.eventAggregator = eventAggregator; 
			this.configManager = configManager;
			this.log = log.CreateChildLogger("ActiveRecordingModule");
			if (log.IsDebugEnabled) this.log.Debug("ActiveRecordingModule()");

			this.agent = agent;
		}
		#endregion

		#region Public methods

		public void Initialize()
		{
			if (log.IsDebugEnabled) log.Debug("Initialize()");

			try
			{
				// Must run before any read of ActiveRecordingOptions.Default here or in
				// RegisterViewsWithRegions; until then Default is null.
				ActiveRecordingOptions.CreateInstance(configManager);
				// Without the canUse task, the voice monitor-recording task is disabled and the
				// method returns before registering types, views, commands or event handlers.
				if (ActiveRecordingOptions.Default.Task["InteractionWorkspace.ActiveRecording.canUse"] == false)
				{
					Extensions.DisableTask("InteractionWorkspace.Voice.canMonitorRecording");
					log.Debug("ActiveRecording module is not initiated because Agent doesnt have Privilege to use it ... ");
					return;
				}

                RegisterViewsAndServices();
                RegisterViewsWithRegions();

                // These names must match the named registrations in RegisterViewsAndServices, and
                // the container-controlled lifetime makes every resolve with that name return the
                // same instance.
                activeVoiceInteractions = container.Resolve<IActiveVoiceInteractions>("ActiveInteractions");
				control = container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");
                screenRecorderManager = container.Resolve<IScreenRecorderManager>();

                // PublisherThread runs the handler on the thread that publishes the event, and
                // passing true keeps a strong reference to the handler.
                subscriptionTokenLoginEvent = eventAggregator.GetEvent<LoginPreEvent>().Subscribe(LoginEventHandler, ThreadOption.PublisherThread, true);
                subscriptionTokenLogoutEvent = eventAggregator.GetEvent<LogoutPreEvent>().Subscribe(LogoutEventHandler, ThreadOption.PublisherThread, true);

				screenRecordingClientManager = container.Resolve<IScreenRecordingClientManager>();
			}
			catch (Exception e)
			{
				// Logs the failure and then rethrows with the original stack trace, so module
				// loading still sees the exception.
				log.FatalError("Error during the module initialization: " + e);
				throw;
			}
		}

		#endregion

		#region Private methods
        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            // A named singleton per container, shared with anything else that resolves the same
            // name.
            container.RegisterType<IActiveRecordingControl, ActiveRecordingControl>("ActiveRecordingControl", new ContainerControlledLifetimeManager());
            container.RegisterType<IActiveVoiceInteractions, ActiveVoiceInteractions>("ActiveInteractions", new ContainerControlledLifetimeManager());

            // These registrations have no lifetime manager, so each resolve creates a new
            // instance; the views and view models are built fresh whenever a region activates
            // them.
            container.RegisterType<IMainToolbarMonitorView, MainToolbarMonitorView>();
            container.RegisterType<ISIPMonitor, SIPMonitor>();
            container.RegisterType<ISIPMonitorViewModel, SIPMonitorViewModel>();
            container.RegisterType<IIxnMonitor, IxnMonitor>();
            container.RegisterType<IIxnMonitorViewModel, IxnMonitorViewModel>();
            container.RegisterType<IScreenRecordingMonitorView, ScreenRecordingMonitorView>();
            container.RegisterType<IScreenRecordingMonitorViewModel, ScreenRecordingMonitorViewModel>();
            container.RegisterType<IScreenRecorderManager, ScreenRecorderManager>();
            container.RegisterType<IScreenRecordingClient, ScreenRecordingClient>();
            container.RegisterType<IScreenRecordingClientManager, ScreenRecordingClientManager>();

            // ScreenRecordingHelper is a container-wide singleton, unlike the screen recorder and
            // client types registered just above it.
            container.RegisterType<IScreenRecordingHelper, ScreenRecordingHelper>(
                new ContainerControlledLifetimeManager());

            log.Debug("RegisterCommands()");
            // Register commands

            //active recording on screen server
            ICommandManager commandManager = container.Resolve<ICommandManager>();
            // Each chain is registered with one activator, and Name labels that step. The string
            // key is what other code uses to run the chain, so it must stay unchanged.
            commandManager.AddCommandToChainOfCommand("ActiveRecordingStartRecordScreenCallCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (StartRecordScreenCallCommand),
                    Name = "Start"
                }});

            commandManager.AddCommandToChainOfCommand("ActiveRecordingStopRecordScreenCallCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (StopRecordScreenCallCommand),
                    Name = "Stop"
                }});

            commandManager.AddCommandToChainOfCommand("ActiveRecordingPauseRecordScreenCallCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (PauseRecordScreenCallCommand),
                    Name = "Pause"
                }});

            commandManager.AddCommandToChainOfCommand("ActiveRecordingResumeRecordScreenCallCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (ResumeRecordScreenCallCommand),
                    Name = "Resume"
                }});


            // The UpFront chains cover voice-call recording pause and resume, and the Implicit
            // variants map to separate command types.
            commandManager.AddCommandToChainOfCommand("UpFrontPauseRecordingVoiceCallCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (UpFrontPauseRecordingVoiceCallCommand),
                    Name = "Pause"
                }});

            commandManager.AddCommandToChainOfCommand("UpFrontResumeRecordingVoiceCallCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof(UpFrontResumeRecordingVoiceCallCommand),
                    Name = "Resume"
                }});

            commandManager.AddCommandToChainOfCommand("UpFrontPauseRecordingVoiceCallCommandImplicit",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (UpFrontPauseRecordingVoiceCallCommandImplicit),
                    Name = "Pause"
                }});

            commandManager.AddCommandToChainOfCommand("UpFrontResumeRecordingVoiceCallCommandImplicit",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (UpFrontResumeRecordingVoiceCallCommandImplicit),
                    Name = "Resume"
                }});

            //active recording on screen interaction
            commandManager.AddCommandToChainOfCommand("ActiveRecordingStartRecordIxnScreenCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    // Interaction-screen chains mirror the call-screen ones above: start, stop,
                    // pause and resume, each with one command type.
                    CommandType = typeof (StartRecordIxnScreenCommand),
                    Name = "Start"
                }});

            commandManager.AddCommandToChainOfCommand("ActiveRecordingStopRecordIxnScreenCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (StopRecordIxnScreenCommand),
                    Name = "Stop"
                }});

            commandManager.AddCommandToChainOfCommand("ActiveRecordingPauseRecordIxnScreenCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (PauseRecordIxnScreenCommand),
                    Name = "Pause"
                }});

            commandManager.AddCommandToChainOfCommand("ActiveRecordingResumeRecordIxnScreenCommand",
                new List<CommandActivator> {new CommandActivator
                {
                    CommandType = typeof (ResumeRecordIxnScreenCommand),
                    Name = "Resume"
                }});
        }

		/// <summary>
		/// Places the monitor views in shell regions; the interaction monitor depends on a
		/// configuration flag.
		/// </summary>
		private void RegisterViewsWithRegions()
		{
			log.Debug("RegisterViewsWithRegions()");

		    viewManager.AddViewsToRegion("InteractionVoiceCustomButtonRegion", new List<ViewActivator>
                                                        {
                                                            new ViewActivator
		                                                        {
		                                                            ViewType = typeof (ISIPMonitor),
		                                                            ViewName = "SIPMonitor",
		                                                            ActivateView = true
		                                                        }
		                                                });

            // The IxnMonitor button is added only when "active-recording.screen.can-control" is
            // true; otherwise the voice button region holds only SIPMonitor.
            if (ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl)
            {
                viewManager.AddViewsToRegion("InteractionVoiceCustomButtonRegion", new List<ViewActivator>
                                                            {
                                                                new ViewActivator
                                                                    {
                                                                        ViewType = typeof (IIxnMonitor),
                                                                        ViewName = "IxnMonitor",
                                                                        ActivateView = true
                                                                    }
                                                            });
            }

            // Works on the region's view collection directly rather than through AddViewsToRegion,
            // so that Insert at index 0 can put the screen recording monitor ahead of views
            // already in that region.
            ObservableCollection<ViewActivator> targetRegion = viewManager.ViewsByRegionName["CustomBundlePartyRegion"];
            targetRegion.Insert(0, new ViewActivator
                {
                    ViewType = typeof (IScreenRecordingMonitorView),
                    ViewName = "IScreenRecordingMonitorView",
                    ActivateView = true
                });

            // The same toolbar monitor view type goes into both the custom toolbar and the gadget
            // tray; the tray entry also sets SortIndexOrder 1.
            viewManager.AddViewsToRegion("CustomToolBarRegion", new List<ViewActivator>
                                                        {
                                                            new ViewActivator
                                                                {
                                                                    ViewType = typeof (IMainToolbarMonitorView),
                                                                    ViewName = "MainToolbarMonitorView",
                                                                    ActivateView = true
                                                                }
                                                        });

            viewManager.AddViewsToRegion("GadgetCustomTrayRegion", new List<ViewActivator>
                                                        {
                                                            new ViewActivator
                                                                {
                                                                    ViewType = typeof (IMainToolbarMonitorView),
                                                                    ViewName = "MainToolbarMonitorView",
                                                                    ActivateView = true,
                                                                    SortIndexOrder = 1
                                                                }
                                                        });
		}
        #endregion


        /// <summary>
        /// Starts the screen recorder manager, then gives the agent to the recording client
        /// manager, then hooks media capacity changes so the client is refreshed later.
        /// </summary>
        private void LoginEventHandler(object o)
        {
            if (log != null && log.IsDebugEnabled)
                log.Debug("LoginEventHandler Begin");

            screenRecorderManager.Initialize();
	        screenRecordingClientManager.InitializeScreenRecordingClient(agent);
	        // Attached once per login; LogoutEventHandler detaches it, and because logout also
	        // unsubscribes the login event, it is not attached a second time.
	        agent.MediaCapacityChangedEvent += agent_MediaCapacityChangedEvent;

            if (log != null && log.IsDebugEnabled)
                log.Debug("LoginEventHandler End");
        }

        /// <summary>
        /// Tears down in the reverse of login. Unsubscribing both events stops further handler
        /// calls, and detaching the agent event first keeps updates from reaching a closed client
        /// manager.
        /// </summary>
        private void LogoutEventHandler(object o)
        {

            if (log != null && log.IsDebugEnabled)
                log.Debug("LogoutEventHandler Begin");

            eventAggregator.GetEvent<LogoutPreEvent>().Unsubscribe(subscriptionTokenLogoutEvent);
            eventAggregator.GetEvent<LoginPreEvent>().Unsubscribe(subscriptionTokenLoginEvent);

	        agent.MediaCapacityChangedEvent -= agent_MediaCapacityChangedEvent;

            screenRecorderManager.Close();
	        screenRecordingClientManager.CloseScreenRecordingClient();

            // Disposes the two named singletons resolved in Initialize; the container still holds
            // the same disposed instances afterward.
            control.Dispose();
            activeVoiceInteractions.Dispose();

            if (log != null && log.IsDebugEnabled)
                log.Debug("LogoutEventHandler End");
        }

		/// <summary>
		/// Runs only between login and logout, and passes the current agent so the recording client
		/// can pick up the changed media capacity.
		/// </summary>
		private void agent_MediaCapacityChangedEvent(object sender, EventArgs e)
		{
			screenRecordingClientManager.UpdateScreenRecordingClient(agent);
		}
	}
}
