/*
 * Holds an 8-byte connection identifier in big-endian order and converts it to and from a long and
 * a 16-digit hex string. The copy constructor clones another instance's array. The other
 * constructors start from a zeroed array and fill it from a buffer slice, a parsed hex string or a
 * long. Equality and hash code come from the byte values, so equal ids built from different
 * sources match as dictionary keys.
 */
using System;
using System.Text;

#region Class ConnectionId

namespace Torravan.Platform.Voice.Protocols.TServer
{
	[Serializable]
	public sealed class ConnectionId : IDisposable 
	{
		private static int ConnIdLength = 8;
		private byte[] connId;

		#region Constructors 

		public ConnectionId()
		{
			connId = new byte[ConnIdLength];
		}

		public ConnectionId(ConnectionId copy)
		{
			connId = (byte[])copy.connId.Clone();
		}

		public ConnectionId(byte[] buf, int offset) : this()
		{
			Array.Copy(buf, offset, connId, 0, ConnIdLength);
		}

		/// <summary>
		/// Parses the whole text as hex first. If that throws, for example on a 17-digit string,
		/// the first digit is parsed separately and ORed into the top four bits of byte 0. For
		/// "30000000000000001", lConnID is 1 and bGen is 3, which gives the bytes 30 00 00 00 00 00
		/// 00 01.
		/// </summary>
		public ConnectionId(string strTConnID) : this()
		{
			long lConnID;
			byte bGen = 0;
			try
			{
				lConnID = long.Parse(strTConnID, System.Globalization.NumberStyles.HexNumber);
			}
			catch (Exception)
			{
				lConnID = long.Parse(strTConnID.Substring(1), System.Globalization.NumberStyles.HexNumber);
				bGen = byte.Parse(strTConnID.Substring(0, 1), System.Globalization.NumberStyles.HexNumber);
			}

			for (int i = ConnIdLength - 1; i >= 0; i--)
			{
				connId[i] = (byte) lConnID;
				lConnID >>= 8;
			}
			connId[0] |= (byte)(bGen << 4);
		}

		public ConnectionId(long lConnID) : this()
		{
			for (int i = ConnIdLength - 1; i >= 0; i--)
			{
				connId[i] = (byte)lConnID;
				lConnID >>= 8;
			}
		}
		#endregion

		public long ToLong()
		{
			int pos = 0;
			long i = (((0xFFL & connId[pos++]) << 56)) |
				(((0xFFL & connId[pos++]) << 48)) |
				(((0xFFL & connId[pos++]) << 40)) |
				(((0xFFL & connId[pos++]) << 32)) |
				(((0xFFL & connId[pos++]) << 24)) |
				(((0xFFL & connId[pos++]) << 16)) |
				(((0xFFL & connId[pos++]) << 8)) |
				((0xFFL & connId[pos++]));
			return (long)i;
		}

		public override string ToString()
		{
			StringBuilder si = new StringBuilder();
			for (int i = 0; i < ConnIdLength; i++)
			{
				si.Append(connId[i].ToString("X2"));
			}

			return si.ToString();
		}

		public override bool Equals(Object o)
		{
			if (!(o is ConnectionId)) return false;

			ConnectionId connId = (ConnectionId)o;
			for (int i = 0; i < ConnIdLength; i++)
			{
				if (this.connId[i] != connId.connId[i]) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 7;
			for (int i = 0; i < ConnIdLength; i++)
			{
				hash = 23 * hash + connId[i];
			}
			return hash;
		}

		public void Dispose()
		{
			connId = null;
		}
	}
}
#endregion
