/*
 * Converts configuration documents between their LINQ to XML or DOM form and the XML message
 * element that carries an attribute, and prints them for logging. Encoding accepts an XDocument or
 * an XmlDocument. The DOM form is first loaded into an XDocument, so both paths share
 * InjectXConfData, which rebuilds the tree inside the message's own XmlDocument. Decoding reads
 * the navigator's current subtree back into an XDocument, stepping one level down first for
 * attributes whose names are in ReservedAttributeNames. Derived codecs supply EncodeForConnection
 * and SetProtocolData.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal abstract class BaseDocumentCodec: AbstractLogEnabled, ICustomTypeCodec, IPrintable
    {
        /// <summary>
        /// DecodeFromXml checks names against this list with a case-sensitive Contains. A match
        /// makes it load from the first child of the current node rather than from the node itself.
        /// </summary>
        internal string[] ReservedAttributeNames = new string[] { "SATRCFG_OBJECT", "SATRCFG_APPID", "SATRCFG_ACCOUNTID", "SATRCFG_SCHEMAINFO", "SATRCFG_ACL", "SATRCFG_ID" };

        protected internal const int ConfObjAttrId = 9;
        protected internal const int ObjTypeAttrId = 10;
        protected internal const int SchemaInfoAttrId = 27;

        internal const int DeltaIndex = 3;
        internal const string Delta = "Delta";
        internal const string Brief = "Brief";
        internal const string Xml = "xml";

        internal readonly string ConfId = "CfgID";
        internal readonly string ConfAcl = "CfgACL";
        internal readonly string ConfLocale = "cfglib_schema";

        protected int objectType;
        protected string confObject;
        protected IMessage message;

        public abstract object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState);

        public abstract void SetProtocolData(object protocolData);

        #region ICustomTypeCodec

        /// <summary>
        /// Dispatch is on the runtime type. Any type other than XDocument or XmlDocument raises
        /// ArgumentException naming that type.
        /// </summary>
        void ICustomTypeCodec.EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            if (customTypeObject is XDocument)
            {
                InjectXConfData((XDocument)customTypeObject, ref attributeElement);
                return;
            }
            
            if (customTypeObject is XmlDocument)
            {
                injectXmlConfData((XmlDocument)customTypeObject, ref attributeElement);
                return;
            }

            throw new ArgumentException("Invalid type: '" + customTypeObject.GetType() + "'.", "customTypeObject");
        }

        protected void InjectXConfData(XDocument xConfData, ref XmlElement attributeElement)
        {
            // The element is created by the message document because only a node owned by that
            // document can be appended under attributeElement. The root's attributes are copied in
            // the loop below because createXmlElement copies attributes for the children it builds
            // but not for the element it is called with.
            var xmlObject = createXmlElement(attributeElement.OwnerDocument, xConfData.Root);

            if (xConfData.Root != null)
            {
                foreach (var xAttribute in xConfData.Root.Attributes())
                {
                    xmlObject.SetAttribute(xAttribute.Name.LocalName, xAttribute.Value);
                }
            }

            attributeElement.AppendChild(xmlObject);
        }

        /// <summary>
        /// XmlNodeReader lets the DOM document be parsed into LINQ to XML, so it then takes the
        /// same path as an XDocument.
        /// </summary>
        private void injectXmlConfData(XmlDocument xmlConfData, ref XmlElement attributeElement)
        {
            InjectXConfData(XDocument.Load(new XmlNodeReader(xmlConfData)), ref attributeElement);
        }

        /// <summary>
        /// Recursively rebuilds an XElement as an XmlElement owned by xmlDocumentMessage. Every
        /// element is placed in the namespace of that document's root element, whatever its source
        /// namespace, and attributes are set by local name alone. The document must already have a
        /// DocumentElement.
        /// </summary>
        private XmlElement createXmlElement(XmlDocument xmlDocumentMessage, XElement xElementObject)
        {
            var result = xmlDocumentMessage.CreateElement(xElementObject.Name.LocalName, xmlDocumentMessage.DocumentElement.NamespaceURI);

            foreach (var xElement in xElementObject.Elements())
            {
                var xmlChildElement = createXmlElement(xmlDocumentMessage, xElement);
                if (xElement.HasAttributes)
                {
                    foreach (var xAttribute in xElement.Attributes())
                    {
                        xmlChildElement.SetAttribute(xAttribute.Name.LocalName, xAttribute.Value);
                    }
                }
                result.AppendChild(xmlChildElement);
            }
            return result;
        }

        private bool CheckReservedAttributeInfoNames(string name)
        {
            return ReservedAttributeNames.Contains(name);
        }

        /// <summary>
        /// For a reserved name the cursor moves to the first child before reading, so the returned
        /// document's root is that child. Otherwise the current element itself becomes the root.
        /// The navigator is moved in place, so the caller sees the new position.
        /// </summary>
        object ICustomTypeCodec.DecodeFromXml(XPathNavigator xmlNav, AttributeInfo ai)
        {
            if (CheckReservedAttributeInfoNames(ai.Name))
            {
                xmlNav.MoveToFirstChild();
            }

            return XDocument.Load(xmlNav.ReadSubtree());
        }

        void ICustomTypeCodec.SetMessage(IMessage message)
        {
            this.message = message;
        }

        #endregion

        #region IPrintable

        string IPrintable.GetLogType()
        {
            return Xml;
        }

        /// <summary>
        /// Writes the document text between two newlines. The indent, truncate and hide arguments
        /// do not change the output.
        /// </summary>
        void IPrintable.AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
            buf.Append("\n");
            buf.Append(DocumentWriter.ToString(customTypeObject));
            buf.Append("\n");
        }

        #endregion
    }
}
