/*
 * Checks and builds the protocol-info element of an XML message header, and converts between tag
 * names and numeric message ids through EmailProtocolFactory. ValidateHeader accepts a header only
 * if its first child is protocol-info and its id and both version attributes equal exactly the
 * constants that CreateHeader writes. Headers built here therefore pass this class's own
 * validation.
 */
using Torravan.Platform.WebMedia.Protocols;
using System;
using System.Xml;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
	/// <summary>
	/// EmailDialect class validates XML header on the received messages
	/// and constructs XML header for the message that will be sent over channel.
	/// </summary>
	class EmailDialect : Torravan.Platform.Commons.Connection.Xml.IProtocolDialect
	{
		private const String ProtocolId = "IRS";
		private const String MajorVersion = "2";
		private const String MinorVersion = "0";

		public int GetMessageId(String tagName)
		{
			return EmailProtocolFactory.GetMessageId(tagName);
		}

		public String GetMessageName(int messageId)
		{
			return EmailProtocolFactory.GetTagName(messageId);
		}

		public void ValidateHeader(XmlElement header)
		{              
			// The first child must be an element; a leading text or comment node would make this
			// cast throw InvalidCastException.
			XmlElement protocolInfo = (XmlElement)header.FirstChild;

			if (protocolInfo == null ||
				!"protocol-info".Equals(protocolInfo.Name))
			{
				throw new Commons.PlatformException("No protocol-info");
			}

			// GetAttribute returns an empty string for a missing attribute, so an absent id fails
			// the comparison and the message ends after the colon.
			String protocol = protocolInfo.GetAttribute("protocol-id");
			if (!ProtocolId.Equals(protocol))
			{
				throw new Commons.PlatformException("Unsupported protocol-id: " + protocol);
			}

			protocol = protocolInfo.GetAttribute("version-major");
			if (!MajorVersion.Equals(protocol))
			{
				throw new Commons.PlatformException("Unsupported major-version: " + protocol);
			}

			protocol = protocolInfo.GetAttribute("version-minor");
			if (!MinorVersion.Equals(protocol))
			{
				throw new Commons.PlatformException("Unsupported minor-version: " + protocol);
			}
		}

		public XmlElement CreateHeader(XmlDocument doc)
		{
			// The header is created by doc but not inserted into it; the caller attaches it.
			XmlElement header = doc.CreateElement("header");
			XmlElement protocolInfo = doc.CreateElement("protocol-info");
			header.AppendChild(protocolInfo);
			protocolInfo.SetAttribute("protocol-id", ProtocolId);
			protocolInfo.SetAttribute("version-major", MajorVersion);
			protocolInfo.SetAttribute("version-minor", MinorVersion);

			return header;
		}
	}
}
