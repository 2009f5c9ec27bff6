/*
 * Converts key-value collection attributes between KeyValueCollection objects and a compact binary
 * list format sent on a connection; XML conversion and log output are handed to KeyValueCodec.
 * EncodeForConnection packs a collection with XKVSerializer and passes the bytes to the transport,
 * and DecodeFromConnection unpacks a received byte array back into a collection. The binary form
 * is a two-byte header, then entries of a type byte, a key and a value, then a terminator byte.
 * Lengths and integers use a big-endian variable-length form of 7-bit groups whose last byte has
 * its high bit set. Packing sizes the buffer first with rules that mirror the writers, so the size
 * and write methods must change together.
 */
using System;
using System.Globalization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using System.Xml.XPath;
using System.Xml;
using System.Text;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Internal
{
    class XkvToKvCodec : IAttributeTypeCodec
    {
        /// <summary>
        /// Read only by AppendLogValue, which passes it on to the KeyValueCodec it creates for each
        /// call.
        /// </summary>
        private object _protocolData;

        /// <summary>
        /// A byte array is unpacked, and corrupt data throws; any other input type gives null
        /// rather than an error.
        /// </summary>
        public object DecodeFromConnection(object value, AttributeInfo ai)
        {
            if (value is byte[])
                return XKVSerializer.Deserialize((byte[])value);
            else
                return null;
        }

        public void SetProtocolData(object protocolData)
        {
            _protocolData = protocolData;
        }

        public void SetMessage(IMessage message)
        {
            
        }

        /// <summary>
        /// The transport must also implement IMessageStructureHandler, or the cast throws
        /// InvalidCastException; whatever OnAttribute returns is passed back to the caller.
        /// </summary>
        public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {
            if (customTypeObject is KeyValueCollection)
            {
                byte[] bytes = XKVSerializer.GetBytes((KeyValueCollection)customTypeObject);
                return ((IMessageStructureHandler)transport).OnAttribute(transportState, id, bytes);
                
            }
            else
            {
                return null;
            }
            
        }

        /// <summary>
        /// Unlike EncodeForConnection, which returns null for a value that is not a collection,
        /// this throws ArgumentException.
        /// </summary>
        public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            
            if (customTypeObject is KeyValueCollection)
            {
                ICustomTypeCodec codec = new KeyValueCodec();
                codec.EncodeToXml(customTypeObject, ref attributeElement);
            }
            else
                throw new ArgumentException("customTypeObject is not valid");
        }

        /// <summary>
        /// No type check is made here; the XML form is read entirely by KeyValueCodec.
        /// </summary>
        public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
        {
            ICustomTypeCodec codec = new KeyValueCodec();
            return codec.DecodeFromXml(attributeElement, ai);
          
        }

        public string GetLogType()
        {
            return "kvlist";
        }

        /// <summary>
        /// A value that is not a KeyValueCollection appends nothing to buf.
        /// </summary>
        public void AppendLogValue(StringBuilder buf, object customTypeObject,
                int ident, bool truncate, bool hide)
        {
            if (customTypeObject is KeyValueCollection)
            {
                // with hiding asked for, the protocol's printer (when it has one) writes the collection
                KeyValueCodec codec = new KeyValueCodec();
                codec.SetProtocolData(_protocolData);
                codec.AppendLogValue(buf, customTypeObject, ident, truncate, hide);
            }


        }



        public void Dispose()
        {
            
        }

        /// <summary>
        /// Stateless; every member is static, and the list encoding passed in is the only per-call
        /// setting.
        /// </summary>
        private class XKVSerializer
        {

            /// <summary>
            /// Entry i is the largest non-negative value that fits in i+1 VLP bytes: 126 for one
            /// byte, because 127 would encode as 0xFF, the negative marker, then 2^14-1, 2^21-1,
            /// 2^28-1, and Int32.MaxValue for five bytes.
            /// </summary>
            static int[] VLP_MAX = { 126, 16383, 2097151, 268435455, Int32.MaxValue };

            const int STRING_SIGNATURE = 0;
            const int INT_SIGNATURE = 1;
            const int BINARY_SIGNATURE = 2;
            const int LIST_SIGNATURE = 3;
            const int UTF_SIGNATURE = 5;
            const int LONG_SIGNATURE = 6;
            const int FLOAT_SIGNATURE = 7;

            /// <summary>
            /// A written type byte always has a zero high nibble, so it can never equal this value.
            /// </summary>
            const int TERMINATOR = 0xed;   //e.g., 237 character 'í'

            /// <summary>
            /// Five 7-bit groups give 35 bits, which covers a 31-bit magnitude; this is also the
            /// fixed room reserved for a nested list's length prefix.
            /// </summary>
            const int MAX_VLP_SIZE = 5;  // 7 bits per byte

            /// <summary>
            /// Depth starts at 0 for the top list and is checked before recursing, so lists up to
            /// 100 levels below the top are read and level 101 fails.
            /// </summary>
            const int MAX_LIST_DEPTH = 100;  // lists nested deeper fail as corrupt data, before the stack runs out

            public static byte[] GetBytes(KeyValueCollection list)
            {
                // Encoding.Default matches the encoding Deserialize always reads strings with.
                return GetBytes(list, Encoding.Default);
            }

            /**
            * @param list The key-value list to serialize
            * @param encoding The encoding to use for string processing
            */
            public static byte[] GetBytes(KeyValueCollection list, Encoding encoding)
            {
                // GetListSize is an upper bound when nested lists are present, so the array can
                // end with zero bytes after the terminator; Deserialize stops at the terminator
                // and ignores them.
                byte[] bytes = new byte[GetListSize(list, encoding)];
                Pack(list, bytes, encoding);
                return bytes;
            }

            private static int GetListSize(KeyValueCollection list, Encoding encoding)
            {

                // Two header bytes plus the terminator.
                int bytes = 3;

                foreach (System.Collections.DictionaryEntry de in (Hashmap)list)
                {
                    object value = de.Value;
                    // Pack skips null values in the same way; if the two ever disagree, Pack
                    // writes past the buffer or leaves a gap in it.
                    if (value != null)
                    {
                        // A key that is not a string throws InvalidCastException here, before
                        // anything is written.
                        string key = (string)de.Key;

                        // One type byte per entry.
                        ++bytes;
                        bytes += KeySize(key, encoding);   // key string
                        bytes += ValueSize(value, encoding);  //value string
                    }
                }

                return bytes;
            }

            /**
            * @param s Calculates the bytes-length of the string when serialized using the specified encoding
            * @param encoding The encoding to use
            */
            private static int KeySize(string s, Encoding encoding)
            {
                // Example: "abc" in a one-byte-per-char encoding is 3 bytes, plus a 1-byte VLP
                // length and a trailing zero, giving 5.
                int stringLength = encoding.GetByteCount(s);
                return VLPSize(stringLength) + stringLength + 1;
            }

            /**
            * @param obj Calculates the number of bytes required to serialize an object of basic types used in XKV
            * lists, including sizes of nested lists
            * @param encoding The encoding to use
            */
            private static int ValueSize(Object obj, Encoding encoding)
            {
                if (obj is byte[])
                {
                    int N = ((byte[])obj).Length;
                    return VLPSize(N) + N;
                }
                if (obj is int)
                {
                    // An int value is written as a bare VLP with no length prefix.
                    return VLPSize((int)obj);
                }
                if (obj is long)
                {
                    // A long is always a fixed 8 bytes with no prefix.
                    return 8;
                }
                if (obj is string)
                {
                    return KeySize((string)obj, encoding);
                }
                if (obj is KeyValueCollection)
                {
                    int N = GetListSize((KeyValueCollection)obj, encoding);
                    // MAX_VLP_SIZE is reserved for the length prefix rather than the exact
                    // VLPSize(N), so nested lists add slack to the buffer.
                    return N + MAX_VLP_SIZE;
                }

                // Any other type, such as a double, fails while sizing, so GetBytes rejects the
                // whole list before writing anything.
                throw new Exception("unexpected pair type");
            }

            /**
            * @param N Calculates the number of bytes required to serialize N using a variable-length
            * representation
            */
            private static int VLPSize(int N)
            {
                // Int32.MinValue cannot be negated; its magnitude 2^31 takes MAX_VLP_SIZE bytes
                if (N == Int32.MinValue)
                {
                    return 1 + MAX_VLP_SIZE;
                }

                // One byte for the 0xFF marker, then the magnitude.
                if (N < 0)
                {
                    return 1 + VLPSize(-N);
                }

                int i = 0;
                // Stops at the first threshold not below N. Example: 300 exceeds 126 but not
                // 16383, so i ends at 1 and the size is 2.
                for (; i < MAX_VLP_SIZE && N > VLP_MAX[i]; ++i)
                {
                    // spin
                }

                return i + 1;
            }

            /**
            * @param list Serializes the list into the given byte array using encoding enc
            */
            private static void Pack(KeyValueCollection list, byte[] b, Encoding enc)
            {
                int k = 0;

                // The two header bytes that Deserialize checks first.
                b[k++] = 197; // character code 197 is 'Å'
                b[k++] = 96;  // character code 96 is '`' 

                foreach (System.Collections.DictionaryEntry de in (Hashmap)list)
                {
                    object value = de.Value;
                    if (value != null)
                    {
                        string key = (string)de.Key;

                        // Head, key, value is the order Deserialize reads back.
                        k += WriteHead(value, b, k);
                        k += WriteKey(key, b, k, enc);
                        k += WriteValue(value, b, k, enc);

                    }
                }

                // Write the terminator after all keys have been written
                b[k] = TERMINATOR;
            }

            private static int WriteHead(object val, byte[] b, int index)
            {
                // The value signature fills the low nibble; the high nibble, which Deserialize
                // reads as the key type, stays zero.
                b[index] = (byte)TypeFlags(val);
                return 1;
            }

            /// <summary>
            /// Covers the same types, checked in the same order, as ValueSize and WriteValue.
            /// </summary>
            private static int GetPairTypeSignature(object val)
            {
                if (val is byte[])
                {
                    return BINARY_SIGNATURE;
                }
                if (val is int)
                {
                    return INT_SIGNATURE;
                }
                if (val is long)
                {
                    return LONG_SIGNATURE;
                }
                if (val is string)
                {
                    return STRING_SIGNATURE;
                }
                if (val is KeyValueCollection)
                {
                    return LIST_SIGNATURE;
                }

                throw new Exception("unexpected pair type");
            }

            private static int TypeFlags(object val)
            {

                int flags = (GetPairTypeSignature(val) & 0x0f);

                return flags;
            }

            private static int WriteKey(string key, byte[] b, int k, Encoding enc)
            {
                return XkvPackString(b, k, key, enc);
            }

            private static int WriteValue(object val, byte[] b, int k, Encoding enc)
            {
                if (val is string)
                {
                    return XkvPackString(b, k, (string)val, enc);
                }
                else if (val is int)
                {
                    return PutVLP(b, k, (int)val);
                }
                else if (val is byte[])
                {
                    byte[] bytesToWrite = (byte[])val;
                    return PutBytes(bytesToWrite, b, k);
                }
                else if (val is KeyValueCollection)
                {
                    // The nested list is packed into its own array, header and terminator
                    // included, then written with a length prefix; its size is computed again
                    // here.
                    byte[] listToWrite = GetBytes((KeyValueCollection)val, enc);
                    return PutBytes(listToWrite, b, k);
                }
                else if (val is long)
                {
                    return PutLong(b, k, (long)val);
                }
                else
                {
                    throw new Exception("unexpected pair type");
                }

            }

            /**
            * @param b Writing a string in the given encoding: VLP(length)+string+0
            * @param offset Initial offset in the buffer array
            * @param s String to write
            * @return The size of the block of memory written to the buffer
            */
            private static int XkvPackString(byte[] b, int offset, string s,
                    Encoding enc)
            {
                byte[] bytes = enc.GetBytes(s);
                int length = bytes.Length;
                // Example: "abc" writes 0x83, 'a', 'b', 'c', 0x00, and the method returns 5.
                int vlpLength = PutVLP(b, offset, length);
                Buffer.BlockCopy(bytes, 0, b, offset + vlpLength, length); // Buffer-to-Buffer memory transfer
                // A zero byte follows every string; Deserialize rejects a string whose declared
                // length does not land on it.
                b[offset + vlpLength + length] = 0;

                return vlpLength + length + 1;
            }

            /**
            * @param b Buffer in which the encoded value is copied at the specified offset
            * @param offset Offset into the buffer
            * @param N Value to encode
            */

            private static int PutVLP(byte[] b, int offset, int N)
            {
                if (N < 0)
                {
                    // Negative values are 0xFF followed by the magnitude. Example: -5 becomes 0xFF
                    // 0x85.
                    b[offset++] = 0xff;
                    // Int32.MinValue cannot be negated; its magnitude 2^31 is written as 0x08 0x00 0x00 0x00 0x80
                    if (N == Int32.MinValue)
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

                int vlpSize = VLPSize(N);

                int k = vlpSize - 1;
                // The last byte holds the low 7 bits with the high bit set to mark the end.
                b[offset + k] = (byte)(N & 0x7f | 0x80);
                k = vlpSize - 2;

                // Earlier bytes are filled right to left from successively shifted groups, with
                // the high bit clear. Example: 300 becomes 0x02 0xAC.
                for (; k >= 0; k--)
                {
                    N = N >> 7;
                    b[offset + k] = (byte)(N & 0x7f);
                }

                return vlpSize;
            }

            private static int PutLong(byte[] b, int k, long value)
            {
                int i = 0;
                for (int p = 7; p >= 0; p--)
                {
                    // Big-endian: position 7 gets the lowest byte. Example: 0x0102 becomes six
                    // zero bytes, then 0x01 0x02.
                    b[k + p] = (byte)((value >> (i * 8)) & 0xFFL);
                    i++;
                }

                return 8;
            }

            private static int PutBytes(byte[] src, byte[] dst, int k)
            {
                int length = src.Length;

                // Unlike strings, raw bytes and nested lists get a length prefix but no trailing
                // zero.
                int l = PutVLP(dst, k, length);

                Buffer.BlockCopy(src, 0, dst, k + l, length);

                return l + length;
            }

            /**
            * @param b De-serializes the byte array into a key-value list using the default encoding
            */
            public static KeyValueCollection Deserialize(byte[] b)
            {
                return Deserialize(b, 0);
            }

            private static KeyValueCollection Deserialize(byte[] b, int depth)
            {
                // Strings are always read with Encoding.Default, whatever encoding was used to
                // pack them.
                Encoding enc = Encoding.Default;
                string deserializePackedDataException = "Deserialize: packed data incorrect or corrupt";

                // This check is outside the try, so an array shorter than two bytes throws
                // IndexOutOfRangeException instead of the corrupt-data exception.
                if ((b[0] != 197) || (b[1] != 96))
                {
                    throw new Exception(deserializePackedDataException);
                }

                int p = 0x02; // Index of the 1st TYPE byte in 'b', skipping its header

                int keyType = 0;

                int valueType = 0;



                int size = 0;

                int tag = 0;

                string str = null;

                Object key = null;

                Object value = null;



                KeyValueCollection deserializedList = new KeyValueCollection();

                try
                {
                    // The loop ends at the terminator or at the end of the array; running out of
                    // bytes without a terminator returns the entries read so far.
                    while ((p < b.Length) && (b[p] != TERMINATOR))
                    {

                        /**
                        * Each key:value pair is encoded into the byte array as follows:
                        * 1. One byte containing the key's and the value's data types
                        * 2. Key's data: VLP (length) + encoded string + 0, or a VLP integer
                        */

                        keyType = b[p++];

                        // Clearing bit 7 leaves bits 4 to 6 for the key type.
                        if ((keyType & 0x80) != 0)
                        {
                            keyType &= 0x7f;
                        }

                        int keytype;

                        keytype = ExtractKeyType(keyType);

                        switch ((XKVTypes)keytype)
                        {
                            case XKVTypes.KVTypeString:
                                // The byte just past the declared length must be the string's
                                // trailing zero.
                                size = getVLP(b, p);
                                p = skipVLP(b, p);
                                if (b[p + size] != 0)
                                {
                                    throw new Exception(deserializePackedDataException);
                                }

                                int len;

                                // The key is cut at its first zero byte, which can come before the
                                // declared length.
                                for (len = 0; b[p + len] != 0; len++)
                                {
                                    // spin
                                }

                                str = enc.GetString(b, p, len);
                                key = str;
                                // p moves past the full declared length and its zero, whatever len
                                // came to.
                                p = p + size + 1;
                                break;

                            case XKVTypes.KVTypeInt:
                                tag = getVLP(b, p);
                                p = skipVLP(b, p);
                                // An integer key becomes its decimal text in GetAttributeName.
                                key = tag;
                                break;

                            default:
                                throw new Exception(deserializePackedDataException);

                        }



                        // The value type is the low nibble of the same byte.
                        valueType = ExtractValueType(keyType);

                        switch ((XKVTypes)valueType)
                        {
                            // size counts bytes, not characters; the UTF-16 text is followed by a
                            // single zero byte.
                            case XKVTypes.KVTypeUTF16BE:
                                size = getVLP(b, p);
                                p = skipVLP(b, p);
                                if (b[p + size] != 0)
                                {
                                    throw new Exception(deserializePackedDataException);
                                }
                                str = Encoding.BigEndianUnicode.GetString(b, p, size);
                                value = str;
                                p = p + size + 1;
                                goto case XKVTypes.KVTypeEmpty;

                            case XKVTypes.KVTypeString:
                                size = getVLP(b, p);
                                p = skipVLP(b, p);
                                if (b[p + size] != 0)
                                {
                                    throw new Exception(deserializePackedDataException);
                                }
                                // Unlike a key, the full declared length is decoded, so any zero
                                // bytes inside the value are kept.
                                str = enc.GetString(b, p, size);
                                value = str;
                                p = p + size + 1;
                                goto case XKVTypes.KVTypeEmpty;

                            case XKVTypes.KVTypeInt:
                                tag = getVLP(b, p);
                                p = skipVLP(b, p);
                                value = tag;

                                goto case XKVTypes.KVTypeEmpty;

                            case XKVTypes.KVTypeBinary:
                                size = getVLP(b, p);
                                p = skipVLP(b, p);
                                // A negative length comes from a 0xFF-prefixed VLP; both it and
                                // one that overruns the array are rejected before allocating.
                                if (size < 0 || size > b.Length - p)
                                {
                                    throw new Exception(deserializePackedDataException);
                                }
                                byte[] bin = new byte[size];
                                for (int k = 0; k < size; k++)
                                {
                                    bin[k] = b[p + k];
                                }
                                value = bin;
                                p += size;

                                goto case XKVTypes.KVTypeEmpty;

                            case XKVTypes.KVTypeList:
                                size = getVLP(b, p);
                                p = skipVLP(b, p);
                                if (size < 0 || size > b.Length - p || depth >= MAX_LIST_DEPTH)
                                {
                                    throw new Exception(deserializePackedDataException);
                                }
                                // The slice is copied so the nested call finds its header at index
                                // 0; any slack zeros after the nested terminator are ignored
                                // there.
                                byte[] bb = new byte[size];
                                for (int k = 0; k < size; k++)
                                {
                                    bb[k] = b[p + k];
                                }
                                value = Deserialize(bb, depth + 1);
                                p += size;

                                goto case XKVTypes.KVTypeEmpty;

                            case XKVTypes.KVTypeLong:


                                // Eight big-endian bytes with no prefix; a truncated array throws
                                // inside the try and is wrapped.
                                value = getLong(b, p);
                                p += 8;

                                goto case XKVTypes.KVTypeEmpty;

                            case XKVTypes.KVTypeFloat:
                                size = getVLP(b, p);
                                p = skipVLP(b, p);
                                // The value is decimal text, followed by one byte that p skips.
                                str = enc.GetString(b, p, size);
                                // The invariant culture means "1.5" parses the same on every
                                // machine; bad text throws FormatException, which is wrapped
                                // below.
                                value = double.Parse(str, CultureInfo.InvariantCulture);
                                p = p + size + 1;

                                goto case XKVTypes.KVTypeEmpty;

                            // Every value case jumps here, so each pair is stored in one place.
                            case XKVTypes.KVTypeEmpty:

                                // Keys are upper-cased, so keys that differ only in case map to
                                // the same name.
                                deserializedList[GetAttributeName(key)] = value;

                                break;

                            default:
                                throw new Exception(deserializePackedDataException);

                        }


                    }
                }
                catch (Exception e)
                {
                    // Index, format and nested-list failures all turn into this message with the
                    // cause as the inner exception; each nesting level adds another wrap.
                    throw new Exception(deserializePackedDataException, e);
                }

                return deserializedList;
            }

            /// <summary>
            /// Example: type byte 0x13 gives key type 1 and value type 3.
            /// </summary>
            private static int ExtractKeyType(int n)
            {
                return (n & 0xF0) >> 4;
            }

            private static int ExtractValueType(int type)
            {
                return type & 0x0f;
            }

            private static string GetAttributeName(Object key)
            {
                string attributeName = "";

                if (key is string)
                {
                    attributeName = (string)key;
                }
                else
                {
                    attributeName = key.ToString();
                }

                // ToUpper uses the current culture.
                return attributeName.ToUpper();
            }

            private static int getShort(byte[] buf, int ptr)
            {
                return ((buf[ptr] << 8) & 0xff00) + ((buf[ptr + 1]) & 0xff);
            }

            /// <summary>
            /// Reads four bytes at ptr as a big-endian int.
            /// </summary>
            private static int getInt(byte[] buf, int ptr)
            {
                return (int)((buf[ptr++] << 24) & 0xff000000L) +
                        ((buf[ptr++] << 16) & 0x00ff0000) +
                        ((buf[ptr++] << 8) & 0x0000ff00) +
                        ((buf[ptr++]) & 0x000000ff);
            }

            /// <summary>
            /// The inverse of PutLong: the first byte is the most significant.
            /// </summary>
            private static long getLong(byte[] buf, int pointer)
            {
                long l = 0;

                l = (long)(buf[pointer++] & 0xff) << 56 |
                        (long)(buf[pointer++] & 0xff) << 48 |
                        (long)(buf[pointer++] & 0xff) << 40 |
                        (long)(buf[pointer++] & 0xff) << 32 |
                        (long)(buf[pointer++] & 0xff) << 24 |
                        (long)(buf[pointer++] & 0xff) << 16 |
                        (long)(buf[pointer++] & 0xff) << 8 |
                        (long)(buf[pointer++] & 0xff);

                return l;
            }

            /// <summary>
            /// Returns the index just after a VLP: past a 0xFF marker if there is one, then up to
            /// and including the first byte with its high bit set.
            /// </summary>
            private static int skipVLP(byte[] b, int k)
            {
                int lp = 0;

                if (b[k] == 0xff)
                {
                    k = skipVLP(b, k + 1);
                    return k;
                }

                do
                {
                    lp = (lp << 7) | (b[k] & 0x7f);
                } while ((b[k++] & 0x80) == 0);

                return k;
            }

            /// <summary>
            /// Decodes what PutVLP writes. Example: 0x02 0xAC gives (2 &lt;&lt; 7) | 0x2C = 300; a
            /// leading 0xFF negates the result.
            /// </summary>
            private static int getVLP(byte[] b, int k)
            {
                int lp = 0;

                if (b[k] == 0xff)
                {
                    lp = getVLP(b, k + 1);
                    lp = -lp;
                    return lp;
                }

                do
                {
                    // With no byte that has its high bit set, reading runs off the array and
                    // throws IndexOutOfRangeException, which Deserialize wraps. For
                    // Int32.MinValue, 2^31 wraps to Int32.MinValue in unchecked arithmetic, and
                    // negating it leaves the same value.
                    lp = (lp << 7) | (b[k] & 0x7f);
                } while ((b[k++] & 0x80) == 0);

                return lp;
            }
        }


    }
}
