namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Kinds of contact-history entries. Value 4 is not assigned, so new members must not reuse
	/// numbers to fill gaps without matching the server.
	/// </summary>
	public enum EntityTypes
	{
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		EmailIn = 0,
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		EmailOut = 1,
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		Chat = 2,
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		PhoneCall = 3,
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		Callback = 5,
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		CoBrowse = 6,
		/// <summary>
		/// Enum type value form EntityTypes option
		/// </summary>
		Interaction = 7
	}
}
