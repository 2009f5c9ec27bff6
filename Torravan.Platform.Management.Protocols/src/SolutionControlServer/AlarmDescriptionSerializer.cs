/*
 * Decodes a packed binary record into an AlarmDescription. The record starts with the header bytes
 * C5 60 and is followed by a run of entries. Each entry is a type byte (high nibble for the key
 * kind, low nibble for the value kind), then the key, then the value. A 0xED byte or the end of
 * the array stops the run. Lengths and integers use the variable-length form read by getVLP and
 * skipped by skipVLP, and nested list values are decoded by calling this method again on their own
 * records.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer
{
    class AlarmDescriptionSerializer
    {
        public static byte[] GetBytes(AlarmDescription ad)
        {
			return null;
		}

        public static AlarmDescription Deserialize(byte[] b, Encoding encoding)
		{
			string errorMessage = "Deserialize: packed data incorrect or corrupt";

			// Each nested list calls this method again, so very deep nesting throws
			// InsufficientExecutionStackException here instead of overflowing the stack; an outer
			// call's catch wraps it.
			RuntimeHelpers.EnsureSufficientExecutionStack();

			// A null array or a bad header fails here, before the try, so that exception is not
			// wrapped.
			if ((b.Length < 2) || (b[0] != 0xC5) || (b[1] != 0x60))
			{
				throw new Exception(errorMessage);
			}

			// Skip header
			int pos = 2;

			// Starting from the default-filled description means wire entries overwrite the ten
			// known keys or add new ones, and known keys missing from the input keep 0 or "".
			AlarmDescription node = new AlarmDescription();
			object key = null;
			object value = null;

			try
			{
				while (pos < b.Length)
				{
					int type;
					int lenAttribute;
					int key_len;
					string strKey;
					int intKey;

					// A terminating 0xED marks the end of an element
					if (b[pos] == 0xED)
						break;

					type = b[pos++];

					// Clearing the high bit limits key kinds to 0–7. For example, type byte 0xB2
					// becomes 0x32: key kind 3, value kind 2.
					if ((type & 0x80) != 0)
					{
						type &= 0x7F;
					}

					int keyType = ExtractKeyType(type);
					switch ((XKVTypes)keyType)
					{
						case XKVTypes.KVTypeString:
							// Key strings are stored as a length, the bytes and a 0x00 terminator.
							// checkLength bounds the bytes, but reading the terminator at
							// pos+length can still go one past the end, which the catch turns into
							// the generic error.
							lenAttribute = getVLP(b, pos);
							pos = skipVLP(b, pos);
							checkLength(b, pos, lenAttribute, errorMessage);

							// Check string is terminated by 0x00
							if (b[pos + lenAttribute] != 0x00)
							{
								throw new Exception(errorMessage);
							}

							// The key text ends at the first 0x00, which may come before the
							// declared length, yet pos still advances by the full length plus the
							// terminator.
							key_len = 0;
							while (b[pos + key_len] != 0x00) key_len++;
							{
									strKey = encoding.GetString(b, pos, key_len);

									key = strKey;

									// Skip past value.
									pos += lenAttribute + 1;
							}

							break;

						case XKVTypes.KVTypeInt:
							// An integer key is turned into decimal text later, in
							// GetAttributeName.
							intKey = getVLP(b, pos);
							pos = skipVLP(b, pos);

							key = intKey;

							break;

						default:
							throw new Exception(errorMessage);
					}

					int valueType = ExtractValueType(type);
					switch ((XKVTypes)valueType)
					{
						case XKVTypes.KVTypeUTF16BE:
							lenAttribute = getVLP(b, pos);
							pos = skipVLP(b, pos);
							checkLength(b, pos, lenAttribute, errorMessage);

							// Check string is terminated by 0x00
							if (b[pos + lenAttribute] != 0x00)
							{
								throw new Exception(errorMessage);
							}

							// UTF-16 big-endian values are decoded without the configured
							// encoding.
							strKey = Encoding.BigEndianUnicode.GetString(b, pos, lenAttribute);

							value = strKey;

							// Skip past value.
							pos += lenAttribute + 1;

							break;

						case XKVTypes.KVTypeString:
							lenAttribute = getVLP(b, pos);
							pos = skipVLP(b, pos);
							checkLength(b, pos, lenAttribute, errorMessage);

							// Check string is terminated by 0x00
							if (b[pos + lenAttribute] != 0x00)
							{
								throw new Exception(errorMessage);
							}

							strKey = encoding.GetString(b, pos, lenAttribute);

							value = strKey;

							// Skip past value.
							pos += lenAttribute + 1;

							break;

						case XKVTypes.KVTypeInt:
							intKey = getVLP(b, pos);
							pos = skipVLP(b, pos);

							value = intKey;

							break;

						// Binary values carry no terminator, so pos advances by the length alone.
						case XKVTypes.KVTypeBinary:
							lenAttribute = getVLP(b, pos);
							pos = skipVLP(b, pos);
							checkLength(b, pos, lenAttribute, errorMessage);

							byte[] part = new byte[lenAttribute];
							for (int i = 0; i < lenAttribute; i++)
								part[i] = b[pos + i];

							value = part;

							// Skip past value.
							pos += lenAttribute;
							break;

						case XKVTypes.KVTypeList:
							lenAttribute = getVLP(b, pos);
							pos = skipVLP(b, pos);
							checkLength(b, pos, lenAttribute, errorMessage);

							part = new byte[lenAttribute];
							for (int i = 0; i < lenAttribute; i++)
								part[i] = b[pos + i];

							// The slice must start with its own C5 60 header. It is decoded into a
							// separate AlarmDescription, which becomes this entry's value.
							value = Deserialize(part, encoding);

							// Skip past value.
							pos += lenAttribute;
							break;

						case XKVTypes.KVTypeLong:
							// The long is eight fixed bytes with no length prefix. A short buffer
							// throws IndexOutOfRangeException, which the catch wraps.
							long longValue = getLong(b, pos);
							pos += 8;

							value = longValue;

							break;

						case XKVTypes.KVTypeFloat:
							// Float values are length-prefixed invariant-culture text. One byte
							// after the text is skipped without being checked.
							lenAttribute = getVLP(b, pos);
							pos = skipVLP(b, pos);
							checkLength(b, pos, lenAttribute, errorMessage);

							strKey = encoding.GetString(b, pos, lenAttribute);

							// The wire text is culture-free, so it is parsed with the invariant
							// culture whatever the machine's decimal separator.
							value = double.Parse(strKey, CultureInfo.InvariantCulture);

							// Skip past value.
							pos += lenAttribute + 1;

							break;

						// Empty values consume no bytes and store null under the key.
						case XKVTypes.KVTypeEmpty:
							value = null;
							break;

						default:
							throw new Exception(errorMessage);
					}

					// A later entry with the same name overwrites an earlier one.
					node[GetAttributeName(key)] = value;
				}
			}
			catch (Exception e)
			{
				// The partial result is cleared before rethrowing, so no half-filled description
				// leaves this method. Every failure carries the same message, with the cause as
				// the inner exception.
				node.Dispose();

				throw new Exception(errorMessage, e);
			}
			return node;
		}

        static int ExtractKeyType(int n)
        {
            return (n & 0xF0) >> 4;
        }


        static int ExtractValueType(int type)
        {
 			return type & 0xF;
       }

		/// <summary>
		/// Keys are upper-cased, so "app_dbid" lands on APP_DBID, and an int key 7 becomes "7".
		/// </summary>
		static string GetAttributeName(object key)
		{
			string attrName = "";

            if (key is string)
            {
                attrName = (string)key;
            }
            else
            {
                attrName = key.ToString();
            }

            return attrName.ToUpper();
		}


		/// <summary>
		/// Reads eight bytes, most significant first. For example, 00 00 00 00 00 00 01 02 gives
		/// 258.
		/// </summary>
		private static long getLong( byte[] buf, int pointer )
		{
			long result = 0;

			result = (long)((buf[pointer++] & 0xff)) << 56
					| (long)((buf[pointer++] & 0xff)) << 48
					| (long)((buf[pointer++] & 0xff)) << 40
					| (long)((buf[pointer++] & 0xff)) << 32
					| (long)((buf[pointer++] & 0xff)) << 24
					| (long)((buf[pointer++] & 0xff)) << 16
					| (long)((buf[pointer++] & 0xff)) << 8
					| ((buf[pointer++] & 0xff));

			return result;
		}


		/// <summary>
		/// Walks the same bytes as getVLP and returns the index just past the number's last byte,
		/// so the caller can step over it.
		/// </summary>
		static int skipVLP(byte[] b, int ptr)
		{
			uint val = 0;

			while (b[ptr] == 0xFF)
			{
				ptr++;
			}

			do
			{
				val <<= 7;
				val |= (uint)b[ptr] & 0x7f;
			}
			while ((b[ptr++] & 0x80) == 0);

			return ptr;
		}


		/// <summary>
		/// Each leading 0xFF flips the sign. Then 7-bit groups are read most significant first,
		/// until a byte with its high bit set ends the number. For example, 01 85 gives
		/// (1&lt;&lt;7)|5 = 133, FF 01 85 gives −133, and FF FF 01 85 gives 133 again.
		/// </summary>
		static int getVLP(byte[] b, int ptr)
		{
			int val = 0;
			bool negative = false;

			while (b[ptr] == 0xFF)
			{
				negative = !negative;
				ptr++;
			}

			do
			{
				val <<= 7;
				val |= (int)b[ptr] & 0x7f;
			}
			while ((b[ptr++] & 0x80) == 0);

			return negative ? -val : val;
		}


		/// <summary>
		/// Rejects negative lengths, which getVLP can produce, and lengths longer than the bytes
		/// left after pos.
		/// </summary>
		static void checkLength(byte[] b, int pos, int length, string errorMessage)
		{
			if (length < 0 || length > b.Length - pos)
			{
				throw new Exception(errorMessage);
			}
		}
	}
}
