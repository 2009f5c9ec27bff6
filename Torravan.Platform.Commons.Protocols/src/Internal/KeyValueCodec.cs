/*
 * Converts a key-value collection attribute between a message object and two outside forms: the
 * binary form sent on a connection and an XML subtree, built either through XmlElement and
 * XPathNavigator or through XElement. Configure sets the string encoding and the two UTF flags;
 * until it runs, strings use the system default encoding and both flags are off. When writing XML,
 * TypeName picks each entry's element name and ValueText its text, and ParseValue reverses both
 * when reading, so the two XML paths produce the same tree. XKVSerializer is a fixed-encoding
 * binary helper that turns a decode format error into a logged null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// Codec of key-value collection attributes. On a connection the collection travels as a byte
    /// array in the form of <see cref="KeyValueCollectionSerializer"/>, with strings in the
    /// connection's encoding (or UTF-8 when the option UTF_STRING is set). In XML each entry is a
    /// child element named after its type (str, utf, int, bin or list) with the key in the "key"
    /// attribute; byte arrays are base64 and nested collections nest their elements.
    /// </summary>
    public class KeyValueCodec : ICustomTypeCodec, IAttributeTypeCodec, IXDocumentCodec, IConfigurationSupport, IEncodingSupport, IDisposable
    {
        /// <summary>
        /// Changed only by Configure or SetEncoding, and used by both EncodeForConnection and
        /// DecodeFromConnection.
        /// </summary>
        private Encoding encoding = Encoding.Default;
        /// <summary>
        /// Set from the UTF_STRING option and passed to the serializer only when writing.
        /// </summary>
        private bool useUtfSignature;
        /// <summary>
        /// Read on every decode path, binary and XML: when true, "utf" entries come back as
        /// UtfValue rather than as plain strings.
        /// </summary>
        private bool wrapUtfString;
        private IConnectionConfiguration configuration;
        private IPrinterStorage printerStorage;

        public IConnectionConfiguration Configuration
        {
            get { return configuration; }
        }

        public void Configure(IConnectionConfiguration config)
        {
            configuration = config;
            // A null configuration is stored, but the encoding and both flags keep their earlier
            // values.
            if (config == null)
            {
                return;
            }
            string name = config.GetOption("string-attribute-encoding");
            if (!string.IsNullOrEmpty(name))
            {
                // Encoding.GetEncoding throws for a name it does not know; because the flags are
                // read after this line, they then stay unchanged as well.
                encoding = Encoding.GetEncoding(name);
            }
            useUtfSignature = config.GetBoolean("UTF_STRING", false);
            wrapUtfString = config.GetBoolean("wrap-utf-string", false);
        }

        public void SetEncoding(Encoding encoding)
        {
            // A null argument falls back to the system default encoding and is never stored.
            this.encoding = encoding ?? Encoding.Default;
        }

        /// <summary>
        /// Protocol data that is an <see cref="IPrinterStorage"/> gives the printer for the log.
        /// </summary>
        public void SetProtocolData(object protocolData)
        {
            // Any other object, or null, clears the printer, so AppendLogValue then writes plain
            // text.
            printerStorage = protocolData as IPrinterStorage;
        }

        public void SetMessage(IMessage message)
        {
        }

        public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {
            // The cast throws InvalidCastException for anything that is not a KeyValueCollection,
            // and whatever the transport's OnAttribute returns is passed back unchanged.
            byte[] bytes = KeyValueCollectionSerializer.GetBytes((KeyValueCollection)customTypeObject, encoding, false, useUtfSignature);
            return transport.OnAttribute(transportState, id, bytes);
        }

        public object DecodeFromConnection(object value, AttributeInfo ai)
        {
            byte[] bytes = value as byte[];
            // Anything that is not a byte array, null included, decodes to null rather than to an
            // empty collection.
            if (bytes == null)
            {
                return null;
            }
            return KeyValueCollectionSerializer.Deserialize(bytes, 0, bytes.Length, false, encoding, wrapUtfString);
        }

        public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            XmlElement parent = attributeElement;
            foreach (DictionaryEntry entry in (KeyValueCollection)customTypeObject)
            {
                // The new element takes the parent's namespace, so nested entries stay in the
                // attribute's namespace; for example, an int 42 under key "n" becomes an int
                // element with key="n" and text 42.
                XmlElement element = parent.OwnerDocument.CreateElement(TypeName(entry.Value), parent.NamespaceURI);
                // Keys must be strings; any other key type makes this cast throw.
                element.SetAttribute("key", (string)entry.Key);
                parent.AppendChild(element);
                KeyValueCollection nested = entry.Value as KeyValueCollection;
                if (nested != null)
                {
                    // The recursion makes the new element the parent, so a nested collection
                    // becomes child elements of its list element and has no text of its own.
                    EncodeToXml(nested, ref element);
                }
                else
                {
                    element.InnerText = ValueText(entry.Value);
                }
            }
        }

        public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
        {
            KeyValueCollection result = new KeyValueCollection();
            // Cloned so that moving through the children does not move the caller's navigator.
            XPathNavigator child = attributeElement.Clone();
            // An element with no children yields an empty collection, not null.
            if (!child.MoveToFirstChild())
            {
                return result;
            }
            do
            {
                if (child.NodeType != XPathNodeType.Element)
                {
                    // In a do-while loop, continue jumps to the MoveToNext condition, so text,
                    // comment and whitespace nodes are skipped without ending the loop.
                    continue;
                }
                // GetAttribute returns an empty string when the attribute is absent, which matches
                // the empty key the XElement path uses.
                string key = child.GetAttribute("key", string.Empty);
                if (child.LocalName == "list")
                {
                    // A list element recurses with itself as the attribute element, and this code
                    // sets no limit on nesting depth.
                    result.Add(key, (KeyValueCollection)DecodeFromXml(child, ai));
                }
                else
                {
                    // For an element, the navigator's Value is the joined text of everything
                    // inside it.
                    result.Add(key, ParseValue(child.LocalName, child.Value));
                }
            }
            while (child.MoveToNext());
            return result;
        }

        public void EncodeToXDocument(object customTypeObject, ref XElement attributeElement)
        {
            XNamespace ns = attributeElement.Name.Namespace;
            foreach (DictionaryEntry entry in (KeyValueCollection)customTypeObject)
            {
                // The element is named and keyed exactly as in EncodeToXml, so both XML paths
                // write the same tree.
                XElement element = new XElement(ns + TypeName(entry.Value), new XAttribute("key", (string)entry.Key));
                attributeElement.Add(element);
                KeyValueCollection nested = entry.Value as KeyValueCollection;
                if (nested != null)
                {
                    EncodeToXDocument(nested, ref element);
                }
                else
                {
                    element.Value = ValueText(entry.Value);
                }
            }
        }

        public object DecodeFromXDocument(XElement attributeElement, AttributeInfo ai)
        {
            KeyValueCollection result = new KeyValueCollection();
            // Elements() returns only element children, so this loop needs no node-type check.
            foreach (XElement child in attributeElement.Elements())
            {
                XAttribute key = child.Attribute("key");
                string name = key == null ? string.Empty : key.Value;
                if (child.Name.LocalName == "list")
                {
                    result.Add(name, (KeyValueCollection)DecodeFromXDocument(child, ai));
                }
                else
                {
                    result.Add(name, ParseValue(child.Name.LocalName, child.Value));
                }
            }
            return result;
        }

        public string GetLogType()
        {
            return "kvlist";
        }

        /// <summary>
        /// With hiding asked for, the protocol's printer (when it has one) writes the collection.
        /// </summary>
        public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
        {
            KeyValueCollection collection = customTypeObject as KeyValueCollection;
            Collections.Processor.KeyValuePrinter printer = printerStorage == null ? null : printerStorage.Printer;
            // The printer is used only when all three hold: hiding was asked for, the value is a
            // KeyValueCollection and the protocol data supplied a printer.
            if (hide && collection != null && printer != null)
            {
                printer.AppendValue(buf, collection, ident);
            }
            else if (customTypeObject != null)
            {
                // Otherwise the object's own ToString text is appended, and a null value appends
                // nothing.
                buf.Append(customTypeObject);
            }
        }

        public void Dispose()
        {
            // Only the references are dropped; the encoding and the flags remain, so a disposed
            // codec still encodes with them.
            configuration = null;
            printerStorage = null;
        }

        private static string TypeName(object value)
        {
            if (value is int)
            {
                return "int";
            }
            if (value is UtfValue)
            {
                return "utf";
            }
            if (value is byte[])
            {
                return "bin";
            }
            if (value is KeyValueCollection)
            {
                return "list";
            }
            // Every value not matched above, plain strings and unknown types alike, is written as
            // "str".
            return "str";
        }

        private static string ValueText(object value)
        {
            if (value is byte[])
            {
                // Bytes 1, 2 and 3, for example, become "AQID".
                return Convert.ToBase64String((byte[])value);
            }
            // The invariant culture keeps numbers such as -5 written as "-5" whatever the thread
            // culture is.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private object ParseValue(string type, string text)
        {
            switch (type)
            {
                case "int":
                    // int.Parse throws FormatException or OverflowException on bad or out-of-range
                    // text, and there is no fallback value.
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case "bin":
                    // Text that is not valid base64 throws FormatException.
                    return Convert.FromBase64String(text);
                case "utf":
                    // With wrapUtfString off, a "utf" entry comes back as a plain string, so
                    // encoding it again writes it as "str".
                    return wrapUtfString ? (object)new UtfValue(text) : text;
                default:
                    // "str" and any unknown element name come back as their raw text.
                    return text;
            }
        }
    }

    /// <summary>
    /// The key-value form of attributes whose codec is <see cref="XkvToKvCodec"/>: the binary form
    /// of <see cref="KeyValueCollectionSerializer"/> with strings in the system's default encoding.
    /// </summary>
    internal static class XKVSerializer
    {
        public static byte[] GetBytes(KeyValueCollection collection)
        {
            return KeyValueCollectionSerializer.GetBytes(collection, Encoding.Default);
        }

        public static KeyValueCollection Deserialize(byte[] buffer, Logging.ILogger logger)
        {
            try
            {
                // Only FormatException is caught below; any other exception from the serializer
                // reaches the caller.
                return KeyValueCollectionSerializer.Deserialize(buffer, Encoding.Default);
            }
            catch (FormatException e)
            {
                if (logger != null && logger.IsWarnEnabled)
                {
                    logger.Warn("Key-value attribute can not be decoded", e);
                }
                // Null is returned whether or not a warning was logged.
                return null;
            }
        }
    }
}
