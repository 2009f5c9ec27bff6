/*
 * Sends a chat message on the enterprise IM interaction behind the IInteractionIM passed as
 * CommandParameter, through the inherited imService. It returns true only when an exception is
 * thrown, and false otherwise.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// SendMessageCommand
	/// </summary>
	[ElementOfCommand(
		parameters=@"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionIM|
                Content: System.string|
                ContentType: System.string")]
	class SendMessageCommand : InteractionIMCommand
	{
		public SendMessageCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters,
			IProgressUpdater progress)
		{
			log.Info("SendMessageCommand");
			IInteractionIM interaction = parameters.TryGetValue("CommandParameter") as IInteractionIM;

			try
			{
				string contentType = parameters.TryGetValue("ContentType") as string;
				MessageContentType contentType1 = MessageContentType.PlainText;

				// Only the exact value "TextHTML" selects HTML; any other value, or none, sends
				// plain text.
				if( contentType == "TextHTML")
				{
					contentType1 = MessageContentType.TextHTML; 
				}

				// These checks only log; the send below still runs with the as-cast result.
				if (interaction.EntrepriseInteractionCurrent == null)
				{
					log.ErrorFormat("SendMessageCommand EntrepriseInteractionCurrent is null {0}", interaction);
				}
				else if (!((interaction.EntrepriseInteractionCurrent) is IIMInteraction))
				{
					log.ErrorFormat("SendMessageCommand EntrepriseInteractionCurrent type is not correct {1} {0}"
						, interaction.EntrepriseInteractionCurrent.GetType(), interaction);
				}

				// The message text is taken from the Message parameter.
				imService.SendMessage( (interaction.EntrepriseInteractionCurrent) as IIMInteraction, parameters.TryGetValue("Message") as string
					, contentType1, null, null);
			}
			catch (Exception ex)
			{
				log.Error( "SendMessage, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent + "]", ex);
				return true;
			}
			return false;
		}
	}
}
