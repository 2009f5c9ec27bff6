using System.Xml;
using System.Xml.XPath;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
    /// <summary>
    /// A value that writes itself to an XML element and reads itself back.
    /// </summary>
    public interface ICustomXmlSerializable
    {
        void EncodeToXml(object customTypeObject, ref XmlElement attributeElement);
        void DecodeFromXml(XPathNavigator attributeElement);
    }

    /// <summary>
    /// A list that puts its elements into a key-value collection and takes them back.
    /// </summary>
    public interface IBindingSupport
    {
        void Marshal(Torravan.Platform.Commons.Collections.KeyValueCollection source, string attrName, string keyName, bool putEmpty, Logging.ILogger logger);
        void MarshalInline(Torravan.Platform.Commons.Collections.KeyValueCollection source, string attrName, string keyName, Logging.ILogger logger);
        void Unmarshal(Torravan.Platform.Commons.Collections.KeyValueCollection source, object entryValue, string entryKey, string keyName, Logging.ILogger logger);
        void UnmarshalInline(Torravan.Platform.Commons.Collections.KeyValueCollection source, object entryValue, string entryKey, string keyName, Logging.ILogger logger);
    }
}
