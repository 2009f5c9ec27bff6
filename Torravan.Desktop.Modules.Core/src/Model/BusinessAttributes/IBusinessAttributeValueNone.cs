namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
    /// <summary>
    /// This interface defines a Business Attribute Value standing for no value,
    /// displayed through a dictionary key and target.
    /// </summary>
    public interface IBusinessAttributeValueNone : IBusinessAttributeValue
    {
        /// <summary>
        /// Gets or sets the dictionary key.
        /// </summary>
        /// <value>The dictionary key.</value>
        string DictionaryKey { get; set; }

        /// <summary>
        /// Gets or sets the dictionary target.
        /// </summary>
        /// <value>The dictionary target.</value>
        string DictionaryTarget { get; set; }
    }
}
