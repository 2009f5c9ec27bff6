/*
 * Converts objects to and from XML elements by reflection. ObjectToXml writes scalars as text and
 * passes key-value collections, arrays and IXmlSerializable objects to other codecs or to
 * EncodeToXml. EncodeToXml writes one child element per marked, non-null public property, either
 * through ObjectToXml or through a codec found by XmlCodecAttribute. DecodeFromXml and XmlToObject
 * mirror this: they create the object, match child element names to property names and parse the
 * text with the same formats, so the write and read sides of each type must change together.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.Internal
{
    internal class StatObjectXmlEngine
    {
        /// <summary>
        /// Only public instance properties carrying XmlSerializableAttribute are written, each as a
        /// child element named after the property.
        /// </summary>
        internal static void EncodeToXml(object customTypeObject, ref XmlElement attributeElement, bool writeTypeAttribute)
		{
            if (writeTypeAttribute)
            {
                // This short type name is what DecodeFromXml reads back through GetTypeByName when
                // it is called with a null type.
                string typeName = BaseCollection.XmlCodec.GetShortTypeName(customTypeObject.GetType().FullName);
                XmlElement typeElement = attributeElement.OwnerDocument.CreateElement(typeName, attributeElement.NamespaceURI);
                attributeElement.AppendChild(typeElement);
                // Because the element is passed by ref, the caller's variable now points at the
                // type element, and later writes go inside it.
                attributeElement = typeElement;
            }
            
            PropertyInfo[] props = customTypeObject.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo prop in props)
			{
				object[] attrs = prop.GetCustomAttributes(typeof(XmlSerializableAttribute), true);
				if (attrs.Length != 1)
					continue;
                
				object value = prop.GetValue(customTypeObject, null);
				// A null property writes no element at all, so on decode that property keeps the
				// value the constructor gave it.
				if (value == null)
					continue;
                
				XmlSerializableAttribute a = (XmlSerializableAttribute)attrs[0];
				// The codec is looked up on the declared property type, not on the runtime type of
				// the value.
				ICustomTypeCodec customCodec = a.GetCodec(prop.PropertyType);

				if (customCodec != null)
				{
					XmlElement xmlElement = attributeElement.OwnerDocument.CreateElement(prop.Name, attributeElement.NamespaceURI);
					attributeElement.AppendChild(xmlElement);
					customCodec.EncodeToXml(value, ref xmlElement);
                }
                else
                {
                    XmlElement xmlElement = attributeElement.OwnerDocument.CreateElement(prop.Name, attributeElement.NamespaceURI);
                    attributeElement.AppendChild(xmlElement);
                    // Nested objects get no type wrapper, because on decode their type comes from
                    // the property.
                    ObjectToXml(value, xmlElement, false);
                }                
			}            
		}

        /// <summary>
        /// The navigator is moved in place, so the caller's navigator is left positioned on the
        /// last child read. With a null type, the first child is taken as the type wrapper written
        /// by EncodeToXml, and its children are then read as properties. The object is created with
        /// a non-public constructor allowed, and it is returned with default values when the
        /// element has no children.
        /// </summary>
        internal static object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai, Type type)
		{
            if (type == null)
            {
                attributeElement.MoveToFirstChild();
                string typeName = attributeElement.Name;
                type = BaseCollection.XmlCodec.GetTypeByName(typeName);
            }

            object result = Activator.CreateInstance(type, true);
            if (!attributeElement.HasChildren)
                return result;
			attributeElement.MoveToFirstChild();

			do
			{
                string propName = attributeElement.Name;

                PropertyInfo prop = type.GetProperty(propName, BindingFlags.Instance | BindingFlags.Public);
                // Inside the do-while loop, continue jumps to MoveToNext, so elements with an
                // unknown name or an unmarked property are skipped rather than ending the loop.
                if (prop == null)
                    continue;

                object[] attrs = prop.GetCustomAttributes(typeof(XmlSerializableAttribute), true);
                if (attrs.Length != 1)
                    continue;

                XmlSerializableAttribute a = (XmlSerializableAttribute)attrs[0];
                ICustomTypeCodec customCodec = a.GetCodec(prop.PropertyType);

                if (customCodec != null)
                {
                    // The codec gets a clone so that it can move freely without disturbing this
                    // loop's position among the sibling elements.
                    prop.SetValue(result, customCodec.DecodeFromXml(attributeElement.Clone(), null), null);
                }
                else
                {
                    prop.SetValue(result, XmlToObject(attributeElement, prop.PropertyType), null);
                }
			} while (attributeElement.MoveToNext());

            return result;
        }
        
        /// <summary>
        /// Checks run in a fixed order against the exact type, with the wrapper types first. The
        /// parsed text is nav.Value, which is the text of the element and all its descendants. Any
        /// type not matched below ends in InvalidCastException, and malformed text raises the parse
        /// method's own exception.
        /// </summary>
        internal static object XmlToObject(XPathNavigator nav, Type t)
        {
            string val = nav.Value;

            if (typeof(NullableInt).Equals(t))
            {
                return new NullableInt(int.Parse(val));
            }
            if (typeof(NullableBool).Equals(t))
            {
                return new NullableBool(int.Parse(val) == 1);
            }
            if (typeof(NullableDateTime).Equals(t))
            {
                // This pattern must stay identical to the one in ObjectToXml. ParseExact uses the
                // invariant culture's formatting data.
                DateTime dt = DateTime.ParseExact(val, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                return new NullableDateTime(dt.ToUniversalTime());
            }
            // int and int? share one branch, and empty text makes int.Parse throw, so this path
            // never yields a null int?.
            if (typeof(System.Nullable<int>).Equals(t) || typeof(int).Equals(t))
            {
                return int.Parse(val);
            }
            if (typeof(System.Nullable<long>).Equals(t) || typeof(long).Equals(t))
            {
                return long.Parse(val);
            }
            if (typeof(string).Equals(t))
            {
                return val;
            }
            if (typeof(System.Nullable<bool>).Equals(t) || typeof(bool).Equals(t))
            {
                // Only text that parses to 1 gives true; "0" or "2" give false, and "true" throws
                // FormatException because the text must be an integer.
                return int.Parse(val) == 1 ? true : false;
            }
            if (typeof(DateTime).Equals(t))
            {
                DateTime dt = DateTime.ParseExact(val, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                dt = dt.ToUniversalTime();
                return dt;
            }
            if (typeof(byte[]).Equals(t))
            {
                return Convert.FromBase64String(val);
            }
            if (t.IsEnum)
            {
                // The enum is read by member name, matching the ToString output written by
                // ObjectToXml; Enum.Parse also accepts a numeric string.
                return Enum.Parse(t, val);
            }
            if (typeof(KeyValueCollection).Equals(t))
            {
                ICustomTypeCodec kvCodec = new KeyValueCodec();
                return kvCodec.DecodeFromXml(nav.Clone(), null);
            }
            // A NullableEnum subclass must carry exactly one EnumTypeAttribute: the text is parsed
            // as that enum, and the result is passed to the subclass constructor. Without the
            // attribute, control falls through to the exception below.
            if (t.IsSubclassOf(typeof(NullableEnum)))
            {
                object[] attrs = t.GetCustomAttributes(typeof(EnumTypeAttribute), true);
                if (attrs != null && attrs.Length == 1)
                {
                    EnumTypeAttribute ea = attrs[0] as EnumTypeAttribute;
                    return Activator.CreateInstance(t, Enum.Parse(ea.EnumType, val));
                }
            }
            else
            {
                // The interface is matched by its simple name only. The object is decoded with an
                // explicit type, so it needs no type wrapper element, matching the false flag that
                // EncodeToXml passes for nested values.
                if (t.GetInterface(typeof(IXmlSerializable).Name) != null)
                {
                    return DecodeFromXml(nav.Clone(), null, t);
                }
            }

            throw new System.InvalidCastException("Type " + t + " is not supported. If it is a custom-type, it shall imlement ICodec interface.");
        }

        internal static void ObjectToXml(object obj, XmlElement root)
        {
            // Top-level calls default to writing the type wrapper, so a decoder reading this
            // element must pass a null type.
            ObjectToXml(obj, root, true);
        }

        /// <summary>
        /// A null object writes nothing. The wrapper types are first turned into their plain values
        /// through explicit conversion, and then the first matching branch writes the value. For
        /// example, a NullableBool holding true becomes the text "1", and a DateTime is converted
        /// to UTC before it is formatted. NullableEnum is tested before the general enum check, and
        /// any type not listed throws.
        /// </summary>
        internal static void ObjectToXml(object obj, XmlElement root, bool writeTypeAttribute)
        {
            if (obj == null)
                return;

            // Text nodes must be created by the document that owns root before they can be
            // appended to it.
            XmlDocument doc = root.OwnerDocument;

            // Extract data from Nullable struct
            if (obj is NullableInt)
                obj = (int)(NullableInt) obj;
            if (obj is NullableBool)
                obj = (bool)(NullableBool) obj;
            if (obj is NullableDateTime)
                obj = (DateTime)(NullableDateTime) obj;

            if (obj is int)
            {
                root.AppendChild(doc.CreateTextNode(((int)obj).ToString()));
            }
            else if (obj is long)
            {
                root.AppendChild(doc.CreateTextNode(((long)obj).ToString()));
            }
            else if (obj is string)
            {
                root.AppendChild(doc.CreateTextNode(obj as string));
            }
            else if (obj is bool)
            {
                root.AppendChild(doc.CreateTextNode((bool)obj ? "1" : "0"));
            }
            else if (obj is DateTime)
            {
                root.AppendChild(doc.CreateTextNode(((DateTime)obj).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)));
            }
            else if (obj is byte[])
            {
                root.AppendChild(doc.CreateTextNode(Convert.ToBase64String((byte[])obj)));
            }
            else if (obj is NullableEnum)
            {
                root.AppendChild(doc.CreateTextNode(obj.ToString()));
            }
            else if (obj.GetType().IsEnum)
            {
                root.AppendChild(doc.CreateTextNode(obj.ToString()));
            }
            else if (obj is KeyValueCollection)
            {
                ICustomTypeCodec kvCodec = new KeyValueCodec();
                // If the codec replaces root through ref, only this local parameter changes; the
                // caller's element is unaffected.
                kvCodec.EncodeToXml(obj, ref root);
            }
            else if (obj is IXmlSerializable)
            {
                EncodeToXml(obj, ref root, writeTypeAttribute);
            }
            else if (obj is Array)
			{
				// Arrays are written by the collection codec without a type wrapper, whatever the
				// flag says.
				BaseCollection.XmlCodec xmlCodec = new BaseCollection.XmlCodec();
				xmlCodec.EncodeToXml(obj, ref root);
			}
            else
            {
                throw new System.InvalidCastException("Type " + obj.GetType() + " is not supported. If it is a custom-type, it shall imlement ICodec interface.");
            }
        }
    }
}
