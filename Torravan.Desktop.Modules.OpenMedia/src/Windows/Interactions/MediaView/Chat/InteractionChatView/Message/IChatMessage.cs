using System;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message
{
    /// <summary>
    /// One chat entry. Content is interpreted according to ContentType and Type.
    /// </summary>
    public interface IChatMessage
    {
        string Content { get; set; }

        string ContentType { get; set; }

        DateTime Date { get; set; }

        IChatMessageParty Party { get; set; }

        ChatMessageType Type { get; set; }

        // EventId per default is set to -1
        int EventId { get; set; }

        // If Not Null indicate a preview text version of the content
        string PreviewText { get; set; }

        /// <summary>
        /// Extra binary-related data for the entry; the name is kept as declared.
        /// </summary>
        object BinnaryContext { get; set; }
    }
}
