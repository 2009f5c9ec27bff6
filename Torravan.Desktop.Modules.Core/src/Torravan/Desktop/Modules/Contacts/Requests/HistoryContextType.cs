namespace Torravan.Desktop.Modules.Contacts.Requests
{
    /// <summary>
    /// A list of context type that are handle for history search
    /// </summary>
    public abstract class HistoryContextType
    {
        /// <summary>
        /// Scope keys for history searches: by contact, by owner, or global.
        /// </summary>
        public static readonly string ContactScope = "ContactId";
        public static readonly string OwnerScope = "OwnerId";
        public static readonly string GlobalScope = "GlobalSearch";
    }
}
