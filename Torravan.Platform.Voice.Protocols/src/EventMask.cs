using System;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;

#region Class EventMask

namespace Torravan.Platform.Voice.Protocols.TServer
{
	/// <summary>
	/// Fixed 64-byte bit set, giving bit numbers 0..511; bit nn lives in byte nn/8 at position
	/// nn%8, least significant first.
	/// </summary>
	[Serializable]
	public class EventMask : IDisposable 
	{
		internal const int TMaskLength = 64;
		byte[] mask = new byte[TMaskLength];

		#region Constructors 

		/// <summary>
		/// Creates new empty EventMask
		/// </summary>
		public EventMask()
		{
		}

		/// <summary>
		/// Creates new EventMask that contains bits staring from offset in byte array <c>b</c>
		/// </summary>
		/// <param name="b">Bytes that store mask</param>
		/// <param name="offset">Position of mask in byte array b</param>
		public EventMask(byte[] b, int offset)
		{
			// Null input or an offset at or past the end yields an all-clear mask rather than an
			// error.
			if (b == null || b.Length <= offset)
			{
				return;
			}
			// Short input is copied partially and the remaining bytes stay zero, e.g. 10 bytes
			// from offset 4 fills bytes 0..5.
			int copylen = Math.Min(TMaskLength, b.Length - offset);
			Array.Copy(b, offset, mask, 0, copylen);
		}
		#endregion

		/// <summary>
		/// Sets all possible bits in event mask
		/// </summary>
		public void SetAll()
		{
			for (int i = 0; i < mask.Length; i++)
			{
				mask[i] = (byte)0xFF;
			}
		}

		/// <summary>
		/// Clears all bits in event mask
		/// </summary>
		public void ClearAll()
		{
			for (int i = 0; i < mask.Length; i++)
			{
				mask[i] = (byte)0;
			}
		}

		/// <summary>
		/// Sets bit nn in mask
		/// </summary>
		/// <param name="nn">Bit number.  Can be 0..511</param>
		public void Set(int nn)
		{
			ThrowOutOfRange(nn);
			// Example: nn = 13 selects byte 1, bit 5, mask 0x20.
			int bit = nn%8;
			byte b = (byte)(1 << bit);

			mask[nn/8] |= b;
		}

		/// <summary>
		/// Clears bit nn in mask
		/// </summary>
		/// <param name="nn">Bit number.  Can be 0..511</param>
		public void Clear(int nn)
		{
			ThrowOutOfRange(nn);
			int bit = nn%8;
			byte b = (byte) (1 << bit);

			mask[nn/8] &= (byte) ~b;
		}

		/// <summary>
		/// Checks if bit nn in mask is set
		/// </summary>
		/// <param name="nn">Bit number.  Can be 0..511</param>
		public bool IsSet(int nn)
		{
			ThrowOutOfRange(nn);
            int bit = nn%8;
			byte b = (byte)(1 << bit);

			return (mask[nn/8] & b) != 0;
		}

		private void ThrowOutOfRange(int nn)
		{
			if (nn < 0 || nn >= TMaskLength*8)
			{
				throw new ArgumentOutOfRangeException("nn", nn, "Bit number is out of range. Can be 0.." + (TMaskLength * 8 - 1));
			}
		}

		/// <summary>
		/// Returns the live array, so changes by the caller alter this mask.
		/// </summary>
		public byte[] GetBytes()
		{
			return mask;
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is EventMask)) return false;
			byte[] compare = ((EventMask)obj).mask;
			for (int i = 0; i < TMaskLength; i++)
			{
				if (compare[i] != mask[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Folds the digest four bytes at a time, little-endian, into the type hash, so equal masks
		/// give equal hashes, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			byte[] md5 = HashCalculator.ComputeHash(mask);
			int hashCode = typeof(EventMask).GetHashCode();
			for (int i = 0; i < md5.Length/4; i++)
			{
				int num = md5[4*i];
				num |= md5[4*i + 1] << 8;
				num |= md5[4*i + 2] << 0x10;
				num |= md5[4*i + 3] << 0x18;
				hashCode ^= num;
			}
			return hashCode;
		}

		public override String ToString()
		{
			return ToString(this, true, true);
		}

		public String ToString(Object obj, bool hide, bool truncate)
		{
			if (obj is EventMask)
			{
				return AttributeInfo.FormatSimpleType((obj as EventMask).GetBytes(), truncate, null);
			}
			else
			{
				return String.Empty;
			}
		}

		public void Dispose()
		{
			mask = null;
		}
	}
}
#endregion
