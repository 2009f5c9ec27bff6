/*
 * Starts an outgoing IM through the IMediaVoice passed as CommandParameter. First it copies an
 * optional first message into the user data. Next it puts every other active, unheld IM on hold.
 * When a created interaction id is present, it adds that id to the correlator context. All
 * parameters are then passed to MakeIM, and the command returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model;
using Torravan.Desktop.Modules.Core.Utils.Context;
 

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Voice.Model.Agents;

using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// Make IM command implementation
	/// </summary>
	[ElementOfCommand(
		parameters=@"CommandParameter: Torravan.Desktop.Modules.Core.Model.Agents.IMediaVoice|
                Destination: System.String|
                Location: System.String|
                MakeCallType: Torravan.Entreprise.Interaction.MakeCallType|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class MakeIMCommand : InteractionVoiceCommand
	{
		public MakeIMCommand(IUnityContainer container)
			: base(container)
		{
		}

		/// <summary>
		/// Implementation of IElementOfCommand
		/// </summary>
		/// <param name="parameters">Parameters</param>
		/// <returns></returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("MakeIMCommand");
			string firstMessage;
			KeyValueCollection userDataKVList;
			// The first message is carried in UserData so MakeIM receives it through the same
			// lookup; when no UserData collection exists, one is created and added to parameters.
			if (parameters.ContainsKey("IW_FirstMessage"))
			{
				firstMessage = parameters["IW_FirstMessage"] as string;
				userDataKVList = parameters.TryGetValue("UserData") as KeyValueCollection;
				if (userDataKVList == null)
				{
					userDataKVList = new KeyValueCollection();
					userDataKVList.Add("IW_FirstMessage", firstMessage);
					parameters.Add("UserData", userDataKVList);
				}
				else
				{
					userDataKVList.Add("IW_FirstMessage", firstMessage);
				}
			}

			IInteractionManager interactionManager = 
				container.Resolve<IInteractionManager>();

			// The interactions are copied to an array so the loop works on a snapshot while hold
			// requests are sent.
			IInteraction[] copyIM = new IInteraction[interactionManager.Interactions.Count];
			interactionManager.Interactions.CopyTo(copyIM, 0);
			foreach (IInteraction item in copyIM)
			{
				IInteractionIM imInteraction = item as IInteractionIM;
				// Only IM interactions that have an enterprise interaction, are not idle and are
				// not already held are put on hold; a failure on one is logged and the loop moves
				// on to the next.
				if (imInteraction != null && imInteraction.EntrepriseInteractionCurrent != null && !imInteraction.IsIdle
					&& !InteractionStateType.Held.Equals(imInteraction.EntrepriseInteractionCurrent.State))
				{
					try
					{
						voiceService.HoldCall(imInteraction.EntrepriseInteractionCurrent, null, null);
					}
					catch (Exception ex)
					{
						log.Error("MakeIMCommand, RequestHold interaction:'"
							+ imInteraction.InteractionId + "|" + imInteraction.EntrepriseInteractionCurrent.Id + "'", ex);
					}
				}
			}
			// StartIMCommand stores the id of the interaction it created under CreatedInteraction.
			// When present, it is added to the context identified by CorrelatorData, and the id
			// AddContext returns is the one passed to MakeIM.
			string createdInteraction = parameters.TryGetValue("CreatedInteraction") as string;
			string contextId = parameters.TryGetValue("CorrelatorData") as string;
			if (!string.IsNullOrEmpty(createdInteraction))
			{
				//Avaya special handling for IM interaction id
				IContextManager contextService = container.Resolve<IContextManager>();
				contextId = contextService.AddContext(contextId, "CreatedInteraction", createdInteraction);
			}

			// MakeCallType must be present in parameters, since it is unboxed directly to the
			// enum.
			IMediaVoice player = parameters.TryGetValue("CommandParameter") as IMediaVoice;
			player.MakeIM(parameters.TryGetValue("Destination") as string,
				parameters.TryGetValue("Location") as string,
				(MakeCallType)parameters.TryGetValue("MakeCallType"),
				parameters.TryGetValue("UserData") as KeyValueCollection,
				parameters.TryGetValue("Reasons") as KeyValueCollection,
				parameters.TryGetValue("Extensions") as KeyValueCollection,
				contextId
				);
			// Returns false whatever MakeIM does.
			return false;
		}
	}
}
