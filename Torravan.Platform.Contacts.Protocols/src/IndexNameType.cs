namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Names the search index a query targets; the numbers are protocol values.
	/// </summary>
	public enum IndexNameType
	{
		/// <summary>
		/// Enum type value form IndexNameType option
		/// </summary>
		Contact = 0,
		/// <summary>
		/// Enum type value form IndexNameType option
		/// </summary>
		Interaction = 1,
		/// <summary>
		/// Enum type value form IndexNameType option
		/// </summary>
		SRL = 2
	}
}
