namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// Recording state codes of the recording control, as the SIP server's "on", "off" and
	/// "paused" give them.
	/// </summary>
	public enum ActiveRecordingState
	{
		Recording = 0,
		NotRecording = 1,
		Paused = 2
	}
}
