/*
 * Turns single field values into XML text and back over either tree API, through the IXmlWorker
 * abstraction. XmlHelper handles the built-in scalar types itself and hands every other value to
 * its subclass's CustomObjectToXml and XmlToCustomObject. XmlElementWorker supplies the
 * XmlDocument operations, and XmlElementHelper routes the custom path through attribute codecs. A
 * scalar value becomes a text node directly under the element passed in, and the name argument is
 * used only for custom values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// What the XML helpers need from a tree type (XmlNode or XElement).
    /// </summary>
    internal interface IXmlWorker<T>
    {
        T CreateElement(string name);
        /// <summary>
        /// Returns object so a worker can create a text node that is not of the element type T.
        /// </summary>
        object CreateTextElement(string content);
        void AddElement(T parent, object child);
        string GetValue(T elm);
        string GetName(T elm);
        IEnumerable<T> Elements(T elm);
    }

    /// <summary>
    /// Writes values as the text of an element and reads them back, in the forms the XML codecs
    /// use: numbers as they are, booleans as 1/0, dates as UTC "yyyy-MM-ddTHH:mm:ss.fffZ", byte
    /// arrays in base64 and enums by name. Any other value is left to the subclass.
    /// </summary>
    internal abstract class XmlHelper<T>
    {
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";

        protected readonly IXmlWorker<T> worker;
        protected readonly bool _wrapUtfString;

        protected XmlHelper(IXmlWorker<T> w, bool wrapUtfString)
        {
            worker = w;
            _wrapUtfString = wrapUtfString;
        }

        public void ObjectToXml(object obj, string name, T root)
        {
            // An INullable is unwrapped first; one holding no value writes nothing, just like a
            // null object, so the element stays empty.
            INullable nullable = obj as INullable;
            if (nullable != null)
            {
                if (nullable.IsNull)
                {
                    return;
                }
                obj = nullable.Value;
            }
            if (obj == null)
            {
                return;
            }
            // A null from ToText means the type has no text form here; an empty string still
            // writes an empty text node.
            string text = ToText(obj);
            if (text != null)
            {
                worker.AddElement(root, worker.CreateTextElement(text));
            }
            else
            {
                CustomObjectToXml(obj, name, root);
            }
        }

        private static string ToText(object obj)
        {
            if (obj is string)
            {
                return (string)obj;
            }
            // Only int and long are handled; other numeric types such as short or double return
            // null and go to the subclass.
            if (obj is int || obj is long)
            {
                return Convert.ToString(obj, CultureInfo.InvariantCulture);
            }
            if (obj is bool)
            {
                // Written as "1" or "0", and XmlToObject reads only "1" as true.
                return (bool)obj ? "1" : "0";
            }
            if (obj is DateTime)
            {
                // The value is converted to UTC first, and ToUniversalTime treats a DateTime whose
                // Kind is Unspecified as local time.
                return ((DateTime)obj).ToUniversalTime().ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            if (obj is byte[])
            {
                return Convert.ToBase64String((byte[])obj);
            }
            if (obj.GetType().IsEnum)
            {
                // Enums are written by member name so Enum.Parse can read them back; a value that
                // has no named member is written as its number.
                return obj.ToString();
            }
            return null;
        }

        public object XmlToObject(T elm, Type t)
        {
            // The element's full text is read once up front, even when the type is later handed to
            // the subclass.
            string val = worker.GetValue(elm);
            if (typeof(string) == t)
            {
                return val;
            }
            if (typeof(int) == t)
            {
                return int.Parse(val, CultureInfo.InvariantCulture);
            }
            if (typeof(long) == t)
            {
                return long.Parse(val, CultureInfo.InvariantCulture);
            }
            if (typeof(bool) == t)
            {
                // Any text other than exactly "1", such as "true" or an empty string, reads as
                // false.
                return val == "1";
            }
            if (typeof(DateTime) == t)
            {
                // ParseExact needs the exact format, milliseconds and trailing Z included;
                // AssumeUniversal followed by ToUniversalTime yields a value with Kind Utc.
                return DateTime.ParseExact(val, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime();
            }
            if (typeof(byte[]) == t)
            {
                return Convert.FromBase64String(val);
            }
            if (t.IsEnum)
            {
                // Enum.Parse is case-sensitive here, throws for an unknown name and also accepts
                // numeric text.
                return Enum.Parse(t, val);
            }
            // The nullable wrappers parse like their plain types, so an empty element throws for
            // NullableInt instead of yielding an empty value.
            if (typeof(NullableInt) == t)
            {
                return new NullableInt(int.Parse(val, CultureInfo.InvariantCulture));
            }
            if (typeof(NullableBool) == t)
            {
                return new NullableBool(val == "1");
            }
            if (typeof(NullableDateTime) == t)
            {
                return new NullableDateTime(DateTime.ParseExact(val, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime());
            }
            return XmlToCustomObject(elm, t);
        }

        protected abstract void CustomObjectToXml(object obj, string name, T root);

        protected abstract object XmlToCustomObject(T elm, Type t);
    }

    /// <summary>
    /// Builds XmlDocument trees, with new elements in the document's namespace.
    /// </summary>
    internal class XmlElementWorker : IXmlWorker<XmlNode>
    {
        private readonly XmlDocument document;
        private readonly string xmlns;

        public XmlElementWorker(XmlDocument doc)
        {
            document = doc;
            // The namespace is captured once: if the document has no root element yet, new
            // elements get the empty namespace even after a root is added.
            xmlns = doc.DocumentElement == null ? string.Empty : doc.DocumentElement.NamespaceURI;
        }

        public XmlNode CreateElement(string name)
        {
            return document.CreateElement(name, xmlns);
        }

        public object CreateTextElement(string content)
        {
            return document.CreateTextNode(content);
        }

        public void AddElement(XmlNode parent, object child)
        {
            // A child that is not an XmlNode is dropped without any error.
            XmlNode node = child as XmlNode;
            if (node != null)
            {
                parent.AppendChild(node);
            }
        }

        public string GetValue(XmlNode elm)
        {
            // InnerText joins the text of all descendants, so markup inside a value element reads
            // as its combined text.
            return elm.InnerText;
        }

        public string GetName(XmlNode elm)
        {
            return elm.LocalName;
        }

        public IEnumerable<XmlNode> Elements(XmlNode elm)
        {
            // Only element nodes are yielded; text, comments and whitespace are skipped.
            foreach (XmlNode child in elm.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    yield return child;
                }
            }
        }
    }

    /// <summary>
    /// Uses the codecs' XmlElement form (EncodeToXml and DecodeFromXml).
    /// </summary>
    internal class XmlElementHelper : XmlMessageHelper<XmlNode>
    {
        public XmlElementHelper(IMessageFactory factory, XmlDocument doc, bool wrapUtfString)
            : base(factory, new XmlElementWorker(doc), wrapUtfString)
        {
        }

        protected override void Encode(ICustomTypeCodec codec, object val, ref XmlNode elem)
        {
            // The cast throws if the node is not an XmlElement, and the element is passed back
            // through the ref parameter in case the codec replaced it.
            XmlElement element = (XmlElement)elem;
            codec.EncodeToXml(val, ref element);
            elem = element;
        }

        protected override object Decode(ICustomTypeCodec codec, XmlNode elm, AttributeInfo ai, IDataSupport data)
        {
            // A fresh navigator is created over the node, so the codec reads from this element
            // downward without moving any other navigator.
            return codec.DecodeFromXml(elm.CreateNavigator(), ai);
        }
    }
}
