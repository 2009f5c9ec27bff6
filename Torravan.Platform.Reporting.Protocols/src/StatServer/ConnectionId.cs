using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	/// <summary>
	/// Connection id.
	/// </summary>
	[XmlCodec(typeof(ConnectionId.XmlCodec))]
	[Serializable]
	public sealed class ConnectionId
	{
		/// <summary>
		/// Number of bytes of the connection id.
		/// </summary>
		private static int ConnIdLength = 8;

		/// <summary>
		/// Connection id bytes.
		/// </summary>
		private byte[] connId;

		#region ctors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ConnectionId()
		{
			// create new connection id.
			connId = new byte[ConnIdLength];
		}
		
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="connectionId">Other connection id.</param>
		public ConnectionId(ConnectionId connectionId)
		{
			connId = (byte[])connectionId.connId.Clone();
		}

		/// <summary>
		/// Constructor from buffer.
		/// </summary>
		/// <param name="buf">Buffer containing the data.</param>
		/// <param name="offset">Offset from where read should be retrieved.</param>
		public ConnectionId(byte[] buf, int offset): this()
		{
			Array.Copy(buf, offset, connId, 0, ConnIdLength);
		}
  
		
		/// <summary>
		/// Construct from StatServer message binary.
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="offset"></param>
		/// <returns>ConnectionId</returns>
		public static ConnectionId ParseFromStatServer(byte[] buf, int offset)
		{
			// The caller must make sure that offset + 8 bytes are available in buf.
			ConnectionId connid            = new ConnectionId();
			// Convert to network byte order from little endian.
			connid.connId[0] = buf[offset + 3];
			connid.connId[1] = buf[offset + 2];
			connid.connId[2] = buf[offset + 1];
			connid.connId[3] = buf[offset];
			connid.connId[4] = buf[offset + 7];
			connid.connId[5] = buf[offset + 6];
			connid.connId[6] = buf[offset + 5];
			connid.connId[7] = buf[offset + 4];

			return connid;
		}

		/// <summary>
		/// Constructor from string.
		/// </summary>
		/// <param name="connectionId"></param>
		public ConnectionId(string connectionId) : this()
		{
			byte byte_connid = 0;
			long long_connid;
			try
			{
				// The string is read as up to 16 hex digits, big-endian into the 8 bytes.
				long_connid = long.Parse(connectionId, NumberStyles.HexNumber);
			}
			catch (Exception) // may have more then 16 digits (perhaps we have flags?)
			{
				// In the fallback path the first hex digit is taken as a flag value and the
				// remaining 16 digits as the ID. For example, "3" followed by 16 digits gives
				// flags 3.
				long_connid = long.Parse(connectionId.Substring(1), NumberStyles.HexNumber);
				byte_connid = byte.Parse(connectionId.Substring(0,1), NumberStyles.HexNumber);				
			}
			// The bytes are filled from last to first, so byte 0 holds the most significant byte,
			// the same as ToLong reads it back.
			for(int i=ConnIdLength-1; i>=0 ;i--)
			{
                this.connId[i] = (byte) (long_connid);
				long_connid >>=8;
			}
			// put flags into two high bits of first byte shifted by 4 bits
			this.connId[0] |= (byte) (byte_connid<<4);
		}


		/// <summary>
		/// Constructor from long
		/// </summary>
		/// <param name="connectionId">Connection Id</param>
		public ConnectionId(long connectionId) : this()
		{
			for(int i=ConnIdLength-1; i>=0 ;i--)
			{
				this.connId[i] = (byte) (connectionId);
				connectionId >>=8;
			}
		}
		#endregion


		/// <summary>
		/// Convert to long.
		/// </summary>
		/// <returns>Long representation.</returns>
		public long ToLong()
		{
			int index = 0;
			unchecked
			{
				// The unchecked ulong sum reverses the long constructor, so
				// ConnectionId(x).ToLong() returns x, including negative values.
				return (long)((((ulong)connId[index++]) << 56)     
					+ (((ulong)connId[index++]) << 48)
					+ (((ulong)connId[index++]) << 40)
					+ (((ulong)connId[index++]) << 32)
					+ (((ulong)connId[index++]) << 24)
					+ (((ulong)connId[index++]) << 16)
					+ (((ulong)connId[index++]) << 8)
					+ (((ulong)connId[index++]) & 0xFF));
			}
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>A String that represents the current Object.</returns>
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			for(int pos=0; pos< ConnIdLength; pos++)
			{
				// This prints 16 uppercase hex digits with leading zeros, for example
				// 00000000000000FF, which the string constructor parses back.
				sb.Append(connId[pos].ToString("X2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Determines whether two instances of ConnectionId are equals
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		/// <remarks>To test a connection ID as a string, cast it to a string before comparing it.</remarks>
		public override bool Equals(object o)
		{
			if (!(o is ConnectionId)) 
			{
				return false;
			}
			else
			{
				return ToLong() == ((ConnectionId)o).ToLong();
			}
		}

		/// <summary>
		/// Returns a hash code for the current Object.
		/// </summary>
		public override Int32 GetHashCode()
		{
			int hash = 7;
			for(int pos=0; pos < ConnIdLength; pos++)
			{
				// This is a polynomial hash over the 8 bytes with seed 7 and multiplier 23.
				// Integer overflow wraps, because the default context is unchecked.
				hash = 23 * hash + connId[pos];
			}
			return hash;
		}

		/// <summary>
		/// XmlCodec
		/// </summary>
		private class XmlCodec : ICustomTypeCodec, IPrintable
		{
			#region interface methods.

			public void SetProtocolData(object protocolData) { }
			public void SetMessage(IMessage message) { }

			public object EncodeForConnection(object customTypeObject, 
				string id, 
				IMessageTransport transport, 
				object transportState)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
			{
				if (customTypeObject is ConnectionId)
				{
					XmlDocument xDoc		= attributeElement.OwnerDocument;
					attributeElement.AppendChild(xDoc.CreateTextNode(customTypeObject.ToString()));
				}
			}

			public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
			{
				return new ConnectionId(attributeElement.Value);
			}

			public string GetLogType() { return "long"; }

			public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			#endregion
		}
		
	}
}
