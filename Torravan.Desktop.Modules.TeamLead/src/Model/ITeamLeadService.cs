/*
 * Defines the supervision vocabulary and the service contract for team-lead monitoring. Three
 * enums set how many interactions a supervision covers, how audible the supervisor is (Mute, Coach
 * or BargeIn) and whether supervision is scoped to a call or to an agent. ITeamLeadService starts,
 * switches and stops monitoring for both voice and chat. All but one of its start, switch and stop
 * methods report their outcome as a bool.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.TeamLead.Model
{
    public enum SupervisionMode { Single, All };

    public enum SupervisionVisibility { Mute, Coach, BargeIn };
    public enum SupervisionScope { Call, Agent };

    public interface ITeamLeadService
    {
        void Initialize();
        void Release();

        System.Collections.Generic.List<string> ConfiguredMonitoredAgents { get; }

        bool IsItPossibleToMonitor(string agentEmployeeId);

        bool IsSIPServerIntrusionEnabled { get; }

        /// <summary>
        /// Voice monitoring is addressed by a voice media plus a destination and a location, while
        /// chat monitoring is addressed by the supervised agent's employee id.
        /// </summary>
        bool StartMonitoring(IMediaVoice mediaVoice, string destination, string location, SupervisionMode supervisorMode
                                                            , SupervisionVisibility supervisorVisibility, SupervisionScope supervisionScope);
        bool SwitchToBargeIn(IInteractionVoice interactionVoice);
        bool SwitchToCoach(IInteractionVoice interactionVoice);
        bool SwitchToMute(IInteractionVoice interactionVoice);

        /// <summary>
        /// Each channel can be stopped either by the same address used to start it or by the
        /// interaction itself; the chat-interaction form returns nothing.
        /// </summary>
        bool StopMonitoring(IMediaVoice mediaVoice, string destination, string location);
        bool StopMonitoring(IInteractionVoice interactionVoice);

        bool StartMonitoring(IMediaOpenMedia mediaChat, string agentSupervisedEmployeeId, SupervisionMode supervisorMode
                                                        , SupervisionVisibility supervisorVisibility, SupervisionScope supervisionScope);
        bool SwitchToBargeIn(IInteractionChat interactionChat);
        bool SwitchToCoach(IInteractionChat interactionChat);
        bool SwitchToMute(IInteractionChat interactionChat);

        void StopMonitoring(IInteractionChat interactionChat);
        bool StopMonitoring(IMediaOpenMedia mediaChat, string agentSupervisedEmployeeId);

        System.Collections.Generic.Dictionary<string, IMonitoredInteraction> GetActiveInteractionsForAgent(string employeeID);

        /// <summary>
        /// Targets one chat-side interaction by its id and enters it with the given visibility,
        /// rather than starting a general supervision.
        /// </summary>
        bool IntrudeInteraction(IMediaOpenMedia mediaOpenMedia, string intrudedAgentEmployeeId, string interactionId
            , SupervisionVisibility supervisorVisibility);
    }
}
