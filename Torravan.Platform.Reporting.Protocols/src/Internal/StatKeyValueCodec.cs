/*
 * Wraps a general KeyValueCodec and changes only how attribute "55" is sent over and read from the
 * connection. Every other attribute, and all XML, XDocument and log formatting, goes straight to
 * the wrapped codec. For "55", the collection is serialized with the configured encoding and with
 * length data, and a result longer than 65535 bytes gets two leading zero bytes, which the decoder
 * skips using the same length test. Configure sets the encoding and the UTF flags, and it also
 * passes the configuration on to the wrapped codec.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Torravan.Platform.Reporting.Protocols.Internal
{
	internal class StatKeyValueCodec : ICustomTypeCodec, IPrintable, IXDocumentCodec, IDisposable, IConfigurationSupport, IAttributeTypeCodec
	{
		/// <summary>
		/// Handles everything except the connection form of attribute "55". Dispose sets it to
		/// null, and the delegating methods use it without a check, so they need a codec that has
		/// not been disposed.
		/// </summary>
		private KeyValueCodec kvcodec = new KeyValueCodec();

		/// <summary>
		/// Passed to GetBytes when encoding attribute "55"; it stays false until a configuration
		/// sets "UTF_STRING".
		/// </summary>
		private bool useUtfSignature;

		/// <summary>
		/// Passed to Deserialize when decoding attribute "55"; it stays false until a configuration
		/// sets "wrap-utf-string".
		/// </summary>
		private bool wrapUtfString;

		/// <summary>
		/// Used for attribute "55" in both directions; only a non-empty "string-attribute-encoding"
		/// option replaces it.
		/// </summary>
		private Encoding encoding = Encoding.Default;

		private IConnectionConfiguration config;

		public object DecodeFromConnection(object value, AttributeInfo ai)
		{
			if (ai.Id == "55")
			{
				byte[] array = value as byte[];
				// A null value, a value that is not a byte array, or an empty array falls through
				// to the wrapped codec.
				if (array != null && array.Length > 0)
				{
					// Mirrors the encoder: a 70000-byte payload was sent as 70002 bytes with two
					// zero bytes in front, so 70002 > 65535 and reading starts at offset 2 for
					// 70000 bytes. A payload of at most 65535 bytes is read from offset 0.
					if (array.Length <= 65535)
					{
						return KeyValueCollectionSerializer.Deserialize(array, 0, array.Length, clone: true, encoding, wrapUtfString);
					}
					return KeyValueCollectionSerializer.Deserialize(array, 2, array.Length - 2, clone: true, encoding, wrapUtfString);
				}
			}
			return ((IAttributeTypeCodec)kvcodec).DecodeFromConnection(value, ai);
		}

		public void SetProtocolData(object protocolData)
		{
			((ICustomTypeCodec)kvcodec).SetProtocolData(protocolData);
		}

		public void SetMessage(IMessage message)
		{
			((ICustomTypeCodec)kvcodec).SetMessage(message);
		}

		public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			KeyValueCollection keyValueCollection = customTypeObject as KeyValueCollection;
			if (id == "55")
			{
				byte[] bytes = KeyValueCollectionSerializer.GetBytes(keyValueCollection, encoding, includeDataLen: true, useUtfSignature);
				// Payloads up to 65535 bytes are sent unchanged.
				if (bytes.Length <= 65535)
				{
					return transport.OnAttribute(transportState, id, bytes);
				}
				// The new array starts zeroed, so copying the payload to offset 2 leaves two zero
				// bytes in front that the decoder skips.
				byte[] array = new byte[bytes.Length + 2];
				Buffer.BlockCopy(bytes, 0, array, 2, bytes.Length);
				return transport.OnAttribute(transportState, id, array);
			}
			return ((ICustomTypeCodec)kvcodec).EncodeForConnection(customTypeObject, id, transport, transportState);
		}

		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			((ICustomTypeCodec)kvcodec).EncodeToXml(customTypeObject, ref attributeElement);
		}

		public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			return ((ICustomTypeCodec)kvcodec).DecodeFromXml(attributeElement, ai);
		}

		public string GetLogType()
		{
			return ((IPrintable)kvcodec).GetLogType();
		}

		public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
		{
			((IPrintable)kvcodec).AppendLogValue(buf, customTypeObject, ident, truncate, hide);
		}

		public void EncodeToXDocument(object customTypeObject, ref XElement attributeElement)
		{
			((IXDocumentCodec)kvcodec).EncodeToXDocument(customTypeObject, ref attributeElement);
		}

		public object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
		{
			return ((IXDocumentCodec)kvcodec).DecodeFromXDocument(attributeElement, ai);
		}

		public void Dispose()
		{
			kvcodec.Dispose();
			kvcodec = null;
		}

		public void Configure(IConnectionConfiguration cfg)
		{
			config = cfg;
			ApplyConfiguration();
		}

		private void ApplyConfiguration()
		{
			if (config != null)
			{
				// Encoding.GetEncoding throws if the name is not a known encoding, and Configure
				// then fails.
				string option = config.GetOption("string-attribute-encoding");
				if (option != null && option.Length > 0)
				{
					encoding = Encoding.GetEncoding(option);
				}
				useUtfSignature = config.GetBoolean("UTF_STRING", false);
				wrapUtfString = config.GetBoolean("wrap-utf-string", false);
				// After Dispose the wrapped codec is null, so only this object's own flags are
				// updated.
				if (kvcodec != null)
				{
					kvcodec.Configure(config);
				}
			}
		}

		public IConnectionConfiguration Configuration => config;
	}
}
