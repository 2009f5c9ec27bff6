/*
 * Moves configuration documents between an XDocument and the XElement that carries an attribute in
 * a message, copying the tree into another namespace when the two sides differ. GetIdAsInt turns a
 * string id into an int for derived codecs.
 */
using System;
using System.Xml.Linq;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Metadata;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal abstract class XDocumentCodec : BaseDocumentCodec, IXDocumentCodec
    {
        protected XObjectSerializer serializer;

        /// <summary>
        /// In the metadata namespace the first child node is used as it is. Otherwise the first
        /// child, which must be an element, is copied with every element moved into no namespace.
        /// </summary>
        object IXDocumentCodec.DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
        {
            if (CfgMetadata.Ns == attributeElement.Name.NamespaceName)
            {
                return new XDocument(attributeElement.FirstNode);
            }

            return new XDocument(copyWithNs((XElement)attributeElement.FirstNode, string.Empty));
        }

        void IXDocumentCodec.EncodeToXDocument(object customTypeObject, ref XElement attributeElement)
        {
            var message = customTypeObject as XDocument;

            // With the same namespace the root is added directly. Otherwise a copy with every
            // element renamed into the attribute element's namespace is added, and copyWithNs
            // keeps attribute names unchanged.
            if (message.Root.Name.NamespaceName == attributeElement.Name.NamespaceName)
            {
                attributeElement.Add(message.Root);
            }
            else
            {
                var root = copyWithNs(message.Root, attributeElement.Name.NamespaceName);
                attributeElement.Add(root);
            }
        }

        private XElement copyWithNs(XElement element, string namespaceName)
        {
            XElement newElement = new XElement(XName.Get(element.Name.LocalName, namespaceName));

            if (element.HasAttributes)
            {
                foreach (var attribute in element.Attributes())
                {
                    newElement.SetAttributeValue(attribute.Name, attribute.Value);
                }
            }

            foreach (var child in element.Elements())
            {
                newElement.Add(copyWithNs(child, namespaceName));
            }

            return newElement;
        }

        /// <summary>
        /// Example: "42" gives 42, while "abc" or an out-of-range number throws
        /// NotSupportedException.
        /// </summary>
        protected int GetIdAsInt(string id)
        {
            int result = -1;
            if (!int.TryParse(id, out result))
            {
                throw new NotSupportedException("XDocumentCodec supportts int attribute 'id' only");
            }

            return result;
        }
    }
}
