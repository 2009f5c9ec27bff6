/*
 * Converts event masks between a raw byte array on the wire and space-separated hexadecimal bytes
 * in XML, and formats them for logs. Decoding from XML builds the mask from a 64-byte buffer,
 * while encoding writes out whatever bytes the mask returns. The codec keeps no per-message state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.XPath;

using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Xml;

namespace Torravan.Platform.Voice.Protocols.Internal
{
    class EventMaskCodec : IAttributeTypeCodec, ICustomTypeCodec, IPrintable
    {
        object IAttributeTypeCodec.DecodeFromConnection(object obj, AttributeInfo ai)
        {
            if (obj is byte[])
            {
                return new EventMask((byte[])obj, 0);
            }
            return null;
        }

        void ICustomTypeCodec.EncodeToXml(object obj, ref XmlElement attributeElement)
        {
            if (obj is EventMask)
            {
                Byte[] em = ((EventMask)obj).GetBytes();
                StringBuilder buf = new StringBuilder();
                // Each byte becomes two upper-case hex digits followed by a space, and the
                // trailing space is then removed, so the bytes 0x01 and 0xA0 give "01 A0".
                for (int n=0;n<em.Length;++n)
                {
                    Byte v = em[n];
                    buf.Append(v.ToString("X2"));
                    buf.Append(' ');
                }
                buf.Remove(buf.Length - 1, 1);
                // Appended as a text node, so any existing content of the element is kept.
                attributeElement.AppendChild(attributeElement.OwnerDocument.CreateTextNode(buf.ToString()));
            }
        }

        public string ToString(object obj, bool hide, bool truncate)
        {
            if (obj is EventMask)
            {
                return AttributeInfo.FormatSimpleType((obj as EventMask).GetBytes(), truncate, null);
            }
            // Anything that is not an EventMask prints as an empty string.
            return String.Empty;
        }

        object ICustomTypeCodec.EncodeForConnection(object obj, string id, IMessageTransport transport, object transportState)
        {
            if (obj is EventMask)
            {
                EventMask em = (EventMask)obj;
                byte[] buf = em.GetBytes();
                return transport.OnAttribute(transportState, id, buf);
            }
            return transportState;
        }

        object ICustomTypeCodec.DecodeFromXml(XPathNavigator xml, AttributeInfo ai)
        {
            try
            {
                string content = xml.Value;

                // Empty entries are dropped, so repeated spaces between bytes make no difference.
                string[] slit = content.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
                // Bytes fill the buffer from index 0 and the rest stay zero, so "01 A0" gives 1
                // and 160 followed by 62 zero bytes.
                Byte[] buf = new Byte[64];
                for (int n = 0; n < slit.Length; ++n)
                {
                    buf[n] = Byte.Parse(slit[n],System.Globalization.NumberStyles.HexNumber);
                }
                return new EventMask(buf, 0);
            }
            catch (System.Exception ex)
            {
                // A non-hex token or a 65th token throws, and the error is rethrown with the XML
                // node's name and the cause kept as the inner exception.
                throw new System.Exception(String.Format("Cannot parse EventMask value from '{0}' node", xml.Name), ex);
            }
        }

        void ICustomTypeCodec.SetProtocolData(object protocolData)
        {
        }

        void ICustomTypeCodec.SetMessage(IMessage message)
        {
        }

        string IPrintable.GetLogType()
        {
            return "bstr";
        }

        void IPrintable.AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
            if (customTypeObject is EventMask)
            {
                buf.Append(((EventMask)customTypeObject).ToString(customTypeObject, hide, truncate))
                   .Append("\n");
            }
        }
    }
}
