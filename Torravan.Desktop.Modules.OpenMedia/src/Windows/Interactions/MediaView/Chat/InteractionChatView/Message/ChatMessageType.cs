/*
 * No explicit values are given, so members number from 0 in order, Message 0 through
 * FailedReconnect 17. Inserting a member shifts every later value, which matters wherever the
 * numbers are stored.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message
{
    public enum ChatMessageType
    {
        Message,
        System,
        TypingOn,
        TypingOff,
        PushUrl,
        MultipleTypingOn,

        Invite,
        MultipleInvite,
        ResetInvite,

        AttempsInProgress,
        ResetAttemps,

        JoinInProgress,
        ResetJoin,

        IdleControlAlert,
        IdleControlClose,
        IdleControlSet,

        FileUploaded,
        FailedReconnect
    }
}
