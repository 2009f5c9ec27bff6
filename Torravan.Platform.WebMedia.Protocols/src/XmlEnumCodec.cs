using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Runtime.InteropServices;
 
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.WebMedia.Protocols
{
	/// <summary>
	/// Generic codec for all enumeration fields used in the XML protocol.
	/// It is able to map UpperCase string name to the TEnum enumerator and otherwise.
	/// </summary>
	internal class XmlEnumCodec : IAttributeTypeCodec, ICustomTypeCodec, IPrintable, IDisposable
	{
		/// <summary>
		/// Set by SetMessage and cleared by Dispose; no other member here reads it.
		/// </summary>
		private IMessage curMsg;

		/// <summary>
		/// Converts enum values to the protocol string.
		/// </summary>
		protected virtual String FromEnumToString(Object customTypeObject)
		{
			// The default wire form is the upper-cased enum name, e.g. KeepAlive becomes
			// "KEEPALIVE". Subclasses override this when the protocol tag differs, as with
			// underscores.
			return customTypeObject.ToString().ToUpper();
		}

		#region IPrintable Members
		/// <summary>
		/// Implement this methods to lazy print protocol message attributes.
		/// </summary>
		public virtual void AppendLogValue(StringBuilder buf, object customTypeObject, int shift, bool truncate, bool hide)
		{
			if (customTypeObject != null)
			{
				buf.Append(FromEnumToString(customTypeObject));
				// Each logged value is terminated by a newline.
				buf.Append("\n");
			}
		}
		#endregion

		#region IAttributeTypeCodec Members
		/// <summary>
		/// Encodes the enumeration attribute for binary connection
		/// </summary>
		/// <param name  =  "customTypeObject"> </param>
		/// <param name  =  "id"> </param>
		/// <param name  =  "transport"> </param>
		/// <param name  =  "transportState"> </param>
		/// <returns> </returns>
		public virtual Object EncodeForConnection(Object customTypeObject
			, String id
			, IMessageTransport transport
			, Object transportState)
		{
			// A null value emits no attribute at all, rather than an empty one.
			if (customTypeObject != null)
				transport.OnAttribute(transportState, id, FromEnumToString(customTypeObject));
			return transportState;
		}

		/// <summary>
		/// Decodes the enumeration attribute from binary connection
		/// </summary>
		/// <param name  =  "value"> </param>
		/// <param name  =  "ai"> </param>
		/// <returns> </returns>
		public virtual Object DecodeFromConnection(Object value, AttributeInfo ai)
		{
			if ((ai != null) && value is string)
			{
				// The case-insensitive parse lets the upper-cased wire form round-trip to the enum
				// constant. A name that matches no constant makes Enum.Parse throw
				// ArgumentException.
				return Enum.Parse(ai.Type, (string)value, true);
			}
			return null;
		}

		/// <summary>
		/// Returns a string representation of the type, used by the internal
		/// lazy logging. In fact returns "str"
		/// </summary>
		public virtual String GetLogType()
		{
			return "str";
		}

		/// <summary>
		/// Decodes the attribute from the XML protocol format
		/// </summary>
		/// <param name  =  "attributeElement"> Attribute data </param>
		/// <param name  =  "ai"> Attribute info </param>
		/// <returns> Decoded attribute, i.e. the enum value of AttributeInType </returns>
		public virtual Object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			// Like DecodeFromConnection, this uses the case-insensitive parse and throws on
			// unknown names.
			if (ai != null)
			{
				return Enum.Parse(ai.Type, attributeElement.Value, true);
			}
			return null;
		}

		/// <summary>
		/// Encodes an attribute value in XML protocol format.
		/// </summary>
		/// <param name  =  "customTypeObject"> A enum value instance </param>
		/// <param name  =  "attributeElement"> XML element to store the value </param>
		public virtual void EncodeToXml(Object customTypeObject, ref XmlElement attributeElement)
		{
			// The XML form uses ToString directly, not FromEnumToString, so it keeps the enum's
			// own casing.
			string output = customTypeObject.ToString();
			attributeElement.InnerText = output;
		}

		/// <summary>
		/// Sets the enclosing message.
		/// </summary>
		public virtual void SetMessage(IMessage message)
		{
			curMsg = message;
		}

		/// <summary>
		/// Places the protocol data provided by the protocol factory with this
		/// particular codec instance.
		/// </summary>
		public virtual void SetProtocolData(Object protocolData)
		{
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			curMsg = null;
		}

		#endregion
	}
}
