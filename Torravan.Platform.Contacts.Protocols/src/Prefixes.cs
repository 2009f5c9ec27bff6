namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Logical prefixes that combine or negate search conditions; the numbers are protocol values.
	/// </summary>
	public enum Prefixes
	{
		/// <summary>
		/// Enum type value form Prefixes option
		/// </summary>
		Not = 0,
		/// <summary>
		/// Enum type value form Prefixes option
		/// </summary>
		And = 1,
		/// <summary>
		/// Enum type value form Prefixes option
		/// </summary>
		Or = 2
	}
}
