namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Defines SystemMessage coming from the server founded in mail file
    /// it's useful to know the origin of a message and so display it correctly with localization
    /// </summary>
    public interface IBroadcastMessageSystem : IBroadcastMessage
    {
        /// <summary>
        /// Dictionary key and target for the sender; together they give the localized sender text
        /// in place of the raw Sender.
        /// </summary>
        string SenderKey { get; set; }
        /// <summary>
        /// Target of the sender dictionary key.
        /// </summary>
        string SenderTarget { get; set; }
        /// <summary>
        /// Dictionary key for the subject; the text is localized with SubjectParameters filled in.
        /// </summary>
        string SubjectKey { get; set; }
        /// <summary>
        /// Target of the subject dictionary key.
        /// </summary>
        string SubjectTarget { get; set; }
        /// <summary>
        /// Format arguments for the localized subject, in the order the format expects; may be
        /// empty when the subject has none.
        /// </summary>
        object[] SubjectParameters { get; set; }
    }
}
