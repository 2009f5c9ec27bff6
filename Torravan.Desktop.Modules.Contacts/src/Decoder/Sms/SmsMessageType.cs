namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    /// <summary>
    /// Sms message type.
    /// </summary>
    public enum SmsMessageType
    {
        /// <summary>
        /// Normal message
        /// </summary>
        Message = 0,

        /// <summary>
        /// List of customer or user
        /// </summary>
        System = 1,

        /// <summary>
        /// Customer left the conversation
        /// </summary>
        ClientLeft = 2,

        /// <summary>
        /// A sticker (an image the messenger sends instead of text)
        /// </summary>
        Sticker = 3
    }
}
