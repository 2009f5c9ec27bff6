namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// The recording state of one voice call, from its GSIP_RECORD attached data.
	/// </summary>
	public enum RecordingStatusType
	{
		Recording = 0,
		StopRecording = 1,
		Paused = 2
	}
}
