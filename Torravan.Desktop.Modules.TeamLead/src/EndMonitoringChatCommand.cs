/*
 * Ends supervisor monitoring of one chat by reading it from the "MediaChatParameter" entry and
 * passing it to the team lead service's StopMonitoring.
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
    internal class EndMonitoringChatCommand : TeamLeadCommand
    {
        public EndMonitoringChatCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("EndMonitoringChatCommand");

            // If the key is missing or holds something other than an IInteractionChat, this is
            // null, and that null is still passed to StopMonitoring.
            IInteractionChat interactionChat = parameters.TryGetValue("MediaChatParameter") as IInteractionChat;

            teamLeadService.StopMonitoring(interactionChat);

            // Returns false whatever StopMonitoring did.
            return false;
        }


    }
}
