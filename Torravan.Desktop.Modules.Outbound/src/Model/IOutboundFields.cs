using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Outbound.Model
{
    /// <summary>
    /// Field metadata for calling lists: custom and system fields per list, lookup by field name,
    /// and the order in which fields must be displayed.
    /// </summary>
    public interface IOutboundFields
    {
        /// <summary>
        /// Raised when calling-list field definitions have loaded.
        /// </summary>
        event EventHandler<Desktop.Infrastructure.EventArgs<string>> CallingListFieldsLoaded;

        /// <summary>
        /// The overloads below set up fields for one campaign or for one chain record.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        void Initialize(ICampaign campaign);

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        /// <param name="chainRecord">The chain record.</param>
        void Initialize(IChainRecord chainRecord);

        /// <summary>
        /// Gets the Dictionary of custom fields for the specified calling list name
        /// </summary>
        /// <param name="callingListName">calling list name</param>
        /// <returns>list of custom fields for the calling list</returns>
        Dictionary<string, OutboundField> GetCustomFieldsForCallingList(string callingListName);

        /// <summary>
        /// Gets the Dictionary of System fields for the specified calling list name
        /// </summary>
        /// <param name="callingListName">calling list name</param>
        /// <returns>list of System fields for the calling list</returns>
        Dictionary<string, OutboundField> GetSystemFieldsForCallingList(string callingListName);

        /// <summary>
        /// Gets the OutboundField for the matching outboundFieldName
        /// </summary>
        /// <param name="outboundFieldName">Outbound field name (custom or system field)</param>
        /// <returns>Outbound Field</returns>
        OutboundField GetOutboundField(string outboundFieldName);

        /// <summary>
        /// Gets the order for the fields for the calling list name.
        /// This is the order that the fields must be displayed.
        /// </summary>
        /// <param name="callingListName">calling list name</param>
        /// <returns>the array of field names in the correct display order</returns>
        string[] GetCallingListFieldsOrder(string callingListName);
    }
}
