namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
  /// <summary>
  /// Contains the key strings related to the attached data to <see cref="InteractionType.Invite"/>.
  /// </summary>
  /// <ingroup InvitationData
  /// @nosubgrouping
  /// </ingroup>
  internal abstract class InternalConferenceInviteKey
  {
    /// <summary>
    /// Subtype value that marks an invite as an internal conference invitation.
    /// </summary>
    public const string Subtype = "InternalConferenceInvite";

    /// <summary>
    /// Inteagration for UCM
    /// </summary>
    public const string OwnerId = "InternalConferenceInviteOwnerId";

    /// <summary>
    /// Id of Interaction that invited agent to internal conference.
    /// </summary>
    /// <value>Id of Interaction that invited agent to internal conference.</value>
    public const string OwnerInteractionId = "InternalConferenceInviteOwnerInteractionId";
  }
}
