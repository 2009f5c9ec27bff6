/*
 * Chat leave step that passes the interaction's current open-media interaction to the open-media
 * service's LeaveInteraction, along with the optional "Reason" and "Extensions" collections from
 * the parameters. A missing or wrongly typed Reason or Extensions entry is passed as null. Any
 * exception is logged with the interaction and turns into a true result; otherwise the step
 * returns false.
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

	[ElementOfCommand(
		parameters = 
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class InteractionChatLeaveCommand : InteractionChatCommand
	{
		public InteractionChatLeaveCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatLeaveCommand");

			var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;

			try
			{
				// The returned value is not inspected, so success here means only that the call
				// did not throw.
				openMediaService.LeaveInteraction(interaction.EntrepriseOpenMediaInteractionCurrent,
					parameters.TryGetValue("Reason") as Platform.Commons.Collections.KeyValueCollection,
					parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection);
			}
			catch (System.Exception e)
			{
				log.Error("InteractionChatLeaveCommand LeaveInteraction,Exception " + interaction, e);

				return true;
			}

			return false;
			
		}
	}
}
