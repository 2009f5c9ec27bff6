/*
 * Defines the view-model contract for a toolbar that acts on monitored voice and chat
 * interactions. It holds the current voice interaction, chat interaction and bundle, and offers
 * barge-in and stop-monitoring commands, each with a matching read-only flag.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.TeamLead.Views.Interactions.Toolbar
{
    public interface ITeamLeadToolbarViewModel : IButtonStyle
    {
        /// <summary>
        /// The interaction properties are settable, so callers can swap the voice, chat or bundle
        /// the toolbar works on.
        /// </summary>
        IInteractionVoice InteractionVoice { get; set; }
        IInteractionChat InteractionChat { get; set; }

        IInteractionsBundle Bundle { get; set; }

        /// <summary>
        /// Commands are get-only, so implementers supply their instances.
        /// </summary>
        IChainOfCommand SwitchToBargeInVoiceCommand { get; }
        IChainOfCommand StopMonitoringVoiceCommand { get; }
        IChainOfCommand SwitchToBargeInChatCommand { get; }
        IChainOfCommand StopMonitoringChatCommand { get; }
        IChainOfCommand StopMonitoringCommand { get; }

        /// <summary>
        /// Each IsItPossibleTo flag shares its action name with one command above.
        /// </summary>
        bool IsItPossibleToBargeInChat { get; }
        bool IsItPossibleToStopMonitoringChat { get; }
        bool IsItPossibleToBargeInVoice { get; }
        bool IsItPossibleToStopMonitoringVoice { get; }
        bool IsItPossibleToStopMonitoring { get;}
        bool AreThereMonitoredInteractions { get; }
    }
}
