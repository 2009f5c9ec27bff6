namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The state of one media (or DN) of an agent.
    /// </summary>
    public enum MediaStatus
    {
        LoggedOut,
        Ready,
        NotReady,
        AfterCallWork,
        Aux,
        AtHome,
        OtherReason,
        TalkingInbound,
        TalkingOutbound,
        Engaged,
        PendingConference,
        // The names the team lead reads for a live call: talking in, dialing out, engaged (held).
        Active = TalkingInbound,
        Dialing = TalkingOutbound,
        Held = Engaged
    }
}
