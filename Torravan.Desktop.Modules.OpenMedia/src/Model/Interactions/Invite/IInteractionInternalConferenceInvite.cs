namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    /// <summary>
    /// Internal invitation commands. Create is first and is therefore the default.
    /// </summary>
    internal enum CommandInternalConferenceInviteContextCommand
    {
        Create,
        Pull,
        Delete
    }

    /// <summary>
    /// Invitation to an internal conference, sent and received as a silent interaction.
    /// </summary>
    public interface IInteractionInternalConferenceInvite : IInteractionOpenMedia
    {
        /// <summary>
        /// True if it possible to accept.
        /// </summary>
        bool IsItPossibleToAccept { get; }

        /// <summary>
        /// The Conference/InternalConference accept is specific
        /// Because we need first to pull the original interactionId
        /// </summary>
        bool IsItPossibleToAcceptConference { get; }

        /// <summary>
        /// True if the owner of the Conference/InternalConference accept
        /// </summary>
        bool IsOwner { get; set; }

        /// <summary>
        /// True if received forced autoanswer ESP invitation 
        /// </summary>
        bool IsForcedAutoAnswer { get; }

        /// <summary>
        /// True (every time getter is reached) 
        /// if received request silent ESP invitation with TREATMENT_PRIORITY_REJECT_ASAP
        /// </summary>
        bool MustBeRejected { get; }

        /// <summary>
        /// Returns the owner interaction id as a string, the same id passed to AbortInvites on the
        /// invite manager.
        /// </summary>
        string GetOwnerInteractionId();
    }
}
