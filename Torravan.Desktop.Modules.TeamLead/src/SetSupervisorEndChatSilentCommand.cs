/*
 * Switches the current supervisor's chat monitoring from listening to mute when the chat
 * qualifies, and reports through the return value whether the switch was made.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Desktop.Modules.TeamLead.Model;

namespace Torravan.Desktop.Modules.TeamLead
{
    internal class SetSupervisorEndChatSilentCommand : TeamLeadCommand
    {
        public SetSupervisorEndChatSilentCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("SetSupervisorEndChatSilentCommand");

            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;
            if (interaction != null)
            {
                // All three conditions must hold: the current user monitors this chat, their
                // visibility is Listen, and the chat has at least two parties. For example, a chat
                // with one remaining party is left unchanged.
                if (interaction.IsMonitoredByMe
                    && interaction.MyVisibility == Visibility.Listen
                    && interaction.InteractionParties != null && interaction.InteractionParties.Count >= 2)
                {
                    teamLeadService.SwitchToMute(interaction);
                    // This is the only path that returns true. A null or non-chat parameter, or
                    // any failed condition, falls through to false.
                    return true;
                }
            }

            return false;
        }
    }
}
