namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
    /// <summary>
    /// The "none" disposition code, whose display name is translated from a dictionary entry.
    /// </summary>
    public interface IDispositionCodeValueNone : IDispositionCodeValue
    {
        string DictionaryKey { get; set; }

        string DictionaryTarget { get; set; }
    }

    /// <summary>
    /// The "none" contact attribute value, whose display name is translated from a dictionary entry.
    /// </summary>
    public interface IContactAttributeValueNone : IContactAttributeValue
    {
        string DictionaryKey { get; set; }

        string DictionaryTarget { get; set; }
    }
}
