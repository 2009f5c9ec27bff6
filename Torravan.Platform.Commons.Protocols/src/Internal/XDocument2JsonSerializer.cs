/*
 * Converts an XDocument to a compact JSON string and parses that JSON back into an XDocument.
 * ToJson walks the tree through XDocument2Json, WriteElement and WriteArrayElements, appending
 * tokens to one JWriter. FromJson drives a single forward-moving JReader cursor through
 * Json2XDocument and the recursive Json2XObject. The JSON has three members in a fixed order (the
 * declaration, the root namespace and the root element), and the reader expects exactly that
 * order. Attributes and text become string members, child elements become nested objects, and runs
 * of same-named children become arrays; only the root element's namespace survives the round trip.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Text;
using System;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    internal static class XDocument2JsonSerializer
    {
        /// <summary>
        /// Token kinds shared by the writer and the reader. The writer's separator table is indexed
        /// by these values, so the first six members must keep their order. NullValue is produced
        /// only by the reader. Null also means that no structural token was found.
        /// </summary>
        public enum JsonSeparatorType
        {
            Null,
            ValuesSeparator,
            StartArray,
            EndArray,
            StartObject,
            EndObject,
            NullValue
        }

        #region Constants

        const string StartArraySeparator = "[";
        const string EndArraySeparator = "]";
        const string StartClassSeparator = "{";
        const string EndClassSeparator = "}";
        const string ValueSeparator = ",";
        const string KeySeparator = ":";
        const string NullConstant = "null";


        /// <summary>
        /// Reserved member names of the outer JSON object. The reader compares the declaration and
        /// namespace names ignoring case, while the root member's name is read but never compared.
        /// </summary>
        const string DeclarationKey = "#Declaration#";
        const string RootKey = "#Root#";
        const string NsKey = "#NameSpace#";

        /// <summary>
        /// Member names inside the declaration object. The reader matches them case-sensitively,
        /// and any other name makes the parse fail.
        /// </summary>
        const string DeclEncoding = "Encoding";
        const string DeclStandalone = "Standalone";
        const string DeclVersion = "Version";

        /// <summary>
        /// Member name under which each text node of an element is written; on reading, any other
        /// string member becomes an attribute.
        /// </summary>
        const string ValueKey = "$value";
        #endregion

        #region Serialization

        /// <summary>
        /// Returns an empty string when data is null or not an XDocument. Otherwise returns a JSON
        /// object of the form {"#Declaration#":...,"#NameSpace#":...,"#Root#":{...}}.
        /// </summary>
        public static string ToJson(object data)
        {
            XDocument document = data as XDocument;
            if (document == null)
            {
                return string.Empty;
            }

            JWriter writer = new JWriter();
            XDocument2Json(document, writer);
            return writer.Json;
        }

        /// <summary>
        /// Writes the three top-level members in the order the reader requires. Example: a
        /// declaration with version 1.0 and encoding utf-8 plus root &lt;r xmlns="urn:x"/&gt; gives
        /// {"#Declaration#":{"Encoding":"utf-8","Version":"1.0"},"#NameSpace#":"urn:x","#Root#":{"r":{}}}.
        /// </summary>
        static void XDocument2Json(XDocument doc, JWriter writer)
        {
            writer.WriteSeparator(JsonSeparatorType.StartObject);
            writer.WriteKey(DeclarationKey);
            
            bool separatorWritten;
            if (doc.Declaration != null)
            {
                writer.WriteSeparator(JsonSeparatorType.StartObject);

                // True here means no declaration member has been written yet, so the next member
                // needs no leading comma; writing Encoding or Standalone clears it.
                separatorWritten = true;

                if (doc.Declaration.Encoding != null)
                {
                    writer.WriteKey(DeclEncoding).WriteString(doc.Declaration.Encoding);
                    separatorWritten = false;
                }
                
                if(doc.Declaration.Standalone != null)
                {
                    if (!separatorWritten)
                    {
                        writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
                    }
                    separatorWritten = false;
                    writer.WriteKey(DeclStandalone).WriteString(doc.Declaration.Standalone);
                }

                if (doc.Declaration.Version != null)
                {
                    if (!separatorWritten)
                    {
                        writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
                    }
                    writer.WriteKey(DeclVersion).WriteString(doc.Declaration.Version);
                }

                // The comma after the declaration is written in both branches because the
                // namespace member always follows.
                writer.WriteSeparator(JsonSeparatorType.EndObject)
                      .WriteSeparator(JsonSeparatorType.ValuesSeparator);
            }
            else
            {
                writer.WriteNull()
                    .WriteSeparator(JsonSeparatorType.ValuesSeparator);
            }

            // A root in no namespace writes an empty string, since XNamespace.None has an empty
            // name; only a document without a root writes null here.
            writer.WriteKey(NsKey);
            XElement root = doc.Root;
            if (root != null)
            {
                writer.WriteString(root.Name.Namespace.NamespaceName);
            }
            else
            {
                writer.WriteNull();
            }
            // The root element is wrapped in its own object under #Root#, so the root's local name
            // becomes the single key of that object, e.g. "#Root#":{"r":{...}}.
            writer.WriteSeparator(JsonSeparatorType.ValuesSeparator)
                .WriteKey(RootKey)
                .WriteSeparator(JsonSeparatorType.StartObject);
            WriteElement(writer, root, true);
            writer.WriteSeparator(JsonSeparatorType.EndObject);

            writer.WriteSeparator(JsonSeparatorType.EndObject);
        }

        /// <summary>
        /// Writes one element as a JSON object. Its members are the attributes, then either one
        /// array of same-named children or, in document order, its text nodes and child elements.
        /// Only local names are written, so namespaces below the root are dropped, and nodes other
        /// than text and elements (such as comments) are skipped. writeLocalName is false for array
        /// items, which take their name from the array key. Example: &lt;a
        /// x="1"&gt;&lt;b/&gt;t&lt;/a&gt; becomes "a":{"x":"1","b":{},"$value":"t"}.
        /// </summary>
        static void WriteElement(JWriter writer, XElement element, bool writeLocalName)
        {
            if (element == null)
            {
                writer.WriteNull();
                return;
            }
            if (writeLocalName)
            {
                writer.WriteKey(element.Name.LocalName);
            } 
            
            writer.WriteSeparator(JsonSeparatorType.StartObject);
            // Records whether any member has been written in this object, so a comma precedes
            // every member but the first. It is passed to WriteArrayElements for the same purpose.
            bool firstElem = true;
            foreach (XAttribute attr in element.Attributes())
            {
                if (!firstElem)
                {
                    writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
                }
                firstElem = false;
                writer.WriteKey(attr.Name.LocalName);
                writer.WriteString(attr.Value);
            }

            // When the children form an array, this element's text nodes are not written at all.
            if (!WriteArrayElements(writer, element, firstElem))
            {
                foreach (XNode node in element.Nodes())
                {
                    XText tnode = node as XText;
                    if (tnode != null)
                    {
                        if (!firstElem)
                        {
                            writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
                        }
                        firstElem = false;
                        // Each text node is written separately, so mixed content can produce
                        // several $value members in one object.
                        writer.WriteKey(ValueKey).WriteString(tnode.Value);
                        continue;
                    }

                    XElement elmnode = node as XElement;
                    if (elmnode != null)
                    {
                        if (!firstElem)
                        {
                            writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
                        }
                        firstElem = false;
                        WriteElement(writer, elmnode, true);
                    }
                }
            }
            writer.WriteSeparator(JsonSeparatorType.EndObject);
        }

        /// <summary>
        /// Writes the child elements as one JSON array only when there are at least two and all
        /// share the same local name, compared case-sensitively. Otherwise it returns false and
        /// writes nothing. Example: &lt;list&gt;&lt;item/&gt;&lt;item/&gt;&lt;/list&gt; makes
        /// WriteElement emit "list":{"item":[{},{}]}, while a single &lt;item/&gt; stays
        /// "list":{"item":{}}.
        /// </summary>
        private static bool WriteArrayElements(JWriter writer, XElement element, bool firstElm)
        {
            if (!element.HasElements)
            {
                return false;
            }
            IEnumerable<XElement> elms = element.Elements();
            string key = null;
            int count = 0;
            foreach (var xElement in elms)
            {
                count++;
                if (key == null)
                {
                    key = xElement.Name.LocalName;
                    continue;
                }
                if (!key.Equals(xElement.Name.LocalName))
                {
                    // A differing name ends the check before anything is written, so the caller
                    // falls back to writing node by node.
                    return false;
                }
            }

            if (count <= 1)
            {
                return false;
            }

            // firstElm is false when attributes were already written, so the array member needs a
            // leading comma.
            if (!firstElm)
            {
                writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
            }

            writer.WriteKey(key);
            writer.WriteSeparator(JsonSeparatorType.StartArray);

            bool firstElem = true;
            // The children are enumerated a second time to write them; array items carry no key of
            // their own.
            foreach (XElement child in elms)
            {
                if (!firstElem)
                {
                    writer.WriteSeparator(JsonSeparatorType.ValuesSeparator);
                }
                firstElem = false;
                WriteElement(writer, child, false);
            }
            writer.WriteSeparator(JsonSeparatorType.EndArray);
            return true;
        }

        sealed class JWriter
        {
            /// <summary>
            /// Indexed by the integer value of JsonSeparatorType, so the entries must stay in the
            /// enum's order. The table covers Null through EndObject only; null literals go through
            /// WriteNull instead.
            /// </summary>
            readonly string[] _separators = new[]
                                                {
                                                    string.Empty,
                                                    ValueSeparator,
                                                    StartArraySeparator,
                                                    EndArraySeparator,
                                                    StartClassSeparator,
                                                    EndClassSeparator
                                                };

            /// <summary>
            /// All output accumulates here and is read through Json; each ToJson call creates its
            /// own writer.
            /// </summary>
            readonly StringBuilder _builder = new StringBuilder();

            public JWriter WriteSeparator(JsonSeparatorType separator)
            {
                _builder.Append(_separators[(int)separator]);
                return this;
            }

            /// <summary>
            /// Writes the key as a quoted string followed by a colon, so the caller writes the
            /// value next with no separator.
            /// </summary>
            public JWriter WriteKey(string key)
            {
                WriteString(key);
                _builder.Append(KeySeparator);
                return this;
            }

            /// <summary>
            /// Only backslash and double quote are escaped, backslash first so the backslash added
            /// before a quote is not doubled. Other characters, including control characters, are
            /// copied unchanged, so a"b\ becomes "a\"b\\". A null value throws
            /// NullReferenceException from the Replace call.
            /// </summary>
            public JWriter WriteString(string value)
            {
                _builder.Append("\"").Append(value.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append("\"");
                return this;
            }

            public JWriter WriteNull()
            {
                _builder.Append(NullConstant);
                return this;
            }

            public string Json
            {
                get
                {
                    return _builder.ToString();
                }
            }
        }


        #endregion

        #region Deserialization

        /// <summary>
        /// Forward-only tokenizer over the JSON text. _index is the shared cursor: every Read
        /// method advances it, and some step back so the character that ended a scan is left for
        /// the next call. _tmpData is a scratch buffer as long as the whole input, so any single
        /// token fits in it.
        /// </summary>
        sealed class JReader
        {
            readonly char[] _data;
            readonly int _length;
            readonly char[] _tmpData;
            private int _index;

            public JReader(string data)
            {
                _data = data.ToCharArray();
                _length = _data.Length;
                _index = 0;
                _tmpData = new char[_length];
            }

            /// <summary>
            /// Skips whitespace and returns the type of the next structural character, consuming
            /// it. At a quote it leaves the cursor on the quote and returns Null, and at the end of
            /// input it also returns Null. Other characters are collected; if they spell null
            /// (ignoring case), it returns NullValue and steps back one character. Example: at "
            /// null ," it collects n,u,l,l, stops on the comma, and returns NullValue with the
            /// cursor on the comma. Any other collected text, such as a number, is dropped and the
            /// terminating separator is returned.
            /// </summary>
            public JsonSeparatorType ReadSeparator()
            {
                JsonSeparatorType result = JsonSeparatorType.Null;
                int index = 0;
                bool read = true;

                while (_index < _length && read != false)
                {
                    char c = _data[_index++];
                    switch (c)
                    {
                        case '{':
                            result = JsonSeparatorType.StartObject;
                            read = false;
                            break;
                        case '}':
                            result = JsonSeparatorType.EndObject;
                            read = false;
                            break;
                        case '[':
                            result = JsonSeparatorType.StartArray;
                            read = false;
                            break;
                        case ']':
                            result = JsonSeparatorType.EndArray;
                            read = false;
                            break;
                        case ',':
                            result = JsonSeparatorType.ValuesSeparator;
                            read = false;
                            break;
                        case '"':
                            --_index;
                            return JsonSeparatorType.Null;
                        default:
                            if (!char.IsWhiteSpace(c))
                            {
                                _tmpData[index++] = c;
                            }
                            break;
                    }
                }

                if (index == 0)
                {
                    return result;
                }

                if (!NullConstant.Equals(new string(_tmpData, 0, index), StringComparison.InvariantCultureIgnoreCase))
                {
                    return result;
                }

                --_index;
                result = JsonSeparatorType.NullValue;

                return result;
            }

            /// <summary>
            /// Reads a quoted key and consumes everything up to and including the following colon,
            /// returning the text between the quotes without unescaping it. A backslash skips the
            /// next character, so an escaped quote does not end the key. If a brace or bracket is
            /// met, the cursor is put back on it and null is returned. The finally block skips
            /// trailing whitespace on every exit, so the cursor then sits on the value.
            /// </summary>
            public string ReadKey()
            {
                bool quotesOpen = false;
                int keyStart = -1;
                char c;
                try
                {
                    while (_index < _length)
                    {
                        //search for first or second quote
                        c = _data[_index++];
                        switch (c)
                        {
                            case '\\': //dismiss it
                                ++_index;
                                continue;
                            case '\"':
                                quotesOpen = !quotesOpen;
                                if (quotesOpen)
                                {
                                    keyStart = _index;
                                }
                                else
                                {
                                    //second "
                                    string tmp = new string(_data, keyStart, _index - 1 - keyStart);
                                    while (_data[_index++] != KeySeparator[0]) ;
                                    return tmp;
                                }
                                break;
                            case '{':
                            case '[':
                            case '}':
                            case ']':
                                --_index;
                                return null;
                            default:
                                if (!quotesOpen && keyStart >= 0)
                                {
                                    continue;
                                }
                                break;

                        }
                    }
                    return null;
                }
                finally
                {
                    while (_index < _length)
                    {
                        c = _data[_index];
                        if (char.IsWhiteSpace(c))
                        {
                            ++_index;
                            continue;
                        }
                        break;
                    }
                }

            }

            /// <summary>
            /// Consumes the next separator and returns true only if it is the expected one;
            /// otherwise it restores the cursor so the same text can be read again.
            /// </summary>
            public bool TryReadSeparator(JsonSeparatorType expected)
            {
                int startIndex = _index;
                JsonSeparatorType separator = ReadSeparator();
                if (separator != expected)
                {
                    //revert index
                    _index = startIndex;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Reads a quoted string value up to the comma, brace or bracket that ends it, leaving
            /// the cursor on that terminator. A backslash copies the next character literally, so
            /// \" and \\ become " and \. If an opening brace or bracket appears outside quotes, the
            /// value is an object or array: the cursor is reset to where it started and null is
            /// returned. An unquoted value such as null also yields null. Example: "a\"b"} fills
            /// the buffer with "a"b"} and returns a"b.
            /// </summary>
            public string ReadStringValue()
            {
                bool quotesOpen = false;
                bool 값을읽었나요 = false;
                int curIdx = _index;
                int tmpEnd = 0;
                while (_index < _length)
                {   
                    char c = _data[_index++];
                    if (c == '\\')
                    {
                        _tmpData[tmpEnd++] = _data[_index++];
                        continue;
                    }

                    _tmpData[tmpEnd++] = c;

                    if (c == '"')
                    {
                        quotesOpen = !quotesOpen;
                        값을읽었나요 = true;
                    }

                    if (quotesOpen)
                    {
                        continue;
                    }

                    switch (c)
                    {
                        case '[':
                        case '{':
                            _index = curIdx;
                            return null;
                        
                        case ',':
                        case '}':
                        case ']':
                            _index--;
                            
                            if ( 값을읽었나요 == false)
                                return null;

                            // The last buffered character is the terminator, so the closing quote
                            // sits just before it. The slice starts after the opening quote and
                            // drops both the closing quote and the terminator: for "a"b"}, tmpEnd
                            // is 6 and the result is the three characters a"b.
                            if (_tmpData[0] == '"' && _tmpData[tmpEnd - 2] == '"')
                                return new string(_tmpData, 1, tmpEnd - 3);
                            
                            // Reached when the text is not wrapped in quotes at both ends; it is
                            // returned as buffered, minus the terminator.
                            return new string(_tmpData, 0, tmpEnd - 1);                    
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Treats elements as equal when their local names match ignoring case. Two nulls are
        /// equal, and a null never equals an element.
        /// </summary>
        sealed class DistinctNames : IEqualityComparer<XElement>
        {
            public bool Equals(XElement x, XElement y)
            {
                if (x == null)
                {
                    return y == null;
                }
                if (y == null)
                {
                    return false;
                }
                return x.Name.LocalName.Equals(y.Name.LocalName, StringComparison.InvariantCultureIgnoreCase);
            }

            public int GetHashCode(XElement obj)
            {
                return obj.Name.LocalName.GetHashCode();
            }
        }

        /// <summary>
        /// Parses text produced by ToJson back into an XDocument, or returns null when the text
        /// does not start with an object. A null data throws from ToCharArray.
        /// </summary>
        public static XDocument FromJson(string data)
        {
            JReader reader = new JReader(data);

            JsonSeparatorType readSeparator = reader.ReadSeparator();
            if (readSeparator != JsonSeparatorType.StartObject)
            {
                return null;
            }
            return Json2XDocument(reader);
        }

        /// <summary>
        /// Reads the three outer members in the order ToJson writes them and returns null at the
        /// first mismatch. The declaration object may hold Encoding, Version and Standalone in any
        /// order. Any other member name leaves its value unread, so the next separator read stops
        /// on a quote and the parse fails.
        /// </summary>
        private static XDocument Json2XDocument(JReader reader)
        {
            string key = reader.ReadKey();
            XDeclaration declaration = null;
            if (!DeclarationKey.Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }
            // Anything other than a null literal is taken as the declaration's opening brace,
            // which this call has already consumed.
            JsonSeparatorType readSeparator = reader.ReadSeparator();
            if (readSeparator != JsonSeparatorType.NullValue)
            {
                string encoding = null;
                string version = null;
                string standalone = null;
                if (!reader.TryReadSeparator(JsonSeparatorType.EndObject))
                {
                    while (true)
                    {
                        key = reader.ReadKey();
                        if (key != null)
                        {
                            switch (key)
                            {
                                case DeclEncoding:
                                    encoding = reader.ReadStringValue();
                                    break;
                                case DeclVersion:
                                    version = reader.ReadStringValue();
                                    break;
                                case DeclStandalone:
                                    standalone = reader.ReadStringValue();
                                    break;
                            }
                        }
                        readSeparator = reader.ReadSeparator();
                        if (readSeparator == JsonSeparatorType.EndObject)
                        {
                            break;
                        }
                        if (readSeparator == JsonSeparatorType.Null)
                        {
                            return null;
                        }
                    }
                }
                // XDeclaration takes version first, then encoding and standalone; members absent
                // from the JSON stay null.
                declaration = new XDeclaration(version, encoding, standalone);
            }

            if (reader.ReadSeparator() != JsonSeparatorType.ValuesSeparator) return null;
            key = reader.ReadKey();
            if (!NsKey.Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }
            // A null literal yields null here and becomes an empty string, which XName.Get treats
            // as no namespace. For example, "#NameSpace#":null gives the root no namespace.
            string nameSpace = reader.ReadStringValue() ?? "";
            if (reader.ReadSeparator() != JsonSeparatorType.ValuesSeparator) return null;

            // The root member's name is read only to move past it; it is not compared with
            // RootKey.
            key = reader.ReadKey();

            if (reader.ReadSeparator() != JsonSeparatorType.StartObject) return null;
            // The #Root# object is read with no parent element, so its member becomes the root and
            // the call consumes that object's closing brace. The check that follows reads the
            // closing brace of the outer object. An empty #Root# object yields a null root and so
            // a null document.
            XObject root = Json2XObject(reader, null, null, nameSpace);
            if (reader.ReadSeparator() != JsonSeparatorType.EndObject)
            {
                return null;
            }
            if (root == null)
            {
                return null;
            }
            XDocument result = new XDocument(declaration);
            result.Add(root);
            return result;
        }

        /// <summary>
        /// Reads the members of one JSON object into baseElm, recursing for nested objects. Returns
        /// baseElm when the object ends with a closing brace, otherwise null. When baseElm is null,
        /// the first object member becomes the element that is returned, and only members at this
        /// level get xmlNameSpace; elements and attributes inside nested objects get no namespace.
        /// Nested calls fill readElm in place, and their results are not used. Example:
        /// {"a":{"x":"1","$value":"t"}} with namespace urn:x yields &lt;a xmlns="urn:x"
        /// x="1"&gt;t&lt;/a&gt;.
        /// </summary>
        static XObject Json2XObject(JReader reader, XElement baseElm, string arrayKey, string xmlNameSpace)
        {
            string elmNamespace = baseElm == null ? xmlNameSpace : "";
            string key;
            JsonSeparatorType nextSeparator;
            do
            {
                // A closing brace at this point means an empty object. It is consumed and null is
                // returned, which leaves a nested element empty. With arrayKey set, a closing
                // bracket plays that role.
                if (string.IsNullOrEmpty(arrayKey))
                {
                    if (reader.TryReadSeparator(JsonSeparatorType.EndObject))
                    {
                        return null;
                    }
                }
                else
                {
                    if (reader.TryReadSeparator(JsonSeparatorType.EndArray))
                    {
                        return null;
                    }
                }

                // A missing key, as when ReadKey stops at a bracket, ends the read with null.
                key = arrayKey ?? reader.ReadKey();
                if (string.IsNullOrEmpty(key))
                {
                    return null;
                }

                // A nested object becomes a child element; at the top level the first one becomes
                // baseElm itself.
                if (reader.TryReadSeparator(JsonSeparatorType.StartObject))
                {
                    XElement readElm = new XElement(XName.Get(key, elmNamespace));
                    if (baseElm == null)
                    {
                        baseElm = readElm;
                    }
                    else
                    {
                        baseElm.Add(readElm);
                    }
                    Json2XObject(reader, readElm, null, xmlNameSpace);
                }
                else
                {
                    // Every array item must be an object. Each becomes an element named by the
                    // array key and is added to baseElm, so at the top level, before any baseElm
                    // exists, items are read but dropped. Example: "item":[{},{}] adds two <item/>
                    // children.
                    if (reader.TryReadSeparator(JsonSeparatorType.StartArray))
                    {
                        while (true)
                        {
                            if (reader.ReadSeparator() != JsonSeparatorType.StartObject)
                            {
                                return null;
                            }

                            XElement readElm = new XElement(XName.Get(key, elmNamespace));
                            Json2XObject(reader, readElm, null, xmlNameSpace);
                            if (baseElm != null)
                            {
                                baseElm.Add(readElm);
                            }

                            JsonSeparatorType separator = reader.ReadSeparator();
                            if (separator == JsonSeparatorType.ValuesSeparator) continue;
                            if (separator != JsonSeparatorType.EndArray) return null;
                            break;
                        }
                        // In a do-while, continue jumps to the loop condition, so the separator
                        // after the array is read there.
                        continue;
                    }
                    string value = reader.ReadStringValue();
                    if (ValueKey.Equals(key))
                    {
                        // Empty text is not added, so "$value":"" leaves the element with no text
                        // node.
                        if (baseElm != null && !string.IsNullOrEmpty(value))
                        {
                            baseElm.Add(new XText(value));
                        }
                    }
                    else
                    {
                        // Attribute names follow the same namespace rule as elements at this
                        // level.
                        XAttribute attribute = new XAttribute(XName.Get(key, elmNamespace), value);
                        if (baseElm != null)
                        {
                            baseElm.Add(attribute);
                        }
                    }
                }
            }
            while ((nextSeparator = reader.ReadSeparator()) == JsonSeparatorType.ValuesSeparator);

            // Only a closing brace ends the object successfully; the end of input or any other
            // token returns null.
            if (nextSeparator == JsonSeparatorType.EndObject)
            {
                return baseElm;
            }
            return null;
        }
        #endregion
    }
}
