using System;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Torravan.Platform.Commons.Connection
{
    /// <summary>
    /// Implementation of IMessageTransport. It is protocol-specific.
    /// </summary>
    public class CommonMessageTransportImpl : AbstractLogEnabled, IMessageTransport, IMessageStructureHandler,
        IDisposable, IParsingPerformanceEnabled
    {
        /// <summary>
        /// Decodes incoming bytes into PackedMessage objects and writes each finished message to
        /// the connection's write point.
        /// </summary>
        private bool m_bDisposed;
        private ConnectionBase connImpl;
        private StreamParser streamParser;
        private MessagePool msgPool;
        private readonly bool _useMessagePool;
        private readonly object _lockObject = new object();
        private System.Diagnostics.PerformanceCounter perfCounter;

        /// <summary>
        /// Creates CommonMessageTransportImpl.
        /// </summary>
        public CommonMessageTransportImpl() : this(true)
        {
        }

        /// <summary>
        /// Creates CommonMessageTransportImpl.
        /// </summary>
        /// <param name="useMessagePool">Indicating if parser should cache messages that already has been parsed and reuse them.</param>
        public CommonMessageTransportImpl(bool useMessagePool)
        {
            _useMessagePool = useMessagePool;
            // The pool exists only when pooling is enabled. Every pool call is guarded by
            // _useMessagePool.
            msgPool = _useMessagePool ? new MessagePool() : null;
        }

        #region IMessageTransport Members

        #region IMessageTransport Members

        /// <summary>
        /// Sets transport-specific connection for which underlying transport operates.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public virtual void SetConnection(ConnectionBase connection)
        {
            // The parser is rebuilt only when the connection actually changes. The pool is cleared
            // on every call, so messages from an earlier connection are not reused.
            if (connImpl != connection)
            {
                connImpl = connection;
                var producerFactory = new CommonMessageProducerFactory(connection);
                producerFactory.EnableLogging(Logger.CreateChildLogger(typeof(CommonMessageProducerFactory).Name));
                streamParser = new StreamParser(connection, producerFactory);
                streamParser.EnableLogging(Logger.CreateChildLogger(typeof(StreamParser).ToString()));

            }

            if (_useMessagePool)
            {
                msgPool.Clear();
            }
        }

        /// <summary>
        /// Passes data received from the underlying stream to the transport for parsing.
        /// </summary>
        /// <param name="b">Binary data containing the message data.</param>
        /// <param name="offset">Start reading position in data (byte[]).</param>
        /// <param name="len">The binary data length.</param>
        public virtual void ProcessData(byte[] b, int offset, int len)
        {
            // This lock is the same one Dispose takes, so parsing and disposal never overlap.
            lock (this)
            {
                if (m_bDisposed)
                {
                    throw new ObjectDisposedException("CommonMessageTransportImpl is disposed");
                }

                var sp = streamParser;
                if (sp == null)
                {
                    throw new PlatformException("No connection in message transport, StreamParser is null");
                }

                // Only ProcessBytes is timed. The counter holds the milliseconds of the latest
                // call and is overwritten each time.
                var stopwatch = Stopwatch.StartNew();
                sp.ProcessBytes(b, offset, len);
                stopwatch.Stop();

                if (perfCounter != null)
                {
                    perfCounter.RawValue = stopwatch.ElapsedMilliseconds;
                }
            }
        }

        #endregion

        #region IMessageStructureHandler Members

        /// <summary>
        /// Notifies the receiver that new message with specified id has started.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <param name="messageId">The message id.</param>
        /// <returns>Message object.</returns>
        public virtual object OnNewMessage(object state, int messageId)
        {
            PackedMessage message = null;

            if (_useMessagePool)
            {
                message = (PackedMessage) msgPool.GetFree();
            }

            // With the pool disabled or empty, a new message takes the connection's current
            // encoding. A pooled message is reinitialised with the id only and keeps its earlier
            // encoding.
            if (message == null)
            {
                var messageEncoding = connImpl.GetEncoding();
                return new PackedMessage(messageId, messageEncoding);
            }
            else
            {
                message.Init(messageId);
                return message;
            }
        }

        /// <summary>
        /// Notifies the receiver that new attribute with specified value has arrived.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <param name="id">Attribute id. Common transport supports only integer id, so this value will be converted into int.</param>
        /// <param name="value">Attribute value.</param>
        /// <returns>Message object which should be returned to the parser</returns>
        public virtual object OnAttribute(object state, string id, string value)
        {
            var message = (PackedMessage) state;
            var intId = AsIntId(id);
            message.AddStringAttrib(intId, value);
            return message;
        }

        /// <summary>
        /// Notifies the receiver that new attribute with specified value has arrived.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <param name="id">Attribute id. Common transport supports only integer id, so this value will be converted into int.</param>
        /// <param name="value">Attribute value.</param>
        /// <returns>Message object which should be returned to the parser</returns>
        public virtual object OnAttribute(object state, string id, int value)
        {
            var message = (PackedMessage) state;
            var intId = AsIntId(id);
            message.AddIntAttrib(intId, value);
            return message;
        }

        /// <summary>
        /// Notifies the receiver that new attribute with specified value has arrived.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <param name="id">Attribute id. Common transport supports only integer id, so this value will be converted into int.</param>
        /// <param name="value">Attribute value.</param>
        /// <returns>Message object which should be returned to the parser</returns>
        public virtual object OnAttribute(object state, string id, byte[] value)
        {
            var message = (PackedMessage) state;
            var intId = AsIntId(id);
            // The short form's 2-byte length also counts its own two bytes, so at most 0xFFFD
            // (65533) payload bytes fit: 65533 + 2 = 65535. Larger values use the long binary
            // form.
            if (value.Length > 0xFFFD)
            {
                message.AddBinaryAttrib(intId, value);
            }
            else
            {
                message.AddBStringAttrib(intId, value);
            }
            return message;
        }

        /// <summary>
        /// Notifies the receiver that new attribute with specified value has arrived.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <param name="attributeId">Attribute id.
        ///     Common transport supports only integer id, so this value will be converted into int.</param>
        /// <param name="value">Attribute value. Expected types are string, int, long,
        ///     byte[], ISecuredHexBytesSupport or AttributeRawValue</param>
        /// <returns>Message object which should be returned to the parser.</returns>
        public object OnRawAttribute(object state, string attributeId, object value)
        {
            // Raw values are re-emitted exactly as received, with their original type.
            if (value is AttributeRawValue)
            {
                var message = (PackedMessage) state;
                var intId = AsIntId(attributeId);
                message.AddRawAttrib(intId, (AttributeRawValue) value);
                return message;
            }
            if (value is int)
            {
                return OnAttribute(state, attributeId, (int) value);
            }
            else if (value is Int64)
            {
                // A boxed long is routed to the long overload.
                return OnAttribute(state, attributeId, (long) value);
            }
            else if (value is string)
            {
                return OnAttribute(state, attributeId, (string) value);
            }
            else if (value is byte[])
            {
                return OnAttribute(state, attributeId, (byte[]) value);
            }
            else if (value is ISecuredHexBytesSupport)
            {
                var message = (PackedMessage) state;
                var h = ((ISecuredHexBytesSupport) value).GetSecuredHexBytes(message.MessageEncoding);
                // Empty hex bytes add no attribute at all.
                if (h.Length > 0)
                {
                    var intId = AsIntId(attributeId);
                    message.AddHexBytesStringAttrib(intId, h);
                }
                return message;
            }
            throw new PlatformException("Unsupported raw attribute type: " + value.GetType().FullName);
        }

        /// <summary>
        /// Notifies the receiver that new attribute with specified value has arrived.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <param name="id">Attribute id. Common transport supports only integer id, so this value will be converted into int.</param>
        /// <param name="value">Attribute value.</param>
        /// <returns>Message object which should be returned to the parser.</returns>
        public virtual object OnAttribute(object state, string id, long value)
        {
            var message = (PackedMessage) state;
            var intId = AsIntId(id);
            message.AddLongAttrib(intId, value);
            return message;
        }

        /// <summary>
        /// Converts string to int.
        /// </summary>
        /// <param name="id">Attribute id.</param>
        /// <returns>Attribute id as int.</returns>
        protected virtual int AsIntId(string id)
        {
            try
            {
                // Only a FormatException is converted to PlatformException. Other parse failures,
                // such as overflow, propagate unchanged.
                return Int32.Parse(id);
            }
            catch (FormatException)
            {
                throw new PlatformException("Common transport supports int attribute id only");
            }
        }

        /// <summary>
        /// Notifies the receiver that last attribute has arrived and that's all for a while.
        /// </summary>
        /// <param name="state">State of the message.</param>
        /// <returns>Message object which should be returned to the parser</returns>
        public virtual object OnMessageEnd(object state)
        {
            var message = (PackedMessage) state;

            IPooledWritePoint codecWritePoint = null;
            IWritePoint connWritePoint = null;
            try
            {
                // The message is encoded into a pooled memory buffer first, so an encoding failure
                // writes nothing to the connection.
                codecWritePoint = MemoryWritePointPool.Get();
                message.WriteTo(codecWritePoint);
                connWritePoint = connImpl.WritePoint;
                if (connWritePoint != null)
                {
                    codecWritePoint.WriteTo(connWritePoint);
                }
            }
            catch (PlatformException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new PlatformException("io exception writing message", ex);
            }
            finally
            {
                // On every path, including exceptions, the buffer and the message go back to their
                // pools. With pooling on, the returned message is already free for reuse by the
                // next OnNewMessage.
                if (codecWritePoint != null)
                    MemoryWritePointPool.Leave(codecWritePoint);

                if (_useMessagePool)
                {
                    message.ShrinkMessage();

                    msgPool.SetFree(message);
                }
            }

            // This check runs after cleanup so the pools stay consistent. A null write point means
            // the message was encoded but not sent.
            if (connWritePoint == null)
            {
                throw new PlatformException(
                    "Error writing message: no connection write point is available. (Connection might be closed).");
            }

            return message;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases resources associated with it.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls do nothing. Fields are cleared under the lock, so any later
            // ProcessData throws ObjectDisposedException.
            if (!m_bDisposed)
            {
                lock (this)
                {
                    m_bDisposed = true;
                    connImpl = null;
                    if (streamParser != null)
                        streamParser.Dispose();
                    streamParser = null;
                    if (msgPool != null)
                        msgPool.Dispose();
                    msgPool = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Passing null turns off the timing output.
        /// </summary>
        public void SetPerformanceCounter(System.Diagnostics.PerformanceCounter cntr)
        {
            perfCounter = cntr;
        }
        #endregion
    }
}
