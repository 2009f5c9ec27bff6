namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// The recording state of a SIP call as the monitor's model holds it (the same codes as
	/// ActiveRecordingState).
	/// </summary>
	public static class RecordingSate
	{
		public const int Recording = 0;
		public const int NotRecording = 1;
		public const int PauseRecording = 2;
	}
}
