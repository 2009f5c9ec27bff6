namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// Specifies options for Phone device watching only or phone and Agent
	/// </summary>
	public enum BuildDeviceModeType
	{
		/// <summary>
		/// Strict mode
		/// </summary>
		Strict,

		/// <summary>
		/// Relaxed mode
		/// </summary>
		Relaxed
	}
}
