namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// Represents the actions on Agent login
	/// </summary>
	public enum DeviceAction
	{
		/// <summary>
		/// Cancels a forward
		/// </summary>
		CancelForward = 0,
		
		/// <summary>
		/// Logs in the CTI server link
		/// </summary>
		Login = 1,

		/// <summary>
		/// Logs out the CTI server link
		/// </summary>
		Logout = 2,

		/// <summary>
		/// <para>NoReady:Set the agent status as disable to receive any call</para>
		/// <para>
		/// You can specify a Reason String
		/// </para>
		/// </summary>
		NotReady = 3,

		/// <summary>
		/// Ready: Set the agent status as enable to receive calls
		/// </summary>
		Ready = 4,

		/// <summary>
		/// Set the DND off
		/// </summary>
		SetDNDOff = 5,
		/// <summary>
		/// Set the DND on
		/// </summary>
		SetDNDOn = 6,

		/// <summary>
		/// Set a forward
		/// </summary>
		SetForward = 7,

		/// <summary>
		/// The names the desktop reads the forward and DND actions under
		/// </summary>
		ForwardSet = SetForward,
		ForwardCancel = CancelForward,
		DndOn = SetDNDOn,
		DndOff = SetDNDOff
	}
}
