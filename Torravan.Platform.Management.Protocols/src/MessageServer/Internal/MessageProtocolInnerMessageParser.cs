/*
 * Turns a raw byte buffer into one inner message. The constructor subscribes to the inner
 * packager's Message event, and the handler stores each message it receives in a field. Parse
 * picks the string encoding from the configuration and unwraps an "extended" packet into one
 * contiguous buffer when its tag matches. It then runs a producer over the bytes, which feeds the
 * packager, and returns whatever the handler stored. The result passes through that shared field
 * and is never cleared, so a Parse that raises no event returns the previously stored message, or
 * null before any.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Utilities;
using System.Linq;

namespace Torravan.Platform.Management.Protocols.MessageServer.Internal
{
	/// <summary>
	/// A MessageProtocolInnerMessageParser provides all the required features to convert
	/// from raw data (i.e byte[]) to an internal message.
	/// </summary>
	internal class MessageProtocolInnerMessageParser : AbstractLogEnabled
	{
		#region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="MessageProtocolInnerMessageParser"/> class.
        /// </summary>
        /// <param name="protocolFactory">The factory.</param>
		public MessageProtocolInnerMessageParser(IMessageFactory protocolFactory)
            : this(protocolFactory, null)
		{

		}

        /// <summary>
		/// Initializes a new instance of the <see cref="MessageProtocolInnerMessageParser"/> class.
        /// </summary>
        /// <param name="protocolFactory">The factory.</param>
        /// <param name="configuration">The connection configuration.</param>
        public MessageProtocolInnerMessageParser(IMessageFactory protocolFactory, IConnectionConfiguration configuration)
        {
            factory = protocolFactory;
            _configuration = configuration;

            innerPackager = new MessageProtocolInnerPackagerImpl(factory);
            // The packager is configured even when the one-argument constructor passed a null
            // configuration.
            innerPackager.Configure(_configuration);
            // Parse depends on this subscription, because it is the only path by which innerMsg
            // gets set.
            innerPackager.Message += innerPackager_Message;
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Handles the Message event of the innerPackager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void innerPackager_Message(object sender, EventArgs e)
        {
            MessageEventArgs me = e as MessageEventArgs;
            // Events carrying any other argument type are ignored and leave innerMsg unchanged.
            if (me != null)
            {
                innerMsg = me.Message;
            }
        }
        #endregion
        #region Public Methods

        #region Parse Methods
        /// <summary>
		/// Parse the specified bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="pos">The position.</param>
		/// <param name="len">Total bytes to process, including Length Field</param>
        /// <returns>The parsed messages.</returns>
		public IMessage Parse(byte[] bytes, int pos, int len)
		{
            // The default encoding applies unless the "string-attribute-encoding" option is
            // present and non-empty.
            Encoding encoding = Encoding.Default;
            if (_configuration != null)
            {
                var stringEncoding = _configuration.GetOption("string-attribute-encoding");
                if (stringEncoding != null && stringEncoding.Length > 0)
                {
                    encoding = EncodingUtil.GetEncoding(stringEncoding);
                }
            }

            bool isExtended = false;
            // A null result means an ordinary packet, so bytes and pos keep their caller-supplied
            // values.
            byte[] extended = CheckExtendedPacket(bytes, pos, len);
            if (extended != null)
            {
                bytes = extended;
                isExtended = true;
                // The reassembled payload is a fresh array, so parsing starts at its first byte.
                pos = 0;
            }

            // The producer's parse drives the packager, whose Message event fills innerMsg before
            // the using block disposes the producer.
            using (CommonMessageProducerImpl producer = new CommonMessageProducerImpl(bytes, pos, innerPackager, encoding))
            {
                producer.EnableLogging(Logger);
                producer.Parse();
            }

            if (isExtended && Logger != null && Logger.IsWarnEnabled)
            {
                StringBuilder sb = new StringBuilder();
                string appName = string.Empty;
                string hostName = string.Empty;

                // This reads innerMsg on the assumption that the parse just above set it.
                if (innerMsg.Contains("ClientName"))
                    appName = innerMsg["ClientName"] as string;
                if (innerMsg.Contains("ClientHost"))
                    hostName = innerMsg["ClientHost"] as string;

                if (!string.IsNullOrEmpty(appName))
                    sb.Append("application '").Append(appName).Append("' ");

                if (!string.IsNullOrEmpty(hostName))
                    sb.Append("at host '").Append(hostName).Append("'");

                // Placeholder {2} takes the built client description, which may be empty when
                // neither name nor host is known.
                Logger.WarnFormat(
                    "Got erroneous 'extended' inner message from outside {2}. Actual size={0}, extended packet size={1}.",
                    extended.Length,
                    len,
                    sb.ToString()
                );
            }

            return innerMsg;
        }

        byte[] CheckExtendedPacket(byte[] bytes, int pos, int len)
        {
            try
            {
                // The input must hold at least the tag plus the 4-byte total-size field.
                if (len < Constants.ExtendedPacketTagLength + 4)
                    return null;

                string tag = Encoding.ASCII.GetString(bytes, pos, Constants.ExtendedPacketTagLength);
                if (!tag.Equals("$PACKET EXTENSION V1.00$"))
                    return null;

                pos += Constants.ExtendedPacketTagLength;

                // The size is the total payload length, summed over all the chunks that follow.
                int size = CommonMessageProducerImpl.GetInt(bytes, pos);
                pos += 4;

                // A negative size, or one larger than the bytes left, means this is not treated as
                // an extended packet.
                if (size < 0 || size > bytes.Length - pos)
                    return null;

                byte[] buf = new byte[size];
                int idx = 0;

                // Each chunk is a 4-byte length followed by that many bytes. For example, with
                // size 10 and chunks of 6 and 4, the first copy fills buf[0..6) and leaves 4, and
                // the second fills buf[6..10) and leaves 0.
                while (size > 0)
                {
                    if (pos + 4 > bytes.Length)
                        return null;

                    int msgSize = CommonMessageProducerImpl.GetInt(bytes, pos);
                    pos += 4;
                    if (pos + msgSize > bytes.Length)
                        return null;

                    Buffer.BlockCopy(bytes, pos, buf, idx, msgSize);
                    pos += msgSize;
                    idx += msgSize;
                    size -= msgSize;
                }

                return buf;
            }
            catch (Exception)
            {
                // Any exception, such as a chunk longer than the space left in buf, makes the
                // input count as an ordinary packet.
                return null;
            }
        }

        /// <summary>
		/// Parse the specified bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The parsed messages.</returns>
		public IMessage Parse(byte[] bytes)
		{
			// The whole array is parsed from offset 0.
			return this.Parse(bytes, 0, bytes.Length);
		}

        #endregion
        #endregion

        #region Data Members

        IMessageFactory factory;
        MessageProtocolInnerPackagerImpl innerPackager;
        /// <summary>
        /// This holds the last message delivered by the packager's event and is shared across Parse
        /// calls.
        /// </summary>
        IMessage innerMsg;
        IConnectionConfiguration _configuration;
		#endregion


	}
}
