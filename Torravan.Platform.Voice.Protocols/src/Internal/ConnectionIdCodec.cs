/*
 * Converts connection ids between their message forms: a long on the wire, hexadecimal text in
 * XML, and the ConnectionId's own text when logged as type long. No per-message state is kept, so
 * both setters are empty.
 */
using System.Text;
using System.Xml.XPath;

using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Xml;

namespace Torravan.Platform.Voice.Protocols.Internal
{
    class ConnectionIdCodec : IAttributeTypeCodec, ICustomTypeCodec, IPrintable
    {
        object IAttributeTypeCodec.DecodeFromConnection(object obj, AttributeInfo ai)
        {
            // Any other wire type yields null rather than an exception.
            if (obj is long)
            {
                return new ConnectionId((long)obj);
            }
            return null;
        }

        void ICustomTypeCodec.EncodeToXml(object obj, ref XmlElement attributeElement)
        {
            if (obj is ConnectionId)
            {
                ConnectionId cid = (ConnectionId)obj;
                // Upper-case hex with no prefix or padding; for example, 255 becomes FF.
                attributeElement.InnerText = cid.ToLong().ToString("X");
            }
        }

        object ICustomTypeCodec.EncodeForConnection(object obj, string id, IMessageTransport transport, object transportState)
        {
            if (obj is ConnectionId)
            {
                ConnectionId cid = (ConnectionId)obj;
                return transport.OnAttribute(transportState, id, cid.ToLong());
            }
            // A value that is not a ConnectionId leaves the transport state unchanged, so encoding
            // of the other attributes carries on.
            return transportState;
        }

        object ICustomTypeCodec.DecodeFromXml(XPathNavigator xml, AttributeInfo ai)
        {
                // The node text is passed unchanged to the string constructor of ConnectionId.
                return new ConnectionId(xml.Value);
        }

        void ICustomTypeCodec.SetProtocolData(object protocolData)
        {
        }

        void ICustomTypeCodec.SetMessage(IMessage message)
        {
        }

        string IPrintable.GetLogType()
        {
            return "long";
        }

        void IPrintable.AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
            if (customTypeObject is ConnectionId)
            {
                // Indent, truncation and hiding are ignored, and each value takes one line.
                buf.Append(((ConnectionId)customTypeObject).ToString())
                   .Append("\n");
            }
        }
    }
}
