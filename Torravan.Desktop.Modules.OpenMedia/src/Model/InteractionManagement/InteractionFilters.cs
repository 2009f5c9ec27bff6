/*
 * Declares interaction filter settings, with one filter's display, condition, columns and search
 * attributes, and a lookup of filters grouped by a string key.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement
{
    /// <summary>
    /// Provides interaction by filters.
    /// </summary>
    public interface IInteractionFilterConfigurationObject
    {
        string Category { get; set; }
        string Subcategory { get; set; }
        string DisplayName { get; set; }
        string Condition { get; set; }
        /// <summary>
        /// The column and attribute settings are arrays of names, and they may be empty.
        /// </summary>
        string[] DisplayedColumns { get; set; }
        string[] QuickSearchAttributes { get; set; }
        string[] AdvancedSearchAttributes { get; set; }
        string BusinessAttributeName { get; set; }
        bool IsSearchDisabled { get; set; }
    }

    /// <summary>
    /// Represents and edits the IInteractionFilterConfiguration object
    /// </summary>
    public interface IInteractionFilterConfiguration
    {
        /// <summary>
        /// Read-only property, but the caller can still add or remove entries in the returned
        /// dictionary and lists.
        /// </summary>
        Dictionary<string, List<IInteractionFilterConfigurationObject>> InteractionFilters { get; }
    }
}
