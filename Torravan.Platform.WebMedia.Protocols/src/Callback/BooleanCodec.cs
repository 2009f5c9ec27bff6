using Torravan.Platform.Commons.Collections;
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection;


namespace Torravan.Platform.WebMedia.Protocols.Callback {
	/// <summary>
    /// This class encodes and decodes the boolean type
    /// </summary>
	internal class BooleanCodec : IAttributeTypeCodec, ICustomTypeCodec, IPrintable
	{
		/// <summary>
		/// Places the protocol data provided by the protocol factory with this
		/// particular codec instance.
		/// </summary>
		public void SetProtocolData(object protocolData) { }

		/// <summary>
		/// Sets the enclosing message.
		/// </summary>
		public void SetMessage(IMessage message) { }

		/// <summary>
		/// Encodes the boolean attribute type for binary connection
		/// </summary>
		/// <param name="customTypeObject">A message attribute value as a Boolean</param>
		/// <param name="id">A message identifier</param>
		/// <param name="transport">A message transport</param>
		/// <param name="transportState">A transport attribute</param>
		public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			if (customTypeObject != null)
			{
				// true is sent as "1" and false as "0". A null value sends no attribute.
				string val = ((bool)customTypeObject) ? "1" : "0";
				transport.OnAttribute(transportState, id, val);
			}
			return transportState;
		}

		/// <summary>
		/// Encodes an attribute value in XML protocol format.
		/// </summary>
		/// <param name="customTypeObject">A message attribute value.</param>
		/// <param name="attributeElement">An appropriate XML element to save to.</param>
		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			if (customTypeObject != null)
			{
				// A null value leaves the element text untouched.
				attributeElement.InnerText = ((bool)customTypeObject) ? "1" : "0";
			}
		}

		/// <summary>
		/// Decodes the attribute from the XML protocol format
		/// </summary>
		/// <param name="attributeElement">Attribute data</param>
		/// <param name="ai">Attribute info</param>
		/// <returns>Decoded attribute</returns>
		public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			if (ai != null)
			{
				// Only the exact text "1" decodes as true. "true", "TRUE" or " 1" all decode as
				// false.
				return ((attributeElement.Value == "1") ? true : false);
			}
			return null;
		}

		/// <summary>
		/// Returns a string representation of the type, used by the internal
		/// lazy logging.
		/// </summary>
		public string GetLogType() { return "bool"; }

		/// <summary>
		/// Implement this method to lazy print protocol message attributes.
		/// </summary>
		/// <param name="buf">A prountable buffer</param>
		/// <param name="customTypeObject">A message attribute value</param>
		public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
		{
			if (customTypeObject != null)
			{
				// The log shows True or False, not the "1"/"0" wire form.
				buf.Append((bool)customTypeObject);
				buf.Append("\n");
			}
		}

		/// <summary>
		/// Decodes the boolean attribute from binary connection
		/// </summary>
		/// <param name="value">A message attribute value</param>
		/// <param name="ai">Attribute info</param>
		public object DecodeFromConnection(object value, AttributeInfo ai)
		{
			// No AttributeInfo check here, unlike DecodeFromXml. A non-string value yields null.
			if (value is string)
			{
				return ((string)value == "1") ? true : false;
			}
			return null;
		}
	}
}
