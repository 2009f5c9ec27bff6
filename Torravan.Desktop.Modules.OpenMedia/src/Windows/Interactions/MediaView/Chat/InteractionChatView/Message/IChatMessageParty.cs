namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message
{
    /// <summary>
    /// Unknown is the first member, so it is the default value for an uninitialised party.
    /// </summary>
    public enum ChatMessagePartyType
    {
        // the party is unknown
        Unknown,
        // the party is the Agent self
        Agent,
        // the party is the roomLeaderAgent or Other Agent
        OtherAgent,
        // the party is the Client
        Client,
        // the party is the System
        System
    }

    // Associated to a chatMessage IChatMessage
    public interface IChatMessageParty
    {
        // Pseudo of the party
        string NickName { get; set; }
        // The type of party
        ChatMessagePartyType PartyType { get; set; }
    }
}
