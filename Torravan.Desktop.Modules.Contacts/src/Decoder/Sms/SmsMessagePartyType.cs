namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    /// <summary>
    /// Type of Sms message.
    /// </summary>
    public enum SmsMessagePartyType
    {
        /// <summary>
        /// Information is lost, or hard to detect
        /// </summary>
        Unknown,

        /// <summary>
        /// Message from current user
        /// </summary>
        Agent,

        /// <summary>
        /// Message from others agents. Should sent an Information
        /// </summary>
        OtherAgent,

        /// <summary>
        /// Message from the customer
        /// </summary>
        Client,

        /// <summary>
        /// Messages from the platform (like "Customer joined"). May never appear
        /// </summary>
        System
    }
}
