namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sort direction for search results, sent as its numeric value.
	/// </summary>
	public enum SortMode
	{
		/// <summary>
		/// Enum type value form SortMode option
		/// </summary>
		Ascending = 0,
		/// <summary>
		/// Enum type value form SortMode option
		/// </summary>
		Descending = 1
	}
}
