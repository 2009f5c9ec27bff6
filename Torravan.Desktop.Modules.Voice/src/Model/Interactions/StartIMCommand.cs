/*
 * Creates a new outbound IM interaction through the interaction manager and records its id in the
 * command parameters under CreatedInteraction. MakeIMCommand reads that key to tie the id to its
 * correlator context. The whole parameter dictionary is passed as MakeIMContext, so the IM
 * extension can copy case, bundle and parent bundle ids from it into the new interaction.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;

using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Enterprise.Interaction;

using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using InteractionType = Torravan.Enterprise.Interaction.InteractionType;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	[ElementOfCommand(
	parameters = @"")]
	class StartIMCommand : MediaVoiceCommand
	{
		public StartIMCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters,
			IProgressUpdater progress)
		{
			log.Info("StartIMCommand");
			InteractionType iwInteractionType = new InteractionType(MediaContentType.MediaIM,
					MediaDirectionType.Out, true, "");
			Dictionary<string, object> context = new Dictionary<string, object>();
			context.Add("MakeIMContext", parameters);
			IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
			IInteraction newIM = interactionManager.CreateInteraction(iwInteractionType, context);
			// The new interaction's id is added to the same parameters dictionary that was passed
			// as the creation context.
			parameters.Add("CreatedInteraction", newIM.InteractionId);
			return false;
		}
	}
}
