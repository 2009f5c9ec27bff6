namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message
{
    /// <summary>
    /// IM Message interface
    /// </summary>
    public interface IIMMessage
    {
        /// <summary>
        /// The sender of the message, whose party type tells an agent's own line apart from another
        /// agent's, the customer's or the system's.
        /// </summary>
        IIMMessageParty Party { get; set; }

        /// <summary>
        /// Message date. 
        /// </summary>
        /// <value>Message date.</value>
        System.DateTime Date { get; set; }

        /// <summary>
        /// Message content 
        /// </summary>
        /// <value>Message content.</value>
        string Content { get; set; }

        /// <summary>
        /// Message type
        /// </summary>
        /// <value>Message type.</value>
        IMMessageType Type  { get; set; }


        /// <summary>
        /// Message content type
        /// </summary>
        /// <value>Message content type.</value>
        string ContentType { get; set; }
    }
}
