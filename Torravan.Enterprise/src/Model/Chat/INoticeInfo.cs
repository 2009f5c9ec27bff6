namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// A notice of a chat session (typing, a pushed page, a system command...).
	/// </summary>
	public interface INoticeInfo : IChatEvent
	{
		NoticeType Type { get; }
		string NoticeText { get; }
		string MessageText { get; }
	}
}
