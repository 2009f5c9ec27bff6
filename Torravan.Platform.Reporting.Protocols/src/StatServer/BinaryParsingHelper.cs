/*
 * Reads big-endian unsigned integers and strings with a length prefix from a byte array, moving
 * the caller's index past each value it reads.
 */
using System.Text;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	internal static class BinaryParsingHelper
	{
		public static ushort GetWord(byte[] buf, ref int idx)
		{
			// C# evaluates operands left to right, so the high byte comes first: bytes 0x01 0x02
			// give 258 and idx moves forward by 2.
			return (ushort)((buf[idx++] << 8) + buf[idx++]);
		}

		public static uint GetDWord(byte[] buf, ref int idx)
		{
			// Four bytes, most significant first; 0x00 0x00 0x01 0x00 gives 256 and idx moves
			// forward by 4.
			return (uint)((buf[idx++] << 24) + (buf[idx++] << 16) + (buf[idx++] << 8) + buf[idx++]);
		}

		public static string GetString(byte[] buf, ref int idx, Encoding encoding)
		{
			ushort word = GetWord(buf, ref idx);
			// A zero length reads no bytes and gives null, so empty and absent strings come out
			// the same.
			if (word == 0)
			{
				return null;
			}
			int index = idx;
			// Moves the index past the string bytes before decoding, so the next read starts after
			// the string.
			idx += word;
			return encoding.GetString(buf, index, word);
		}
	}
}
