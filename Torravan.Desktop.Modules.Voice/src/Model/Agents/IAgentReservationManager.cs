/*
 * Tracks whether a voice media is reserved. Agent events feed it through HandleAgentEvent, and the
 * expiry is exposed both as a DateTime and as text.
 */
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Envelope;
using System;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    public interface IAgentReservationManager
    {
        IMediaVoice MediaVoice { get; set; }

        Boolean IsMediaVoiceReserved { get; }
        DateTime ReservationExpirationTime { get; }

        void HandleAgentEvent(IEnvelope<Torravan.Enterprise.Agent.IAgent> eventAgent);

        string TextualRemainingTime { get; }
        string PrivateReservationSuffix { get; }
    }
}
