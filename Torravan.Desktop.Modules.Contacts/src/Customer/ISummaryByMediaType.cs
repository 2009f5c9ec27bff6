namespace Torravan.Desktop.Modules.Contacts.Customer
{
    /// <summary>
    /// Summary for media type
    /// </summary>
    public interface ISummaryByMediaType
    {
        /// <summary>
        /// Media type
        /// </summary>
        string MediaType { get; }

        /// <summary>
        /// Count
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Display name
        /// </summary>
        string DisplayName { get; }
    }
}
