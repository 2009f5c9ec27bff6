using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// The reasons an instant-message session's context gives as its invitation, the far end's
    /// 200 OK and the session itself are acknowledged; an IM is accepted once all three are set.
    /// </summary>
    public static class ContextMessageReasonFlags
    {
        public const ReasonTypes IM_ACK_INVITE = ReasonTypes.ChannelMessageOut;
        public const ReasonTypes IM_ACK_200OK = ReasonTypes.Success;
        public const ReasonTypes IM_ACK_SESSION = ReasonTypes.Creation;
    }
}
