/*
 * Converts KeyValueCollection attributes between objects and a compact binary key-value form on
 * the connection. XML and XDocument conversion goes to a freshly built KeyValueCodec that carries
 * this codec's current configuration. On encode, XKVSerializer first sizes a buffer with
 * GetListSize, then Pack writes a two-byte identifier, one head byte, key and value per non-null
 * entry, and a terminator byte. Integers and lengths use a variable-length prefix (VLP) of 7-bit
 * big-endian groups whose last byte carries the 0x80 bit. On decode, Deserialize walks the same
 * layout, recursing into nested lists up to MAX_LIST_DEPTH and upper-casing every key.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Utilities;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <exclude/>
    public class XkvToKvCodec : AbstractLogEnabled, IAttributeTypeCodec, ICustomTypeCodec, IPrintable, IXDocumentCodec, IConfigurationSupport
    {
        /// <summary>
        /// Configure replaces this wholesale; each XML and XDocument call reads the current value
        /// when it builds its KeyValueCodec.
        /// </summary>
        private IConnectionConfiguration _configuration = new PropertyConfiguration();

        /// <summary>
        /// Set through SetProtocolData and only passed on to the KeyValueCodec used for log output.
        /// </summary>
        private Object _protocolData;

        public IConnectionConfiguration Configuration
        {
            get { return _configuration; }
        }

        public void Configure(IConnectionConfiguration connectionConfiguration)
        {
            _configuration = connectionConfiguration;
        }

        /// <summary>
        /// Only byte arrays are decoded; any other value, null included, gives null. Malformed
        /// bytes usually surface as an Exception carrying the serializer's fixed error text, with
        /// the underlying error as its inner exception.
        /// </summary>
        public Object DecodeFromConnection(Object value, AttributeInfo ai)
        {
            if (value is byte[])
            {
                return XKVSerializer.Deserialize((byte[])value, Logger);
            }
            return null;
        }

        public void SetProtocolData(Object protocolData)
        {
            _protocolData = protocolData;
        }

        public void SetMessage(IMessage message)
        {

        }

        /// <summary>
        /// Values that are not a KeyValueCollection return null without touching the transport;
        /// otherwise the packed bytes go to transport.OnAttribute and its result is returned.
        /// </summary>
        public Object EncodeForConnection(Object customTypeObject, String id, IMessageTransport transport, Object transportState)
        {
            if (customTypeObject is KeyValueCollection)
            {
                byte[] buf = XKVSerializer.GetBytes((KeyValueCollection)customTypeObject);
                return transport.OnAttribute(transportState, id, buf);
            }
            return null;
        }

        /// <summary>
        /// Only the two encode-to-XML methods check the value type and throw ArgumentException; the
        /// decode methods pass any element straight to KeyValueCodec.
        /// </summary>
        public void EncodeToXml(Object customTypeObject, ref XmlElement attributeElement)
        {
            if (customTypeObject is KeyValueCollection)
            {
                ICustomTypeCodec codec = new KeyValueCodec();
                if (codec is IConfigurationSupport)
                {
                    (codec as IConfigurationSupport).Configure(_configuration);
                }
                codec.EncodeToXml(customTypeObject, ref attributeElement);
            }
            else
            {
                throw new ArgumentException("customTypeObject is not valid");
            }
        }

        public Object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
        {
            ICustomTypeCodec codec = new KeyValueCodec();
            if (codec is IConfigurationSupport)
            {
                (codec as IConfigurationSupport).Configure(_configuration);
            }
            return codec.DecodeFromXml(attributeElement, ai);
        }

        public void EncodeToXDocument(Object customTypeObject, ref XElement attributeElement)
        {
            if (customTypeObject is KeyValueCollection)
            {
                IXDocumentCodec codec = new KeyValueCodec();
                if (codec is IConfigurationSupport)
                {
                    (codec as IConfigurationSupport).Configure(_configuration);
                }
                codec.EncodeToXDocument(customTypeObject, ref attributeElement);
            }
            else
            {
                throw new ArgumentException("customTypeObject is not valid");
            }
        }

        public Object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
        {
            IXDocumentCodec codec = new KeyValueCodec();
            if (codec is IConfigurationSupport)
            {
                (codec as IConfigurationSupport).Configure(_configuration);
            }
            return codec.DecodeFromXDocument(attributeElement, ai);
        }

        public String GetLogType()
        {
            return "kvlist";
        }

        public void AppendLogValue(StringBuilder buf, Object customTypeObject, int ident, bool truncate, bool hide)
        {
            // Values of any other type append nothing to buf.
            if (customTypeObject is KeyValueCollection)
            {
                // As in KeyValueCodec: with hiding asked for, the protocol's printer (when it has
                // one) writes the collection.
                KeyValueCodec codec = new KeyValueCodec();
                codec.SetProtocolData(_protocolData);
                codec.AppendLogValue(buf, customTypeObject, ident, truncate, hide);
            }
        }

        public void Dispose()
        {
        }

        /// <exclude/>
        internal enum XKVTypes
        {
            KVTypeString = 0,	/* One string */
            KVTypeInt = 1,		/* One int */
            KVTypeBinary = 2,	/* One binary */
            KVTypeList = 3,		/* A keyVlist nested in the structure */
            /// <summary>
            /// The encoder writes only the String, Int, Binary, List and Long codes; Empty, UTF16BE
            /// and Float are accepted only by Deserialize.
            /// </summary>
            KVTypeEmpty = 4,
            KVTypeUTF16BE = 5,
            KVTypeLong = 6,
            KVTypeFloat = 7,
            KVTypeEnum = 8,
            KVTypeIncorrect = -1
        }

        /// <exclude/>
        public class XKVSerializer
        {
            /// <summary>
            /// These go into the low nibble of each head byte; the high nibble, the key type, stays
            /// zero because every key is packed as a string.
            /// </summary>
            private const int STRING_SIGNATURE = 0;
            private const int INT_SIGNATURE = 1;
            private const int BINARY_SIGNATURE = 2;
            private const int LIST_SIGNATURE = 3;
            private const int UTF_SIGNATURE = 5; // UTF16-BE
            private const int LONG_SIGNATURE = 6;
            private const int FLOAT_SIGNATURE = 7;

            /// <summary>
            /// Largest value each VLP length can hold. One byte carries 7 bits, but its limit is
            /// 126 because 127 would encode as 0xff, which the reader takes as the negative-number
            /// marker. The next entries are 2^14-1, 2^21-1 and 2^28-1; larger values take five
            /// bytes.
            /// </summary>
            private static int[] VLP_MAX = new int[] { 126, 16383, 2097151, 0x0fffffff, 0x7fffffff };

            /// <summary>
            /// Pack writes this after the last pair, and Deserialize stops where it finds it in
            /// place of a head byte; a buffer without it is read to its end.
            /// </summary>
            private const int TERMINATOR = 237;

            /// <summary>
            /// Longest positive VLP, and the room ValueSize reserves for a nested list's length
            /// prefix.
            /// </summary>
            private const int MAX_VLP_SIZE = 5;

            /// <summary>
            /// Lists nested deeper than this fail to decode as corrupt data, before the decoder
            /// runs out of stack. Real data nests only a few levels.
            /// </summary>
            private const int MAX_LIST_DEPTH = 100;

            /// <summary>
            /// May be null; Deserialize then reads UTF16BE values with Encoding.Unicode, which is
            /// little-endian.
            /// </summary>
            private static readonly Encoding Utf16Be = EncodingUtil.GetEncoding("utf-16BE");
            /// <summary>
            /// Decoding always uses this for keys and for String and Float values, whatever
            /// encoding GetBytes was given; Encoding.Default depends on the runtime and system.
            /// </summary>
            private static readonly Encoding StringEncoding = Encoding.Default;
            private static string sErr = "Deserialize: packed data incorrect or corrupt";

            //// Methods
            public static byte[] GetBytes(KeyValueCollection list)
            {
                // Packs with the same Encoding.Default that Deserialize reads with.
                return GetBytes(list, Encoding.Default);
            }

            public static byte[] GetBytes(KeyValueCollection list, Encoding encoding)
            {
                // The buffer is sized before packing and Pack never grows it, so GetListSize must
                // never count fewer bytes than the Write methods produce.
                byte[] b = new byte[GetListSize(list, encoding)];
                Pack(list, b, encoding);
                return b;
            }

            private static int GetListSize(KeyValueCollection list, Encoding encoding)
            {
                // Three bytes cover the two identifier bytes and the terminator; each non-null
                // entry then adds one head byte plus its key and value. Example: one pair "A" = 5
                // gives 3 + 1 + (1 + 1 + 1) + 1 = 8 bytes.
                int size = 3;
                foreach (DictionaryEntry entry in list)
                {
                    object value = entry.Value;
                    // Null values are skipped here and in Pack alike, so they never reach the wire
                    // and the size stays in step.
                    if (value != null)
                    {
                        // A key that is not a string throws InvalidCastException here.
                        string key = (string)entry.Key;
                        size++;
                        size += KeySize(key, encoding);
                        size += ValueSize(value, encoding);
                    }
                }
                return size;
            }

            private static int KeySize(string s, Encoding encoding)
            {
                int byteCount = encoding.GetByteCount(s);
                // Length prefix, the encoded bytes, and one trailing zero byte.
                return (VLPSize(byteCount) + byteCount + 1);
            }

            private static int ValueSize(object obj, Encoding encoding)
            {
                if (obj is byte[])
                {
                    int length = ((byte[])obj).Length;
                    return (VLPSize(length) + length);
                }
                if (obj is int)
                {
                    // An int is written as a VLP alone, so its size is the VLP size of the value
                    // itself.
                    return VLPSize((int)obj);
                }
                if (obj is Int64)
                {
                    // Int64 is a fixed eight bytes with no prefix.
                    return 8;
                }
                if (obj is string)
                {
                    return KeySize((string)obj, encoding);
                }
                if (obj is KeyValueCollection)
                {
                    // A nested list is packed into its own buffer of GetListSize bytes behind a
                    // prefix of at most MAX_VLP_SIZE bytes, so this reserves the maximum; the
                    // outer buffer can then end with zero bytes after the terminator, which the
                    // decoder never reads.
                    return (GetListSize((KeyValueCollection)obj, encoding) + MAX_VLP_SIZE);
                }
                // Other value types, such as double or bool, abort sizing with a plain Exception
                // before any bytes are written.
                throw new Exception("unexpected pair type");
            }

            private static int VLPSize(int N)
            {
                // Negative numbers take one extra 0xff marker byte in front of the magnitude.
                // int.MinValue cannot be negated; its magnitude 2^31 takes MAX_VLP_SIZE bytes.
                if (N == int.MinValue)
                    return (1 + MAX_VLP_SIZE);
                if (N < 0)
                    return (1 + VLPSize(-N));
                // Picks the first VLP_MAX bound that holds N; for example, 200 exceeds 126 but not
                // 16383, so it takes 2 bytes.
                int i = 0;
                while (i < MAX_VLP_SIZE && N > VLP_MAX[i])
                    i++;
                return (i + 1);
            }

            private static void Pack(KeyValueCollection list, byte[] b, Encoding enc)
            {
                int i = 0;
                // Every packed list, nested ones included, starts with these two bytes, which
                // Deserialize checks.
                b[i++] = 0xc5; // identifier
                b[i++] = 0x60; // identifier
                foreach (DictionaryEntry entry in list)
                {
                    object val = entry.Value;
                    if (val != null)
                    {
                        string key = (string)entry.Key;
                        // Each pair is written as head byte, key, value; the pair "A" = 5 packs as
                        // 01, 81 41 00, 85, so the whole list is C5 60 01 81 41 00 85 ED.
                        i += WriteHead(val, b, i);
                        i += WriteKey(key, b, i, enc);
                        i += WriteValue(val, b, i, enc);
                    }
                }
                // With nested lists this can sit before the buffer's end, leaving zero bytes after
                // it.
                b[i] = TERMINATOR;
            }

            private static int WriteHead(object val, byte[] b, int index)
            {
                b[index] = (byte)(TypeFlags(val));
                return 1;
            }

            private static int GetPairTypeSignature(object val)
            {
                if (val is byte[])
                    return BINARY_SIGNATURE;
                if (val is int)
                    return INT_SIGNATURE;
                if (val is Int64)
                    return LONG_SIGNATURE;
                if (val is string)
                    return STRING_SIGNATURE;
                if (val is KeyValueCollection)
                    return LIST_SIGNATURE;
                throw new Exception("unexpected pair type");
            }

            private static int TypeFlags(object val)
            {
                // Only the value type goes in; the high nibble stays zero, which Deserialize reads
                // as a string key.
                int type = GetPairTypeSignature(val) & 0xf;
                return type;
            }

            private static int WriteKey(String key, byte[] b, int k, Encoding enc)
            {
                return (XkvPackString(b, k, key, enc));
            }

            private static int WriteValue(Object val, byte[] b, int k, Encoding enc)
            {
                if (val is string)
                {
                    return (XkvPackString(b, k, (string)val, enc));
                }

                if (val is int)
                {
                    return (PutVLP(b, k, (int)val));
                }

                if (val is byte[])
                {
                    byte[] buf = (byte[])val;
                    return (PutBytes(buf, b, k));
                }

                if (val is KeyValueCollection)
                {
                    // The nested list is packed completely into its own buffer first and copied in
                    // behind a length prefix, so Deserialize can cut it out by length.
                    byte[] buf = GetBytes((KeyValueCollection)val, enc);
                    return (PutBytes(buf, b, k));
                }

                if (val is Int64)
                {
                    // Eight big-endian bytes, read back by getLong.
                    return (PutLong(b, k, (Int64)val));
                }

                throw new Exception("unexpected pair type");
            }

            private static int XkvPackString(byte[] b, int offset, string s, Encoding enc)
            {
                byte[] buf = enc.GetBytes(s);
                int length = buf.Length;
                // Example: "AB" in a one-byte encoding writes 82 41 42 00 and returns 4; the zero
                // byte is outside the counted length.
                int depth = PutVLP(b, offset, length);
                Buffer.BlockCopy(buf, 0, b, offset + depth, length);
                b[offset + depth + length] = 0x00;
                return (depth + length + 1);
            }

            private static int PutVLP(byte[] b, int offset, int N)
            {
                if (N < 0)
                {
                    // Negative values get a 0xff marker followed by their magnitude; -5 writes FF
                    // 85 and returns 2.
                    b[offset++] = 0xff;
                    // int.MinValue cannot be negated; its magnitude 2^31 is written as
                    // 0x08 0x00 0x00 0x00 0x80.
                    if (N == int.MinValue)
                    {
                        b[offset] = 0x08;
                        b[offset + 1] = 0x00;
                        b[offset + 2] = 0x00;
                        b[offset + 3] = 0x00;
                        b[offset + 4] = 0x80;
                        return MAX_VLP_SIZE + 1;
                    }
                    return PutVLP(b, offset, -N) + 1;
                }

                // Groups are written from the last byte backward: the last carries the low 7 bits
                // with 0x80 set as the end mark, and earlier ones have that bit clear. Example:
                // 200 gives 01 C8.
                int total = VLPSize(N);
                int sh = total - 1;
                b[offset + sh] = (byte)(0x80 | (N & 0x7f));
                sh = total - 2;
                while (sh >= 0) {
                    N = N >> 7;
                    b[offset + sh] = (byte)(N & 0x7f);
                    sh--;
                }
                return total;
            }

            private static int PutLong(byte[] b, int k, Int64 value)
            {
                int shift = 0;
                int ptr = 7;
                while (ptr >= 0)
                {
                    // ptr 7 takes shift 0, so the least significant byte lands last, giving
                    // big-endian order.
                    b[k + ptr] = (byte)((value >> shift * 8) & 0xff);
                    ptr--;
                    shift++;
                }
                return 8;
            }

            /// <summary>
            /// Unlike strings, binary data and nested lists carry no trailing zero byte.
            /// </summary>
            private static int PutBytes(byte[] src, byte[] dst, int k)
            {
                int buf_len = src.Length;
                int depth = PutVLP(dst, k, buf_len);
                Buffer.BlockCopy(src, 0, dst, k + depth, buf_len);
                return depth + buf_len;
            }

            public static KeyValueCollection Deserialize(byte[] b, ILogger logger)
            {
                return Deserialize(b, logger, 0);
            }

            private static KeyValueCollection Deserialize(byte[] b, ILogger logger, int depth)
            {
                int k;

                // This check is outside the try block: an array shorter than two bytes throws
                // IndexOutOfRangeException, and a wrong identifier throws the plain error, neither
                // passing through the catch below.
                if ((b[0] != 0xc5) || (b[1] != 0x60))
                {
                    logger.Debug("First bytes are incorrect. 0xC560 is expected.");
                    throw new Exception(sErr);
                }

                k = 2;

                KeyValueCollection list = new KeyValueCollection();
                try
                {
                    int ch;
                    int n;
                    int i;
                    String str;
                    Object key = null;
                    Object val = null;
                    Object subObj = null;
                    byte[] buf;
                    // Each pass reads one head byte, a key and a value; the loop ends at the
                    // terminator or at the array's end.
                    while ((k < b.Length) && (b[k] != TERMINATOR))
                    {
                        ch = b[k++];
                        // The 0x80 bit of the head byte is ignored; the high nibble of the rest
                        // gives the key type and the low nibble the value type. Example: 0x13 is
                        // an int key with a nested list value.
                        if ((ch & 0x80) != 0)
                        {
                            ch &= 0x7f;
                        }

                        int kType = ExtractKeyType(ch);
                        XKVTypes eKeyType = (XKVTypes)kType;
                        switch (eKeyType)
                        {
                            case XKVTypes.KVTypeString:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                // The byte just past the counted length must be zero, or the data
                                // is treated as corrupt.
                                if (b[k + n] != 0)
                                {
                                    logger.DebugFormat("kType={0}, len={1}, k={2}", kType, n, k);
                                    throw new Exception(sErr);
                                }
                                i = 0;
                                // The key is cut at its first zero byte, so it can be shorter than
                                // n, while k still moves past all n bytes and the terminator.
                                while (b[k + i] != 0)
                                {
                                    i++;
                                }
                                str = StringEncoding.GetString(b, k, i);
                                key = str;
                                k += n + 1;
                                break;

                            case XKVTypes.KVTypeInt:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                // Integer keys become strings in GetAttributeName, so 7 becomes
                                // "7".
                                key = n;
                                break;

                            default:
                                {
                                    logger.DebugFormat("kType={0}", kType);
                                    throw new Exception(sErr);
                                }
                        }

                        int utype = ExtractValueType(ch);
                        XKVTypes eType = (XKVTypes)utype;
                        switch (eType)
                        {
                            case XKVTypes.KVTypeUTF16BE:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                if (b[k + n] != 0)
                                {
                                    logger.DebugFormat("utype={0}, len={1}, k={2}", utype, n, k);
                                    throw new Exception(sErr);
                                }
                                if (Utf16Be != null)
                                {
                                    str = Utf16Be.GetString(b, k, n);
                                }
                                else
                                {
                                    logger.Debug("UTF-16BE encoding is not found, try Unicode..");
                                    str = Encoding.Unicode.GetString(b, k, n);
                                }
                                val = str;
                                k += n + 1;
                                break;

                            case XKVTypes.KVTypeString:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                if (b[k + n] != 0)
                                {
                                    logger.DebugFormat("utype={0}, len={1}, k={2}", utype, n, k);
                                    throw new Exception(sErr);
                                }
                                str = StringEncoding.GetString(b, k, n);
                                val = str;
                                k += n + 1;
                                break;

                            // Integer values come back as int; a negative one was written with the
                            // 0xff marker that getVLP reads.
                            case XKVTypes.KVTypeInt:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                val = n;
                                break;

                            case XKVTypes.KVTypeBinary:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                // The length is checked before allocating, so a length running
                                // past the array's end fails as corrupt data.
                                if (!IsValidLength(b, k, n))
                                {
                                    logger.DebugFormat("utype={0}, len={1}, k={2}", utype, n, k);
                                    throw new Exception(sErr);
                                }
                                buf = new byte[n];
                                Buffer.BlockCopy(b, k, buf, 0, n);
                                val = buf;
                                k += n;
                                break;

                            case XKVTypes.KVTypeList:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                if (!IsValidLength(b, k, n) || depth >= MAX_LIST_DEPTH)
                                {
                                    logger.DebugFormat("utype={0}, len={1}, k={2}", utype, n, k);
                                    throw new Exception(sErr);
                                }
                                buf = new byte[n];
                                Buffer.BlockCopy(b, k, buf, 0, n);
                                // The copied slice must itself start with the identifier bytes, as
                                // GetBytes writes them for every nested list.
                                subObj = Deserialize(buf, logger, depth + 1);
                                val = subObj;
                                k += n;
                                break;

                            case XKVTypes.KVTypeLong:
                                // Eight big-endian bytes with no prefix; running past the array's
                                // end throws inside the try and is reported as corrupt.
                                val = getLong(b, k);
                                k += 8; // sizeof Int64
                                break;

                            case XKVTypes.KVTypeFloat:
                                n = getVLP(b, k);
                                k = skipVLP(b, k);
                                // Float values come back as strings decoded from their text; k
                                // then steps over the text and one more byte.
                                str = StringEncoding.GetString(b, k, n);
                                val = str;
                                k += n + 1;
                                break;

                            case XKVTypes.KVTypeEmpty:
                                // No bytes follow the key for this type.
                                break;

                            default:
                                logger.DebugFormat("utype={0}", utype);
                                throw new Exception(sErr);
                        }
                        // Every key is upper-cased here, so a key packed as "name" is read back as
                        // "NAME".
                        list.Add(GetAttributeName(key), val);
                    }
                }
                catch (Exception e)
                {
                    // Every failure inside the loop, index errors included, is logged with the
                    // full packed bytes and the pairs read so far, then rethrown with the fixed
                    // message and the cause as inner exception. A failing nested list is logged
                    // and wrapped again at each outer level.
                    logger.ErrorFormat("Exception: {0}", e);
                    logger.DebugFormat("packed XKV: {0}", ToStringTools.ToString(b, ","));
                    logger.DebugFormat("unpacked KVList: {0}", list.ToString());
                    throw new Exception(sErr, e);
                }
                return list;
            }

            private static bool IsValidLength(byte[] b, int k, int n)
            {
                // Written as n <= b.Length - k so that k + n cannot overflow for large lengths; n
                // = 0 at the very end of the array passes.
                return n >= 0 && k >= 0 && k <= b.Length && n <= b.Length - k;
            }

            private static int ExtractKeyType(int n)
            {
                // With 0x80 already cleared by the caller, these are bits 4 to 6.
                return (n & 0xf0) >> 4;
            }

            private static int ExtractValueType(int type)
            {
                return type & 0xf;
            }

            private static string GetAttributeName(Object key)
            {
                string attr = "";
                if (key is string)
                {
                    attr = (string)key;
                }
                else
                {
                   attr = key.ToString();
                }
                // ToUpper follows the current culture.
                return attr.ToUpper();
            }

            private static int getShort(byte[] buf, int ptr)
            {
                // Big-endian 16-bit read from two bytes.
                return ((buf[ptr] << 8) & 0xff00) + (buf[ptr + 1] & 0xff);
            }

            private static int getInt(byte[] buf, int ptr)
            {
                // Big-endian 32-bit read; the top-byte mask needs an unchecked cast because
                // 0xff000000 is outside int's range.
                return ((buf[ptr++] << 24) & unchecked((int)0xff000000))
                        + ((buf[ptr++] << 16) & 0xff0000)
                        + ((buf[ptr++] << 8) & 0xff00)
                        + (buf[ptr++] & 0xff);
            }

            private static long getLong(byte[] buf, int pointer)
            {
                // Reassembles the eight big-endian bytes written by PutLong; the cast back to
                // Int64 restores negative values.
                ulong data = 0;
                data = (UInt64)buf[pointer++] << 56;
                data |= (UInt64)buf[pointer++] << 48;
                data |= (UInt64)buf[pointer++] << 40;
                data |= (UInt64)buf[pointer++] << 32;

                data |= (UInt64)buf[pointer++] << 24;
                data |= (UInt64)buf[pointer++] << 16;
                data |= (UInt64)buf[pointer++] << 8;
                data |= buf[pointer++];

                return (Int64)data;
            }

            private static int skipVLP(byte[] b, int k)
            {
                int n = 0;
                // A leading 0xff marker is skipped along with the magnitude after it; the loop
                // stops after the first byte with 0x80 set and returns the index past it.
                if (b[k] == 0xff)
                {
                    k = skipVLP(b, k + 1);
                    return k;
                }
                do
                {
                    n = (n << 7) | (b[k] & 0x7f);
                }
                while ((b[k++] & 0x80) == 0);
                return k;
            }

            private static int getVLP(byte[] b, int k)
            {
                int n = 0;
                // Works like skipVLP but accumulates 7 bits per byte: 01 C8 gives (1 << 7) | 0x48
                // = 200, and FF 85 gives -5.
                if (b[k] == 0xff)
                {
                    n = getVLP(b, k + 1);
                    n = -n;
                    return n;
                }
                do
                {
                    n = (n << 7) | (b[k] & 0x7f);
                }
                while ((b[k++] & 0x80) == 0);
                return n;
            }

            public XKVSerializer()
            {
            }
        }
    }
}
