/*
 * Turns supervisor UI actions into calls on ITeamLeadService: each command subclass overrides
 * Execute, reads its inputs from the shared parameters dictionary, and forwards them to the
 * service. Most of them return false when the service call succeeds and true when it reports
 * failure. The two "end silent" commands invert this: they return true when they switched back to
 * mute. The stop commands resolve the shared "TeamLeadConfig" from the Unity container and use its
 * monitored-object list to decide whether, and with which DN, to stop. The monitor-all commands
 * also write a flag back into the same dictionary, so the caller sees the new state through its
 * own parameters.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using System;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using System.Collections;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.TeamLead {
    /// <summary>
    /// Base for the team-lead commands; holds the container, a child logger and the service shared
    /// by every subclass. Its own Execute does nothing and returns false.
    /// </summary>
    internal class TeamLeadCommand : IElementOfCommand {

        /// <summary>
        /// The container.
        /// </summary>
        protected readonly IUnityContainer container;

        /// <summary>
        /// The logger.
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// The TeamLead service.
        /// </summary>
        protected readonly ITeamLeadService teamLeadService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamLeadCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TeamLeadCommand(IUnityContainer container, ITeamLeadService teamLeadService) {
            this.container = container;
            // The logger comes from the container rather than the constructor, and is then
            // narrowed to a "TeamLeadCommand" child logger used by every subclass's Info and Debug
            // calls.
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("TeamLeadCommand");
            this.teamLeadService = teamLeadService;
        }

        /// <summary>
        /// Gets or sets the name of the command.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name { get; set; }

        /// <summary>
        /// Executes the specified progress.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress.</param>
        /// <returns></returns>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater) {
            // Default with no action, so a command registered without an override reports false
            // and leaves the parameters unchanged.
            return false;
        }

    }//TeamLeadCommand

    /// <summary>
    /// Starts monitoring every voice call (SupervisionMode.All) of the agent reachable at the given
    /// DN.
    /// </summary>
    internal class MonitorAllVoiceCallsCommand :  TeamLeadCommand {

        public MonitorAllVoiceCallsCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("MonitorAllVoiceCallsCommand");
            //get the MediaVoice
            IMediaVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IMediaVoice;
            if(oMediaVoice == null) {
                log.Debug("MediaVoice is null. Do nothing");
                return false;
            }

            // The "as SupervisionVisibility?" cast unboxes a stored enum value; anything else
            // gives null, which then falls back to Mute.
            SupervisionVisibility? SupervisionVisibility = parameters.TryGetValue("MonitorMode") as SupervisionVisibility?;
            if (SupervisionVisibility == null) {
                SupervisionVisibility = Torravan.Desktop.Modules.TeamLead.Model.SupervisionVisibility.Mute;
            }

            //get DN in parameters
            string sDestinationDN = parameters.TryGetValue("DestinationDN") as string;
            // The location DN is optional here; a null value is passed on to StartMonitoring
            // unchanged.
            string sLocationDestinationDN = parameters.TryGetValue("LocationDestinationDN") as string;

            // Voice monitoring takes its scope from TeamLeadOptions.Default, whereas the chat
            // commands below pass SupervisionScope.Agent.
            if (teamLeadService.StartMonitoring(oMediaVoice, sDestinationDN, sLocationDestinationDN, SupervisionMode.All, SupervisionVisibility.Value, TeamLeadOptions.Default.TeamLeadMonitoringScope)) {
                //Add the MonitorVoice status in order to save the status in possible Agent object drag and drop
                parameters["VoiceMonitored"] = "true";
                return false;
            }
            return true;
        }
    }


    /// <summary>
    /// Stops voice monitoring for the monitored object whose Name equals the "Destination"
    /// parameter, using the DN recorded for it in the team-lead configuration.
    /// </summary>
    internal class StopMonitorVoiceCallsCommand : TeamLeadCommand {

        public StopMonitorVoiceCallsCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("StopMonitorVoiceCallsCommand");
            //get the MediaVoice
            IMediaVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IMediaVoice;
            if (oMediaVoice == null) {
                log.Debug("MediaVoice is null. Do nothing");
                return false;
            }
            //get destination
            string sDestination = parameters.TryGetValue("Destination") as string;
            string sMonitoredVoiceDN = "";
            string sLocationDestinationDN = "";
            //need to retrieve monitored dn
            ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
            ObservableCollection<ITeamLeadObject> listTeamLeadObject = teamLeadConfig.GetListObjectMonitored();
            bool bMonitoredVoice = false;
            // Only Name is compared, not Type, so the first entry with that name wins even if
            // another type shares it. A null or unmatched destination leaves bMonitoredVoice
            // false.
            foreach (ITeamLeadObject tlo in listTeamLeadObject) {
                if (sDestination == tlo.Name) {
                    bMonitoredVoice = tlo.IsMonitoredVoice;
                    sMonitoredVoiceDN = tlo.MonitoredVoiceDN;
                    sLocationDestinationDN = tlo.LocationMonitoredDN;
                    break;
                }
            }
            // Without voice monitoring or a recorded DN the service is never called and the result
            // is false, the same as a successful stop.
            if (bMonitoredVoice && !string.IsNullOrEmpty(sMonitoredVoiceDN)) {
                // The recorded location DN is passed along with the monitored DN; it may be empty
                // if none was stored.
                if (!teamLeadService.StopMonitoring(oMediaVoice, sMonitoredVoiceDN, sLocationDestinationDN)) {
                    return true;
                }
            }
            return false;
        }
    }

    
    /// <summary>
    /// Switches the supervisor's part in the monitored voice interaction to barge-in.
    /// </summary>
    internal class SetSupervisorBargeInVoiceCommand : TeamLeadCommand {

        public SetSupervisorBargeInVoiceCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorBargeInVoiceCommand");
            //get the MediaVoice
            IInteractionVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IInteractionVoice;
            if (teamLeadService.SwitchToBargeIn(oMediaVoice)) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Switches the supervisor to coaching on the voice interaction; same parameter handling and
    /// return convention as the barge-in command.
    /// </summary>
    internal class SetSupervisorCoachVoiceCommand : TeamLeadCommand {

        public SetSupervisorCoachVoiceCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorCoachVoiceCommand");
            //get the MediaVoice
            IInteractionVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IInteractionVoice;
            if (teamLeadService.SwitchToCoach(oMediaVoice)) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Switches the supervisor back to mute (silent monitoring) on the voice interaction.
    /// </summary>
    internal class SetSupervisorSilentVoiceCommand : TeamLeadCommand {

        public SetSupervisorSilentVoiceCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorSilentVoiceCommand");
            //get the MediaVoice
            IInteractionVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IInteractionVoice;
            if (teamLeadService.SwitchToMute(oMediaVoice)) {
                return false;
            }
            return true;
        }
    }

    //Used to switch to monitoring mode after click end on monitoring the consult
    internal class SetSupervisorEndVoiceSilentCommand : TeamLeadCommand {

        public SetSupervisorEndVoiceSilentCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorEndVoiceSilentCommand");
            //get the MediaVoice
            IInteractionVoice oMediaVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            // Acts only on a call this supervisor monitors and is coaching. For example, a muted
            // or barge-in call, or one monitored by someone else, returns false untouched.
            if (oMediaVoice!=null && oMediaVoice.IsMonitoredByMe && oMediaVoice.MonitoringMode == SupervisorMode.Coaching) {
                // The result of SwitchToMute is not checked; true is returned as soon as the
                // switch has been requested.
                teamLeadService.SwitchToMute(oMediaVoice);    
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Ends monitoring of the given voice interaction through the single-argument StopMonitoring
    /// overload.
    /// </summary>
    internal class EndMonitoringVoiceCommand : TeamLeadCommand {

        public EndMonitoringVoiceCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("EndMonitoringVoiceCommand");
            //get the MediaVoice
            IInteractionVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IInteractionVoice;
            if (teamLeadService.StopMonitoring(oMediaVoice)) {
                return false;
            }
            return true;

        }
    }




    /// <summary>
    /// Starts monitoring every chat of the destination agent (SupervisionMode.All) with the chosen
    /// visibility, defaulting to Mute.
    /// </summary>
    internal class MonitorAllChatInteractionsCommand : TeamLeadCommand {

        public MonitorAllChatInteractionsCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("MonitorAllChatInteractionsCommand");
            //get the MediaChat
            IMediaOpenMedia oMediaChat = parameters.TryGetValue("MediaChatParameter") as IMediaOpenMedia;
            if (oMediaChat == null) {
                log.Debug("MediaChat is null. Do nothing");
                return false;
            }

            SupervisionVisibility? SupervisionVisibility = parameters.TryGetValue("MonitorMode") as SupervisionVisibility?;
            if (SupervisionVisibility == null) {
                SupervisionVisibility = Torravan.Desktop.Modules.TeamLead.Model.SupervisionVisibility.Mute;
            }

            //get destination in parameters
            string sDestination = parameters.TryGetValue("Destination") as string;
            // Chat monitoring uses a plain destination name rather than a DN, and always the Agent
            // scope.
            if (teamLeadService.StartMonitoring(oMediaChat, sDestination, SupervisionMode.All, SupervisionVisibility.Value, SupervisionScope.Agent)) {
                // Like "VoiceMonitored" above, the flag is the string "true" and is written only
                // on success.
                parameters["ChatMonitored"] = "true";
                return false;

            }
            return true;
        }
    }

    /// <summary>
    /// Monitors a single chat (SupervisionMode.Single) of the destination agent, always in Mute
    /// visibility; any "MonitorMode" parameter is not read.
    /// </summary>
    internal class MonitorOneChatInteractionCommand : TeamLeadCommand {

        public MonitorOneChatInteractionCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("MonitorOneChatInteractionCommand");
            //get the MediaChat
            IMediaOpenMedia oMediaChat = parameters.TryGetValue("MediaChatParameter") as IMediaOpenMedia;
            if (oMediaChat == null) {
                log.Debug("MediaChat is null. Do nothing");
                return false;
            }
            //get destination
            string sDestination = parameters.TryGetValue("Destination") as string;
            if (teamLeadService.StartMonitoring(oMediaChat, sDestination, SupervisionMode.Single, SupervisionVisibility.Mute, SupervisionScope.Agent)) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Joins one specific chat interaction, identified by interaction id and agent employee id,
    /// with the requested visibility.
    /// </summary>
    internal class IntrudeCurrentChatCommand : TeamLeadCommand {

        public IntrudeCurrentChatCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("IntrudeCurrentChatCommand");
            //get the MediaChat
            IMediaOpenMedia oMediaChat = parameters.TryGetValue("MediaChatParameter") as IMediaOpenMedia;
            // Both identifiers may be null; they are forwarded to IntrudeInteraction without a
            // check.
            string sInteractionId = parameters.TryGetValue("InteractionId") as string;
            string sAgentEmployeeId = parameters.TryGetValue("AgentEmployeeId") as string;

            SupervisionVisibility? SupervisionVisibility = parameters.TryGetValue("MonitorMode") as SupervisionVisibility?;
            if (SupervisionVisibility == null) {
                SupervisionVisibility = Torravan.Desktop.Modules.TeamLead.Model.SupervisionVisibility.Mute;
            }

            // The media null check comes after the parameters are read, so the result is the same;
            // no service call is made without the chat media.
            if (oMediaChat == null) {
                log.Debug("MediaChat is null. Do nothing");
                return false;
            }
            if (teamLeadService.IntrudeInteraction(oMediaChat, sAgentEmployeeId, sInteractionId, SupervisionVisibility.Value)) {
                return false;
            }
            return true;

        }
    }

    /// <summary>
    /// Monitors only the current voice call of the agent at the given DN (SupervisionMode.Single),
    /// with the same scope source and default visibility as MonitorAllVoiceCallsCommand.
    /// </summary>
    internal class IntrudeCurrentVoiceCommand : TeamLeadCommand {

        public IntrudeCurrentVoiceCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("IntrudeCurrentVoiceCommand");
            //get the MediaVoice
            IMediaVoice oMediaVoice = parameters.TryGetValue("MediaVoiceParameter") as IMediaVoice;
            if (oMediaVoice == null) {
                log.Debug("MediaVoice is null. Do nothing");
                return false;
            }

            SupervisionVisibility? SupervisionVisibility = parameters.TryGetValue("MonitorMode") as SupervisionVisibility?;
            if (SupervisionVisibility == null) {
                SupervisionVisibility = Torravan.Desktop.Modules.TeamLead.Model.SupervisionVisibility.Mute;
            }

            //get DN in parameters
            string sDestinationDN = parameters.TryGetValue("DestinationDN") as string;
            string sLocationDestinationDN = parameters.TryGetValue("LocationDestinationDN") as string;

            // Unlike the monitor-all command, success writes no flag back to the parameters.
            if (teamLeadService.StartMonitoring(oMediaVoice, sDestinationDN, sLocationDestinationDN, SupervisionMode.Single, SupervisionVisibility.Value, TeamLeadOptions.Default.TeamLeadMonitoringScope)) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Stops chat monitoring for the destination when the configuration marks that object as
    /// chat-monitored.
    /// </summary>
    internal class StopMonitorChatInteractionsCommand : TeamLeadCommand {

        public StopMonitorChatInteractionsCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("StopMonitorChatInteractionsCommand");
            //get the MediaChat
            IMediaOpenMedia oMediaChat = parameters.TryGetValue("MediaChatParameter") as IMediaOpenMedia;
            if (oMediaChat == null) {
                log.Debug("MediaChat is null. Do nothing");
                return false;
            }
            //get destination
            string sDestination = parameters.TryGetValue("Destination") as string;

            // Same named configuration lookup as StopMonitorVoiceCallsCommand, but only
            // IsMonitoredChat is needed, because chat stopping uses the destination name itself.
            ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
            ObservableCollection<ITeamLeadObject> listTeamLeadObject = teamLeadConfig.GetListObjectMonitored();
            bool bMonitoredChat = false;
            foreach (ITeamLeadObject tlo in listTeamLeadObject) {
                if (sDestination == tlo.Name) {
                    bMonitoredChat = tlo.IsMonitoredChat;
                    break;
                }
            }
            
            // Short-circuit: when chat is not monitored, StopMonitoring is never called and false
            // is returned.
            if (bMonitoredChat && !teamLeadService.StopMonitoring(oMediaChat, sDestination)) {
                return true;
            }
            return false;
        }

    }

    /// <summary>
    /// Switches the supervisor's part in the monitored chat interaction to barge-in.
    /// </summary>
    internal class SetSupervisorBargeInChatCommand : TeamLeadCommand {

        public SetSupervisorBargeInChatCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorBargeInChatCommand");
            //get the IninteractionChat
            IInteractionChat oInteractionChat = parameters.TryGetValue("MediaChatParameter") as IInteractionChat;
            if (teamLeadService.SwitchToBargeIn(oInteractionChat)) {
                return false;
            }
            return true;

        }
    }

    /// <summary>
    /// Switches the supervisor to coaching on the chat interaction.
    /// </summary>
    internal class SetSupervisorCoachChatCommand : TeamLeadCommand {

        public SetSupervisorCoachChatCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorCoachChatCommand");
            //get the IninteractionChat
            IInteractionChat oInteractionChat = parameters.TryGetValue("MediaChatParameter") as IInteractionChat;
            if (teamLeadService.SwitchToCoach(oInteractionChat)) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Switches the supervisor back to mute on the chat interaction.
    /// </summary>
    internal class SetSupervisorSilentChatCommand : TeamLeadCommand {

        public SetSupervisorSilentChatCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorSilentChatCommand");
            //get the IninteractionChat
            IInteractionChat oInteractionChat = parameters.TryGetValue("MediaChatParameter") as IInteractionChat;
            if (teamLeadService.SwitchToMute(oInteractionChat)) {
                return false;
            }
            return true;
        }
    }

    //Used to switch to monitoring mode after click end on monitoring the consult
    internal class SetSupervisorEndChatConsultSilentCommand : TeamLeadCommand {

        public SetSupervisorEndChatConsultSilentCommand(IUnityContainer container, ITeamLeadService teamLeadService)
                : base(container, teamLeadService) {
        }

        public override bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progress) {
            log.Info("SetSupervisorEndChatConsultSilentCommand");
            //get the InteractionChatConsult
            IInteractionChatConsult oInteractionChatConsult = parameters.TryGetValue("CommandParameter") as IInteractionChatConsult;
            // Runs only for a consult chat whose main interaction this supervisor monitors and
            // where the supervisor's own visibility is already Mute.
            if (oInteractionChatConsult!=null && oInteractionChatConsult.IsMainInteractionMonitoredByMe && oInteractionChatConsult.MyVisibility == Torravan.Enterprise.Model.ComponentModel.Visibility.Mute) {
                IInteractionChat oMainInteraction = oInteractionChatConsult.MainInteraction;
                // At least two parties are required on the main interaction. For example, a main
                // chat with one remaining party is left untouched and the command returns false.
                if (oMainInteraction != null && oMainInteraction.InteractionParties != null && oMainInteraction.InteractionParties.Count >= 2) {
                    // Mute is applied to the main interaction, not to the consult; as in the voice
                    // variant, the service result is ignored and true is returned.
                    teamLeadService.SwitchToMute(oInteractionChatConsult.MainInteraction);
                    return true;
                }
            }
            return false;
        }
    }
}
