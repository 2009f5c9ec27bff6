/*
 * Resumes paused call recording for a voice interaction. When ActiveVoiceRecordingType is MSML
 * (case-insensitive), it sends a SIP resume request for the interaction through the voice service.
 * A NETANN setting is rejected with an error log, and any other value is logged as unknown. The
 * command returns false on every branch, including the rejected ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class ResumeRecordCallCommand : InteractionVoiceCommand
    {
        public ResumeRecordCallCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ResumeRecordCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("NETANN", StringComparison.InvariantCultureIgnoreCase))
            {
                log.Error("ResumeRecordCallCommand, Error: Only MSML Based Recording can be resumed");
                return false;
            }
            else if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("MSML", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the concrete InteractionVoice type is handed to the SIP request helper;
                // null or other implementations are skipped without a log entry.
                var interactionVoiceImpl = interactionVoice as InteractionVoice;

                if (interactionVoiceImpl != null)
                {
                    //SIP RECORDING
                    VoiceServicePrivateServiseAndRecordingExtension.SendRequestPrivateServiceForRecording(voiceService, SIPActiveRecord.GSIP_RECORD_RESUME, interactionVoiceImpl, log);
                }

                return false;
            }
            else
            {
                // ActiveVoiceRecordingType is neither NETANN nor MSML here.
                log.ErrorFormat("ResumeActiveVoiceRecording, Exception Unknown RecorderType {0}", VoiceOptions.Default.ActiveVoiceRecordingType);
                return false;
            }

        }

    }
}
