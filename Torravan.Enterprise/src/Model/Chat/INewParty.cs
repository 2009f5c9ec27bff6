using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// A party that joined a chat session.
	/// </summary>
	public interface INewParty : IChatEvent
	{
		string Nickname { get; }
		string PersonId { get; }
		PartyType Type { get; }
	}
}
