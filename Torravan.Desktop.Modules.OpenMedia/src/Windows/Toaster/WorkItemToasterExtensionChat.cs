/*
 * Supplies the toast with chat-specific behaviour: the auto-answer decision comes from the chat
 * interaction itself, accept and decline map to fixed chat command names, and decline permission
 * comes from a task setting in the default open-media options.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    internal class WorkItemToasterExtensionChat : IWorkItemToasterExtension
    {
        private IInteractionInternalConferenceInviteManager interactionChatInviteManager;

        public WorkItemToasterExtensionChat(IInteractionInternalConferenceInviteManager interactionChatInviteManager)
        {
            this.interactionChatInviteManager = interactionChatInviteManager;
        }

        public bool IsAutoAnswer(IInteraction interaction)
	    {
            var interactionChat = interaction as IInteractionChat;
            // Any interaction that is not a chat is never auto-answered by this extension.
            return interactionChat != null && interactionChat.IsAutoAnwser();
	    }

	    public string AcceptNameCommand { get {return "InteractionChatAcceptChat";} }
	    public string DeclineNameCommand { get { return "InteractionChatDeclineChat";} }
	    /// <summary>
	    /// Read from the default options rather than per-interaction ones, so the answer is the
	    /// same for every chat.
	    /// </summary>
	    public bool CanUseDeclineCommand { get { return OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canDeclineChat"]; } }
	}
}
