using System;
using System.Xml;
using System.Xml.XPath;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{
	internal class CallbackDialect: IProtocolDialect {
		
		/// <summary>
		/// The header must match these values exactly, by ordinal, case-sensitive comparison.
		/// CreateHeader writes the same three values.
		/// </summary>
		private const string ProtocolId = "Callback";
		private const string MajorVersion = "2";
		private const string MinorVersion = "0";

		/// <summary>
		/// Returns a message identifier for the provided message name 
		/// </summary>
		/// <param name="tagName">The message name</param>
		/// <returns>The message identifier</returns>
		public int GetMessageId(string tagName)
		{
			return CallbackProtocolFactory.GetMessageId(tagName);
		}

		/// <summary>
		/// Returns a message name for the provided message identifier 
		/// </summary>
		/// <param name="messageId">The message identifier</param>
		/// <returns>The message name</returns>
		public string GetMessageName(int messageId)
		{
			return CallbackProtocolFactory.GetTagName( messageId );
		}
		
		/// <summary>
		/// Validates the message header for this particular dialect
		/// </summary>
		/// <param name="header">Unvalidated header data.</param>
		public void ValidateHeader(XmlElement header)
		{
			// The cast assumes the first child is an element. A text node in that position throws
			// InvalidCastException.
			XmlElement element = (XmlElement)header.FirstChild;
			// No protocol info found.
			if ((element == null)||(!"protocol-info".Equals(element.Name)))
			{
				// put it back
				if (element != null)
				{
					// If the first element is something other than protocol-info and a "body"
					// sibling follows (matched case-insensitively), a copy is moved to the front
					// of the body. Validation then returns without checking the protocol id or
					// versions.
					XmlElement bodyElement = header.NextSibling as XmlElement;
					if (bodyElement != null && string.Compare("body", bodyElement.Name, true) == 0)
					{
						bodyElement.InsertBefore(element.Clone(), bodyElement.FirstChild);
						return;
					}
				}

				throw new ProtocolException("No protocol-info");
			}

			// GetAttribute returns an empty string for a missing attribute, so an absent
			// protocol-id is rejected as unsupported.
			string val = element.GetAttribute("protocol-id");
			if (!ProtocolId.Equals(val))
			{
				throw new ProtocolException( "Unsupported protocol-id: " + val );
			}
			val = element.GetAttribute("version-major");
			if (!MajorVersion.Equals(val))
			{
				throw new ProtocolException( "Unsupported major-version: " + val );
			}
			val = element.GetAttribute("version-minor");
			if (!MinorVersion.Equals(val))
			{
				throw new ProtocolException( "Unsupported minor-version: " + val );
			}
		}

		/// <summary>
		/// Creates a message header for the provided protocol description.
		/// </summary>
		/// <param name="doc">A destination XML document.</param>
		public XmlElement CreateHeader(XmlDocument doc)
		{
			// Produces <header><protocol-info protocol-id="Callback" version-major="2"
			// version-minor="0"/></header>.
			XmlElement document = doc.CreateElement("header");
			XmlElement child = doc.CreateElement("protocol-info");
			document.AppendChild(child);
			child.SetAttribute("protocol-id", ProtocolId);
			child.SetAttribute("version-major", MajorVersion);
			child.SetAttribute("version-minor", MinorVersion);
			return document;
		}
	}
}
