namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Comparison operators for search conditions. The explicit values are sent to the server, so
	/// the order of members here does not matter but their numbers do.
	/// </summary>
	public enum Operators
	{
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		Equal = 0,
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		NotEqual = 1,
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		Greater = 2,
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		GreaterOrEqual = 3,
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		Lesser = 4,
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		LesserOrEqual = 5,
		/// <summary>
		/// Enum type value form Operators option
		/// </summary>
		Like = 6
	}
}
