namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message
{
    /// <summary>
    /// IM Message type
    /// </summary>
    public enum IMMessageType
    {
        /// <summary>
        /// Message is the default value, so an unset type counts as a normal message.
        /// </summary>
        Message,
        System
    }
}
