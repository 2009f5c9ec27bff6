using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// Meta data of a message or complex value: its property values, the description of each
    /// attribute (<see cref="AttributeInfo"/>) by property name, the packagers that take part in
    /// decoding it, and the parser of the attributes left for later.
    /// </summary>
    public interface IDataSupport
    {
        IDictionary Properties { get; }
        IDictionary AttrsInfo { get; }
        IList CustomPackagers { get; }
        CodecLazyParser LazyParser { get; }
        string GetEnumDescription(Type enumType, int val);
    }

    /// <summary>
    /// Writes a value for the log.
    /// </summary>
    public interface IPrintable
    {
        string GetLogType();
        void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide);
    }

    /// <summary>
    /// A value that prints itself at an indent depth.
    /// </summary>
    public interface ICustomPrintable
    {
        string ToString(int ident);
    }

    /// <summary>
    /// Codec of an attribute whose value is not a plain int, long, string or byte array: it writes
    /// the value to a transport and to XML, and reads it from XML.
    /// </summary>
    public interface ICustomTypeCodec : IPrintable
    {
        void SetProtocolData(object protocolData);
        void SetMessage(IMessage message);
        object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState);
        void EncodeToXml(object customTypeObject, ref XmlElement attributeElement);
        object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai);
    }

    /// <summary>
    /// Codec that reads its attribute from the value the transport received.
    /// </summary>
    public interface IAttributeTypeCodec
    {
        object DecodeFromConnection(object value, AttributeInfo ai);
    }

    /// <summary>
    /// Codec that also converts to and from XDocument trees.
    /// </summary>
    public interface IXDocumentCodec
    {
        void EncodeToXDocument(object customTypeObject, ref XElement attributeElement);
        object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai);
    }

    /// <summary>
    /// Builds a value from every attribute of a received message: it is started with the message,
    /// sees each attribute, and finishes when the message ends.
    /// </summary>
    public interface ICustomPackager
    {
        void SetProtocolData(object protocolData);
        void OnMessageStart(IMessage message);
        void OnAttribute(string id, object value);
        void OnMessageEnd();
    }

    /// <summary>
    /// Packager of a complex value inside a message, started with that value.
    /// </summary>
    public interface IInternalCustomPackager : ICustomPackager
    {
        void OnMessageStart(IDataSupport data, AbstractCodecAttributeInfo attributeInfo);
    }

    /// <summary>
    /// Packager that keeps the error of its last operation.
    /// </summary>
    public interface ICodecExceptionSupport
    {
        Exception OperationException { get; }
    }

    /// <summary>
    /// Codec that encodes strings with the connection's encoding.
    /// </summary>
    public interface IEncodingSupport
    {
        void SetEncoding(Encoding encoding);
    }

    /// <summary>
    /// Packager that takes the protocol data of its channel.
    /// </summary>
    public interface ICodecSupport
    {
        object ProtocolData { get; set; }
    }

    /// <summary>
    /// Codec that is told the attribute it serves.
    /// </summary>
    public interface IAttributeCodec
    {
        void SetAttributeInfo(AttributeInfo attributeInfo);
    }

    /// <summary>
    /// Codec that can work in the reverse direction.
    /// </summary>
    public interface BiDirectionCodecSupport
    {
        void Reverse();
    }

    /// <summary>
    /// Attribute description that tells whether its value may be decoded on first use.
    /// </summary>
    public interface ILazyParsingPossible
    {
        bool LazyParsingPossible { get; }
    }

    /// <summary>
    /// Decoding of one attribute, put off until the attribute is read.
    /// </summary>
    public interface ILazyParsingAction
    {
        void Parse(IDataSupport msg);
        AttributeInfo GetAttributeInfo();
    }

    /// <summary>
    /// A message that tells whether some of its attributes are still to be decoded.
    /// </summary>
    public interface ILazyParsingActionAvailabilitySupport
    {
        bool HasLazyActions { get; }
    }
}
