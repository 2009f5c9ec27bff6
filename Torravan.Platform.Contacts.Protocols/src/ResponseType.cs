namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Records how a reply was produced; the values are protocol numbers and must stay fixed.
	/// </summary>
	public enum ResponseType
	{
		/// <summary>
		/// Enum type value form ResponseType option
		/// </summary>
		SuggestedResponsesIgnored = 0,
		/// <summary>
		/// Enum type value form ResponseType option
		/// </summary>
		SystemAutoResponse = 1,
		/// <summary>
		/// Enum type value form ResponseType option
		/// </summary>
		SuggestedResponseChoosen = 2,
		/// <summary>
		/// Enum type value form ResponseType option
		/// </summary>
		SuggestedResponseNotReceived = 3,
		/// <summary>
		/// Enum type value form ResponseType option
		/// </summary>
		AdministratorResponse = 4
	}
}
