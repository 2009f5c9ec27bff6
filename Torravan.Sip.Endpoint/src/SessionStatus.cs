/*
 * Call states a session reports. VQAlarm and VQAlarmOff are handled by Session as alarm flag
 * toggles.
 */
namespace Torravan.Sip.Endpoint
{
    public enum SessionStatus
    {
        Unknown,
        Alerting,
        InProgress,
        Connected,
        Disconnected,
        Held,
        MediaAccepted,
        MediaOffer,
        MediaRejected,
        OfferWaiting,
        Ringing,
        VQAlarm,
        VQAlarmOff
    }
}
