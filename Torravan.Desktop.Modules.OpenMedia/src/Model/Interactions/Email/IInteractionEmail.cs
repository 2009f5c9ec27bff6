using System.Collections.Generic;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Stages of email body loading, in order from Nothing to FullContentLoaded.
    /// IsFullContentLoaded holds this enum, not a bool.
    /// </summary>
    public enum StateContentLoading
    {
        Nothing,
        BeginContentLoad,
        FullContentLoaded
    }

    /// <summary>
    /// Same member order as SilentWorkflowOpenMediaCommand. None is marked internal and must not be
    /// sent.
    /// </summary>
    public enum SilentWorkflowEmailCommand
    {
        None,	// (Internal - Do not use)
        InboundStopProcessing,
        PullStopProcessing,
        StopProcessing,
        Delete,
        PlaceInQueue,
        PlaceInWorkbin,
        InteractionManagementSetAttachedData
    }

    /// <summary>
    /// Email interaction, shared by inbound and outbound email.
    /// </summary>
    public interface IInteractionEmail : IInteractionOpenMedia
    {
        /// <summary>
        /// True if it possible to Print Email
        /// </summary>
        bool IsItPossibleToPrintEmail { get; }

        /// <summary>
        /// True if it possible to Release Email
        /// </summary>
        bool IsItPossibleToReleaseEmail { get; }

        /// <summary>
        /// True if it possible to Move to workbin....
        /// </summary>
        bool IsItPossibleToMoveEmailToWorkbin { get; }

        /// <summary>
        /// Tells whether this email was created from a resend action.
        /// </summary>
        bool IsCreatedFromResendAction();

        /// <summary>
        /// Tells whether this email was created from an inline-forward action.
        /// </summary>
        bool IsCreatedFromInLineForwardAction();

        /// <summary>
        /// Recomputes the IsItPossibleTo flags.
        /// </summary>
        void UpdatePossible();

        /// <summary>
        /// Is full content loaded
        /// </summary>
        StateContentLoading IsFullContentLoaded { get; set; }

        /// <summary>
        /// Start loading the a full email content
        /// </summary>
        void LoadEmailContent();

        /// <summary>
        /// Update and anays email content
        /// </summary>
        void FullContentLoadedUpdate();

        /// <summary>
        /// Dictionnay of (from user display name,from mailbox address) 
        /// </summary>
        Dictionary<string, string> FromAddresses { get; set; }

        /// <summary>
        /// Check if ucs connection is opened
        /// </summary>
        /// <returns></returns>
        bool IsUcsConnectionOpened();
        
        /// <summary>
        /// Get default system email from address
        /// </summary>
        /// <returns></returns>
        string GetDefaultSystemFromAddress();

        /// <summary>
        /// Enterprise Interaction
        /// </summary>
        IEmailInteraction EntrepriseEmailInteractionCurrent { get; }

        /// <summary>
        /// These return the To, Cc and Bcc recipients as single strings.
        /// </summary>
        string ToToString();

        string CcToString();

        string BccToString();

        /// <summary>
        /// Settable collection of attachments from the enterprise model.
        /// </summary>
        ICollection<IAttachment> EntrepriseEmailAttachments { get; set; }
    }
}
