using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Outbound email, adding send, save, QA review and reply-context handling.
    /// </summary>
    public interface IInteractionOutboundEmail : IInteractionEmail
    {
        /// <summary>
        /// True if it possible to Send Email
        /// </summary>
        bool IsItPossibleToSendEmail { get; }

        /// <summary>
        /// True if it possible to interim Send Email
        /// </summary>
        bool IsItPossibleToInterimSendEmail { get; }

        /// <summary>
        /// True if it possible to Save Email
        /// </summary>
        bool IsItPossibleToSaveEmail { get; }

        /// <summary>
        /// True if it possible
        /// </summary>
        bool IsItPossibleToAddEmailAttachments { get; }

        /// <summary>
        /// True if it possible to Delete Email
        /// </summary>
        bool IsItPossibleToDeleteEmail { get; }

        /// <summary>
        /// True if it possible to change email body format.
        /// For example Cancel HTML edition: is it possible to a agent
        /// to change email body format from HTML to text ?
        /// </summary>
        bool IsItPossibleToChangeFormat { get; }

        /// <summary>
        /// If this e-mail was created from another e-mail (e.g. a reply or a forward),
        /// Context ID of the new interaction must match the ID of the parent interaction interaction.
        /// </summary>
        string ContextIdToApplyToCreatedEmail { get; set; }

        /// <summary>
        /// Record HTML inbound windows to set callback
        /// </summary>
        string ParentInboundWorkbinId { get; set; }

        /// <summary>
        /// Read-only string form of the resend origin; IsCreatedFromResendAction on the base
        /// interface returns a bool instead.
        /// </summary>
        string CreatedFromResendAction { get; }

        #region To be QA reviewed

        /// <summary>
        /// Decides whether the sent email goes through QA review. The review dispositions are then
        /// read from QAReviewDispositionsList.
        /// </summary>
        bool IsToBeQAReviewed();

        /// <summary>
        /// GetQAReviewDispositionsListBusinessAttributeName
        /// </summary>
        /// <returns></returns>
        string GetQAReviewDispositionsListBusinessAttributeName();

        /// <summary>
        /// Settable map of QA review dispositions. It is named after the business attribute
        /// returned above.
        /// </summary>
        IDictionary<string, string> QAReviewDispositionsList { get; set; }

        /// <summary>
        /// True if it possible to apply a QA review Disposition on the sent email interaction (To be QA reviewed option)
        /// </summary>
        bool IsItPossibleToApplyQAReviewDispositionAndToSendEmail { get; }

        #endregion

        #region Dependence inbound

        /// <summary>
        /// True if should not show message to the agent  when
        /// he deletes the current outbound email, the parent inbound is not available (no foxus)
        /// </summary>
        bool DoNotConfirmDeleteEmailWhenParentInboundNotAvailable { get; set; }

        #endregion

        /// <summary>
        /// Update enterpriseEmailToSend
        /// </summary>
        bool UpdateEnterpriseEmailInteractionCurrent(string from, string to, string cc, string bcc, string subject, string text, string structuredText);

        /// <summary>
        /// Apply the reply email context
        /// </summary>
        Dictionary<string, object> ApplyEmailContext();

        /// <summary>
        /// Apply the reply email context
        /// At the beginning used only by reply eventually, a comment...
        /// </summary>
        void ApplyReplyEmailContext(ReplyEmailContext replyContext, string createdEmail);

        /// <summary>
        /// Replace InboundHTML needed field in the new text
        /// </summary>
        void ReplaceReplyEmailContextContactFieldCode(ReplyEmailContext replyContext);

        /// <summary>
        /// Chooses the From address using the parent inbound mailbox and its To and Cc lists.
        /// Arrays are passed for To and Cc, so a caller may pass several recipients.
        /// </summary>
        string GetDefaultFromAddress(string parentInboundMailBoxValue, string[] parentInboundTo, string[] parentInboundCc);
    }
}
