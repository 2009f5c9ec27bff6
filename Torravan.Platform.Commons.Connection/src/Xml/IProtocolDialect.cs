using System.Xml;

namespace Torravan.Platform.Commons.Connection.Xml
{
    /// <summary>
    /// What differs between XML protocols: the header of the envelope and the tag name of each
    /// message id.
    /// </summary>
    public interface IProtocolDialect
    {
        int GetMessageId(string tagName);
        string GetMessageName(int messageId);
        void ValidateHeader(XmlElement header);
        XmlElement CreateHeader(XmlDocument doc);
    }

    /// <summary>
    /// Picks the dialect of a received message from its header.
    /// </summary>
    public interface IProtocolDialectResolver
    {
        IProtocolDialect GetDialect(XmlElement header);
    }

    /// <summary>
    /// Callbacks for the nested elements of an XML message. NeedsProcessing tells whether an
    /// element is taken at all; OnComplexAttribute returns the state for the element's content and
    /// OnComplexEnd the state after it.
    /// </summary>
    public interface IXmlStructureHandler
    {
        bool NeedsProcessing(object state, string attributeId, XmlElement complexElement);
        object OnComplexAttribute(object state, string attributeId, XmlElement complexElement);
        object OnComplexEnd(object state, string attributeId);
    }

    /// <summary>
    /// Structure handler that behaves differently while a packager drives it.
    /// </summary>
    public interface IXmlStructureHandlerEx : IXmlStructureHandler
    {
        bool PackagerMode { get; set; }
    }
}
