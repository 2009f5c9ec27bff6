/*
 * Converts list values to and from XML for the protocol codec layer, and formats them for logging.
 * EncodeToXml writes the list's runtime type on the attribute element, then one "element" child
 * per item with its index and type, and uses ObjectToXml for the item's content. DecodeFromXml
 * resolves the list type, creates an empty instance and refills it by passing each child, with its
 * recorded type, to XmlToObject. The supported types and text formats of the public static helpers
 * ObjectToXml and XmlToObject must stay in step with each other.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Xml;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using ArgumentException = System.ArgumentException;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
    /// <summary>
    /// Codec for composite types such as: Lists, ArrayList, List{T} where T - custom-codec object.
    /// Note: it isn't suitable for byte[] arrays.
    /// </summary>
    public class ListXmlCodec : ICustomTypeCodec, IPrintable
    {
        #region ICustomTypeCodec Members

        /// <summary>
        /// SetProtocolData and SetMessage ignore their arguments; the codec has no fields to hold
        /// state.
        /// </summary>
        public void SetProtocolData(object protocolData)
        {
        }

        public void SetMessage(IMessage message)
        {
        }

        public object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region ICustomXmlSerializable Members

        /// <summary>
        /// Encodes current instance to XML
        /// </summary>
        /// <param name="customTypeObject">Object to encode</param>
        /// <param name="attributeElement">The element </param>
        public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            IList customTypeObj = (IList)customTypeObject;
            // The type attribute holds the runtime type's ToString text. DecodeFromXml compares it
            // with the Name or FullName of the attribute info's type, and uses TypeResolver when
            // neither matches.
            attributeElement.SetAttribute("type", customTypeObj.GetType().ToString());

            for (int i = 0; i < customTypeObj.Count; ++i)
            {
                object obj = customTypeObj[i];
                XmlElement element = attributeElement.OwnerDocument.CreateElement("element", attributeElement.NamespaceURI);
                element.SetAttribute("idx", i.ToString());
                attributeElement.AppendChild(element);
                // A null item still gets an element carrying its idx, but no type attribute and no
                // content.
                if (obj != null)
                {
                    element.SetAttribute("type", obj.GetType().ToString());
                }
                ObjectToXml(obj, element);
            }
        }

        /// <summary>
        /// Decodes an instance from XML
        /// </summary>
        /// <param name="attributeElement">The element</param>
        /// <param name="ai">The attribute info containing description of type and content</param>
        public object DecodeFromXml(System.Xml.XPath.XPathNavigator attributeElement, AttributeInfo ai)
        {
            string strType = attributeElement.GetAttribute("type", String.Empty);

            Type customType = null;
            // With no type attribute, or one naming the declared attribute type, the declared type
            // is used; if ai is null in that case, customType stays null and the method returns
            // null.
            if (String.IsNullOrEmpty(strType) || (ai != null && ai.Type != null && (ai.Type.Name.Equals(strType) || (ai.Type.FullName != null && ai.Type.FullName.Equals(strType)))))
            {
                customType = ai != null ? ai.Type : null;
            }
            else
            {
                customType = Protocols.Custom.TypeResolver.FindType(strType);
            }

            // The resolved type must implement IList and have a public parameterless constructor,
            // because Activator.CreateInstance builds it.
            if (customType == null || !typeof(IList).IsAssignableFrom(customType)) { return null; }

            object obj = Activator.CreateInstance(customType);
            IList customObj = obj as IList;
            if (customObj == null)
            {
                return null;
            }

            if (attributeElement.HasChildren)
            {
                // The navigator itself is moved onto the children, and each child is passed as a
                // clone, so XmlToObject cannot shift the loop's position.
                attributeElement.MoveToFirstChild();
                do
                {
                    string strObjType = attributeElement.GetAttribute("type", String.Empty);
                    Type objType = Protocols.Custom.TypeResolver.FindType(strObjType);
                    if (objType != null)
                    {
                        object elementObj = XmlToObject(attributeElement.Clone(), objType);
                        // Decoded items are appended in document order, so an item's position
                        // comes from the order of the elements, not from their idx attribute.
                        customObj.Add(elementObj);
                    }
                    else if (String.IsNullOrEmpty(strObjType) && attributeElement.NodeType == System.Xml.XPath.XPathNodeType.Element)
                    {
                        // A null entry is written without a type; it is kept so later entries stay at their indices.
                        customObj.Add(null);
                    }
                } while (attributeElement.MoveToNext());
            }
            return customObj;
        }

        #endregion

        #region IPrintable Members

        public string GetLogType()
        {
            return "list";
        }

        public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
        {
            // AbstractPrintable values print themselves at the given indent, other IPrintable
            // values append their own text, and anything else adds nothing.
            AbstractPrintable customPrintable = customTypeObject as AbstractPrintable;
            if (customPrintable != null)
            {
                buf.Append(customPrintable.ToString(ident));
            }
            else
            {
                IPrintable customPrintableInt = customTypeObject as IPrintable;
                if (customPrintableInt != null)
                {
                    customPrintableInt.AppendLogValue(buf, customTypeObject, ident, truncate, hide);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns false and writes nothing for null, or for an INullable whose IsNull is set;
        /// other INullable values are unwrapped before their type is checked.
        /// </summary>
        public static bool ObjectToXml(object obj, XmlElement root)
        {
            if (obj == null)
            {
                return false;
            }
            INullable nullableObj = obj as INullable;
            if (nullableObj != null)
            {
                if (nullableObj.IsNull)
                {
                    return false;
                }
                obj = nullableObj.Value;
            }
            XmlDocument doc = root.OwnerDocument;

            if (obj is int)
            {
                root.AppendChild(doc.CreateTextNode(((int) obj).ToString()));
            }
            else if (obj is long)
            {
                root.AppendChild(doc.CreateTextNode(((long) obj).ToString()));
            }
            else if (obj is string)
            {
                root.AppendChild(doc.CreateTextNode(obj as string));
            }
            else if (obj is bool)
            {
                // Booleans are written as "1" or "0", the form XmlToObject expects when it parses
                // them as integers.
                root.AppendChild(doc.CreateTextNode((bool) obj ? "1" : "0"));
            }
            else if (obj is DateTime)
            {
                // Times are converted to UTC and written with millisecond precision and a trailing
                // Z, so ticks below a millisecond are lost in the round trip.
                root.AppendChild(doc.CreateTextNode(((DateTime) obj).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture)));
            }
            else if (obj is byte[])
            {
                // Byte arrays are carried as Base64 text.
                root.AppendChild(doc.CreateTextNode(Convert.ToBase64String((byte[]) obj)));
            }
            else if (obj is ICustomXmlSerializable)
            {
                ICustomXmlSerializable objSerial = obj as ICustomXmlSerializable;
                // Custom serializable objects encode themselves directly into root.
                objSerial.EncodeToXml(obj, ref root);
            }
            else if (obj is NullableEnum)
            {
                root.AppendChild(doc.CreateTextNode(obj.ToString()));
            }
            else if (obj.GetType().IsEnum)
            {
                // Plain enums are written with ToString, which gives the member name that
                // Enum.Parse reads back in XmlToObject.
                root.AppendChild(doc.CreateTextNode(obj.ToString()));
            }
            else if (obj is KeyValueCollection)
            {
                ICustomTypeCodec codec = new KeyValueCodec();
                codec.EncodeToXml(obj, ref root);
            }
            else
            {
                // Any other type stops the encoding with InvalidCastException.
                throw new InvalidCastException("Type " + obj.GetType() + " is not supported. If it is a custom-type, it shall implement ICodec interface.");
            }

            return true;
        }

        public static object XmlToObject(System.Xml.XPath.XPathNavigator nav, Type t)
        {
            if (nav == null)
            {
                throw new ArgumentNullException("nav", "[ListXmlCodec.XmlToObject]");
            }
            if (t == null)
            {
                throw new ArgumentNullException("t", "[ListXmlCodec.XmlToObject]");
            }
            // The navigator's Value is the text content of the current node and all its
            // descendants.
            string val = nav.Value;
            // Nullable wrapper types are checked first and are built from the same text forms as
            // their plain counterparts.
            if (typeof(NullableInt).Equals(t))
            {
                return new NullableInt(int.Parse(val));
            }
            if (typeof(NullableBool).Equals(t))
            {
                // Booleans expect an integer: "1" gives true, any other integer gives false, and
                // non-numeric text throws FormatException.
                return new NullableBool(int.Parse(val) == 1 ? true : false);
            }
            if (typeof(NullableDateTime).Equals(t))
            {
                LogAdapter.Instance.Trace(LogSubsystem.Protocol, "ListXmlCodec.XmlToObject(): val = " + val);
                // With AssumeUniversal alone, ParseExact returns local time, so ToUniversalTime
                // turns the result back into a UTC value.
                DateTime time = DateTime.ParseExact(
                        val, "yyyy-MM-ddTHH:mm:ss.fffZ",
                        CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                return new NullableDateTime(time.ToUniversalTime());
            }

            if (typeof(int).Equals(t))
            {
                return int.Parse(val);
            }
            if (typeof(long).Equals(t))
            {
                return long.Parse(val);
            }
            if (typeof(string).Equals(t))
            {
                return val;
            }
            if (typeof(bool).Equals(t))
            {
                return int.Parse(val) == 1 ? true : false;
            }
            if (typeof(DateTime).Equals(t))
            {
                LogAdapter.Instance.Trace(LogSubsystem.Protocol, "ListXmlCodec.XmlToObject(): val = " + val);
                DateTime time = DateTime.ParseExact(
                        val, "yyyy-MM-ddTHH:mm:ss.fffZ",
                        CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                return time.ToUniversalTime();
            }
            if (typeof(byte[]).Equals(t))
            {
                return Convert.FromBase64String(val);
            }
            if (typeof(ICustomXmlSerializable).IsAssignableFrom(t))
            {
                LogAdapter.Instance.Trace(LogSubsystem.Protocol, "ListXmlCodec.XmlToObject(): custom serializable");
                // Custom serializable types need a public parameterless constructor, and they
                // decode themselves from the navigator.
                ICustomXmlSerializable obj = Activator.CreateInstance(t) as ICustomXmlSerializable;
                obj.DecodeFromXml(nav);
                return obj;
            }
            if (t.IsEnum)
            {
                LogAdapter.Instance.Trace(LogSubsystem.Protocol, "ListXmlCodec.XmlToObject(): enum");
                // Enum names are parsed case-sensitively, and Enum.Parse also accepts numeric
                // text.
                return Enum.Parse(t, val);
            }
            if (typeof(KeyValueCollection).Equals(t))
            {
                LogAdapter.Instance.Trace(LogSubsystem.Protocol, "ListXmlCodec.XmlToObject(): key-value map");
                ICustomTypeCodec codec = new KeyValueCodec();
                // Key-value maps are decoded by KeyValueCodec without attribute info.
                return codec.DecodeFromXml(nav.Clone(), null);
            }
            if (t.IsSubclassOf(typeof(NullableEnum)))
            {
                // A NullableEnum subclass is supported only when it carries exactly one
                // EnumTypeAttribute; the parsed enum value is passed to its constructor. Any other
                // subclass falls through to the exception.
                object[] attrs = t.GetCustomAttributes(typeof(EnumTypeAttribute), true);
                if (attrs != null && attrs.Length == 1)
                {
                    LogAdapter.Instance.Trace(LogSubsystem.Protocol, "ListXmlCodec.XmlToObject(): nullable enum");
                    EnumTypeAttribute attr = attrs[0] as EnumTypeAttribute;
                    return Activator.CreateInstance(t, Enum.Parse(attr.EnumType, val));
                }
            }
            // Types not handled above throw InvalidCastException, the same as the unsupported case
            // in the encoder.
            throw new InvalidCastException("Type " + t + " is not supported. If it is a custom-type, it shall implement ICodec interface.");
        }
    }
}
