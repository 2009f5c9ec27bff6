using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
    /// <summary>
    /// Creates common message producer.
    /// </summary>
    public class CommonMessageProducerFactory : AbstractLogEnabled, IMessageProducerFactory
    {
        private IConnection _connection;
        private System.Text.Encoding encoding = System.Text.Encoding.Default;

        /// <summary>
        /// Creates CommonMessageProducerFactory with encoding.
        /// </summary>
        /// <param name="encoding">A string encoding the application should use for sending and receiving textual information.</param>
        [System.Obsolete("Use new constructor with instance of connection and logger")]
        public CommonMessageProducerFactory(System.Text.Encoding encoding)
        {
            this.encoding = encoding;
        }

        /// <summary>
        /// Creates instance of common message producer's factory.
        /// </summary>
        /// <param name="connection">Instance of connection.</param>
        public CommonMessageProducerFactory(IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Creates IMessageProducer.
        /// </summary>
        /// <param name="b">Binary data containing the message data.</param>
        /// <param name="pos">Start reading position in data (byte[]).</param>
        /// <param name="len">The binary data length.</param>
        /// <param name="packager">The message packager.</param>
        /// <returns>The new instance of IMessageProducer.</returns>
        public IMessageProducer Create(byte[] b, int pos, int len, IMessagePackager packager)
        {
            // Only an AbstractConnection exposes a context and its own encoding. Any other
            // connection, or none, falls back to the encoding given to the obsolete constructor.
            var connection = _connection as AbstractConnection;

            AttributeSubscriptionList attributeSubscription = null;
            ConnectionContext context = null;
            if (connection != null)
            {
                context = connection.Context;

                if (context != null)
                {
                    // The subscription list is optional. When it is absent, every attribute of
                    // every message is decoded into its typed value.
                    attributeSubscription = context.GetAttribute("attribute_subscription_list")
                        as AttributeSubscriptionList;
                }
            }

            // The producer receives an end index rather than a length: pos 10 with len 20 gives an
            // end of 30.
            var messageProducerImpl =
                new CommonMessageProducerImpl(b, pos, pos + len, packager,
                    connection != null ? connection.GetEncoding() : encoding, attributeSubscription);


            if (Logger != null)
            {
                // The child logger is named after the producer class, so the producer's output can
                // be told apart from the factory's.
                messageProducerImpl.EnableLogging(Logger.CreateChildLogger(typeof(CommonMessageProducerImpl).Name));
            }

            return messageProducerImpl;
        }
    }
}
