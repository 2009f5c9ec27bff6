namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
    /// <summary>
    /// This interface defines an object that iw bind to a Contact attribute Value
    /// from configuration server
    /// </summary>
    public interface IContactAttributeValue :IBusinessAttributeValue
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is searchable.
        /// </summary>
        /// <value><c>true</c> if this instance is searchable; otherwise, <c>false</c>.</value>
        bool IsSearchable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sortable.
        /// </summary>
        /// <value><c>true</c> if this instance is sortable; otherwise, <c>false</c>.</value>
        bool IsSortable { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        string BAMultipleDescriptions { get; set; }

        /// <summary>
        /// Gets or sets the type of the display.
        /// </summary>
        /// <value>The type of the display.</value>
        string DisplayType { get; set; }
    }
}
