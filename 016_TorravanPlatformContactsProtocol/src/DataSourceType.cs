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
		REPORTINGSERVER = 2
	}
}
