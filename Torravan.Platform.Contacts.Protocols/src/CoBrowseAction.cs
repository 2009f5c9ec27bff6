namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Action codes for a co-browse entry; the explicit numbers travel on the wire, so existing
	/// values must not be renumbered.
	/// </summary>
	public enum CoBrowseAction
	{
		/// <summary>
		/// Enum type value form CoBrowseAction option
		/// </summary>
		Add = 0,
		/// <summary>
		/// Enum type value form CoBrowseAction option
		/// </summary>
		Replace = 1,
		/// <summary>
		/// Enum type value form CoBrowseAction option
		/// </summary>
		Remove = 2
	}
}
