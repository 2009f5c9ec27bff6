/*
 * Chat reconnect step that rejoins the interaction's chat session through the chat service. It
 * uses the interaction's current enterprise interaction id, its chat channel and its own
 * visibility, plus the timeout and any correlator data from the parameters. A null envelope, an
 * error message in the envelope header or an exception each return true. Otherwise the join status
 * is marked successful and false is returned.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	using Torravan.Enterprise.Extensions;
	using Torravan.Enterprise.Model.Envelope;
	using Torravan.Enterprise.Model.Interaction;
	using Torravan.Enterprise.Services;

	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
	class InteractionChatReconnectCommand : InteractionChatCommand
	{
		public InteractionChatReconnectCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatReconnectCommand");

			var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;

			try
			{
				var correlatorData = parameters.TryGetValue("CorrelatorData") as string;
				// The two empty strings fill the join arguments between the visibility and the
				// timeout.
				IEnvelope<IChatInteraction> result = chatService.Join(interaction.EntrepriseInteractionCurrent.Id, 
					interaction.ChatChannel, 
					interaction.MyVisibility, 
					"", 
					"", 
					timeout, 
					correlatorData);

				if (result == null)
				{
					log.WarnFormat("Join failed, {0}", interaction);

					return true;
				}
				if (result.Header != null && result.Header.CurrentContext.msg != null)
				{
					//we should never be in this code path, in the header, with context containing msg, the msg is either EventError or ErrorEvent if there is any error
					if (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent")
					{
						// Both error names return true; they differ only in the warning text.
						if (result.Header.CurrentContext.msg.Name == "ErrorEvent")
							log.WarnFormat("Join returns an errorEvent,{0}", interaction);
						else
							log.WarnFormat("Join returns an error,{0}", interaction);
						return true;
					}
				}

				// The status leaves NoConnectionEstablished here, which is the value
				// InteractionChatExit requires before it calls LeaveInteraction.
				interaction.StatusActionJoin = StateActionJoin.Succes;
				return false;
			}
			catch (System.Exception e)
			{
				log.Error("InteractionChatReconnectCommand Join, Exception " + interaction, e);

				return true;
			}

		} 
	}
}
