/*
 * Bridges ConnectionMessage objects and a connection's message transport in both directions.
 * Outgoing, SendMessage walks a message's properties and replays them as structure callbacks on
 * the transport of the connection given through SetConnection, which must be set before sending.
 * Incoming, the transport drives this object through the IMessageStructureHandler callbacks.
 * OnNewMessage creates the message, each attribute callback stores a value under its numeric id,
 * and OnMessageEnd hands the finished message to the handler set by setMessageHandler. The message
 * object itself is the state passed from one callback to the next.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
    /// <summary>
    /// Responsibility: keep one message package/transport protocol, forward callbacks to handler
    /// Collaborations: ConnectionBase transport callbacks, IMessageTransport
    /// </summary>
    public class ConnectionMessagePackagerImpl : AbstractLogEnabled, IMessagePackager, IMessageStructureHandler, IDisposable
    {
        /// <summary>
        /// Source of the outgoing transport and of the encoding for serialized collections; Dispose
        /// clears it.
        /// </summary>
        private ConnectionBase _conn;
        /// <summary>
        /// Receiver of completed incoming messages; while it is null, messages are only logged.
        /// </summary>
        private IMessageHandler _handler;

        /// <summary>
        /// Sends ConnectionMessasge
        /// </summary>
        public void SendMessage(object message)
        {
            // A null argument also fails this test and is rejected with the exception below.
            if (message is ConnectionMessage)
            {
                ConnectionMessage msg = (ConnectionMessage)message;
                IMessageTransport transport = _conn.MessageTransport;
                // A null state starts a fresh message on the transport; each later call receives
                // the state returned by the previous one.
                object state = transport.OnNewMessage(null, msg.Id);
                foreach( System.Collections.DictionaryEntry pair in msg.Properties)
                {
                    // Property keys must be boxed ints; any other key makes the cast throw, and
                    // OnMessageEnd is then not reached for this message.
                    int key = (int)pair.Key;
                    object value = pair.Value;
                    state = TransportAttribute(transport, state, key, value);
                }
                // Closes the message with the state built up across all transported attributes.
                transport.OnMessageEnd(state);
            }
            else
            {
              throw new ArgumentException("ConnectionMessage expectedas message");  
            }
        }

        /// <summary>
        /// Takes no settings from the configuration.
        /// </summary>
        public void Configure(IConnectionConfiguration config)
        {
        }

        public void SetConnection(ConnectionBase connection)
        {
            _conn = connection;
        }

        #region IMessageStructureHandler Members

        /// <summary>
        /// The incoming state is ignored; the new message becomes the state for the following
        /// attribute callbacks.
        /// </summary>
        public object OnNewMessage(object state, int messageId)
        {
            return new ConnectionMessage(messageId);
        }

        public object OnAttribute(object state, string id, string value)
        {
            ConnectionMessage msg = (ConnectionMessage)state;
            // The string id is parsed back to the int key used on the sending side, so "7" becomes
            // 7.
            msg[asInt(id)] = value;
            return msg;
        }

        public object OnAttribute(object state, string id, int value)
        {
            ConnectionMessage msg = (ConnectionMessage)state;
            msg[asInt(id)] = value;
            return msg;
        }

        public object OnAttribute(object state, string id, byte[] value)
        {
            ConnectionMessage msg = (ConnectionMessage)state;
            msg[asInt(id)] = value;
            return msg;
        }

        /// <summary>
        /// Stores the value as given, with no type conversion, under the parsed id.
        /// </summary>
        public object OnRawAttribute(object state, string attributeId, object value)
        {
            ConnectionMessage msg = (ConnectionMessage)state;
            msg[asInt(attributeId)] = value;
            return msg;
        }

        public object OnAttribute(object state, string id, long value)
        {
            ConnectionMessage msg = (ConnectionMessage)state;
            msg[asInt(id)] = value;
            return msg;
        }

        /// <summary>
        /// Returns the same message so the state held by the transport still refers to it after
        /// delivery.
        /// </summary>
        public object OnMessageEnd(object state)
        {
            ConnectionMessage msg = ((ConnectionMessage)state);
            fireMessageEvent(msg);
            return msg;
        }

        /// <summary>
        /// Complex attributes add no nesting level: the state passes through unchanged, so
        /// attributes inside them land on the same flat message.
        /// </summary>
        public object OnComplexAttribute(object state, string attributeId)
        {
            return state;
        }

        public object OnComplexEnd(object state, string attributeId)
        {
            return state;
        }

        #endregion

        /// <summary>
        /// int.Parse throws FormatException for a non-numeric id and OverflowException for one
        /// outside the int range.
        /// </summary>
        private int asInt(string id)
        {
            return int.Parse(id);
        }

        #region IMessageStructureHandler and ConnectionBase implementation

        private void fireMessageEvent(ConnectionMessage msg)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Firing event about message: " + msg.ToString());
            }
            if (_handler != null)
            {
                // Handler exceptions are logged and swallowed so they do not escape into the
                // transport callback that ended the message.
                try
                {
                    _handler.OnMessage(msg);
                }
                catch (Exception e)
                {
                    Logger.Warn("Exception in message handler", e);
                }
            }
            else
            {
                Logger.Debug("Handler is null in ConnectionMessagePackagerImpl");
            }
        }

        #endregion

        /// <summary>
        /// Sets handler for incoming events
        /// </summary>
        /// <param name="handler">Handler class instance which will handle incoming events</param>
        public void setMessageHandler(IMessageHandler handler)
        {
            _handler = handler;
        }

        private object TransportAttribute(IMessageTransport transport, object state, int id, object value)
        {
            object result = state;
            // The checks run in this order, and int must match exactly. A short, byte or other
            // type matches none, is only logged, and the state is returned unchanged, so the
            // attribute is left out and the rest of the message still goes out.
            if (value is string)
            {
                result = ((IMessageStructureHandler)transport).OnAttribute(state, id.ToString(), (string)value);
            }
            else if (value.GetType().Equals(typeof(int)))
            {
                result = ((IMessageStructureHandler)transport).OnAttribute(state, id.ToString(), (int)value);
            }
            else if (value is byte[])
            {
                result = ((IMessageStructureHandler)transport).OnAttribute(state, id.ToString(), (byte[])value);
            }
            else if (value is Int64 )
            {
                result = ((IMessageStructureHandler)transport).OnAttribute(state, id.ToString(), (Int64)value);
            }
            else if (value is KeyValueCollection)
            {
                // The collection is serialized with the connection's encoding and sent as a byte
                // array; this class's own byte[] callback stores such an attribute as raw bytes,
                // not as a collection.
                byte [] bytes = KeyValueCollectionSerializer.GetBytes((KeyValueCollection)value, _conn.GetEncoding());
                result = ((IMessageStructureHandler)transport).OnAttribute(state, id.ToString(), bytes);
            }
            else if (Logger.IsWarnEnabled)
            {
                Logger.Warn("Unsupported attribute type in ConnectionMessage: "+value);
            }
            return result; 
        }

        /// <summary>
        /// <see cref="System.IDisposable.Dispose">IDisposable.Dispose</see>
        /// </summary>
        public void Dispose() {
            // After this, incoming messages reach no handler and are only logged.
            _conn = null;
            _handler = null;
        }
        
        /// <summary>
        /// Provides interface for callbacks from message packager about incoming message.
        /// </summary>
        public interface IMessageHandler
        {
            /// <summary>
            /// Provides incoming messages.
            /// </summary>
            /// <param name="message">Incoming message.</param>
            void OnMessage(ConnectionMessage message);
        }
    }
}
