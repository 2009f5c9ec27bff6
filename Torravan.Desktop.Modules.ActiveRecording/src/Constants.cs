namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// Names the module registers its logger and its interaction server client under.
	/// </summary>
	public static class Constants
	{
		public const string ActiveRecording = "ActiveRecording";
		public const string ActiveRecordingScreen = "ActiveRecordingScreen";
	}
}
