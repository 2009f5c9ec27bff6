using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// The reasons a media event gives in its context (IPayloadContext.Reason), by what the
    /// interaction went through: its attributes changed, a property was updated, a state completed.
    /// </summary>
    public static class MediaManagementReason
    {
        public const ReasonTypes AttributesChanged = ReasonTypes.Data;
        public const ReasonTypes PropertyUpdated = ReasonTypes.DataProcessed;
        public const ReasonTypes StateCompleted = ReasonTypes.State;
    }
}
