namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// Specifies supported Forward action
	/// </summary>
	public enum ForwardAction
	{
		/// <summary>
		/// Cancel forward
		/// </summary>
		CancelForward = 0,

		/// <summary>
		/// Sets a forward
		/// </summary>
		SetForward = 1,
	}
}
