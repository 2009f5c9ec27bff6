/*
 * Decodes one binary message from a byte buffer and replays it as callbacks on an
 * IMessagePackager: OnNewMessage, then one OnAttribute or OnRawAttribute call per attribute, then
 * OnMessageEnd. The layout it reads is a one-byte attribute count and a big-endian four-byte
 * message id. Each attribute then has a four-byte id, a one-byte type code and a value whose
 * layout depends on the type. A single cursor, _pos, is advanced by every private reader, so the
 * readers must be called in wire order. When an AttributeSubscriptionList has an entry for the
 * message id, the attributes it lists go through AddRawObject instead of AddObject.
 */
using System;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
    /// <summary>
    /// Implementation of IMessageProducer
    /// based on common message protocol.
    /// </summary>
    public class CommonMessageProducerImpl : AbstractLogEnabled, IMessageProducer, IDisposable
    {
        /// <summary>
        /// Held by reference and not copied; Dispose sets it to null.
        /// </summary>
        private byte[] _buf;
        /// <summary>
        /// Read cursor that starts at the constructor's pos; each reader advances it by exactly the
        /// bytes it consumes.
        /// </summary>
        private int _pos;
        private IMessagePackager _packager;
        /// <summary>
        /// Only forwarded to OnNewMessage. The factory passes pos + len here, so from that caller
        /// it is an end offset; bounds checks use _buf.Length instead.
        /// </summary>
        private readonly int _length;
        private readonly System.Text.Encoding _encoding = System.Text.Encoding.Default;
        /// <summary>
        /// Optional; when it is null, every attribute is decoded by AddObject.
        /// </summary>
        private AttributeSubscriptionList _attributeSubscription;

        /// <summary>
        /// Creates CommonMessageProducerImpl with buffer of bytes, position and packager.
        /// </summary>
        /// <param name="buf">Binary data containing the message data.</param>
        /// <param name="pos">Start reading position in data (byte[]).</param>
        /// <param name="packager">The message packager.</param>
        /// <param name="encoding">Protocol-specific encoding.</param>
        public CommonMessageProducerImpl(byte[] buf, int pos, IMessagePackager packager, System.Text.Encoding encoding)
            : this(buf, pos, buf.Length, packager, encoding, null)
        {
        }

        /// <summary>
        /// Creates CommonMessageProducerImpl with buffer of bytes, position, length and packager.
        /// </summary>
        /// <param name="buf">Binary data containing the message data.</param>
        /// <param name="pos">Start reading position in data (byte[]).</param>
        /// <param name="len">The binary data length.</param>
        /// <param name="packager">The message packager.</param>
        /// <param name="encoding">Protocol-specific encoding.</param>
        public CommonMessageProducerImpl(byte[] buf, int pos, int len, IMessagePackager packager,
            System.Text.Encoding encoding)
            : this(buf, pos, len, packager, encoding, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CommonMessageProducerImpl class.
        /// </summary>
        /// <param name="buf">Binary data containing the message data.</param>
        /// <param name="pos">Start reading position in data (byte[]).</param>
        /// <param name="len">The binary data length.</param>
        /// <param name="packager">The message packager.</param>
        /// <param name="encoding">Protocol-specific encoding.</param>
        /// <param name="attributeSubscription">Instance of AttributeSubscriptionList.</param>
        public CommonMessageProducerImpl(byte[] buf, int pos, int len, IMessagePackager packager,
            System.Text.Encoding encoding, AttributeSubscriptionList attributeSubscription)
        {
            // Stores references only; Parse later reads buf in place starting at pos.
            _buf = buf;
            _pos = pos;
            _packager = packager;
            _length = len;
            _encoding = encoding;
            _attributeSubscription = attributeSubscription;
        }

        #region IMessageProducer Members

        /// <summary>
        /// Sequentially goes through the buffer with binary data
        /// and calls corresponding methods of IMessageStructureHandler
        /// in order to provide client application with message object.
        /// </summary>
        public void Parse()
        {
            byte[] kvlist = _buf;
            // The count is one unsigned byte, so a message carries 0 to 255 attributes. This read
            // is not passed through CheckAvailable, so an empty buffer raises
            // IndexOutOfRangeException, which the catch below does not wrap.
            byte listSize = kvlist[_pos++];
            // Big-endian message id; it is also the key for the subscription lookup.
            int messageId = GetInt();

            try
            {
                AttributeSubscriptionList.AttributeSubscriptionType subscriptionType;
                object state;
                // A null list or a null entry for this id selects the plain loop below.
                var subscription = _attributeSubscription != null ? _attributeSubscription[messageId] : null;
                // The object returned here is passed unchanged to every attribute call and to
                // OnMessageEnd; the values those calls return are ignored.
                state = _packager.OnNewMessage(_length, messageId);

                if (subscription == null)
                {
                    // Parse all attributes (without raw content)
                    for (int x = 0; x < listSize; x++)
                    {
                        string attrId = GetInt().ToString(System.Globalization.CultureInfo.InvariantCulture);
                        Char attrType = GetAttrType();

                        AddObject(state, attrId, attrType);
                    }
                }
                else
                {
                    // Special mode to use raw attributes
                    for (int x = 0; x < listSize; x++)
                    {
                        string attrId = GetInt().ToString(System.Globalization.CultureInfo.InvariantCulture);
                        Char attrType = GetAttrType();

                        // Listed attributes are routed by their subscription type; unlisted ones
                        // decode exactly as in the plain loop.
                        if (subscription.TryGetValue(attrId, out subscriptionType))
                        {
                            AddRawObject(state, attrId, attrType, subscriptionType);
                        }
                        else
                        {
                            AddObject(state, attrId, attrType);
                        }
                    }
                }

                // Reached only when every attribute decoded; on any exception OnMessageEnd is not
                // called.
                _packager.OnMessageEnd(state);
            }
            catch (PlatformException pe)
            {
                // Only PlatformException is wrapped; other exceptions, such as those thrown by the
                // packager, propagate unchanged.
                var x = new MessageProducerException("Problems parsing message", pe);

                if (Logger != null && Logger.IsErrorEnabled)
                {
                    Logger.ErrorFormat("InvalidPacketException [{0}] {1}\nInner exception:[{2}] {3} \n{4}",
                        x.GetType(), x.Message, pe.GetType(), pe.Message, pe.StackTrace);
                }
                else
                {
                    // Marks that this exception has to be logged in the selector thread
                    x.LogInSelectorThread = true;
                }

                throw x;
            }
        }

        /// <summary>
        /// For a Raw subscription, wraps the undecoded value bytes and the type code in an
        /// AttributeRawValue. For any other subscription type, decodes the value as AddObject does
        /// but delivers it through OnRawAttribute. Both branches consume the same bytes per type,
        /// so the cursor stays aligned for the next attribute.
        /// </summary>
        private object AddRawObject(object message, string attrId, Char attrType,
            AttributeSubscriptionList.AttributeSubscriptionType subscriptionType)
        {
            object newObject = null;

            if (subscriptionType == AttributeSubscriptionList.AttributeSubscriptionType.Raw)
            {
                // Add attribute raw value
                AttributeRawValue newvalue = null;
                switch (attrType)
                {
                    case 'i':
                        newvalue = new AttributeRawValue(attrType, GetRawInt());
                        break;
                    case 's':
                        // The two-byte length is consumed and left out of the raw bytes.
                        newvalue = new AttributeRawValue(attrType, GetRawBytes(GetShort()));
                        break;
                    case 'b':
                        // The 'b' length field counts its own two bytes: a field of 5 yields 3
                        // data bytes. A field below 2 gives a negative count, which CheckAvailable
                        // rejects.
                        newvalue = new AttributeRawValue(attrType, GetRawBytes(GetShort() - 2));
                        break;
                    case 'B':
                        newvalue = new AttributeRawValue(attrType, GetRawBytes(GetInt()));
                        break;
                    case 'S':
                        newvalue = new AttributeRawValue(attrType, GetRawBytes(GetInt()));
                        break;
                    case 'l':
                        newvalue = new AttributeRawValue(attrType, GetRawLong());
                        break;
                    // An unknown type code consumes no value bytes and makes no callback; the loop
                    // then reads the next attribute id from the current position.
                    default:
                        if (Logger.IsWarnEnabled)
                        {
                            Logger.Warn("Unknown attribute type: '" + attrType);
                        }
                        break;
                }

                if (newvalue != null)
                {
                    newObject = _packager.OnRawAttribute(message, attrId, newvalue);
                }
            }
            else
            {
                // Add native-converted attribute
                object newvalue = null;
                switch (attrType)
                {
                    // Boxed ints and longs and the returned arrays and strings are never null, so
                    // every known type reaches the packager.
                    case 'i':
                        newvalue = GetInt();
                        break;
                    case 's':
                        newvalue = GetStringAttr();
                        break;
                    case 'b':
                        newvalue = GetBinaryAttr();
                        break;
                    case 'B':
                        newvalue = GetLongBinaryAttr();
                        break;
                    case 'S':
                        newvalue = GetLongStringAttrValue();
                        break;
                    case 'l':
                        newvalue = GetLong();
                        break;
                    default:
                        if (Logger.IsWarnEnabled)
                        {
                            Logger.Warn("Unknown attribute type: '" + attrType);
                        }
                        break;
                }

                if (newvalue != null)
                {
                    newObject = _packager.OnRawAttribute(message, attrId, newvalue);
                }
            }

            return newObject;
        }

        /// <summary>
        /// Decodes one value by type code and passes it to the matching OnAttribute overload. The
        /// codes are 'i' int, 's' string with a two-byte length, 'b' bytes with a self-inclusive
        /// two-byte length, 'B' bytes with a four-byte length, 'S' string with a four-byte length
        /// and 'l' long.
        /// </summary>
        private object AddObject(object message, string attrId, Char attrType)
        {
            object newObject = null;

            switch (attrType)
            {
                case 'i':
                    newObject = _packager.OnAttribute(message, attrId, GetInt());
                    break;
                case 's':
                    newObject = _packager.OnAttribute(message, attrId, GetStringAttr());
                    break;
                case 'b':
                    newObject = _packager.OnAttribute(message, attrId, GetBinaryAttr());
                    break;
                case 'B':
                    newObject = _packager.OnAttribute(message, attrId, GetLongBinaryAttr());
                    break;
                case 'S':
                    newObject = _packager.OnAttribute(message, attrId, GetLongStringAttrValue());
                    break;
                case 'l':
                    newObject = _packager.OnAttribute(message, attrId, GetLong());
                    break;
                default:
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.Warn("Unknown attribute type: '" + attrType);
                    }
                    break;
            }

            return newObject;
        }

        /// <summary>
        /// Disposes the producer and releases the buffer.
        /// </summary>
        public void Dispose()
        {
            // Drops references only; Parse dereferences both fields, so it cannot run after this.
            _buf = null;
            _packager = null;
        }

        #endregion

        #region Helper methods to read binary data of messages.

        private void CheckAvailable(int count)
        {
            // Compares count against the bytes left rather than computing _pos + count, so a huge
            // count cannot overflow. Example: with a length of 10, _pos 8 and count 4, 4 > 2 and
            // it throws. The limit is the array end, not _length.
            if (count < 0 || _pos < 0 || count > _buf.Length - _pos)
            {
                throw new PlatformException("Attribute length exceeds message data");
            }
        }

        private int GetShort()
        {
            CheckAvailable(2);
            // Big-endian unsigned 16 bits, 0 to 65535: bytes 0x01 0x02 give 258. Operands are
            // evaluated left to right, so the high byte is read first.
            return ((0xFF00 & (_buf[_pos++] << 8)) + (0xFF & _buf[_pos++]));
        }

        private byte[] GetBinaryAttr()
        {
            // The stored length includes these two length bytes.
            var slen = GetShort() - 2;
            CheckAvailable(slen);
            var buf = new byte[slen];
            System.Buffer.BlockCopy(_buf, _pos, buf, 0, slen);

            _pos += slen;

            return buf; ///some message structure can share _buf. isolate it.
        }

        private byte[] GetLongBinaryAttr()
        {
            // The four-byte length is read as a signed value; a length with the top bit set is
            // negative and is rejected by CheckAvailable.
            var slen = GetInt();
            CheckAvailable(slen);
            var buf = new byte[slen];
            System.Buffer.BlockCopy(_buf, _pos, buf, 0, slen);

            _pos += slen;

            return buf; ///some message structure can share _buf. isolate it.
        }

        private string GetStringAttr()
        {
            var slen = GetShort();
            CheckAvailable(slen);
            // Decoded with the configured encoding; slen counts bytes, not characters.
            string value = BytesToString(_buf, _pos, slen);
            _pos += slen;
            return value;
        }

        /// <summary>
        /// Copies slen bytes without interpreting them; callers have already consumed any length
        /// prefix.
        /// </summary>
        private byte[] GetRawBytes(int slen)
        {
            CheckAvailable(slen);
            var buf = new byte[slen];
            System.Buffer.BlockCopy(_buf, _pos, buf, 0, slen);

            _pos += slen;

            return buf; ///some message structure can share _buf. isolate it.
        }

        /// <summary>
        /// Copies the four value bytes in wire order without turning them into an int.
        /// </summary>
        private byte[] GetRawInt()
        {
            CheckAvailable(4);
            var buf = new byte[4];

            buf[0] = _buf[_pos++];
            buf[1] = _buf[_pos++];
            buf[2] = _buf[_pos++];
            buf[3] = _buf[_pos++];

            return buf; ///some message structure can share _buf. isolate it.
        }

        /// <summary>
        /// Copies the eight value bytes in wire order without turning them into a long.
        /// </summary>
        private byte[] GetRawLong()
        {
            CheckAvailable(8);
            var buf = new byte[8];

            buf[0] = _buf[_pos++];
            buf[1] = _buf[_pos++];
            buf[2] = _buf[_pos++];
            buf[3] = _buf[_pos++];

            buf[4] = _buf[_pos++];
            buf[5] = _buf[_pos++];
            buf[6] = _buf[_pos++];
            buf[7] = _buf[_pos++];

            return buf; ///some message structure can share _buf. isolate it.
        }

        private string GetLongStringAttrValue()
        {
            var slen = GetInt();
            CheckAvailable(slen);
            string value = BytesToString(_buf, _pos, slen);
            _pos += slen;
            return value;
        }

        private Char GetAttrType()
        {
            CheckAvailable(1);
            // A single byte cast to char, so type codes range from 0 to 255 and are matched
            // against ASCII letters.
            var st = _buf[_pos++];
            return (Char) st;
        }

        private int GetInt()
        {
            CheckAvailable(4);
            // Bounds are checked here because the static overload checks none.
            var i = GetInt(_buf, _pos);
            _pos += 4;
            return i;
        }

        /// <summary>
        /// Extract 4-byte integer from buffer.
        /// </summary>
        /// <param name="bb">Int rep. array in big-endian.</param>
        /// <param name="offset">Index of the first (sign) byte to read.</param>
        /// <returns>Integer.</returns>
        public static int GetInt(byte[] bb, int offset)
        {
            // The first mask is a long, so the top byte stays positive in the sum; the cast back
            // to int restores the sign. Example: FF FF FF FE sums to 4294967294 and casts to -2.
            var j = ((bb[offset++] << 24) & 0xFF000000L) + ((bb[offset++] << 16) & 0xFF0000)
                    + ((bb[offset++] << 8) & 0xFF00) + (bb[offset++] & 0xFF);
            return (int) j;
        }

        private string BytesToString(byte[] buf, int pos, int len)
        {
            // A zero length yields an empty string.
            return _encoding.GetString(buf, pos, len);
        }

        private long GetLong()
        {
            CheckAvailable(8);
            // Big-endian, high byte first. unchecked lets the top-byte mask, a ulong constant, be
            // cast to long.
            long r = ((unchecked((long)0xFF00000000000000L) & (((long)_buf[_pos++]) << 56))
                    + (0x00FF000000000000L & (((long)_buf[_pos++]) << 48))
                    + (0x0000FF0000000000L & (((long)_buf[_pos++]) << 40))
                    + (0x000000FF00000000L & (((long)_buf[_pos++]) << 32))
                    + (0x00000000FF000000L & (((long)_buf[_pos++]) << 24))
                    + (0x0000000000FF0000L & (((long)_buf[_pos++]) << 16))
                    + (0x000000000000FF00L & (((long)_buf[_pos++]) << 8))
                    + (0x00000000000000FFL & (_buf[_pos++])));

            return r;

        }

        #endregion
    }
}
