namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// A party that left a chat session, at the request of AskerId.
	/// </summary>
	public interface IPartyLeft : IChatEvent
	{
		string AskerId { get; }
		string Reason { get; }
	}
}
