namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// A party that came back to a chat session.
	/// </summary>
	public interface IReenterInfo : IChatEvent
	{
	}
}
