using System;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
    /// <summary>
    /// Raised once a message the agent typed has been sent, or failed to be.
    /// </summary>
    public class EventPublishedMessageArgs : EventArgs
    {
        public bool IsSuccess { get; set; }
    }

    /// <summary>
    /// Raised once a URL has been pushed to the chat.
    /// </summary>
    public class EventPublishedURLArgs : EventArgs
    {
    }
}
