using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// An event of a chat session's transcript: who made it, who sees it, and its time in
	/// seconds from the start of the session.
	/// </summary>
	public interface IChatEvent
	{
		int EventId { get; }
		string UserId { get; }
		Visibility Visibility { get; }
		int TimeShift { get; }
	}
}
