/*
 * Option key names that InteractionFilterConfiguration.ReadFilter reads from each filter section
 * of the application options. It also holds the fallback values used when the quick or advanced
 * search options are blank.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement
{
    /// <summary>
    /// Holds only constants and, being abstract, is never instantiated.
    /// </summary>
    public abstract class InteractionFilterConfigurationData
    {
        #region OptionKeysAndDefaultValues

        public const string DisplayName = "display-name";

        public const string Category = "category";

        public const string Queues = "queues";

        public const string Condition = "condition";

        public const string DisplayedColumns = "displayed-columns";

        public const string BusinessAttribute = "case-data.business-attribute";

        public const string OptQuickSearchAttributes = "quick-search-attributes";

        public const string OptAdvancedSearchAttributes = "advanced-search-attributes";

        public const string DefaultBasicSearchFields = "";

        public const string DefaultAdvancedSearchFields = "";

        public const string OptIsSearchDisabled = "search-disabled";

        #endregion
    }
}
