#region

using System;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message
{
    /// <summary>
    /// Implement IChatMessage interface, represent a message
    /// </summary>
    internal class ChatMessage : IChatMessage
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ChatMessage()
        {
            // -1 stands for no chat event, the value the EventId comment uses to tell locally
            // generated messages apart.
            this.EventId = -1;
        }

        /// <summary>
        /// Get a string that cantains message
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Get the date associated to the message
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Get the contentType message
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Get the sender of the message
        /// </summary>
        public IChatMessageParty Party { get; set; }

        /// <summary>
        /// Get a type of message, this type could be 'Whisper', 'Normal', 'notify'
        /// </summary>
        public ChatMessageType Type { get; set; }

        /// <summary>
        /// Id of the ChatEvent corresponding to this message
        /// Used to know if the message has been generate locally
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Value of the preview text in UI, a message has been sent
        /// </summary>
        public string PreviewText { get; set; }

        /// <summary>
        /// Left as object so the message can carry any binary attachment context without a fixed
        /// type.
        /// </summary>
        public object BinnaryContext { get; set; }
       
        #endregion
    }
}
