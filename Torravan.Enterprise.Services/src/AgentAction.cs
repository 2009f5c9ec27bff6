namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// Represents the actions available for a given Agent
	/// </summary>
	public enum AgentAction
	{
		/// <summary>
		/// Logs in the CTI server link
		/// </summary>
		Login = 0,

		/// <summary>
		/// Logs out the CTI server link
		/// </summary>
		Logout = 1,

		/// <summary>
		/// <para>NoReady: Set the agent status as disable to receive any call</para>
		/// <para>
		/// You can specify a Reason String
		/// </para>
		/// </summary>
		NotReady = 2,


		/// <summary>
		/// Ready: Set the agent status as enable to receive calls
		/// </summary>
		Ready = 3
	}
}
