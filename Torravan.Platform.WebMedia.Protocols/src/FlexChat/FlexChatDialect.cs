/*
 * Checks and writes the XML header that identifies this protocol. It also maps numeric message ids
 * to XML tag names and back, by delegating to FlexChatProtocolFactory. CreateHeader and
 * ValidateHeader share the same three constants, so a header built here passes its own validation.
 * FlexChatProtocol.GetDialect returns a new instance on each call.
 */
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Xml;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    internal class FlexChatDialect :
        IProtocolDialect
    {
        private const string ProtocolId = "Flex Chat Protocol";
        private const string MajorVersion = "2";
        private const string MinorVersion = "0";

        public int GetMessageId(string tagName)
        {
            return FlexChatProtocolFactory.GetMessageId(tagName);
        }

        public string GetMessageName(int messageId)
        {
            return FlexChatProtocolFactory.GetTagName(messageId);
        }

        /// <summary>
        /// Requires the header's first child to be named protocol-info and each attribute to equal
        /// its constant exactly. The comparison is ordinal, so a version-minor of "00" or a
        /// protocol-id in another letter case fails. A missing attribute reads as an empty string,
        /// and that empty value appears in the exception text.
        /// </summary>
        public void ValidateHeader(XmlElement header)
        {
            XmlElement protocolInfo = (XmlElement)header.FirstChild;
            if (protocolInfo == null || !"protocol-info".Equals(protocolInfo.Name))
                throw new PlatformException("No protocol-info");
            string s = protocolInfo.GetAttribute("protocol-id");
            if (!ProtocolId.Equals(s))
                throw new PlatformException("Unsupported protocol-id: " + s);
            s = protocolInfo.GetAttribute("version-major");
            if (!MajorVersion.Equals(s))
                throw new PlatformException("Unsupported major-version: " + s);
            s = protocolInfo.GetAttribute("version-minor");
            if (!MinorVersion.Equals(s))
                throw new PlatformException("Unsupported minor-version: " + s);
        }

        /// <summary>
        /// Produces &lt;header&gt;&lt;protocol-info protocol-id="Flex Chat Protocol"
        /// version-major="2" version-minor="0"/&gt;&lt;/header&gt;. CreateElement does not attach
        /// the element to doc, so the caller must insert the returned header.
        /// </summary>
        public XmlElement CreateHeader(XmlDocument doc)
        {
            XmlElement header = doc.CreateElement("header");
            XmlElement versionInfo = doc.CreateElement("protocol-info");
            header.AppendChild(versionInfo);
            versionInfo.SetAttribute("protocol-id", ProtocolId);
            versionInfo.SetAttribute("version-major", MajorVersion);
            versionInfo.SetAttribute("version-minor", MinorVersion);
            return header;
        }
    }
}
