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
        Engaged
    }
}
