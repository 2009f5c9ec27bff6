using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts.Customer.Helper
{
    /// <summary>
    /// Custom filters helper interface.
    /// </summary>
    public interface ICustomFiltersHelper
    {
        /// <summary>
        /// [Get History Custom Filters] Gets custom filters for history.
        /// </summary>
        /// <param name="interaction">Interaction.</param>
        /// <returns>Output filters.</returns>
        ComplexSearchCriteria GetHistoryCustomFilters(IInteraction interaction);

        /// <summary>
        /// [Get Contact Custom Filters] Gets custom filters for contact.
        /// </summary>
        /// <returns>Output filters.</returns>
        IDictionary<string, string[]> GetContactCustomFilters();
    }
}
