namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// The screen recording state a view shows (the same codes as ActiveRecordingState).
	/// </summary>
	public static class ActiveRecordingViewState
	{
		public const int started = 0;
		public const int none = 1;
		public const int paused = 2;
	}
}
