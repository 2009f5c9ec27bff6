namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// The kind of a chat notice.
	/// </summary>
	public enum NoticeType
	{
		None,
		PushUrl,
		TypingStarted,
		TypingStopped,
		Custom,
		UpdateUserData,
		SystemCommand,
		SystemCommandIW,
		TypingOn,
		TypingOff,
		IsTyping,
		AgentPushUrl,
		IdleControlSet,
		IdleControlAlert,
		IdleControlClose
	}
}
