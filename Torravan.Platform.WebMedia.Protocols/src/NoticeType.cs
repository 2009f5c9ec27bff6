/*
 * Declares twelve notice kinds numbered from zero, each encoded and decoded by
 * NoticeTypeEnumCodec.
 */
namespace Torravan.Platform.WebMedia.Protocols
{
	public enum NoticeType
	{
		None,
		PushUrl,
		TypingStarted,
		TypingStopped,
		Custom,
		UpdateUserData,
		SaveTranscript,
		Reserved,
		TranscriptSaveFailed,
		TranscriptSaveDone,
		Ping,
		UserUpdateNick,
	}
}
