using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Extends IInteractionEmail with inbound actions. Each IsItPossibleTo flag is read-only here,
    /// so views can read it but only the implementation sets it.
    /// </summary>
    public interface IInteractionInboundEmail : IInteractionEmail
    {
        /// <summary>
        /// The reply, reply-all, inline-forward and forward flags are separate because each action
        /// is enabled independently.
        /// </summary>
        bool IsItPossibleToReplyEmail { get; }

        bool IsItPossibleToReplyAllEmail { get; }

        bool IsItPossibleToInLineForward { get; }

        bool IsItPossibleToForward { get; }

        /// <summary>
        /// Complete and cancel are separate flags so a forward already in progress can be finished
        /// or abandoned.
        /// </summary>
        bool IsItPossibleToCompleteForward { get; }

        bool IsItPossibleToCancelForward { get; }

        /// <summary>
        /// TRUE if the current email is a forward one
        /// </summary>
        bool IsForwarding { get; set; }

        /// <summary>
        /// What disposition code to set
        /// </summary>
        string DispositionCodeToSet { get; set; }

        /// <summary>
        /// Get the reply email context
        /// </summary>
        ReplyEmailContext GetReplyEmailContext(Dictionary<string, object> signatureParametersToInsert);

        /// <summary>
        /// Get the inLine forward email context
        /// </summary>
        ReplyEmailContext GetInLineForwardEmailContext(Dictionary<string, object> signatureParametersToInsert);
    }
}
