/*
 * Wires the team-lead supervision feature into the desktop shell. The constructor stores the
 * injected services and builds the shared TeamLeadOptions.Default from the config manager.
 * Initialize then runs three steps in order: it registers types in the Unity container, places the
 * toolbar view into shell regions, and adds command chains and keyboard shortcuts. Last, it
 * resolves the singleton ITeamLeadService and initializes it. RegisterCommands reads shortcut
 * gestures from TeamLeadOptions.Default, so it depends on the constructor having run first. Any
 * exception raised during Initialize is logged as fatal and then rethrown to the caller.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Desktop.Modules.TeamLead.Views.Interactions;
using Torravan.Desktop.Modules.TeamLead.Views.Interactions.Toolbar;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.TeamLead
{
    public class TeamLeadModule : IModule
    {
        #region Constructors and fields

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;

        private readonly TeamLeadOptions config;
        private readonly IConfigurationService configurationService;
        private readonly IConfigManager configManager = null;

        private readonly IEventAggregator eventAggregator;

        public TeamLeadModule(IUnityContainer container, ILogger log, IViewManager viewManager, IConfigManager configManager,
            IConfigurationService configurationService, ICommandManager commandManager, IEventAggregator eventAggregator)
        {
            this.container = container;
            // A child logger named "TeamLeadModule" is created here, and every later log call in
            // this class goes through it rather than through the injected logger.
            this.log = log.CreateChildLogger("TeamLeadModule");

            this.log.Debug("TeamLeadModule()");

            this.viewManager = viewManager;
            this.configManager = configManager;
			this.configurationService = configurationService;
			this.commandManager = commandManager;

            this.eventAggregator = eventAggregator;

            // This sets the static TeamLeadOptions.Default that RegisterCommands later reads for
            // shortcut gestures. Constructing a second module would replace the shared instance.
            TeamLeadOptions.CreateInstance(configManager);
        }

        #endregion

        #region IModule Members

        public void Initialize()
        {
            log.Debug("TeamLeadModule Initialize()");

			try
			{
                var interactionWorkspaceOptions = configurationService.MyApplication.Options["interaction-workspace"];

                // Types must be registered before RegisterViewsWithRegions and RegisterCommands
                // refer to them, and before ITeamLeadService is resolved below.
                RegisterViewsAndServices();
                RegisterViewsWithRegions();
                RegisterCommands();

                // ITeamLeadService is registered with a ContainerControlledLifetimeManager, so
                // this resolves the same instance the rest of the container hands out. Its
                // Initialize runs only after the views and commands are in place.
                var teamLeadService = container.Resolve<ITeamLeadService>();
                teamLeadService.Initialize();
            }
            catch (Exception ex)
            {
                log.FatalError("Error during the TeamLeadModule  initialization: " + ex.ToString());
                // A bare throw keeps the original stack trace, so the caller loading the module
                // still sees the failure after it has been logged.
                throw;
            }
        }

        #endregion

        #region RegisterViewsAndServices

        protected void RegisterViewsAndServices()
        {
            log.Debug("RegisterViewsAndServices()");

            // This is a transient registration, so every resolve of ITeamLeadObject creates a new
            // TeamLeadObject.
            container.RegisterType<ITeamLeadObject, TeamLeadObject>();
            // This is a named singleton: only a resolve that asks for "TeamLeadConfig" gets it,
            // and it returns the same instance each time.
            container.RegisterType<ITeamLeadConfig, TeamLeadConfig>("TeamLeadConfig", new ContainerControlledLifetimeManager());
            // The name "TeamLeadControl" lets this registration sit beside other
            // IInteractionControlExtension registrations without replacing them, and one instance
            // is kept per container.
            container.RegisterType<IInteractionControlExtension, TeamLeadControlExtension>("TeamLeadControl", new ContainerControlledLifetimeManager());

            // This is an unnamed singleton, which is what the plain Resolve in Initialize picks
            // up.
            container.RegisterType<ITeamLeadService, TeamLeadService>(new ContainerControlledLifetimeManager());

            // The view and view model are transient, so each activation gets fresh instances.
            container.RegisterType<ITeamLeadToolbarView, TeamLeadToolbarView>();
            container.RegisterType<ITeamLeadToolbarViewModel, TeamLeadToolbarViewModel>();
        }

        #endregion //RegisterViewsAndServices

        #region View registrations

        private void RegisterViewsWithRegions()
        {
            log.Debug("RegisterViewsWithRegions()");

            // The bundle toolbar region is indexed directly, so it is expected to exist. Inserting
            // at index 0 puts the team-lead toolbar ahead of views already listed there.
            viewManager.ViewsByRegionName["BundleToolbarContainerRegion"].Insert(0, new ViewActivator { ViewType = typeof(ITeamLeadToolbarView), ActivateView = true, ViewName = "TeamLeadToolbarView" }); 

            // The interaction-bar region is optional: the toolbar is added to it only when the
            // shell has defined it.
            if (viewManager.ViewsByRegionName.ContainsKey("InteractionBarBundleToolbarRegion"))
            {
                viewManager.ViewsByRegionName["InteractionBarBundleToolbarRegion"].Insert(0, new ViewActivator { ViewType = typeof(ITeamLeadToolbarView), ActivateView = true, ViewName = "TeamLeadToolbarView" });
            } 
        }

        #endregion //View registrations

        #region Command registrations

        private void RegisterCommands()
        {
            log.Debug("RegisterCommands()");

            // This local hides the injected commandManager field, so every chain below is
            // registered on the instance the container resolves.
            var commandManager = container.Resolve<ICommandManager>();

            // The monitor-all chain lists voice monitoring, chat monitoring, the recent-call entry
            // and tracking-list registration, in that order. The recent-call entry uses a Callback
            // instead of a CommandType. The callback resolves the named "AddRecentCallCommand"
            // only when it is invoked. If that resolve throws, it logs the error and returns null,
            // so building the chain never fails because of it.
            commandManager.AddCommandToChainOfCommand("TeamLeadMonitorAll", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (MonitorAllVoiceCallsCommand), Name = "MonitorAllVoiceCalls" },
                new CommandActivator {CommandType = typeof (MonitorAllChatInteractionsCommand), Name = "MonitorAllChatInteractions" },
                new CommandActivator {Callback = () => { try { var cm = container.Resolve<IElementOfCommand>("AddRecentCallCommand"); return cm;} catch (Exception e) {log.Error("don't find AddRecentCallCommand, Exception", e); return null;} },  Name = "AddRecentCall"},
                new CommandActivator {CommandType = typeof (MonitorAllInteractionsCommand), Name = "AddToTrackingList" },
            });

            // The stop chain mirrors the monitor-all chain, with voice stop, chat stop and
            // tracking-list removal first, and the recent-call entry last.
            commandManager.AddCommandToChainOfCommand("TeamLeadStopMonitor", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (StopMonitorVoiceCallsCommand), Name = "StopMonitorVoiceCalls" },
                new CommandActivator {CommandType = typeof (StopMonitorChatInteractionsCommand), Name = "StopMonitorChatInteractions" },
                new CommandActivator {CommandType = typeof (StopMonitorCommand), Name = "RemoveFromTrackingList"},
                new CommandActivator {Callback = () => { try { var cm = container.Resolve<IElementOfCommand>("AddRecentCallCommand"); return cm;} catch (Exception e) {log.Error("don't find AddRecentCallCommand, Exception", e); return null;} },  Name = "AddRecentCall"},
            });

            // This chain and the ones after it each hold a single command under a "TeamLead..."
            // name, so other code can invoke each supervision action by that chain name.
            commandManager.AddCommandToChainOfCommand("TeamLeadIsItPossibleToMonitor", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (IsItPossibleToMonitorCommand), Name = "IsItPossibleToMonitor" },
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadSetSupervisorBargeInVoice", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (SetSupervisorBargeInVoiceCommand), Name = "SetSupervisorBargeInVoice" }           
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadSetSupervisorCoachVoice", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (SetSupervisorCoachVoiceCommand), Name = "SetSupervisorCoachVoice"}
            });

            // The chain named "...MuteVoice" runs SetSupervisorSilentVoiceCommand.
            commandManager.AddCommandToChainOfCommand("TeamLeadSetSupervisorMuteVoice", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (SetSupervisorSilentVoiceCommand), Name = "SetSupervisorMuteVoice"}
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadEndMonitoringVoice", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (EndMonitoringVoiceCommand), Name = "EndMonitoringVoice"}
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadSetSupervisorBargeInChat", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (SetSupervisorBargeInChatCommand), Name = "SetSupervisorBargeInChat" }           
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadSetSupervisorCoachChat", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (SetSupervisorCoachChatCommand), Name = "SetSupervisorCoachChat"}
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadEndMonitoringChat", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (EndMonitoringChatCommand), Name = "EndMonitoringChat"}
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadEndMonitoring", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (EndMonitoringCommand), Name = "EndMonitoring"}
            });

            // The intrusion chains run the intrude command first and then the same null-tolerant
            // recent-call entry.
            commandManager.AddCommandToChainOfCommand("TeamLeadIntrudeCurrentChat", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (IntrudeCurrentChatCommand), Name = "IntrudeCurrentChat" }, 
                new CommandActivator {Callback = () => { try { var cm = container.Resolve<IElementOfCommand>("AddRecentCallCommand"); return cm;} catch (Exception e) {log.Error("don't find AddRecentCallCommand, Exception", e); return null;} },  Name = "AddRecentCall"},
            });

            commandManager.AddCommandToChainOfCommand("TeamLeadIntrudeCurrentVoice", new List<CommandActivator>{
                new CommandActivator {CommandType = typeof (IntrudeCurrentVoiceCommand), Name = "IntrudeCurrentVoice" },
                new CommandActivator {Callback = () => { try { var cm = container.Resolve<IElementOfCommand>("AddRecentCallCommand"); return cm;} catch (Exception e) {log.Error("don't find AddRecentCallCommand, Exception", e); return null;} },  Name = "AddRecentCall"},
            });

            // This is added only if the shell defines the chat consult release chain. Inserting at
            // index 0 puts the supervisor silent-end step ahead of every existing step in that
            // chain.
            if (commandManager.CommandsByName.ContainsKey("InteractionChatConsultRelease"))
            {
                commandManager.CommandsByName["InteractionChatConsultRelease"].Insert(0,
                                                                                      new CommandActivator()
                                                                                          {
                                                                                              CommandType =
                                                                                                  typeof(
                                                                                                  SetSupervisorEndChatConsultSilentCommand),
                                                                                              Name = "SetSupervisorMuteChat"
                                                                                          }
                    );
            }

            if (commandManager.CommandsByName.ContainsKey("InteractionChatDisconnectChat"))
            {
                // Unlike the consult case, this step is placed after the existing element named
                // "PromptEnd" instead of at the front of the chain.
                commandManager.InsertCommandToChainOfCommandAfter("InteractionChatDisconnectChat", "PromptEnd",
                                                                  new List<CommandActivator>()
                                                                      {
                                                                          new CommandActivator()
                                                                              {
                                                                                  CommandType =
                                                                                      typeof(
                                                                                      SetSupervisorEndChatSilentCommand),
                                                                                  Name = "SetSupervisorMuteChat"
                                                                              },
                                                                      });
            }
                
            // For voice release, the supervisor silent-end step is likewise inserted ahead of
            // every existing step, and only when the chain exists.
            if (commandManager.CommandsByName.ContainsKey("InteractionVoiceReleaseCall"))
            {
                commandManager.CommandsByName["InteractionVoiceReleaseCall"].Insert(0,
                                                                                    new CommandActivator()
                                                                                        {
                                                                                            CommandType =
                                                                                                typeof(
                                                                                                SetSupervisorEndVoiceSilentCommand),
                                                                                            Name = "SetSupervisorSilentCommand"
                                                                                        }
                    );
            }

            // StopAllMonitoringCommand has to go immediately before the "ChannelsLogOff" element
            // of the application-close chain. The loop counts elements up to that name. For
            // example, with [A, B, ChannelsLogOff, C], index ends at 2 and the result is [A, B,
            // StopAllMonitoringCommand, ChannelsLogOff, C].
            if (commandManager.CommandsByName.ContainsKey("ApplicationClose"))
            {
                var index = 0;
                var bFound = false;
                foreach (var item in commandManager.CommandsByName["ApplicationClose"])
                {
                    if (item.Name == "ChannelsLogOff")
                    {
                        bFound = true;
                        break;
                    }

                    index++;
                }

                // If no element is named "ChannelsLogOff", nothing is inserted. The insert happens
                // after the foreach has finished, so the list is not modified while it is being
                // enumerated.
                if (bFound)
                {
                    commandManager.CommandsByName["ApplicationClose"].Insert(index,
                                                                             new CommandActivator()
                                                                                 {
                                                                                     CommandType = typeof(StopAllMonitoringCommand),
                                                                                     Name = "StopAllMonitoringCommand"
                                                                                 }
                        );
                }
            }

            var keyboardManager = container.Resolve<IKeyboardManager>(); 
            
            // Each binding ties a static command on TeamLeadToolbarView to a gesture read from
            // config at this moment. The last argument is the same key string that the matching
            // TeamLeadOptions constant holds. KeyBindingSource.Global registers the shortcut at
            // global scope rather than for a single view.
            keyboardManager.RegisterInputBinding(TeamLeadToolbarView.SwitchToBargeInVoiceCommand, TeamLeadOptions.Default.ShortcutBargeInVoice, KeyBindingSource.Global,  "keyboard.shortcut.teamlead.voice.bargein");
            keyboardManager.RegisterInputBinding(TeamLeadToolbarView.EndMonitoringVoiceCommand, TeamLeadOptions.Default.ShortcutStopMonitoringVoice, KeyBindingSource.Global, "keyboard.shortcut.teamlead.voice.stop-monitoring");
            keyboardManager.RegisterInputBinding(TeamLeadToolbarView.SwitchToBargeInChatCommand, TeamLeadOptions.Default.ShortcutBargeInChat, KeyBindingSource.Global, "keyboard.shortcut.teamlead.chat.bargein");
            keyboardManager.RegisterInputBinding(TeamLeadToolbarView.EndMonitoringChatCommand, TeamLeadOptions.Default.ShortcutStopMonitoringChat, KeyBindingSource.Global, "keyboard.shortcut.teamlead.chat.stop-monitoring");
            keyboardManager.RegisterInputBinding(TeamLeadToolbarView.EndMonitoringCommand, TeamLeadOptions.Default.ShortcutStopMonitoring, KeyBindingSource.Global, "keyboard.shortcut.teamlead.stop-monitoring");
        }
        #endregion //Command registrations
    }
}
