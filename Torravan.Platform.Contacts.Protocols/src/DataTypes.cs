/*
 * Defines contact-server protocol data types and how they convert between key-value collections
 * and XML. The nested marshalers on the list types reshape data between two forms: a flat form,
 * where each item carries its own id field (AttrName, CategoryId or Id), and a nested form keyed
 * by that id. AbstractPrintableNullableClass writes the names of null attributes into a
 * comma-joined NullAttributes element and sets them again through a NullAttributesManager when
 * decoding. BaseEntityAttributes picks a concrete entity class from EntityTypeId. StringInteger
 * and KeyValueObject each hold one of several value kinds, and their XML "type" attribute records
 * which kind is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;
using Torravan.Platform.Contacts.Protocols;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Utilities;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	
	/// <summary>
	/// List of DeleteAttributesInfo items that uses ListXmlCodec for XML; its nested marshaler
	/// reshapes the items by attribute name.
	/// </summary>
	[Serializable()]
	[XmlCodec(typeof(ListXmlCodec))]
	public class DeleteAttributesList : AbstractList<DeleteAttributesInfo>
	{
		public DeleteAttributesList()
		{
		}
	
		/// <summary>
		/// Manages marshaling
		/// </summary>
		internal class CustomMarshaler : ICustomMarshaling
		{
			/// <summary>
			/// Groups the item val under outKv[key][AttrName], creating both levels on first use.
			/// For example, {AttrName:"x", A:1} ends up as outKv[key] = {x: {A:1}}. The remaining
			/// pairs are added into the entry for that name, so a second item with the same
			/// AttrName lands in the same entry.
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				KeyValueCollection kvInfo = (KeyValueCollection) val;
				KeyValueCollection resKv = outKv.Get(key) as KeyValueCollection;
				if (resKv == null)
				{
					resKv = new KeyValueCollection();
					outKv.Add(key, resKv);
				}
				string objId = kvInfo.GetAsString("AttrName");
				KeyValueCollection obj = resKv.Get(objId) as KeyValueCollection;
				if (obj == null)
				{
					obj = new KeyValueCollection();
					resKv.Add(objId, obj);
				}
				// AttrName is removed from attrsKv and not from kvInfo, so in the result the name
				// appears only as the key.
				KeyValueCollection attrsKv = new KeyValueCollection(kvInfo);
				attrsKv.Remove("AttrName");
				obj.Add(attrsKv);
				return MarshalingResult.ProcessedCompletelly;

			}
			/// <summary>
			/// Reverse of Marshal: each entry of val is keyed by attribute name, and each one
			/// becomes a separate collection added under key, with the name restored as AttrName.
			/// </summary>
			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				KeyValueCollection kvAttributesList = (KeyValueCollection) val;
				foreach (object entry in kvAttributesList)
				{
					string objId = (string)((DictionaryEntry) entry).Key;
					KeyValueCollection kvAttrs = ((DictionaryEntry) entry).Value as KeyValueCollection;
					KeyValueCollection objKv = new KeyValueCollection();
					objKv.Add("AttrName", objId);
					objKv.Add(kvAttrs);
					outKv.Add(key, objKv);
					
				}
				return MarshalingResult.ProcessedCompletelly;
			}
		}
    }

    /// <summary>
    /// This is an abstract class which can be printed (inherits from 
    /// AbstractPrintable) and store the list of null attributes
    /// </summary>
    public abstract class AbstractPrintableNullableClass: AbstractPrintable
    {
        #region Private constants

        /// <summary>
        /// Element name used in both directions; encode and decode must agree on it.
        /// </summary>
        private const string NullAttributesNodeName = "NullAttributes";

        #endregion

        #region Public methods

        /// <summary>
        /// After the base encoding, appends a NullAttributes child element whose text is the null
        /// attribute names joined by commas, such as "Phone,Email". Nothing is appended when the
        /// element has no owner document or no attribute is null.
        /// </summary>
        public override void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            base.EncodeToXml(customTypeObject, ref attributeElement);
            if (customTypeObject is INullableAttributes)
            {
                if (attributeElement.OwnerDocument == null)
                {
                    return;
                }
                string[] nullAtts = (customTypeObject as INullableAttributes).GetNullAttributes();
                if (nullAtts == null || nullAtts.Length == 0)
                {
                    return;
                }
                string strNullAttributes = "";
                foreach (string attr in nullAtts)
                {
                    // Puts a comma before every name except the first, so the text has no leading
                    // or trailing comma.
                    strNullAttributes += strNullAttributes == "" ? "" : ",";
                    strNullAttributes += attr;
                }
                XmlElement nullAttsNode = attributeElement.OwnerDocument.CreateElement(NullAttributesNodeName,
                                                                                      attributeElement.NamespaceURI);
                if (nullAttsNode.OwnerDocument != null)
                {
                    XmlText nullAttrNodeValue = nullAttsNode.OwnerDocument.CreateTextNode(strNullAttributes);
                    nullAttsNode.AppendChild(nullAttrNodeValue);
                }
                attributeElement.AppendChild(nullAttsNode);
            }
        }

        /// <summary>
        /// Reads the NullAttributes child and marks each listed name as null through the
        /// NullManager. This happens only when the instance implements INullableAttributesEx.
        /// </summary>
        public override void DecodeFromXml(XPathNavigator attributeElement)
        {
            base.DecodeFromXml(attributeElement);
	
			INullableAttributesEx nullableAttr = this as INullableAttributesEx;
            if (nullableAttr != null)
            {
                /* decode null attributes */
                bool moved = attributeElement.MoveToChild(NullAttributesNodeName, attributeElement.NamespaceURI);

                // If MoveToChild fails, the navigator stays where it was, so its name does not
                // match and the method returns. The finally block moves back to the parent only
                // after a successful move, which leaves the caller's navigator where it was.
                try
                {
                    if (attributeElement.Name.Equals(NullAttributesNodeName) == false)
                    {
                        return;
                    }
                    string strNullAttributes = attributeElement.Value;
					if ( string.IsNullOrEmpty(strNullAttributes) )
                    {
                        return;
                    }
                    // For example, "Phone,Email" yields two names, and each one is set to true.
                    string[] nullAttrsArray = strNullAttributes.Split( new char[] { ',' } );
                    NullAttributesManager manager = nullableAttr.NullManager as NullAttributesManager;
                    // When NullManager is not a NullAttributesManager, the parsed names are
                    // ignored.
                    if (manager != null)
                    {
                        foreach (string attr in nullAttrsArray)
                        {
                            manager.SetValueFor(attr, true);
                        }
                    }
                }
                finally
                {
                    if (moved)
                    {
                        attributeElement.MoveToParent();
                    }
                }
            }
        }
        #endregion
    }

	/// <summary>
	/// Abstract base for per-entity interaction attributes; its XmlCodec records the concrete type
	/// so that XML decoding can rebuild the right subclass.
	/// </summary>
	[Serializable()]
	[XmlCodec(typeof(BaseEntityAttributes.XmlCodec))]
	public abstract class BaseEntityAttributes : AbstractPrintableNullableClass
	{
		/// <summary>
		/// Resolves object based on information in Context 
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		public static BaseEntityAttributes Resolve(UnmarshalContext ctx)
		{
			// The entity type is read from the InteractionAttributes sub-collection of the message
			// being unmarshaled. If that sub-collection or EntityTypeId is missing, the result is
			// null.
			KeyValueCollection intAttr = ctx.KvList.Get("InteractionAttributes") as KeyValueCollection;
			if (intAttr != null)
			{
				object attrObject = intAttr.Get( "EntityTypeId");
				if (attrObject == null)
				{
					return null;
				}
			    // The unboxing cast requires EntityTypeId to be stored as an int; any other boxed
			    // type throws InvalidCastException.
			    NullableEntityTypes entityType = EntityTypesEnumConverter.ToEnum( (int) attrObject);
				// Entity types without a case here fall through, and the method returns null.
				switch ((EntityTypes) entityType)
				{
                    case EntityTypes.Callback:
						return new CallbackEntityAttributes();
					case EntityTypes.Chat:
						return new ChatEntityAttributes();
					case EntityTypes.EmailIn:
						return new EmailInEntityAttributes();
					case EntityTypes.EmailOut:
						return new EmailOutEntityAttributes();
				    case EntityTypes.PhoneCall:
						return new PhoneCallEntityAttributes();
                    case EntityTypes.CoBrowse: 
                        return new CoBrowseEntityAttributes();
				}
			}
			return null;
		}

		/// <summary>
		/// XML codec for BaseEntityAttributes values. Encoding nests the object in a child element
		/// named after its class, and decoding resolves the class from the "type" attribute or from
		/// that element's name.
		/// </summary>
		internal class XmlCodec : ICustomTypeCodec,   IPrintable
		{
			public void SetProtocolData(object protocolData)
			{
			}
			public void SetMessage(IMessage message)
			{
			}
			public object EncodeForConnection(object customTypeObject, string id, Torravan.Platform.Commons.Connection.IMessageTransport transport, object transportState)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			/// <summary>
			/// The child element takes the runtime type's short name and the "type" attribute takes
			/// its full name. The attribute is written even when the object does not implement
			/// ICustomXmlSerializable.
			/// </summary>
			public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
			{
				if (customTypeObject is ICustomXmlSerializable)
				{
					XmlElement newEl = attributeElement.OwnerDocument.CreateElement(customTypeObject.GetType().Name, attributeElement.NamespaceURI);
					attributeElement.AppendChild(newEl);
					((ICustomXmlSerializable) customTypeObject).EncodeToXml(customTypeObject, ref newEl);
				}
				attributeElement.SetAttribute("type", customTypeObject.GetType().ToString());
			}

			public object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
			{
				// The "type" attribute is read before the navigator moves to the first child,
				// because afterwards the navigator is no longer on the element that carries it.
				string clazz = attributeElement.GetAttribute("type", string.Empty);
				attributeElement.MoveToFirstChild();
				// With no "type" attribute, the child element name written by EncodeToXml is used
				// as the type name instead.
				if (string.IsNullOrEmpty(clazz))
				{
					clazz = attributeElement.Name; 
				}

                if (!string.IsNullOrEmpty(clazz))
				{
					return ListXmlCodec.XmlToObject(attributeElement, TypeResolver.FindType(clazz));
				}
				// Reached only when neither the attribute nor the child name is available. In that
				// case the declared type from AttributeInfo is used.
				return ListXmlCodec.XmlToObject(attributeElement, ai.Type);
			}

            #region IPrintable Members

            public string GetLogType()
            {
                return "CustomObject";
            }
            public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident, bool truncate, bool hide)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            #endregion
        }
		protected BaseEntityAttributes()
		{
		}
	}


	/// <summary>
	/// URM category
	/// </summary>
	[Serializable()]
	[XmlCodec(typeof(ListXmlCodec))]
	public class CategoryList : AbstractList<Category>
	{
		public CategoryList()
		{
		}

		/// <summary>
		/// Manages marshaling
		/// </summary>
		internal class CustomMarshaler : ICustomMarshaling
		{
            private CustomMarshalManager engine;

            public CustomMarshaler(CustomMarshalManager engine)
            {
                this.engine = engine;
            }

			/// <summary>
			/// Handles only the four category-tree keys and returns NotProcessed for any other key.
			/// Each item is stored under outKv[key][id], and the id is taken from CategoryId, or
			/// from Id for ChildrenStdResponses. The item's remaining pairs are first passed
			/// through engine.Marshal.
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
			    KeyValueCollection kv = val as KeyValueCollection;
                if (key == "SRLContent" ||
                    key == "ChildrenCategories" ||
                    key == "ChildrenStdResponses" ||
                    key == "Categories")
                {
                    string idName = "CategoryId";
                    if (key == "ChildrenStdResponses")
                    {
                        idName = "Id";
                    }
                    KeyValueCollection resKv = outKv.Get(key) as KeyValueCollection;
                    if (resKv == null)
                    {
                        resKv = new KeyValueCollection();
                        outKv.Add(key, resKv);
                    }
                    string objId = kv.GetAsString(idName);
                    // The id is removed from kv itself, so the caller's val no longer contains it
                    // after this call; the id is kept only as the key of the nested entry.
                    kv.Remove(idName);
                    resKv.Add(objId, engine.Marshal(kv));
                    return MarshalingResult.ProcessedCompletelly;
                }

                return MarshalingResult.NotProcessed;
            }
			/// <summary>
			/// Reverse of Marshal for the same four keys. Each nested entry is run through
			/// engine.UnMarshal, its id is put back under CategoryId (or Id), and it is added to
			/// outKv under key as a separate item.
			/// </summary>
			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
			    if (key == "SRLContent" ||
                    key == "ChildrenCategories" ||
                    key == "ChildrenStdResponses" ||
                    key == "Categories")
                {
                    string idName = "CategoryId";
                    if (key == "ChildrenStdResponses")
                    {
                        idName = "Id";
                    }
				    KeyValueCollection kv = val as KeyValueCollection;
                    foreach (object entry in kv)
                    {
                        string objId = (string)((DictionaryEntry)entry).Key;
                        KeyValueCollection kvCat = ((DictionaryEntry)entry).Value as KeyValueCollection;
                        KeyValueCollection catKv = new KeyValueCollection();
                        catKv.Add(engine.UnMarshal(kvCat));
                        catKv.Add(idName, objId);
                        outKv.Add(key, catKv);
                    }

                    return MarshalingResult.ProcessedCompletelly;
                }

                return MarshalingResult.NotProcessed;
			}
		}
	}

	[Serializable()]
	[XmlCodec(typeof(ListXmlCodec))]
	public class StandardResponseList : AbstractList<StandardResponse>
	{
		public StandardResponseList()
		{
		}
    }

    /// <summary>
    /// Manages marshaling
    /// </summary>
    class StandardResponseMarshaler : ICustomMarshaling
    {
        private CustomMarshalManager engine;

        public StandardResponseMarshaler(CustomMarshalManager engine)
        {
            this.engine = engine;
        }

        public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
        {
            // On marshal, the converted pairs are merged directly into outKv without the key
            // level.
            outKv.Add(engine.Marshal(inKv.GetAsKeyValueCollection(key)));
            return MarshalingResult.ProcessedCompletelly;
        }

        public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
        {
            // On unmarshal, the converted pairs are nested under key.
            outKv.Add(key, engine.UnMarshal(inKv.GetAsKeyValueCollection(key)));
            return MarshalingResult.ProcessedCompletelly;
        }
    }


	/// <summary>
	/// Holds either a string or an int. Each property setter clears the other field, and
	/// KeyValueObject builds on this for more value kinds.
	/// </summary>
	[Serializable]
	public class StringInteger : ICustomXmlSerializable
	{
		private string stringValue;
		private int? intValue   = null;

		public StringInteger()
		{
		}

		public StringInteger(string obj)
		{
			stringValue = obj;
		}

		public StringInteger(int obj)
		{
			intValue = obj;
		}

		/// <summary>
		/// Converts an object to an object which can be marshaled using KVList 
		/// </summary>
		/// <param name="si"></param>
		/// <returns></returns>
		public static object ToKVList(StringInteger si)
		{
			// The int is checked before the string, while ToString(int) checks the string first.
			if (si.intValue != null)
			{
				return si.intValue;
			}
			if (si.stringValue != null)
			{
				return si.stringValue;
			}
			return null;
		}

		/// <summary>
		/// Converts an object to an object which can be unmarshaled using KVList 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static StringInteger FromKVList(object obj)
		{
			if (obj is string)
			{
				return new StringInteger((string) obj);
			}
			else if (obj is int)
			{
				return new StringInteger((int) obj);
			}
			else if (obj != null)
			{
				throw new ProtocolException("Incorrect value type. String or int are possible only.");
			}
			return null;
		}

		#region IPrintable Members

		public virtual string ToString(int ident)
		{
			if (stringValue != null)
			{
				return stringValue;
			}
			if (intValue != null)
			{
				return intValue.ToString();
			}
			return "<null>";
		}
		
		public override string ToString()
		{
			return ToString(0) ;
		}

		public string StringValue
		{
			get
			{
				return stringValue;
			}
			set
			{
				stringValue = value; 
				// Clearing the int keeps a single active value, because ToKVList would otherwise
				// return the int first.
				intValue = null;
			}
		}

		public int? IntegerValue
		{
			get
			{
				return intValue;
			}
			set
			{
				intValue = value; 
				stringValue = null;
			}
		}

		/// <summary>
		/// Writes a "type" attribute naming System.String or System.Int32, followed by the value.
		/// When neither field is set, the int branch is taken and the null int? is written.
		/// </summary>
		public virtual void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			StringInteger si = (StringInteger)customTypeObject;
			if (si.StringValue != null)
			{
				attributeElement.SetAttribute("type", typeof(string).ToString());
				ListXmlCodec.ObjectToXml(si.stringValue, attributeElement);
			}
			else
			{
				attributeElement.SetAttribute("type", typeof(int).ToString());
				ListXmlCodec.ObjectToXml(si.intValue, attributeElement);
			}
		}

		/// <summary>
		/// The type recorded by EncodeToXml is resolved and decoded. Any result that is not a
		/// string is cast to int?, so a value of another type leaves intValue null.
		/// </summary>
		public virtual void DecodeFromXml(XPathNavigator attributeElement)
		{
			string clazz = attributeElement.GetAttribute("type", string.Empty);
			Type type = TypeResolver.FindType(clazz);					
			object obj  = ListXmlCodec.XmlToObject(attributeElement, type);
			if  ( obj is string )
			{
				stringValue = obj as string  ;
			}
			else 
			{
				intValue = obj as int? ;
			}
		}
		#endregion

		#region Object overrides

		/// <summary>
		/// XORs the type's hash with the hash of whichever field is set. A null int? hashes to 0,
		/// so an empty instance hashes to the type hash alone.
		/// </summary>
		override public int GetHashCode()
		{
			int res = GetType().GetHashCode();
			if (stringValue != null)
			{
				res ^= stringValue.GetHashCode();
			}
			else
			{
				res ^= intValue.GetHashCode();
			}
			return res;
		}
		
		/// <summary>
		/// Compares against a raw int, a raw string or another StringInteger. An empty instance
		/// equals null. For example, a holder of 5 equals the boxed int 5, and a string holder
		/// never equals an int.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null && stringValue == null && intValue == null) 
			{
				return true;
			}
			if (obj is int)
			{
				// This is a lifted comparison, so when intValue is null the result is false.
				return (int) obj == intValue;
			}
			if (obj is string)
			{
				return  ((string)obj).Equals(stringValue);
			}
			if (obj is StringInteger)
			{
				return (stringValue == ((StringInteger) obj).stringValue && intValue == ((StringInteger) obj).intValue);
			}
			return false;
		}

		public static implicit operator StringInteger (int val)
		{
			return new StringInteger(val);
		}
	    
		public static implicit operator StringInteger (string val)
		{
			return new StringInteger(val);
		}
	    
		#endregion // Object overrides
	}

	/// <summary>
	/// Extends StringInteger with KeyValueCollection and byte[] values. The collection takes
	/// precedence over the binary value, which takes precedence over the base values, in ToKVList,
	/// ToString, EncodeToXml and GetHashCode.
	/// </summary>
	[Serializable]
	public class KeyValueObject : StringInteger
	{
		private KeyValueCollection kvValue;
		private byte[] binary;

		public KeyValueObject()
		{
		}

		public KeyValueObject(string obj)
			:base(obj)
		{
		}

		public KeyValueObject(int obj)
			:base(obj)
		{
		}

		public KeyValueObject(KeyValueCollection col)
		{
			kvValue = col;
		}
		public KeyValueObject(byte[] bytes)
		{
			binary = bytes;
		}

		/// <summary>
		/// Converts an object to an object which can be marshaled using KVList 
		/// </summary>
		/// <param name="kvo"></param>
		/// <returns></returns>
		public static object ToKVList(KeyValueObject kvo)
		{
			if (kvo.kvValue != null)
			{
				return kvo.kvValue;
			}
			if (kvo.binary != null)
			{
				return kvo.binary;
			}
			return StringInteger.ToKVList(kvo);
		}

		/// <summary>
		/// Converts an object to an object which can be unmarshaled using KVList 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static new KeyValueObject FromKVList(object obj)
		{
			if (obj is string)
			{
				return new KeyValueObject((string) obj);
			}
			if (obj is int)
			{
				return new KeyValueObject((int) obj);
			}
			if (obj is KeyValueCollection)
			{
				return new KeyValueObject((KeyValueCollection)obj);
			}
			if (obj is byte[])
			{
				return new KeyValueObject((byte[])obj);
			}
			if (obj != null)
			{
				throw new ProtocolException("Incorrect value type. String or int are possible only.");
			}
			return null;
		}

		#region IPrintable Members

		/// <summary>
		/// A collection value is printed through KeyValueCodec's log formatting at the given
		/// indent, and a binary value through ToStringTools.
		/// </summary>
		public override string ToString(int ident)
		{
			if (kvValue != null)
			{
				StringBuilder buf = new StringBuilder();
				((IPrintable)new KeyValueCodec()).AppendLogValue(buf, kvValue, ident, false, false);
				return buf.ToString();
			}
			if (binary != null)
			{
				return  ToStringTools.ToString(binary, false, 0);
			}
			
			return base.ToString(ident);
		}
		
		public override string ToString()
		{
			return ToString(0) ;
		}

		public KeyValueCollection KeyValueCollection
		{
			get
			{
				return kvValue;
			}
			// Clears the binary value and, through the base setters, both base fields, so only the
			// collection remains set.
			set
			{
				kvValue = value; 
				binary = null;
				IntegerValue = null;
				StringValue = null;
			}
		}

		public byte[] BinaryValue
		{
			get
			{
				return binary;
			}
			set
			{
				binary = value; 
				kvValue = null;
				IntegerValue = null;
				StringValue = null;
			}
		}

		/// <summary>
		/// Writes nothing when customTypeObject is not a KeyValueObject. Otherwise it tags the
		/// element with the type of whichever value is set and falls back to the base encoding for
		/// strings and ints.
		/// </summary>
		public override void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			if (customTypeObject is KeyValueObject)
			{
				KeyValueObject so = (KeyValueObject)customTypeObject;
				if (so.kvValue != null)
				{
					attributeElement.SetAttribute("type", typeof(KeyValueCollection).ToString());
					ListXmlCodec.ObjectToXml(so.kvValue, attributeElement);
					return;
				}
				if (so.binary != null)
				{
					attributeElement.SetAttribute("type", typeof(byte[]).ToString());
					ListXmlCodec.ObjectToXml(so.binary, attributeElement);
					return;
				}
				base.EncodeToXml(customTypeObject, ref attributeElement);
			}
		}


		/// <summary>
		/// Sets the field matching the decoded type. A NullableInt result is unwrapped, and a null
		/// NullableInt clears IntegerValue. Any other result is cast to int?.
		/// </summary>
		public override void DecodeFromXml(XPathNavigator attributeElement)
		{
			string clazz = attributeElement.GetAttribute("type", string.Empty);
			Type type = TypeResolver.FindType(clazz);					
			object obj  = ListXmlCodec.XmlToObject(attributeElement, type);
			if  ( obj is KeyValueCollection )
			{
				kvValue = obj as KeyValueCollection  ;
				return;
			}
			if  ( obj is byte [] )
			{
				binary = obj as byte[];
				return;
			}
			if  ( obj is string )
			{
				StringValue = obj as string;
				return;
			}
			if ( obj is NullableInt )
			{
				if ( ((NullableInt)obj).IsNull )
				{
					IntegerValue = null;
				}
				else
				{
					IntegerValue = ((NullableInt)obj).Value;
				}
			}
			else 
			{
				IntegerValue = obj as System.Int32? ;
			}
		}

		#endregion

		#region Object overrides

		override public int GetHashCode()
		{
			if (kvValue != null)
			{
				int res = GetType().GetHashCode();
				res ^= kvValue.GetHashCode();
				return res;
			}
			// XORs the type hash with every byte's hash, so the byte order does not affect the
			// result. For example, {1,2} and {2,1} hash the same.
			if (binary != null)
			{
				int r = GetType().GetHashCode();
				for (int i = 0; i < binary.Length; i++)
				{
					r ^= binary[i].GetHashCode();
				}
				return r;
			}
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Raw collections and byte arrays are compared directly against this instance's value.
		/// Byte arrays are compared element by element and must have equal length. When either
		/// instance holds a collection or binary value, the two instances are compared on that
		/// value; otherwise the comparison falls back to StringInteger.Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is KeyValueCollection)
			{
				return ((KeyValueCollection) obj).Equals(kvValue);
			}
			if (obj is byte[])
			{
				byte[] bytes = (byte[]) obj;
				if (binary == null || binary.Length != bytes.Length)
				{
					return false;
				}
				for (int i = 0; i < binary.Length; i++)
				{
					if (binary[i] != bytes[i])
					{
						return false;
					}
				}
				return true;
			}
			KeyValueObject other = obj as KeyValueObject;
			if (kvValue != null || binary != null || (other != null && (other.kvValue != null || other.binary != null)))
			{
				if (other == null)
				{
					return false;
				}
				if (kvValue != null)
				{
					return kvValue.Equals(other.kvValue);
				}
				if (binary != null)
				{
					// Calls this method again with the other instance's array, which goes through
					// the byte-by-byte branch. For example, two holders of {1,2} compare equal.
					return other.binary != null && Equals(other.binary);
				}
				return false;
			}
			return base.Equals(obj);
		}

		public static implicit operator KeyValueObject (int val)
		{
			return new KeyValueObject(val);
		}
	    
		public static implicit operator KeyValueObject (string val)
		{
			return new KeyValueObject(val);
		}
	    
		public static implicit operator KeyValueObject (KeyValueCollection val)
		{
			return new KeyValueObject(val);
		}
	    
		#endregion // Object overrides
	}

	/// <summary>
	/// Plain list of Attribute items, serialized to XML through ListXmlCodec.
	/// </summary>
	[Serializable()]
	[XmlCodec(typeof(ListXmlCodec))]
	public class ContactAttributeList : AbstractList<Attribute>
	{
		public ContactAttributeList()
		{
		}
	}
}
