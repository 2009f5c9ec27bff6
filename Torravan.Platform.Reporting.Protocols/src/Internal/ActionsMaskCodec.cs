/*
 * Converts ActionsMask objects for the wire, for XML and for logs. On the wire it hands the mask's
 * raw byte array to the transport under the given id. In XML it writes a "type" attribute holding
 * the runtime class name and puts the bytes in as Base64 text. Decoding reverses this by picking
 * the subclass from that attribute, then loading the bytes into it. A type name outside the four
 * the decoder matches decodes to null.
 */
using System;
using System.Xml;
using System.Text;
using System.Xml.XPath;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.Internal
{
	internal class ActionsMaskCodec : ICustomTypeCodec, IPrintable
	{
		public void SetProtocolData(object protocolData)
		{ }
		
		public void SetMessage(IMessage message) { }
		
		public object EncodeForConnection(object customTypeObject, 
			string id, 
			IMessageTransport transport, 
			object transportState)
		{
			// An object that is not an ActionsMask is skipped, and the transport state is handed
			// back unchanged.
			if (customTypeObject is Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask)
			{
        Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask actionsMask = 
          (Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask)customTypeObject;
        // GetMask returns the mask's own internal array, so the transport reads the live bytes.
        byte[] buf = actionsMask.GetMask();
				return transport.OnAttribute(transportState, id, buf);
			}
			return transportState;
		}

		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			if (customTypeObject == null)
			{
				return;
			}

			XmlDocument xDoc		= attributeElement.OwnerDocument;
			Type customObjectType	= customTypeObject.GetType();
		
			// Add type attribute
			XmlAttribute xAttr = xDoc.CreateAttribute("type");
			// Name rather than FullName, so the value is a short name such as "DnActionsMask",
			// which is the form DecodeFromXml compares against.
			xAttr.Value = customObjectType.Name;
			attributeElement.Attributes.Append(xAttr);
			
			// Convert actions mask into array representation
			Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask mask
				= customTypeObject as Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask;
			byte[] buf = mask.GetMask();
			attributeElement.AppendChild(xDoc.CreateTextNode(Convert.ToBase64String(buf)));
		}

		public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			string typeAttr = attributeElement.GetAttribute("type", string.Empty);
			Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask mask = null;
			if (typeAttr == "DnActionsMask")
			{
				mask = new Torravan.Platform.Reporting.Protocols.StatServer.DnActionsMask();
			}
			else if (typeAttr == "CampaignActionsMask")
			{
				mask = new Torravan.Platform.Reporting.Protocols.StatServer.CampaignActionsMask();
			}
			else if (typeAttr == "RoutePointActionsMask")
			{
				mask = new Torravan.Platform.Reporting.Protocols.StatServer.RoutePointActionsMask();
			}
			else if (typeAttr == "MediaActionsMask")
			{
				mask = new Torravan.Platform.Reporting.Protocols.StatServer.MediaActionsMask();
			}
			else
			{
				return null; // not supported type.
			}
			// SetMask copies the decoded bytes into the fixed-size buffer from index 0. A shorter
			// payload leaves the remaining bytes of the fresh instance at zero. A longer one makes
			// CopyTo throw.
			mask.SetMask(Convert.FromBase64String(attributeElement.Value));
			return mask;
		}

		/// <summary>
		/// Actions masks are logged with the type label "bstr".
		/// </summary>
		public string GetLogType() { return "bstr"; }

		public void AppendLogValue(StringBuilder buf,
			object customTypeObject,
			int indent,
			bool truncate,
			bool hide)
		{
			if (customTypeObject is Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask)
			{
				// Wraps the listing from ToString(indent+1), which has one set action name per
				// line, in brackets. Objects of any other type append nothing.
				buf.Append("[ \n")
					.Append(((Torravan.Platform.Reporting.Protocols.StatServer.ActionsMask)customTypeObject).ToString(indent+1))
					.Append(" ]\n");
			}
		}
	}
}
