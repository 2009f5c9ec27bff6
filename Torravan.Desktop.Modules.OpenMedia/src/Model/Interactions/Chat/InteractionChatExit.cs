/*
 * Chat exit step for an interaction that is online, not idle, and whose join status is
 * NoConnectionEstablished. For such an interaction it asks the open-media service to leave, with a
 * close-interaction context attached. The context is stored through the context manager and
 * travels in the correlator string passed to LeaveInteraction, together with the reason, the
 * extensions and the timeout.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	using Torravan.Enterprise.Model.Envelope;
	using Torravan.Enterprise.Model.Interaction;
	using Torravan.Enterprise.Extensions;
	using Torravan.Enterprise.Services;
	using Torravan.Enterprise.Model.Protocol;
	using Torravan.Desktop.Modules.Core.Utils.Context;

	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class InteractionChatExit : InteractionChatCommand
	{
		public InteractionChatExit(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatExit");

			var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;

			try
			{
				// If any part of this condition fails, no service call is made and the step
				// returns false.
				if (interaction.IsOnline &&
				!interaction.IsIdle && interaction.StatusActionJoin == StateActionJoin.NoConnectionEstablished 
				)
				{
					var correlatorData = parameters.TryGetValue("CorrelatorData") as string;
					var ContextOut = new InteractionOpenMedia.CommandInteractionOpenMediaContext()
					{
						State = InteractionStateType.Closed,
						Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
					};

					var ContextData = container.Resolve<IContextManager>();
					// AddContext takes the incoming correlator data, which may be null, and
					// returns the string that is then sent with LeaveInteraction. That string
					// carries the Closed/CloseInteraction context under the
					// "CommandInteractionOpenMediaContext" key.
					correlatorData = ContextData.AddContext(correlatorData, "CommandInteractionOpenMediaContext", ContextOut);

					if (log.IsDebugEnabled)
						log.DebugFormat("Request CloseInteraction Command {0} , correlatorData:{1}", interaction, correlatorData);

					log.InfoFormat("InteractionChatExit calls LeaveInteraction {0}", interaction);
					IEnvelope<IOpenMediaInteraction> result = openMediaService.LeaveInteraction(interaction.EntrepriseChatInteractionCurrent,
						parameters.TryGetValue("Reason") as Platform.Commons.Collections.KeyValueCollection,
						parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection,
						timeout, correlatorData);

					// A null envelope counts as a failed request; the step logs a warning and
					// returns true.
					if (result == null)
					{
						log.WarnFormat("LeaveInteraction failed, {0}", interaction);

						return true;
					}
					// The header check only decides whether the error warning is logged. Once the
					// leave request has been sent, every path returns true.
					if (result.Header != null && result.Header.CurrentContext.msg != null)
					{
						//we should never be in this code path, in the header, with context containing msg, the msg is either EventError or ErrorEvent if there is any error
						if (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent")
						{
							log.WarnFormat("LeaveInteraction returns an error,{0}", interaction);
							return true;
						}
					}
					return true;
				}

				return false;
			}
			catch (System.Exception e)
			{
				log.Error("InteractionChatExit, Exception " + interaction, e);

				return true;
			}
		}

	}
}
