/*
 * Attaches or detaches a voice media's channel to the enterprise voice service's event stream,
 * with a callback that receives interaction envelopes. Register and Unregister both resolve the
 * service by the name "voiceService", and both do nothing when that service is missing or the
 * media is not a voice media.
 */
using System;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
	internal class InteractionManagerMediaVoiceExtension : IInteractionManagerMediaExtension
	{
		private ILogger log;

		public InteractionManagerMediaVoiceExtension(ILogger log)
		{
			// The child logger tags every entry from this class with its name.
			this.log = log.CreateChildLogger("InteractionManagerMediaVoiceExtension");
		}

		public string Type
		{
			get { return "MediaVoice"; }
		}

		public void Unregister(Desktop.Modules.Core.Model.Agents.IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<IInteraction>> eSDKInteractionEvent)
		{
			log.Debug("Unregister(" + media.Name + ")");

			// Any exception raised while resolving or detaching is logged and swallowed here.
			// Register has no such guard, so its exceptions reach the caller.
			try
			{
				IVoiceService voiceService = entrepriseService.Resolve<IVoiceService>("voiceService");
				if (voiceService != null)
				{
					// Media that is not an IMediaVoice is skipped without logging.
					IMediaVoice mediaVoice = media as IMediaVoice;
					if (mediaVoice != null)
					{
						if (mediaVoice.Channel != null)
							voiceService.UnRegisterEvents(mediaVoice.Channel, eSDKInteractionEvent);
						else
							log.Error("Unregister(" + media.Name + ") impossible the channel is null");
					}
				}
			}
			catch (Exception e)
			{
				log.Error("Exception in Unregister", e);
			}
		}

		public void Register(Desktop.Modules.Core.Model.Agents.IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<IInteraction>> eSDKInteractionEvent)
		{
			log.Debug("Register(" + media.Name + ")");

			IVoiceService voiceService = entrepriseService.Resolve<IVoiceService>("voiceService");
			if (voiceService != null)
			{
				IMediaVoice mediaVoice = media as IMediaVoice;
				if (mediaVoice != null)
				{
					// A null channel is only logged, so registration quietly does not happen.
					if (mediaVoice.Channel != null)
						voiceService.RegisterEvents(mediaVoice.Channel, eSDKInteractionEvent);
					else
						log.Error("Register(" + media.Name + ") impossible the channel is null");
				}
			}
		}
	}
}
