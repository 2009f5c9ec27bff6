/*
 * Stops monitoring both a chat and a voice interaction taken from the parameters, and only the
 * voice outcome shapes the return value.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Enterprise.Model.ComponentModel;


namespace Torravan.Desktop.Modules.TeamLead
{
    internal class EndMonitoringCommand : TeamLeadCommand
    {
        public EndMonitoringCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("EndMonitoringCommand");

            // Each lookup yields null when its key is absent or holds another type, and both
            // values are passed on regardless.
            IInteractionChat interactionChat = parameters.TryGetValue("InteractionChat") as IInteractionChat;

            IInteractionVoice interactionVoice = parameters.TryGetValue("InteractionVoice") as IInteractionVoice;

            // The chat call's result is discarded.
            teamLeadService.StopMonitoring(interactionChat);

            // Inverts the voice result, so this returns true when StopMonitoring reports false and
            // false when it reports true.
            return (teamLeadService.StopMonitoring(interactionVoice) == false);
        }


    }
}
