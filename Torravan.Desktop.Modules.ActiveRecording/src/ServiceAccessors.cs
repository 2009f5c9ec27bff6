namespace Torravan.Desktop.Modules.ActiveRecording
{
	/// <summary>
	/// Names the middle layer's services are resolved under.
	/// </summary>
	public static class ServiceAccessors
	{
		public const string channelService = "channelService";
	}
}
