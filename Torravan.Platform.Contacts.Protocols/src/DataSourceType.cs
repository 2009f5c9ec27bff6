namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Selects which store a request reads from; the numeric values are sent as they stand.
	/// </summary>
	public enum DataSourceType
	{
		/// <summary>
		/// Enum type value form DataSourceType option
		/// </summary>
		Main = 0,
		/// <summary>
		/// Enum type value form DataSourceType option
		/// </summary>
		Archive = 1,
		/// <summary>
		/// Enum type value form DataSourceType option
		/// </summary>
		REPORTINGSERVER = 2,
		/// <summary>
		/// The desktop's own marks of where a document it shows comes from: a file of the agent's
		/// not yet stored (Original), the user's database (UserDB), the database (DataBase), the
		/// contact server itself (PlatformUCS).
		/// </summary>
		Original = 3,
		UserDB = 4,
		DataBase = 5,
		PlatformUCS = 6
	}
}
