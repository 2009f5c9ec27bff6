namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Stored values are fixed: Inactive 0, Disabled 1, Enabled 2. Default(StateType) is Inactive,
	/// which ICapability.Value treats as unreadable.
	/// </summary>
	public enum StateType
	{
		/// <summary>
		/// In this state, a data element is not enabled and not "usable" like any other disabled outlet in your house.
		/// </summary>
		Inactive = 0,

		/// <summary>
		/// In this state, the data element is disabled. It exists to preserve an -enabled/disabled- value. When in this state, you will want to read the saved value but when you do, it does not default to Inactive.
		/// </summary>
		Disabled = 1,

		/// <summary>
		/// In this state, the data element is active or enabled and will not change state until explicitly specified.
		/// </summary>
		Enabled = 2
	}
}
