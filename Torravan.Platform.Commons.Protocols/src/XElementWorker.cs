using System.Collections.Generic;
using System.Xml.Linq;

namespace Torravan.Platform.Commons.Protocols
{

    /// <summary>
    /// New elements take the root's namespace by default, or the one given to SetXmlns; attributes
    /// are created with no namespace.
    /// </summary>
    internal class XElementWorker : IXmlWorker<XElement>
    {
        public XElementWorker(XDocument doc)
        {
            _document = doc;
            _xmlns = XNamespace.None;
            if (_document != null && _document.Root != null)
            {
                _xmlns = _document.Root.Name.Namespace;
            }
        }

        public void SetXmlns(string xmlns)
        {
            _xmlns = XNamespace.Get(xmlns);
        }
        /// <summary>
        /// create a new element
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public XElement CreateElement(string name)
        {
            return new XElement(_xmlns + name);
        }

        /// <summary>
        /// create a new text element
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public object CreateTextElement(string content)
        {
            return new XText(content);
        }

        /// <summary>
        /// add a element to be the child of another element
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public void AddElement(XElement parent, object child)
        {
            // Objects that are not XNode are ignored without an error.
            if (child is XElement)
            {
                parent.Add(child as XElement);
            }
            else if (child is XNode)
            {
                parent.Add(child as XNode);
            }
        }

        /// <summary>
        /// Get the text value of the XElement
        /// </summary>
        /// <param name="elm"></param>
        /// <returns></returns>
        public string GetValue(XElement elm)
        {
            return elm.Value;
        }

        /// <summary>
        /// Get the name of the XElement
        /// </summary>
        /// <param name="elm"></param>
        /// <returns></returns>
        public string GetName(XElement elm)
        {
            return elm.Name.LocalName;
        }

        /// <summary>
        /// Get all the Elements of the current XElement
        /// </summary>
        /// <param name="elm"></param>
        /// <returns></returns>
        public IEnumerable<XElement> Elements(XElement elm)
        {
            return elm.Elements();
        }

        /// <summary>
        /// Add attribute to the element
        /// </summary>
        /// <param name="elm"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddAttribute(XElement elm, string key, string value)
        {
            elm.Add(new XAttribute(key, value));
        }

        /// <summary>
        /// get the value of an attribute
        /// </summary>
        /// <param name="elm"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetAttribute(XElement elm, string key)
        {
            // Throws when the attribute is missing, since Attribute returns null.
            return elm.Attribute(key).Value;
        }

        XDocument _document;
        XNamespace _xmlns;
    }
}
