using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Consultation chat linked to its parent through MainInteraction. The new setter-only members
    /// hide the read-only ones from IInteractionChatCommon, so a setter is only reachable through
    /// this type.
    /// </summary>
    public interface IInteractionChatConsult : IInteractionOpenMedia, IInteractionChatCommon
    {
        /// <summary>
        /// The original (parent) interaction
        /// The ParentInteractionId property holds the id of original interaction.
        /// </summary>
        IInteractionChat MainInteraction { get; set; }

        /// <summary>
        /// Flag shows if parent Chat Interaction is now being monitored by me
        /// </summary>
        bool IsMainInteractionMonitoredByMe { get; }

        /// <summary>
        /// True if it possible to Release ChatConsult
        /// </summary>
        bool IsItPossibleToReleaseChatConsult { get; }

        /// <summary>
        /// True if an attempt at a join is in progress
        /// </summary>
        new bool IsInProgressAttemps { set; }

        /// <summary>
        /// True if Open Media Opened windows one time to show xref's params, attached data
        /// </summary>
        new bool IsOpenedOneTime { set; }
    }
}
