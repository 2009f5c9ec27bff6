using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// The reasons of an interaction update the views test for: the middle layer marks changed
    /// attached data with the Data reason.
    /// </summary>
    public static class InteractionReason
    {
        public const ReasonTypes AttributesUpdated = ReasonTypes.Data;
    }
}
