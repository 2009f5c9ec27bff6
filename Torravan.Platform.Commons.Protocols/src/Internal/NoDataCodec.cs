using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// Base of codecs that need neither the protocol data nor the message: setting them does
    /// nothing, and a subclass supplies the conversions.
    /// </summary>
    public abstract class NoDataCodec : ICustomTypeCodec
    {
        public virtual void SetProtocolData(object protocolData)
        {
        }

        public virtual void SetMessage(IMessage message)
        {
        }

        public abstract object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState);

        public abstract void EncodeToXml(object customTypeObject, ref XmlElement attributeElement);

        public abstract object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai);

        public abstract string GetLogType();

        public abstract void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide);
    }
}
