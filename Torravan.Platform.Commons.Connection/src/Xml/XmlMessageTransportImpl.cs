/*
 * Bridges a connection and XML messages in both directions. SetConnection creates a producer
 * factory and a stream parser for the connection, and ProcessData feeds received bytes to that
 * parser under a lock. The packager callbacks build an outgoing XmlMessage: OnNewMessage creates
 * it, the OnAttribute overloads turn every value into a string, OnComplexAttribute and
 * OnComplexEnd open and close nested elements, and OnMessageEnd serializes the message into a
 * pooled buffer and copies it to the connection's write point. Dispose releases the parser and
 * factory once and makes later ProcessData calls throw.
 */
using System;
using System.Text;
using System.Xml;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection.Xml
{
    /// <summary>
    /// Transport of the XML protocols. Each message is an XML document (an envelope with the
    /// dialect's header and a body holding one element named after the message): plain attributes
    /// become XML attributes (the attribute "text" becomes the element's text) and complex
    /// attributes nested elements. Documents are framed like binary packets: a 4-byte length, and
    /// the extension header for documents longer than one packet.
    /// </summary>
    public class XmlMessageTransportImpl : AbstractLogEnabled, IMessageTransport, IXmlStructureHandler, IDisposable
    {
        /// <summary>
        /// Tells whether a received attribute of a message is taken; null takes every attribute.
        /// </summary>
        internal delegate bool CheckAttributeAcceptance(string messageName, string attributeId);

        private readonly IProtocolDialect dialect;
        private ConnectionBase connection;
        private XmlMessageProducerFactory producerFactory;
        private StreamParser streamParser;
        private bool disposed;

        public XmlMessageTransportImpl(IProtocolDialect dialect)
        {
            this.dialect = dialect;
        }

        public bool ReplaceIllegalUnicodeChars { get; set; }

        public string IllegalUnicodeCharsReplacement { get; set; }

        public void SetConnection(ConnectionBase connection)
        {
            // Setting the same connection again keeps the current parser and any bytes it holds.
            if (this.connection == connection)
            {
                return;
            }
            // The old parser and factory are disposed before the new ones replace them, so they
            // stop working for the old connection.
            DisposeParser();
            this.connection = connection;
            producerFactory = new XmlMessageProducerFactory(dialect, Logger.CreateChildLogger(typeof(XmlMessageProducerFactory).Name));
            streamParser = new StreamParser(connection, producerFactory);
            streamParser.EnableLogging(Logger.CreateChildLogger(typeof(StreamParser).Name));
        }

        public void ProcessData(byte[] b, int offset, int len)
        {
            // The lock makes feeding the parser and checking for disposal one step against
            // Dispose, which takes the same lock.
            lock (this)
            {
                if (disposed)
                {
                    throw new ObjectDisposedException("XmlMessageTransportImpl is disposed");
                }
                if (streamParser == null)
                {
                    throw new PlatformException("No connection in message transport, StreamParser is null");
                }
                streamParser.ProcessBytes(b, offset, len);
            }
        }

        public object OnNewMessage(object state, int messageId)
        {
            // The incoming state is ignored; each message starts fresh, encoded as UTF-8 and with
            // the illegal-character settings read at this moment.
            XmlMessage message = new XmlMessage(dialect, messageId, Encoding.UTF8, ReplaceIllegalUnicodeChars, IllegalUnicodeCharsReplacement);
            message.EnableLogging(Logger);
            return message;
        }

        public object OnAttribute(object state, string id, string value)
        {
            ((XmlMessage)state).AppendAttribute(id, value);
            return state;
        }

        public object OnAttribute(object state, string id, int value)
        {
            // Numbers use the invariant culture so the text does not change with the machine's
            // culture settings.
            return OnAttribute(state, id, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public object OnAttribute(object state, string id, long value)
        {
            return OnAttribute(state, id, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public object OnAttribute(object state, string id, byte[] value)
        {
            // Binary values travel as Base64 text.
            return OnAttribute(state, id, Convert.ToBase64String(value));
        }

        public object OnRawAttribute(object state, string attributeId, object value)
        {
            return OnAttribute(state, attributeId, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public bool NeedsProcessing(object state, string attributeId, XmlElement complexElement)
        {
            // Every nested element is processed; this handler declines none.
            return true;
        }

        public object OnComplexAttribute(object state, string attributeId, XmlElement complexElement)
        {
            ((XmlMessage)state).CreateComplex(attributeId);
            return state;
        }

        public object OnComplexEnd(object state, string attributeId)
        {
            ((XmlMessage)state).CloseComplex(attributeId);
            return state;
        }

        public object OnMessageEnd(object state)
        {
            XmlMessage message = (XmlMessage)state;
            // The message is written to a pooled memory buffer first, so the connection's write
            // point receives the whole serialized message in one copy.
            IPooledWritePoint buffer = MemoryWritePointPool.Get();
            try
            {
                message.WriteTo(buffer);
                // The write point is looked up only after serialization and is null when no
                // connection is set or the connection offers none.
                IWritePoint writePoint = connection == null ? null : connection.WritePoint;
                if (writePoint == null)
                {
                    throw new PlatformException("Error writing message: no connection write point is available. (Connection might be closed).");
                }
                buffer.WriteTo(writePoint);
            }
            finally
            {
                // The buffer goes back to the pool and the message is disposed even when writing
                // fails, so the state must not be used after this call.
                MemoryWritePointPool.Leave(buffer);
                message.Dispose();
            }
            return state;
        }

        private void DisposeParser()
        {
            if (streamParser != null)
            {
                streamParser.Dispose();
                streamParser = null;
            }
            if (producerFactory != null)
            {
                producerFactory.Dispose();
                producerFactory = null;
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                // The flag makes repeated Dispose calls do nothing.
                if (!disposed)
                {
                    disposed = true;
                    DisposeParser();
                    connection = null;
                }
            }
        }
    }
}
