using System;

namespace Torravan.Desktop.Modules.Contacts.Customer.Contacted
{
    /// <summary>
    /// Summary contact notification.
    /// </summary>
    public interface ISummaryContactNotification
    {
        /// <summary>
        /// Media type.
        /// </summary>
        string MediaType { get; }

        /// <summary>
        /// Display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Start date.
        /// </summary>
        string StartDate { get; }

        /// <summary>
        /// Subject.
        /// </summary>
        string Subject { get; }

        /// <summary>
        /// Type Id.
        /// </summary>
        string TypeId { get; }
    }
}
