namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message
{
    /// <summary>
    /// The nickname and party type of a chat message sender, as shown alongside the message.
    /// </summary>
    internal class ChatMessageParty : IChatMessageParty
    {
        /// <summary>
        /// Pseudo of the user
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// Role of the user in the chat
        /// </summary>
        public ChatMessagePartyType PartyType { get; set; }

    }
    
}
