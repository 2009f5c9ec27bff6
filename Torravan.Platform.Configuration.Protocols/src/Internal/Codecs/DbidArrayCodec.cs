/*
 * Converts arrays of 64-bit unsigned ids between three forms. From the connection, a string of ids
 * separated by the U+0008 character is parsed into a ulong[]. In XML, the array is written as one
 * Dbid child element per id. In logs, it becomes a comma-joined line. Encoding for the connection
 * returns the transport state unchanged and does not read the array.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal class DbidArrayCodec : NoDataCodec
    {
        #region IAttributeTypeCodec Members

        public override object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {
            return transportState;
        }

        public object DecodeFromConnection(object obj, AttributeInfo ai)
        {
            // Anything that is not a string decodes to null. For "12", separator, "34" the result
            // is {12, 34}. An empty string splits into one empty piece, which ulong.Parse rejects
            // with a FormatException.
            string v = obj as string;
            if (v == null) return null;
            string[] values = v.Split('\u0008');
            var ids = new ulong[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ids[i] = ulong.Parse(values[i], CultureInfo.InvariantCulture);
            }
            return ids;
        }

        #endregion

        #region ICustomDataCodec Members

        public override void EncodeToXml(object customTypeObject, [SuppressMessage("Microsoft.Design", "CA1021")] ref XmlElement attributeElement)
        {
            XmlDocument doc = attributeElement.OwnerDocument;
            // The value must be a ulong[]. Each id becomes a Dbid element in the attribute
            // element's own namespace, holding its decimal text, appended in array order.
            var dbids = (ulong[]) customTypeObject;
            string ns = attributeElement.NamespaceURI;
            foreach (ulong dbid in dbids)
            {
                XmlElement xe = doc.CreateElement("Dbid", ns);
                xe.AppendChild(doc.CreateTextNode(dbid.ToString()));
                attributeElement.AppendChild(xe);
            }
        }

        /// <summary>
        /// Do the decoding of the BLOB.
        /// </summary>
        /// <param name="xmlNav">The parent field of this piece of data.</param>
        public override object DecodeFromXml(XPathNavigator xmlNav, AttributeInfo ai)
        {
            if (xmlNav.HasChildren)
            {
                // The first child and each following sibling are each parsed as one id, and the
                // navigator is left on the last child. An element with no children decodes to
                // null, not to an empty array.
                xmlNav.MoveToFirstChild();
                var al = new ArrayList();
                do
                {
                    al.Add(ulong.Parse(xmlNav.Value));
                } while (xmlNav.MoveToNext());
                var alow = new ulong[al.Count];
                al.CopyTo(alow, 0);
                return alow;
            }

            return null;
        }

        #endregion

        #region ILogDataTranslator Members

        public override string GetLogType() { return "DbidArray"; }

        public override void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
        {
            var dbids = customTypeObject as ulong[];
            // Null, empty or non-ulong[] input appends nothing; otherwise {5, 7} is written as
            // "5,7\n".
            if (dbids == null || dbids.Length == 0)
            {
                return;
            }
            // Append the dbid into a string
            for (int i = 0; i < dbids.Length - 1; i++)
            {
                buf.Append(dbids[i].ToString());
                buf.Append(",");
            }
            buf.Append(dbids[dbids.Length - 1].ToString());
            buf.Append("\n");
        }

        #endregion
    }
}
