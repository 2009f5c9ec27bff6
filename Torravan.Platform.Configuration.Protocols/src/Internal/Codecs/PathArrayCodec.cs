/*
 * Converts arrays of path strings between three forms. From the connection, a string is split on
 * the U+0008 character into a string[] with no further parsing. In XML, each path becomes a Path
 * child element. In logs, the paths are joined with LogPathSeparator on one line. Encoding for the
 * connection returns the transport state unchanged and does not read the array.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal class PathArrayCodec : NoDataCodec
    {
        internal const string LogType = "PathArray";
        internal const char Splitter = '\u0008';
        internal const string PathStartXmlElement = "<Path>";
        internal const string PathEndXmlElement = "</Path>";
        internal const string LogPathSeparator = ",";
        #region IAttributeTypeCodec Members

        public override object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {
            return transportState;
        }

        public object DecodeFromConnection(object obj, AttributeInfo ai)
        {
            string v = obj as string;
            if (v == null) return null;

            // Each piece becomes one path as is, so a path cannot itself contain the separator.
            // "a", separator, "b" gives {"a", "b"}, and an empty string gives a single empty path.
            return v.Split('\u0008');
        }

        #endregion

        #region ICustomDataCodec Members

        public override void EncodeToXml(object customTypeObject, [SuppressMessage("Microsoft.Design", "CA1021")] ref XmlElement attributeElement)
        {
            XmlDocument doc = attributeElement.OwnerDocument;
            var paths = (string[])customTypeObject;
            string ns = attributeElement.NamespaceURI;
            foreach (string path in paths)
            {
                // The element name is cut from PathStartXmlElement by dropping its first and last
                // characters: "<Path>" has length 6, so Substring(1, 4) yields "Path".
                XmlElement xe = doc.CreateElement(PathStartXmlElement.Substring(1, PathStartXmlElement.Length - 2), ns);
                xe.AppendChild(doc.CreateTextNode(path));
                attributeElement.AppendChild(xe);
            }
        }

        /// <summary>
        /// Do the decoding of the BLOB.
        /// </summary>
        /// <param name="xmlNav">The parent field of this piece of data.</param>
        public override object DecodeFromXml(XPathNavigator xmlNav, AttributeInfo ai)
        {
            if (!xmlNav.HasChildren)
            {
                return null;
            }
            
            // Every child's string value is taken without any check, and the navigator is left on
            // the last child.
            xmlNav.MoveToFirstChild();
            var al = new ArrayList();
            do
            {
                al.Add(xmlNav.Value);
            } while (xmlNav.MoveToNext());
            var alow = new string[al.Count];
            al.CopyTo(alow, 0);
            return alow;
        }

        #endregion

        #region ILogDataTranslator Members

        public override string GetLogType() { return LogType; }

        public override void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
            if (customTypeObject == null)
            {
                return;
            }
            // Non-string[] or empty input appends nothing. {"a", "b"} becomes "a,b\n", so a path
            // that itself contains a comma cannot be told apart from two paths in the log.
            var paths = customTypeObject as string[];
            if (paths == null || paths.Length == 0)
            {
                return;
            }
            // Append the path into a string
            for (int i = 0; i < paths.Length - 1; i++)
            {
                buf.Append(paths[i]);
                buf.Append(LogPathSeparator);
            }
            buf.Append(paths[paths.Length - 1]);
            buf.Append("\n");
        }

        #endregion
    }
}
