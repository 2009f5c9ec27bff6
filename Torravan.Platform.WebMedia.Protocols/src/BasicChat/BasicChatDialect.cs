/*
 * Checks and builds the XML header that identifies the basic chat protocol at version 2.0, and
 * maps message tag names to numeric ids and back through BasicChatProtocolFactory. CreateHeader
 * writes the same three protocol-info attributes that ValidateHeader requires, so a header built
 * here passes validation here.
 */
using System;
using System.Xml;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
    internal class BasicChatDialect : IProtocolDialect
    {
        #region IProtocolDialect Members

        /// <summary>
        /// The header attributes are compared as exact strings, so a major version written as "2.0"
        /// or an id in different case is rejected.
        /// </summary>
        const string ProtocolId = "Basic Chat Protocol";
        const string MajorVersion = "2";
        const string MinorVersion = "0";

        public int GetMessageId(string tagName)
        {
            return BasicChatProtocolFactory.GetMessageId(tagName);
        }

        public string GetMessageName(int messageId)
        {
            return BasicChatProtocolFactory.GetTagName(messageId);
        }

        public void ValidateHeader(XmlElement header) {
            XmlElement child = (XmlElement) header.FirstChild;
            // Only the first child of the header is examined; a protocol-info element placed after
            // another child element counts as absent.
            if (child == null || !"protocol-info".Equals(child.Name)) {
                throw new ProtocolException("No protocol-info");
            }
            String attr = child.GetAttribute("protocol-id");
            if(!ProtocolId.Equals(attr)) {
                throw new ProtocolException(String.Concat("Unsupported protocol-id: ", attr));
            }
            attr = child.GetAttribute("version-major");
            if(!MajorVersion.Equals(attr)) {
                throw new ProtocolException(String.Concat("Unsupported major-version: ", attr));
            }
            attr = child.GetAttribute("version-minor");
            if(!MinorVersion.Equals(attr)) {
                throw new ProtocolException(String.Concat("Unsupported minor-version: ", attr));
            }
        }

        /// <summary>
        /// The header is created by doc but not attached to it; the caller must insert the returned
        /// element.
        /// </summary>
        public XmlElement CreateHeader(XmlDocument doc) {
            XmlElement header = doc.CreateElement("header");
            XmlElement child = doc.CreateElement("protocol-info");
            header.AppendChild(child);
            child.SetAttribute("protocol-id", ProtocolId);
            child.SetAttribute("version-major", MajorVersion);
            child.SetAttribute("version-minor", MinorVersion);
            return header;
        }
        #endregion
    }
}
