/*
 * Writes a collection recursively into a memory stream, one typed entry after another, and
 * optionally prefixes the result with its length. Reading walks the buffer with a position and an
 * end bound: every field is claimed through Take, which throws FormatException when the data runs
 * short, and a nested collection is read only within its own length. Type bytes and big-endian
 * ints are shared by both directions, and so is the key encoding, which the caller must pass the
 * same on both sides; UTF-8 entries always use UTF-8 regardless.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Torravan.Platform.Commons.Collections
{
    /// <summary>
    /// Binary form of a key-value collection, as protocol attributes carry it. All numbers are
    /// big-endian. The form is a 4-byte entry count, then per entry: a type byte (0 string,
    /// 1 int, 2 binary, 3 nested collection, 4 UTF-8 string), the key (2-byte length and the key
    /// in the given encoding) and the value (int: 4 bytes; the others: 4-byte length and bytes).
    /// With the data length included, the form is preceded by its own length (4 bytes); the
    /// reader recognises both.
    /// </summary>
    public static class KeyValueCollectionSerializer
    {
        private const byte StringType = 0;
        private const byte IntType = 1;
        private const byte BinaryType = 2;
        private const byte ListType = 3;
        private const byte UtfType = 4;

        public static byte[] GetBytes(KeyValueCollection collection, Encoding encoding)
        {
            return GetBytes(collection, encoding, false, false);
        }

        /// <param name="useUtfSignature">Writes strings as UTF-8 strings instead of in the encoding.</param>
        public static byte[] GetBytes(KeyValueCollection collection, Encoding encoding, bool includeDataLen, bool useUtfSignature)
        {
            MemoryStream body = new MemoryStream();
            // A null encoding means Encoding.Default, on both the writing and reading side.
            Write(body, collection, encoding ?? Encoding.Default, useUtfSignature);
            if (!includeDataLen)
            {
                return body.ToArray();
            }
            MemoryStream result = new MemoryStream();
            // Example: an empty collection has a 4-byte body of zeros; with the length included it
            // becomes 00 00 00 04 followed by those four zeros.
            WriteInt(result, (int)body.Length);
            body.WriteTo(result);
            return result.ToArray();
        }

        public static KeyValueCollection Deserialize(byte[] buffer, Encoding encoding)
        {
            return Deserialize(buffer, 0, buffer.Length, false, encoding);
        }

        public static KeyValueCollection Deserialize(byte[] buffer, int pos, int len, bool clone, Encoding encoding)
        {
            return Deserialize(buffer, pos, len, clone, encoding, false);
        }

        /// <param name="clone">Values are always copied out of the buffer; kept for the callers.</param>
        /// <param name="wrapUtfString">Gives UTF-8 strings back as <see cref="UtfValue"/>.</param>
        public static KeyValueCollection Deserialize(byte[] buffer, int pos, int len, bool clone, Encoding encoding, bool wrapUtfString)
        {
            // The prefix is recognised when the first int equals the remaining length and there
            // are more than four bytes. For example, the 8-byte form above starts with 4 = 8 - 4,
            // so it is skipped and the count 0 is read next. Exactly four bytes are always read as
            // a bare count.
            if (len >= 4 && ReadInt(buffer, pos) == len - 4 && len > 4)
            {
                pos += 4;
                len -= 4;
            }
            int end = pos + len;
            return Read(buffer, ref pos, end, encoding ?? Encoding.Default, wrapUtfString);
        }

        private static void Write(MemoryStream stream, KeyValueCollection collection, Encoding encoding, bool useUtf)
        {
            // A null collection is written as an empty one: a count of zero and no entries.
            WriteInt(stream, collection == null ? 0 : collection.Count);
            if (collection == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in collection)
            {
                object value = entry.Value;
                byte type;
                byte[] data;
                // The int test comes first; an int entry stores its value where the other types
                // store their length, with no data bytes.
                if (value is int)
                {
                    type = IntType;
                    data = null;
                }
                else if (value is UtfValue || (useUtf && value is string))
                {
                    type = UtfType;
                    data = Encoding.UTF8.GetBytes(value.ToString());
                }
                else if (value is string)
                {
                    type = StringType;
                    data = encoding.GetBytes((string)value);
                }
                else if (value is byte[])
                {
                    type = BinaryType;
                    data = (byte[])value;
                }
                else if (value is KeyValueCollection)
                {
                    type = ListType;
                    MemoryStream nested = new MemoryStream();
                    // A nested collection is written without a length prefix, and its bytes become
                    // the entry's data, preceded by their length.
                    Write(nested, (KeyValueCollection)value, encoding, useUtf);
                    data = nested.ToArray();
                }
                else
                {
                    // Any other value type, null included, stops the whole write with
                    // ArgumentException.
                    throw new ArgumentException("Type " + (value == null ? "null" : value.GetType().ToString()) + " is not supported by KeyValueCollection");
                }
                stream.WriteByte(type);
                // Keys must be strings; the two bytes before a key hold its encoded byte length,
                // high byte first.
                byte[] key = encoding.GetBytes((string)entry.Key);
                stream.WriteByte((byte)(key.Length >> 8));
                stream.WriteByte((byte)key.Length);
                stream.Write(key, 0, key.Length);
                if (type == IntType)
                {
                    WriteInt(stream, (int)value);
                }
                else
                {
                    WriteInt(stream, data.Length);
                    stream.Write(data, 0, data.Length);
                }
            }
        }

        private static KeyValueCollection Read(byte[] buffer, ref int pos, int end, Encoding encoding, bool wrapUtf)
        {
            KeyValueCollection result = new KeyValueCollection();
            // The count comes from the data; a zero or negative count gives an empty collection.
            int count = ReadInt(buffer, Take(ref pos, 4, end));
            for (int i = 0; i < count; i++)
            {
                byte type = buffer[Take(ref pos, 1, end)];
                int at = Take(ref pos, 2, end);
                int keyLength = (buffer[at] << 8) | buffer[at + 1];
                string key = encoding.GetString(buffer, Take(ref pos, keyLength, end), keyLength);
                // For int entries this field is the value itself, so no data follows it.
                int length = ReadInt(buffer, Take(ref pos, 4, end));
                if (type == IntType)
                {
                    result.Add(key, length);
                    continue;
                }
                // Take bounds the data by end before any type is decoded, so a length that points
                // past the buffer throws FormatException instead of reading beyond it.
                int start = Take(ref pos, length, end);
                switch (type)
                {
                    case StringType:
                        result.Add(key, encoding.GetString(buffer, start, length));
                        break;
                    case UtfType:
                        string text = Encoding.UTF8.GetString(buffer, start, length);
                        if (wrapUtf)
                        {
                            result.Add(key, new UtfValue(text));
                        }
                        else
                        {
                            result.Add(key, text);
                        }
                        break;
                    case BinaryType:
                        // Binary values are copied into a new array, so the result does not share
                        // the caller's buffer.
                        byte[] data = new byte[length];
                        Buffer.BlockCopy(buffer, start, data, 0, length);
                        result.Add(key, data);
                        break;
                    case ListType:
                        int nested = start;
                        // The nested read gets its own position and ends at start + length, so it
                        // cannot consume the entries that follow.
                        result.Add(key, Read(buffer, ref nested, start + length, encoding, wrapUtf));
                        break;
                    default:
                        // An unknown type byte ends reading with FormatException; the entries
                        // added so far are not returned.
                        throw new FormatException("Unknown key-value entry type " + type);
                }
            }
            return result;
        }

        private static int Take(ref int pos, int count, int end)
        {
            // A negative count is rejected as well as one that runs past end; on success pos moves
            // past the claimed bytes and their start is returned.
            if (count < 0 || pos + count > end)
            {
                throw new FormatException("Key-value data is shorter than its entries");
            }
            int at = pos;
            pos += count;
            return at;
        }

        private static void WriteInt(Stream stream, int value)
        {
            // Big-endian: 258 is written as 00 00 01 02.
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        private static int ReadInt(byte[] buffer, int pos)
        {
            // The first byte is shifted into the top bits, so a first byte of 0x80 or more gives a
            // negative int.
            return (buffer[pos] << 24) | (buffer[pos + 1] << 16) | (buffer[pos + 2] << 8) | buffer[pos + 3];
        }
    }
}
