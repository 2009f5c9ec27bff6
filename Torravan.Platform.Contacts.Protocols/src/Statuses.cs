namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Processing state of an interaction as exchanged with the server; keep the numbers fixed.
	/// </summary>
	public enum Statuses
	{
		/// <summary>
		/// Enum type value form Statuses option
		/// </summary>
		New = 0,
		/// <summary>
		/// Enum type value form Statuses option
		/// </summary>
		Pending = 1,
		/// <summary>
		/// Enum type value form Statuses option
		/// </summary>
		InProcess = 2,
		/// <summary>
		/// Enum type value form Statuses option
		/// </summary>
		Stopped = 3,
		/// <summary>
		/// Enum type value form Statuses option
		/// </summary>
		Preview = 4
	}
}
