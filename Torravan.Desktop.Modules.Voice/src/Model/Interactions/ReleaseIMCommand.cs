/*
 * Ends an IM interaction by asking the voice service to release its current enterprise
 * interaction, passing along the optional Reasons and Extensions entries from the command's
 * parameter dictionary. The command reads its interaction from CommandParameter, makes one
 * ReleaseCall request and logs any exception. Unlike RejectIMCommand, it attaches no data before
 * releasing and does not inspect the returned envelope.
 */
using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// Release Call
	/// </summary>
	[ElementOfCommand(
		parameters=@"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionIM|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
	class ReleaseIMCommand : InteractionVoiceCommand
	{
		/// <summary>
		/// The container goes to the base class, which supplies the voiceService and log fields
		/// used in Execute.
		/// </summary>
		public ReleaseIMCommand(IUnityContainer container)
			: base(container)
		{
		}

		/// <summary>
		/// Returns true only when ReleaseCall throws. Otherwise it returns false, whatever the
		/// envelope contains.
		/// </summary>
		public override bool Execute(IDictionary<string, object> parameters,
			IProgressUpdater progress)
		{
			log.Info("ReleaseIMCommand");
			IInteractionIM interaction = parameters.TryGetValue("CommandParameter") as IInteractionIM;

			try
			{
				// Reasons and Extensions arrive as null when they are missing or are not
				// KeyValueCollection instances.
				voiceService.ReleaseCall(interaction.EntrepriseInteractionCurrent, 
					parameters.TryGetValue("Reasons") as KeyValueCollection,
					parameters.TryGetValue("Extensions") as KeyValueCollection);
			}
			catch (Exception ex)
			{
				// The log message pairs the desktop interaction id with the enterprise
				// interaction, so a failed release can be traced on both sides.
				log.Error( "ReleaseCall, Exception [" + interaction.InteractionId + "/" + interaction.EntrepriseInteractionCurrent + "]", ex);
				return true;
			}
			return false;
		}
	}
}
