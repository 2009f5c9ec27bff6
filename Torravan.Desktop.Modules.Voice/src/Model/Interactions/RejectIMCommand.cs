/*
 * Rejects an incoming IM by releasing its enterprise interaction through the voice service. When a
 * reason is given, it first attaches the reason and who rejected to the interaction. Returns true
 * on a timeout, a non-success reply or an exception, and false once the release succeeds.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// Reject Call
	/// </summary>
	[ElementOfCommand(
		parameters=@"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionIM|
                RejectReason: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class RejectIMCommand : InteractionVoiceCommand
	{
		public RejectIMCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters,
			IProgressUpdater progress)
		{
			log.Info("RejectIMCommand");
			// CommandParameter is expected to hold an IInteractionIM; it is used below without a
			// null check.
			IInteractionIM interaction = parameters.TryGetValue("CommandParameter") as IInteractionIM;
			string reason = parameters.TryGetValue("RejectReason") as string;

			try
			{
				// Reason data is attached only for a non-empty RejectReason, in one call. The
				// rejecter prefers the owner's formatted string and falls back to the owner name.
				if (!String.IsNullOrEmpty(reason))
				{
					KeyValueCollection reasonKV = new KeyValueCollection();
					reasonKV["IW_RejectReason"] = reason;
					if (interaction.Owner.FormattedObject != null)
					{
						reasonKV["IW_RejectWho"] = interaction.Owner.FormattedObject.FormattedString; // This value will be translated in grid by display.
					}
					else
					{
						reasonKV["IW_RejectWho"] = interaction.Owner.Name;
					}
					interaction.SetAttachedData(reasonKV);
				}

				IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> callResult;
				callResult = voiceService.ReleaseCall(interaction.EntrepriseInteractionCurrent,
					parameters.TryGetValue("Reasons") as KeyValueCollection,
					parameters.TryGetValue("Extensions") as KeyValueCollection );

				// A null envelope from ReleaseCall is treated as a timeout.
				if (callResult == null)
				{
					log.Error("Error ,RejectIMCommand Timeout");
					return true;
				}
				// Any header state other than Success counts as a failed release.
				if (callResult.Header.State != ErrorStates.Success)
				{
					log.Error("Error, RejectIMCommand Error");
					return true;
				}
			}
			catch (Exception ex)
			{
				log.Error("ReleaseCall, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent + "] Reason:" + reason, ex);
				return true;
			}
			return false;
		}
	}
}
