/*
 * Removes a pending invited party from a chat interaction, undoing the add command. The invite
 * create command registers it for end, error and expiration. The chat is found by the interaction
 * id string in CommandParameter, and removal is keyed by Destination alone.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    [ElementOfCommand(parameters = @"CommandParameter: System.String |
								   Destination: System.String")]
    internal class

    InteractionChatInviteRemoveInvitingPartyCommand : InteractionChatInviteCommand
    {
        public InteractionChatInviteRemoveInvitingPartyCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionChatInviteRemoveInvitingPartyCommand");

            var key = parameters.TryGetValue("CommandParameter") as String;
            var destination = parameters.TryGetValue("Destination") as string;
            try
            {
                var interactionChat = InteractionManager.GetInteractionById(key) as IInteractionChat;
                // Nothing is removed when the id does not resolve to a chat interaction or the
                // destination is empty. Every path, including a logged exception, returns true.
                if (interactionChat != null && !string.IsNullOrEmpty(destination))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Remove InvitingParty {0}/{1} {2}", destination, "Type", interactionChat);
                    }            
                    interactionChat.RemoveInvitingParty(destination);
                }
            }
            catch (Exception ex)
            {
                log.Error("InteractionChatInviteRemoveInvitingPartyCommand StopProcessing, Exception", ex);
                return true;
            }
            return true;
        }
    }
}
