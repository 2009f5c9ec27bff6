namespace Torravan.Enterprise.Services.Contact
{
    /// <summary>
    /// A cache the contact service keeps of the contact server's answers.
    /// </summary>
    public interface IContactCache
    {
        /// <summary>
        /// Seconds after which an entry is asked of the server again; 0 keeps entries until they
        /// are replaced.
        /// </summary>
        double CacheRefreshInterval { get; set; }
    }
}
