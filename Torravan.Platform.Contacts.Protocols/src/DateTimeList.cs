using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// Defines a collection of date-time-based key-value pairs.
    /// </summary>
    [Serializable]
    [XmlCodec(typeof(XmlCodec))]
    public class DateTimeList : Dictionary<string, DateTime>, ICustomPrintable
    {
        /// <summary>
        /// Creates an empty <c>DateTimeList</c> instance.
        /// </summary>
        public DateTimeList()
        {
        }

        /// <summary>
        /// Adds the specified key and value to the dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public void Add(string key, object val)
        {
            // A string goes through the string overload and is parsed; a DateTime is stored in
            // UTC. Any other type, including null, throws, and null throws from val.ToString()
            // before the message is made.
            if (val is String)
                Add(key, (String)val);
            else if (val is DateTime)
                base.Add(key, ((DateTime)val).ToUniversalTime());
            else throw new ArgumentException("Can not cast " + val.ToString() + " neither to string nor DateTime");
        }

        /// <summary>
        /// Adds the specified key and value to the dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public void Add(string key, string val)
        {
            // Value throws if the converter gives no date, so text that cannot be parsed fails
            // here and nothing is added.
            var value = DateTimeConverter.ToDateTime(val).Value;
            base.Add(key, value);
        }

        /// <summary>
        /// Creates a new <c>DateTimeList</c> instance, filled with the specified <c>KeyValueCollection</c>.
        /// </summary>
        /// <param name="col"></param>
        /// <remarks>This constructor ignoring empty input strings.</remarks>
        public DateTimeList(KeyValueCollection col)
        {
            // A null collection gives an empty list.
            if (col != null)
            {
                foreach (DictionaryEntry de in col)
                {
                    // Every value must be a string; any other type makes this cast throw.
                    string val = (string)de.Value;
                    // Empty strings are skipped, so a key with an empty value is left out of the
                    // list.
                    if (val.Length > 0)
                        Add((string)de.Key, val);
                }
            }
        }

        /// <summary>
        /// Converts the <c>DateTimeList</c> instance to the <c>KeyValueCollection</c>.
        /// </summary>
        /// <returns></returns>
        internal KeyValueCollection GetAsKVlist()
        {
            KeyValueCollection res = new KeyValueCollection();
            // Each value is turned to UTC before formatting, so the key-value form always carries
            // UTC text.
            foreach (DictionaryEntry de in (IDictionary)this)
            {
                DateTime val = (DateTime)de.Value;
                String timeStr = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.FromDateTime(val.ToUniversalTime());
                res.Add((string)de.Key, timeStr);
            }

            return res;
        }

        /// <summary>
        /// Converts the <c>DateTimeList</c> instance to the <c>KeyValueCollection</c>.
        /// </summary>
        /// <param name="dtl"></param>
        /// <returns></returns>
        public static KeyValueCollection ToKVList(DateTimeList dtl)
        {
            return dtl == null ? null : dtl.GetAsKVlist();
        }

        /// <summary>
        /// Converts the specified <c>KeyValueCollection</c> to the type <c>DateTimeList</c> instance.
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        public static DateTimeList FromKVList(Object col)
        {
            return new DateTimeList(col as KeyValueCollection);
        }

        /// <summary>
        /// Overriden ToString.
        /// </summary>
        /// <returns>string reperesentation of the DateTimeList object </returns>
        public override string ToString()
        {
            return this.ToString(0);
        }

        /// <summary>
        /// Returns a string representation of a <c>DateTimeList</c> instance.
        /// </summary>
        /// <param name="ident"></param>
        /// <returns></returns>
        public virtual string ToString(int ident)
        {
            StringBuilder buff = new StringBuilder();
            buff.Append("collection:\n");

            // The first increment sets the indent for the entries; the second changes nothing
            // later in this method.
            ident++;
            StringBuilder stridentbuff = ToStringHelper.CreateIndentBuffer(ident);
            ident++;

            foreach (DictionaryEntry de in (IDictionary)this)
            {
                buff.Append(stridentbuff);
                buff.AppendFormat("[{0}] = {1}\n", de.Key, de.Value);
            }

            return buff.ToString();
        }

        /// <summary>
        /// Provides the codec specific to the printable data structure.
        /// </summary>
        internal class XmlCodec : ICustomTypeCodec
        {
            /// <summary>
            /// Method is not implemented.
            /// </summary>
            /// <param name="protocolData"></param>
            public void SetProtocolData(object protocolData)
            {
            }

            public void SetMessage(IMessage message)
            {
            }

            /// <summary>
            /// Method is not implemented.
            /// </summary>
            /// <param name="id"></param>
            /// <param name="customTypeObject"></param>
            /// <param name="transport"></param>
            /// <param name="transportState"></param>
            /// <returns></returns>
            public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Encodes an XML-serializable property.
            /// </summary>
            /// <param name="attributeElement">XML element to where information about custom type must be attached.</param>
            /// <param name="customTypeObject">Object being serialized.</param>
            public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
            {
                DateTimeList dict = (DateTimeList)customTypeObject;

                // Encoding type
                attributeElement.SetAttribute("type", dict.GetType().ToString());
                // Encoding hashmap
                foreach (DictionaryEntry de in (IDictionary)dict)
                {
                    DateTime dtValue = (DateTime)de.Value;
                    string strValue = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.FromDateTime(dtValue.ToUniversalTime());

                    XmlElement element = attributeElement.OwnerDocument.CreateElement("element", attributeElement.NamespaceURI);
                    element.SetAttribute("key", (string)de.Key);

                    // The element is attached only when ObjectToXml reports it wrote the value.
                    if (ListXmlCodec.ObjectToXml(strValue, element))
                    {
                        attributeElement.AppendChild(element);
                    }

                }
            }

            /// <summary>
            /// Decodes an XML-serializable property from XML attribute.
            /// </summary>
            /// <param name="attributeElement">XML element for decoding information.</param>
            /// <param name="ai"></param>
            /// <returns>New <c>DateTimeList</c> instance.</returns>
            public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
            {
                // The type attribute is read but not used; the result is always a DateTimeList.
                string type = attributeElement.GetAttribute("type", string.Empty);

                DateTimeList dict = new DateTimeList();

                if (attributeElement.HasChildren)
                {
                    // This moves the navigator passed in by the caller onto the children, and it
                    // is left on the last child.
                    attributeElement.MoveToFirstChild();

                    do
                    {
                        string key = attributeElement.GetAttribute("key", string.Empty);
                        // Clone lets the child be read without moving the navigator that walks the
                        // siblings.
                        string svalue = (string)ListXmlCodec.XmlToObject(attributeElement.Clone(), typeof(String));                        

                        // Value throws when the text is not a date, so one bad element makes the
                        // whole decode fail.
                        var value = DateTimeConverter.ToDateTime(svalue).Value;

                        // Goes through the object overload, so the date is stored in UTC; a
                        // repeated key throws.
                        dict.Add(key, value);

                    }
                    while (attributeElement.MoveToNext());
                }

                return dict;
            }

            /// <summary>
            /// Returns the type of object`s log representation.
            /// </summary>
            /// <returns></returns>
            public string GetLogType()
            {
                return "list";
            }

            /// <summary>
            /// Appends the current object log to the string buffer.
            /// </summary>
            /// <param name="buf"></param>
            /// <param name="customTypeObject"></param>
            /// <param name="ident"></param>
            /// <param name="truncate"></param>
            /// <param name="hide"></param>
            public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
            {
                string s = ((DateTimeList)customTypeObject).ToString(ident);
                buf.Append(s);
            }
        }

        /// <summary>
        /// Returns the hash code of the current <c>DateTimeList</c> instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR does not depend on order, so lists with the same pairs get the same hash
            // whatever order they were added in.
            int res = GetType().GetHashCode();

            foreach (KeyValuePair<string, DateTime> de in this)
            {
                res ^= de.Key.GetHashCode();
                // Hashes the formatted UTC text, the same form used on the wire.
                var val = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.FromDateTime(de.Value.ToUniversalTime());
                res ^= val.GetHashCode();
            }
            return res;
        }

        /// <summary>
        /// Determines whether the specified <c>DateTimeList</c> instance is equal to the current one.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is DateTimeList))
                return false;
            if (this.Count != ((DateTimeList)obj).Count)
                return false;

            foreach (KeyValuePair<string, DateTime> de in (DateTimeList)obj)
            {
                DateTime own;
                // Compares the stored DateTime values directly; values added through Add(string,
                // object) are already in UTC.
                if (!this.TryGetValue(de.Key, out own) || !own.Equals(de.Value))
                    return false;
            }
            return true;
        }
    }
}
