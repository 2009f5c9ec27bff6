/*
 * Stops active call recording for a voice interaction, choosing the mechanism from
 * ActiveVoiceRecordingType (case-insensitive). With NETANN it removes GCTI_RECORD from the
 * conference of the interaction's current enterprise interaction. With MSML it sends a SIP stop
 * request for a concrete InteractionVoice. Success paths return false, while a missing
 * interaction, a DeleteFromConference exception or an unknown recording type return true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Extensions;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class StopRecordCallCommand : InteractionVoiceCommand
    {
        public StopRecordCallCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }


        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StopRecordCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            // A null interaction skips every branch and ends at the final error log.
            if (interactionVoice != null)
            {
                if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("NETANN", StringComparison.InvariantCultureIgnoreCase))
                {
                    //Delete NetAnn
                    try
                    {
                        voiceService.DeleteFromConference(interactionVoice.EntrepriseInteractionCurrent,
                                                          GCTI_RECORD, null, null);
                        return false;
                    }
                    catch (Exception ex)
                    {
                        // The enterprise interaction may be null here, so its Id is replaced by an
                        // empty string to keep the log line itself from throwing.
                        log.Error("DeleteFromConference, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", ex);
                        return true;
                    }
                }
                else if (VoiceOptions.Default.ActiveVoiceRecordingType.Equals("MSML", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A non-InteractionVoice implementation sends no stop request yet still
                    // returns false.
                    var interactionVoiceImpl = interactionVoice as InteractionVoice;
                    if (interactionVoiceImpl != null)
                    {
                        //SIP RECORDING
                        VoiceServicePrivateServiseAndRecordingExtension.SendRequestPrivateServiceForRecording(voiceService, SIPActiveRecord.GSIP_RECORD_STOP, interactionVoiceImpl, log);
                    }
                    return false;
                }
                else
                {
                    // Any recording type other than NETANN or MSML returns true.
                    log.ErrorFormat("StopActiveVoiceRecording, Exception Unknown RecorderType {0}", VoiceOptions.Default.ActiveVoiceRecordingType);
                    return true;
                }
            }

            log.Error("StopRecordCallCommand, no available interactionVoice");
            return true;
        }
    }
}
