/*
 * Builds an XML message as an in-memory document and writes it to an endpoint as length-prefixed
 * binary frames. The constructor lays out an envelope with a dialect-supplied header and a body
 * holding one message element, and leaves a cursor on that element. CreateComplex, AppendAttribute
 * and CloseComplex grow the tree around that cursor, nesting like a stack. WriteTo serializes the
 * document through AsByteArray and the private writer subclass. It then sends the bytes as one
 * packet, or above the packet limit as an extension header followed by chunks.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Commons.Connection.Xml
{
    public class XmlMessage : AbstractLogEnabled, IDisposable
    {
        /// <summary>
        /// Locks document serialization in AsByteArray, so concurrent WriteTo calls on one instance
        /// do not walk the tree at the same time.
        /// </summary>
        readonly object _syncWriteObject = new object();

        private XmlDocument doc = null;
        /// <summary>
        /// Cursor for the builder methods: new children and attributes go here. It starts at the
        /// message element, moves down in CreateComplex and moves up in CloseComplex.
        /// </summary>
        private XmlElement currentElement = null;
        private bool replaceIllegalUnicodeChars = false;
        private string illegalUnicodeCharsReplacement = null;

        /// <summary>
        /// Marker sent in the extension header that announces a chunked message; its 24 ASCII
        /// characters plus a 4-byte length make extPacketTagLength_ 28.
        /// </summary>
        private static string extPacketTag_ = "$PACKET EXTENSION V1.00$";
        private static int extPacketTagLength_ = extPacketTag_.Length + 4;
        /// <summary>
        /// Largest payload sent as a single frame. In chunked mode each chunk holds at most
        /// maxDataLength_ (16380) bytes, so a chunk plus its 4-byte prefix is 16384.
        /// </summary>
        private static int maxPacketLength_ = 16384;
        private static int maxDataLength_ = maxPacketLength_ - 4;

        /// <summary>
        /// Default only; the constructor replaces it with its encoding argument, which also names
        /// the encoding in the XML declaration.
        /// </summary>
        Encoding encoding = Utilities.EncodingUtil.GetEncoding("UTF-16");

        /// <summary>
        /// Pseudo-attribute name: AppendAttribute with this id adds a text node to the current
        /// element instead of setting an attribute.
        /// </summary>
        public const string TEXT = "text";

        public XmlMessage(IProtocolDialect dialect, int messageId, Encoding encoding, bool replaceIllegalUnicodeChars, string illegalUnicodeCharsReplacement)
        {
            this.encoding = encoding;
            this.replaceIllegalUnicodeChars = replaceIllegalUnicodeChars;
            this.illegalUnicodeCharsReplacement = illegalUnicodeCharsReplacement;

            try
            {
                doc = new XmlDocument();

                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", encoding.WebName, null);
                // The new document has no root yet, so root is null and InsertBefore appends the
                // declaration as the first child, ahead of the envelope added next.
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);

                XmlElement envelope = doc.CreateElement("envelope");
                doc.AppendChild(envelope);

                // The dialect builds the header inside this document, so it can be appended
                // without importing.
                XmlElement header = dialect.CreateHeader(doc);
                envelope.AppendChild((XmlElement)header);

                XmlElement body = doc.CreateElement("body");
                envelope.AppendChild(body);

                // The element name comes from the dialect's mapping of messageId, and this element
                // is where the builder methods start.
                XmlElement elem = doc.CreateElement(dialect.GetMessageName(messageId));
                body.AppendChild(elem);
                currentElement = elem;
            }
            catch(Exception e)
            {
                // Any failure, including one from the dialect, reaches callers as a
                // PlatformException.
                throw new PlatformException("cant create new document, panic!", e);
            }
        }

        /// <summary>
        /// The id "text" adds text content; any other id sets or overwrites an attribute of that
        /// name on the current element.
        /// </summary>
        public void AppendAttribute(string id, string value)
        {
            SetNodeValue(currentElement, id, value);
        }

        /// <summary>
        /// Opens a nested element under the cursor and moves the cursor into it; each call needs a
        /// matching CloseComplex with the same name. Example: CreateComplex("item"),
        /// AppendAttribute("id","7"), CloseComplex("item") leaves item with id="7" under the
        /// message element, and the cursor is back there.
        /// </summary>
        public object CreateComplex(string name)
        {
            XmlElement element = doc.CreateElement(name);
            currentElement.AppendChild(element);
            currentElement = element;
            return element;
        }

        public void CloseComplex(string name)
        {
            // The check compares the qualified name, so names must match exactly, including any
            // prefix.
            string currentName = currentElement.Name;
            if (!currentName.Equals(name))
            {
                throw new PlatformException("Closing wrong complex. Current: " + currentName + ". Closing: " + name);
            }
            // Moving up from the envelope reaches the document node, which is not an XmlElement,
            // so the cast gives null and the call throws.
            currentElement = currentElement.ParentNode as XmlElement;
            if (currentElement == null)
            {
                throw new PlatformException("Closing wrong complex. Current: null");
            }
        }

        private string PrepareText(string txt)
        {
            if (!replaceIllegalUnicodeChars)
            {
                return txt;
            }

            // 
            //  https://en.wikipedia.org/wiki/Unicode#UTF-16
            // 
            // Plane    Range           Description
            // BMP      U+0000..U+D7FF  c(Not named as Non-Characters)
            // BMP      U+D800..U+DFFF  Surrogate code points
            // BMP      U+E000..U+FFFF  Private and other Non-Characters
            // 
            bool needToReplace = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < txt.Length; i++)
            {
                char ch = txt[i];
                // Keeps only characters XML 1.0 allows: tab, newline, carriage return,
                // U+0020..U+D7FF, U+E000..U+FFFD and well-formed surrogate pairs. Lone surrogate
                // halves, other control characters, U+FFFE and U+FFFF are dropped or replaced.
                if (char.IsHighSurrogate(ch) && i + 1 < txt.Length && char.IsLowSurrogate(txt[i + 1]))
                {
                    // The pre-increment consumes the low half, so the loop does not visit it
                    // again.
                    sb.Append(ch).Append(txt[++i]);
                }
                else if (ch == '\t' || ch == '\n' || ch == '\r'
                    || (ch >= 0x20 && ch <= 0xD7FF) || (ch >= 0xE000 && ch <= 0xFFFD))
                {
                    sb.Append(ch);
                }
                else
                {
                    if (illegalUnicodeCharsReplacement != null && illegalUnicodeCharsReplacement.Length > 0)
                    {
                        sb.Append(illegalUnicodeCharsReplacement);
                    }
                    
                    needToReplace = true;
                }
            }

            // When nothing was illegal the caller's own string is returned and the builder's copy
            // is discarded.
            if (needToReplace)
            {
                return sb.ToString();
            }

            return txt;
        }

        private void SetNodeValue(XmlElement element, string attrName, string value)
        {
            // Null text adds nothing. Attribute values go to SetAttribute as given and do not pass
            // through PrepareText.
            if (TEXT.Equals(attrName))
            {
                if (value != null)
                {
                    element.AppendChild(doc.CreateTextNode(PrepareText(value)));
                }
            } else
            {
                element.SetAttribute(attrName, value);
            }
        }

        /// <summary>
        /// Messages up to 16384 bytes go as a 4-byte big-endian length followed by the bytes.
        /// Larger ones go as the extension header and then chunks, each with its own prefix.
        /// Example: a 40000-byte message is sent as the header, then chunks of 16380, 16380 and
        /// 7240 bytes.
        /// </summary>
        public void WriteTo(IWritePoint endpoint)
        {
            byte[] data = this.AsByteArray();
            if (Logger.IsDebugEnabled)
            {
                // The log shows the document's InnerXml, not the encoded bytes actually sent.
                Logger.Debug("sending xml message: " + doc.InnerXml);
            }
            int len = data.Length;
            // An empty result writes nothing at all, not even a zero length.
            if (len <= 0) return;

            if (len <= maxPacketLength_)
            {
                byte[] hlen = new byte[sizeof(Int32)];
                SetLength(hlen, 0, len);
                endpoint.Write(hlen, 0, sizeof(Int32));
                endpoint.Write(data, 0, len);
            }
            else
            {
                this.WriteExtHeader(endpoint, len);
                int offset = 0;
                int leftLen = len;
                while (leftLen > 0)
                {
                    int l = leftLen > maxDataLength_ ? maxDataLength_ : leftLen;
                    byte[] hlen = new byte[sizeof(Int32)];
                    SetLength(hlen, 0, l);
                    endpoint.Write(hlen, 0, sizeof(Int32));
                    endpoint.Write(data, offset, l);
                    offset += l;
                    leftLen -= l;
                }
            }

        }

        /// <summary>
        /// Header layout, 32 bytes in total: a length of 28 covering the rest, the ASCII tag, then
        /// the full message length. A reader therefore sees one ordinary frame carrying the tag and
        /// the total.
        /// </summary>
        private void WriteExtHeader(IWritePoint endpoint, int len)
        {
            byte[] header = new byte[extPacketTagLength_ + sizeof(Int32)];
            SetLength(header, 0, extPacketTagLength_);
            byte[] tag = System.Text.Encoding.ASCII.GetBytes(extPacketTag_);
            Buffer.BlockCopy(tag, 0, header, sizeof(Int32), extPacketTagLength_ - sizeof(Int32));
            SetLength(header, extPacketTagLength_, len);
            endpoint.Write(header, 0, header.Length);
        }

        /// <summary>
        /// Stores length big-endian in four bytes at offset; for example, 16380 (0x3FFC) becomes 00
        /// 00 3F FC.
        /// </summary>
        private static void SetLength(byte[] buffer, int offset, int length)
        {
            buffer[offset] = (byte)(length >> 24);
            buffer[offset + 1] = (byte)(length >> 16);
            buffer[offset + 2] = (byte)(length >> 8);
            buffer[offset + 3] = (byte)length;
        }

        internal byte[] AsByteArray()
        {
            XmlTextWriter writer = null;
            byte[] result;
            try
            {
                using (var stream = new MemoryStream())
                {
                    writer = new XmlTextWriterEx(stream, encoding);
                    // Indented with zero indentation puts elements on separate lines without
                    // leading spaces.
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 0;
                    lock (_syncWriteObject)
                    {
                        // The document's own declaration node is written too, so the output begins
                        // with a declaration naming the constructor's encoding.
                        doc.WriteContentTo(writer);
                    }
                    writer.Flush();
                    result = stream.ToArray();
                }
            }
            catch (Exception x)
            {
                throw new PlatformException("xml transformation problems", x);
            }
            finally
            {
                writer.Close();
            }

            return result;
        }

        /// <summary>
        /// After empty or null text, indentation turns off until the next start or end element
        /// turns it back on; non-empty text keeps it on.
        /// </summary>
        private class XmlTextWriterEx : XmlTextWriter
        {
            public XmlTextWriterEx(Stream stream, Encoding encoding)
                : base(stream, encoding)
            {
            }

            public override void WriteString(string text)
            {
                Formatting = string.IsNullOrEmpty(text) ? Formatting.None : Formatting.Indented;
                base.WriteString(text);
            }
            public override void WriteFullEndElement()
            {
                base.WriteFullEndElement();
                Formatting = Formatting.Indented;
            }
            public override void WriteEndElement()
            {
                base.WriteEndElement();
                Formatting = Formatting.Indented;
            }
            public override void WriteStartElement(string prefix, string localName, string ns)
            {
                Formatting = Formatting.Indented;
                base.WriteStartElement(prefix, localName, ns);
            }
        }

        bool disposing = false;
        /// <summary>
        /// The disposing flag makes repeat calls do nothing. Clearing doc and currentElement drops
        /// the tree, so later builder or write calls have no document to work on.
        /// </summary>
        public void Dispose()
        {
            if(!disposing){
                disposing = true;
                doc = null;
                currentElement = null;
                GC.SuppressFinalize(this);
            }
        }


    }
}
