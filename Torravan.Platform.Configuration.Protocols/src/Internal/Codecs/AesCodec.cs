/*
 * Encrypts and decrypts string attributes with a shared AesUtility as they go to and come from the
 * connection, and shows them as asterisks in logs. The AesUtility comes from protocol data that
 * implements IAesUtilityStorage, and the text encoding is set through IEncodingSupport. While no
 * AesUtility is present, values pass through unchanged.
 */
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Security.Cryptography;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.ConfServer;


namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
	class AesCodec: IAttributeTypeCodec,
					ICustomTypeCodec,
					IPrintable,
					IEncodingSupport
	{
		private const string AesString = "AesString";
		private const string UserPassword = "UserPassword";
		private const string NewUserPassword = "NewUserPassword";

		private AesUtility aes = null;
		private Encoding encoding = null;

		#region IAttributeTypeCodec Members

		/// <summary>
		/// Null stays null; without an AesUtility the wire string is returned as is, otherwise it
		/// is decrypted with the current encoding.
		/// </summary>
		object IAttributeTypeCodec.DecodeFromConnection(object obj, AttributeInfo ai)
		{
            if (obj == null)
				return null;

			if (this.aes == null)
			{
				return (string)obj;
			}
			else
			{
				return this.aes.Decrypt((string)obj, this.encoding);
			}
		}

        object ICustomTypeCodec.EncodeForConnection(object obj, string id, Torravan.Platform.Commons.Connection.IMessageTransport transport, object transportState)
		{
			// Does the reverse of DecodeFromConnection: it encrypts only when an AesUtility is
			// present and passes null to the transport as null.
			return transport.OnAttribute(transportState, id, obj != null ? (aes != null ? aes.Encrypt((string)obj, encoding) : (string)obj) : null);
		}

		void ICustomTypeCodec.EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			// XML encoding and decoding write and read the plain text with no encryption.
			attributeElement.InnerText = (string)customTypeObject;
		}

		object ICustomTypeCodec.DecodeFromXml(XPathNavigator xmlNav, AttributeInfo ai)
		{
			return xmlNav.Value;
		}

		#endregion

		#region ICustomTypeCodec Members

		void ICustomTypeCodec.SetProtocolData(object protocolData)
		{
			// Any other protocol data type leaves the current AesUtility unchanged.
			if (protocolData is AesCodec.IAesUtilityStorage)
			{
				aes = ((IAesUtilityStorage)protocolData).ConfAesUtility;
			}
		}

		void ICustomTypeCodec.SetMessage(IMessage message)
		{
		}

		#endregion

		#region IPrintable Members

		string IPrintable.GetLogType()
		{
			return AesCodec.AesString;
		}

		void IPrintable.AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
		{
			// Writes asterisks for any non-null value whatever hide and truncate say; a null value
			// adds only the newline.
			buf.Append(customTypeObject != null ? "********" : null);
			buf.Append("\n");
		}

		#endregion

		#region IEncodingSupport Members

		void Torravan.Platform.Commons.Protocols.Internal.IEncodingSupport.SetEncoding(Encoding encoding)
		{
			this.encoding = encoding;
		}

		#endregion

		public interface IAesUtilityStorage
		{
			AesUtility ConfAesUtility { get; set; }
		}

		public AesCodec()
		{
		}
	}
}
