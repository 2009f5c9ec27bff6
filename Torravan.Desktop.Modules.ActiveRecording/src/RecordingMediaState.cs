namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// The screen recording state of a media, as the recording control holds it.
	/// </summary>
	public static class RecordingMediaState
	{
		public const int RecordStarted = 0;
	}
}
