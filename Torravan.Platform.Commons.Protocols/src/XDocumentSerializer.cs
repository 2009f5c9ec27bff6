/*
 * Converts messages to and from XML documents. Serialize requires an IDataSupport message, builds
 * a root element named after the message in the factory's protocol namespace with Id and Protocol
 * attributes, and has XElementHelper write the data beneath it. Deserialize reads the root's Id
 * and local name, asks the factory for a matching message, then fills it through XElementHelper.
 * Both directions use the factory and wrap flag given to the constructor.
 */
using System;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Commons.Protocols
{
    public class XDocumentSerializer 
    {
        readonly public string xmlns;
        bool _wrapUtfString;

        IMessageFactory factory;
        public XDocumentSerializer(IMessageFactory factory, bool wrapUtfString)
        {
            this.factory = factory;
            this.xmlns = factory.ProtocolDescription.NS;
            this._wrapUtfString = wrapUtfString;
        }
        public XDocumentSerializer(IMessageFactory factory)
            : this(factory, false)
        {

        }

        public XDocument Serialize(IMessage message)
        {
            if (!(message is IDataSupport))
            {
                throw new InvalidCastException("Invalid Message type");
            }


            IDataSupport data = message as IDataSupport;

            // A null or empty namespace gives the root element an unqualified name.
            XNamespace xn = String.IsNullOrEmpty(xmlns) ? XNamespace.None : XNamespace.Get(xmlns);


            XDocument xml = new XDocument(
              new XDeclaration("1.0", "utf-8", String.Empty),
              new XElement(xn + message.Name,
                   new XAttribute("Id", message.Id.ToString()),
                     new XAttribute("Protocol", factory.ProtocolDescription.ProtocolName)
                )
            );

           new XElementHelper(factory, xml, _wrapUtfString).ObjectToXml(data, message.Name, xml.Root);

            return xml;
        }

        public IMessage Deserialize(XDocument xml)
        {

            if (xml == null)
            {
                throw new System.ArgumentNullException(
                    "xml", 
                    "[XDocumentSerializer.Deserialize] can not process null");
            }
            if (xml.Root == null)
            {
                throw new System.ArgumentException(
                    "[XDocumentSerializer.Deserialize] can not process null root");
            }

            XAttribute id = xml.Root.Attribute("Id");

            if (id == null)
            {
                throw new System.InvalidOperationException(
                    "[XDocumentSerializer.Deserialize] can not process incorrect xml document");
            }
            // int.Parse throws on Id text that is not numeric or does not fit an int.
            int messageId = int.Parse(id.Value);
            // Only the local name is used, so the root's namespace plays no part in choosing the
            // message.
            string messageName = xml.Root.Name.LocalName;
            IMessage retVal = factory.CreateMessage(messageId, messageName);

            // A null here means the factory knows no message for this Id and name pair.
            if (retVal == null)
            {
                throw new InvalidCastException("Message Id is not corresponded to message name");
            }

            // deserialize 
            IDataSupport data = null;

            // If the created message does not implement IDataSupport, data stays null when handed
            // to the helper.
            data = retVal as IDataSupport;
            new XElementHelper(factory, xml, _wrapUtfString).DeserializeAttributes(xml.Root, data, retVal);
            
            return retVal;
        }
    }
}
