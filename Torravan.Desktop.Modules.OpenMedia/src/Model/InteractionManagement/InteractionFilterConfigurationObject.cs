/*
 * Settable data holder for one filter produced by InteractionFilterConfiguration.ReadFilter, which
 * fills its properties from a filter section. One instance is made per section, or one per found
 * queue script when the section lists queues.
 */
using Microsoft.Practices.Composite.Modularity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement
{
    /// <summary>
    /// InteractionFilterConfigurationObject store subcategory information for a category
    /// </summary>
    public class InteractionFilterConfigurationObject : IInteractionFilterConfigurationObject
    {
        #region IInteractionFilterConfigurationObject Members

        public string Category { get; set; }

        /// <summary>
        /// Holds the section's display-name for a per-queue entry and stays null otherwise.
        /// </summary>
        public string Subcategory { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Duplicate detection within a category compares this string.
        /// </summary>
        public string Condition { get; set; }

        public string[] DisplayedColumns { get; set; }
        public string[] QuickSearchAttributes { get; set; }
        public string[] AdvancedSearchAttributes { get; set; }
        public bool IsSearchDisabled { get; set; }
        
        public string BusinessAttributeName { get; set; }
        
        #endregion
    }
}
