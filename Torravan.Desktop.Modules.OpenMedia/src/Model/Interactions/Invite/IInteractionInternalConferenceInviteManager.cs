/*
 * Manages invites keyed by esdk id strings. An invite is published as a transmitter or a receiver,
 * then gets an extended action, an error, a stop in progress or a stopped mark. A set of
 * auto-answer ids supports add, remove and lookup. AbortInvites acts on an owner interaction id.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite

{
    public interface IInteractionInternalConferenceInviteManager
    {
        void PublishedTransmitter(IInteractionInternalConferenceInvite interactionChatInvite);

        void PublishedReceiver(IInteractionInternalConferenceInvite interactionChatInvite);

        void SetExtendedAction(string esdkId, IExtendedAction extendedAction);

        void Error(string esdkId);

        bool StopInProgress(string esdkId);

        void StopInProgress(IItemInvite invite);

        void StoppedInvite(string esdkId);

        void AddIsAutoAnswerInteraction(string esdkId);

        void RemoveIsAutoAnswerInteraction(string esdkId);

        bool IsAutoAnswerInteraction(string esdkId);

        void AbortInvites(string ownerInteractionId);
    }
}
