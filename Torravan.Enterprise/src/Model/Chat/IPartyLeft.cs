namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// A party that left a chat session, at the request of AskerId.
	/// </summary>
	public interface IPartyLeft : IChatEvent
	{
		string AskerId { get; }
		/// <summary>Why it left: the chat server's "ReasonCode" and "ReasonText".</summary>
		Torravan.Platform.Commons.Collections.KeyValueCollection Reason { get; }
	}
}
