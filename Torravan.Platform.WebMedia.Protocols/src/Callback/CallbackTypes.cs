/*
 * Declares the callback media and processing-status enumerations; members number from zero in
 * declaration order, so Voice and Unknown are each their type's default value.
 */
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.WebMedia.Protocols.Callback
{
    public enum MediaType
    {
        Voice,//default
        VoiceOverIp,
    }

    public enum ProcessingStatus
    {
        Unknown,
        Received,
        Timer,
        Queued,
        Distributed,
        SubmittedToAgent,
        RejectedByAgent,
        CanceledByAgent,
        ProcessedByAgent,
        StatFinal,
        NotQueued,
        Error,
        Replaced,
        AgentTransfer,
        EndTimeExpired,
    }

}
