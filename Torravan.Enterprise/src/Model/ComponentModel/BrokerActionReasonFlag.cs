using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// The reasons a broker gives in an event's context (IPayLoadContext.Reason), by what changed:
    /// the attached key-value data, the state, or the data was processed again.
    /// </summary>
    public static class BrokerActionReasonFlag
    {
        public const ReasonTypes KVChanged = ReasonTypes.Data;
        public const ReasonTypes StateChanged = ReasonTypes.State;
        public const ReasonTypes Refresh = ReasonTypes.DataProcessed;
    }
}
