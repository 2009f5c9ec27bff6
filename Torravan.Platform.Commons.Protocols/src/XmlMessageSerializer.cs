/*
 * Converts messages to and from XML documents in the protocol namespace supplied by a message
 * factory. Serialize builds a document with a declaration and a root element named after the
 * message, carrying Id and Protocol attributes, then hands the message's data store to
 * XmlElementHelper to fill in the content. Deserialize checks the root's namespace, reads its Id
 * and element name, asks the factory for a matching message and lets XmlElementHelper populate it.
 * The static Validate methods delegate schema checks to XMLValidator.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
	#region Class XmlMessageSerializer
	public class XmlMessageSerializer : IDisposable
	{
		#region Constant and Variable Defines
		public readonly string Xmlns;
		private IMessageFactory factory;
		private bool disposing;
		/// <summary>
		/// Passed unchanged to every XmlElementHelper this instance creates, so serializing and
		/// deserializing with one instance use the same setting.
		/// </summary>
		bool _wrapUtfString;
		#endregion

		#region Constructor and Destructor
		public XmlMessageSerializer(IMessageFactory factory) :
			this(factory, false)
		{
		}

		public XmlMessageSerializer(IMessageFactory factory, bool wrapUtfString)
		{
			this.factory = factory;
			this.Xmlns = factory.ProtocolDescription.NS;
			this._wrapUtfString = wrapUtfString;
		}
		#endregion

		#region Serialize

		#region Public Methods
		public IXPathNavigable Serialize(IMessage message)
		{
			// The helper works on the IDataSupport view of the message, so a message without it
			// cannot be written.
			if (!(message is IDataSupport))
			{
				throw new InvalidCastException("Invalid Message type");
			}
            IDataSupport dataStore = message as IDataSupport;
            
			XmlDocument xml = new XmlDocument();
            //Add the XML declaration section
            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
            // Add the root node
            XmlElement root = xml.CreateElement(message.Name, this.Xmlns);
			root.SetAttribute("Id", message.Id.ToString());
			root.SetAttribute("Protocol", factory.ProtocolDescription.ProtocolName);
            xml.AppendChild(root);

            XmlElementHelper helper = new XmlElementHelper(factory, xml, _wrapUtfString);
            helper.ObjectToXml(dataStore, message.Name, root);
            return xml;
		}
		#endregion
		
		#endregion

		#region Deserialize
		public IMessage Deserialize(string xml)
		{
			XmlDocument msgXmlDoc = new XmlDocument();
			// With no resolver, external DTDs or entities referenced by the text are not fetched
			// while loading.
			msgXmlDoc.XmlResolver = null;
			msgXmlDoc.LoadXml(xml);
			return Deserialize(msgXmlDoc);
		}

		public IMessage Deserialize(IXPathNavigable xml)
		{
			XmlDocument msgXmlDoc = xml as XmlDocument;
			if(msgXmlDoc == null)
			{
				throw new ArgumentException("IXPathNavigable is not XmlDocument", "xml");
			}
			// Move to root
			XPathNavigator msgNav = xml.CreateNavigator();
			msgNav.MoveToRoot();
			// This lands on the first child of the document node, which is the root element unless
			// a comment or processing instruction comes before it.
			msgNav.MoveToFirstChild();
			// Validate identifiers
			if(msgNav.NamespaceURI != factory.ProtocolDescription.NS)
			{
				throw new InvalidCastException("Invalid XML.");
			}
			// GetAttribute returns an empty string when Id is absent, so a missing or non-numeric
			// Id makes int.Parse throw.
			int msgId = int.Parse(msgNav.GetAttribute("Id", String.Empty));
			string msgName = msgNav.Name;
			IMessage message = factory.CreateMessage(msgId, msgName);
			if(message == null)
			{
				throw new InvalidCastException("Message Id is not corresponded to message name");
			}
            IDataSupport dataStore = message as IDataSupport;
			// Deserialize
            XmlElementHelper helper = new XmlElementHelper(factory, msgXmlDoc, _wrapUtfString);
			helper.DeserializeAttributes(msgNav.UnderlyingObject as XmlNode, dataStore, message);
			return message;
		}
		#endregion

		#region Static Methods
		public static bool Validate(string file, IList schemas, ref string result)
		{
			return new XMLValidator().Validate(file, schemas, ref result);
		}

		public static bool Validate(XmlDocument xml, IList schemas, ref string result)
		{
			return new XMLValidator().Validate(xml, schemas, ref result);
		}
		#endregion

		public void Dispose()
		{
			if (!this.disposing)
			{
				// The flag makes repeated Dispose calls do nothing after the first.
				this.disposing = true;
				this.factory = null;
				System.GC.SuppressFinalize(this);
			}
		}
	}
	#endregion

}
