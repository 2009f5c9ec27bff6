namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message
{
    /// <summary>
    /// Party type
    /// </summary>
    public enum IMPartyType
    {
        /// <summary>
        /// Unknown comes first, so an unset party type defaults to it rather than to a real sender
        /// kind.
        /// </summary>
        Unknown,
        Agent,
        OtherAgent,
        Client,
        System
    }

    /// <summary>
    /// IM Message party interface
    /// </summary>
    public interface IIMMessageParty
    {
        /// <summary>
        /// Nick name shown for the sender.
        /// </summary>
        string NickName { get; set; }
        IMPartyType PartyType { get; set; }
    }
}
