/*
 * Converts AttributeList values between their object, XML and binary wire forms for the
 * message-server protocol. On the way out, EncodeForConnection packs the list into a
 * length-prefixed byte block and hands it to the transport as three attributes. On the way in,
 * OnMessageStart records the message, and OnMessageEnd unpacks the byte block found in its
 * EntryData property back into a list stored under Attributes. DecodeFromXml and EncodeToXml map
 * the list to and from KeyValue child elements that carry a key attribute. The text encoding used
 * for packing and unpacking is shared state set by Configure, so both directions depend on the
 * same configuration.
 */
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Utilities;

namespace Torravan.Platform.Management.Protocols.MessageServer.Internal
{
	internal class AttributeListCodec : ICustomPackager, ICustomTypeCodec, IPrintable, IConfigurationSupport
	{
		private const string DataFormatAttribute = "inner.17";
		private const string DataLengthAttribute = "inner.10";
		private const string DataAttribute = "inner.12";

		private const string ListAttribute = "Attributes";

		private const string EntryDataAttribute = "EntryData";
		private const string EntryDataFormatAttribute = "EntryDataFormat";

		private Encoding _encoding = Encoding.Default;
		private IConnectionConfiguration _config;
		private IMessage _message;

		/// <summary>
		/// Only an element named Attributes is decoded; any other element gives null. Each child
		/// becomes one entry, and an element with no children gives an empty list. A repeated key
		/// makes Dictionary.Add throw.
		/// </summary>
		public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			if (attributeElement.Name == ListAttribute)
			{
				AttributeList attrList = new AttributeList();

				if (!attributeElement.MoveToFirstChild())
					return attrList;

				do
				{
					var key = attributeElement.GetAttribute("key", "");
					attrList.Add(key, attributeElement.Value);
				}
				while (attributeElement.MoveToNext());

				return attrList;
			}

			return null;
		}

		/// <summary>
		/// Objects that are not lists emit nothing. The transport must implement
		/// IMessageStructureHandler or the cast throws, and the state object is passed back
		/// unchanged.
		/// </summary>
		public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			if (customTypeObject is AttributeList)
			{
				byte[] bytes = PackAttributes((AttributeList) customTypeObject);
				var handler = (IMessageStructureHandler) transport;
				handler.OnAttribute(transportState, DataFormatAttribute, 2);
				handler.OnAttribute(transportState, DataLengthAttribute, bytes.Length);
				handler.OnAttribute(transportState, DataAttribute, bytes);
			}

			return transportState;
		}

		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			if (customTypeObject is AttributeList)
			{
				var attrList = (AttributeList) customTypeObject;
				foreach (var pair in attrList)
				{
					var pairElement = attributeElement.OwnerDocument.CreateElement("KeyValue",
						attributeElement.NamespaceURI);

					XmlAttribute attrKey = attributeElement.OwnerDocument.CreateAttribute("key");
					attrKey.Value = pair.Key;

					pairElement.Attributes.Append(attrKey);
					pairElement.AppendChild(attributeElement.OwnerDocument.CreateTextNode(pair.Value));
					attributeElement.AppendChild(pairElement);
				}
			}
			else
				throw new System.ArgumentException("Invalid type");
		}

		public void SetMessage(IMessage message)
		{
			_message = message;
		}

		public void SetProtocolData(object protocolData)
		{
		}

		#region Internal properties and methods

		/// <summary>
		/// Every length is stored big-endian in two bytes. The layout is the total size, then the
		/// entry count, then for each entry a zero byte, the name length, the NUL-terminated name,
		/// the value length and the NUL-terminated value. With a one-byte-per-char encoding,
		/// {"a":"bc"} gives 4 + 5 + 1 + 2 + 2×1 = 14 bytes: 0,14,0,1, 0,0,2,'a',0, 0,3,'b','c',0.
		/// Only the low 16 bits of each size are stored.
		/// </summary>
		internal byte[] PackAttributes(AttributeList al)
		{
			const int headerLen = 4;

			var len = headerLen;

			// This is the byte size of one NUL terminator in the current encoding, which is more
			// than one byte in encodings such as UTF-16.
			int n = _encoding.GetBytes("\0").Length;
			foreach (var pair in al)
			{
				len += 5 + _encoding.GetByteCount(pair.Key) + _encoding.GetByteCount(pair.Value) + 2*n;
			}

			var bytes = new byte[len];

			bytes[0] = (byte)((len >> 8) & 0x0FF);
			bytes[1] = (byte)(len & 0x0FF);

			bytes[2] = (byte)((al.Count >> 8) & 0x0FF);
			bytes[3] = (byte)(al.Count & 0x0FF);

			int pos = 4;
			foreach (var pair in al)
			{
				var key = pair.Key;
				var value = pair.Value;

				var bNam = _encoding.GetBytes(key.EndsWith("\0") ? key : key + "\0");
				int nl = bNam.Length;
				var bVal = _encoding.GetBytes(value.EndsWith("\0") ? value : value + "\0");
				int vl = bVal.Length;

				bytes[pos] = 0;
				bytes[pos + 1] = (byte)((nl >> 8) & 0x0FF);
				bytes[pos + 2] = (byte)(nl & 0x0FF);
				System.Buffer.BlockCopy(bNam, 0, bytes, pos + 3, nl);
				pos += 3 + nl;
				bytes[pos] = (byte)((vl >> 8) & 0x0FF);
				bytes[pos + 1] = (byte)(vl & 0x0FF);
				System.Buffer.BlockCopy(bVal, 0, bytes, pos + 2, vl);
				pos += 2 + vl;
			}

			return bytes;
		}

		#endregion

		#region IPrintable Members

		public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
		{
			if (customTypeObject is AttributeList)
				((AttributeList) customTypeObject).ToString(buf, ident, truncate, hide);
		}

		public string GetLogType()
		{
			return "AttrList";
		}

		#endregion

		#region ICustomTypeCodec Members

		public IConnectionConfiguration Configuration
		{
			get { return _config; }
		}

		/// <summary>
		/// A missing or empty string-attribute-encoding option keeps the previous encoding, which
		/// is Encoding.Default unless it was changed.
		/// </summary>
		public void Configure(IConnectionConfiguration cfg)
		{
			_config = cfg;
			if (_config != null)
			{
				var encName = _config.GetOption("string-attribute-encoding");
				if (encName != null && encName.Length > 0)
					_encoding = EncodingUtil.GetEncoding(encName);
			}
		}

		public void OnMessageStart(IMessage message)
		{
			_message = message;
		}

		public void OnAttribute(string id, object value)
		{
		}

		/// <summary>
		/// Runs only for messages whose EntryDataFormat is LogAttributes and whose EntryData is a
		/// byte array of at least four bytes. The size in bytes 0–1 is not read; the count in bytes
		/// 2–3 drives the loop, so the 14-byte example in PackAttributes decodes back to
		/// {"a":"bc"}.
		/// </summary>
		public void OnMessageEnd()
		{
			if (_message != null)
			{
				var dataFormat = ((IDataSupport)_message).Properties[EntryDataFormatAttribute];
				if (dataFormat != null && (LogDataFormat)dataFormat == LogDataFormat.LogAttributes)
				{
					var entryData = ((IDataSupport)_message).Properties[EntryDataAttribute];
					if (entryData is byte[])
					{
						var bytes = (byte[])entryData;
						if (bytes.Length > 3)
						{
							int pos = 4;
							int listLen = (bytes[2] << 8) + bytes[3];

							var attrList = new AttributeList();
							for(int i = 0; i < listLen; i++)
							{
								// Requires the zero marker byte plus two length bytes before
								// reading. Each later check keeps every read inside the array, so
								// bad data raises ProtocolException rather than an index error.
								if (pos + 3 > bytes.Length)
									throw new ProtocolException("Attribute list data is truncated");

								pos++;

								int len = (bytes[pos] << 8) + bytes[pos + 1];
								if (len > bytes.Length - pos - 2)
									throw new ProtocolException("Attribute list data is truncated");
								var key = _encoding.GetString(bytes, pos + 2, len);
								var lenKey = key.Length;
								// Strips the terminators written by PackAttributes; TrimEnd
								// removes every trailing NUL, not just one.
								if (lenKey > 0 && key.EndsWith("\0"))
									key = key.TrimEnd(new char[] {'\0'});

								pos += 2 + len;
								if (pos + 2 > bytes.Length)
									throw new ProtocolException("Attribute list data is truncated");
								len = (bytes[pos] << 8) + bytes[pos + 1];
								if (len > bytes.Length - pos - 2)
									throw new ProtocolException("Attribute list data is truncated");
								var value = _encoding.GetString(bytes, pos + 2, len);
								var lenVal = value.Length;
								if (lenVal > 0 && value.EndsWith("\0"))
									value = value.TrimEnd(new char[] {'\0'});

								attrList.Add(key, value);

								pos += 2 + len;
							}

							((IDataSupport) _message).Properties[ListAttribute] = attrList;
							((IDataSupport) _message).Properties.Remove(EntryDataAttribute);
						}
					}
				}
			}
		}

		#endregion
	}
}
