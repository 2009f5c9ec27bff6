namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Enumeration of different time period defined thanks to configuration options.
    /// </summary>
    public enum eTimePeriod
    {
        /// <summary>
        /// Values start at 1, so 0 is not a valid period: it marks a slider not set yet.
        /// </summary>
        Undefined = 0,
        Archive  = 1,
        All      = 2,
        OneMonth = 3,
        OneWeek  = 4,
        OneDay   = 5
    }
}
