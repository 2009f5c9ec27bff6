/*
 * Pauses call recording for a voice interaction by sending a SIP pause request through the voice
 * service. It does so only when the configured ActiveVoiceRecordingType is MSML, compared without
 * regard to case. NETANN and any other setting are logged as errors and nothing is sent. Every
 * path returns false.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class PauseRecordCallCommand : InteractionVoiceCommand
    {
        public PauseRecordCallCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("PauseRecordCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("NETANN", StringComparison.InvariantCultureIgnoreCase))
            {
                log.Error("PauseRecordCallCommand, Error: Only MSML Based Recording can be paused");
                return false;
            }
            else if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("MSML", StringComparison.InvariantCultureIgnoreCase))
            {
                // The SIP request needs the concrete InteractionVoice; a null parameter or another
                // IInteractionVoice implementation sends nothing and still returns false.
                var interactionVoiceImpl = interactionVoice as InteractionVoice;
                if (interactionVoiceImpl != null)
                {
                    //SIP RECORDING
                    VoiceServicePrivateServiseAndRecordingExtension.SendRequestPrivateServiceForRecording(voiceService, SIPActiveRecord.GSIP_RECORD_PAUSE, interactionVoiceImpl, log);
                }
                return false;
            }
            else
            {
                // Reached for any recording type other than NETANN or MSML; the configured value
                // is included in the log.
                log.ErrorFormat("PauseActiveVoiceRecording, Exception Unknown RecorderType {0}", VoiceOptions.Default.ActiveVoiceRecordingType);
                return false;
            }

        }

    }
}
