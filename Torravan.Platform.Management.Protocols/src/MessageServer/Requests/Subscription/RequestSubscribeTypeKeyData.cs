/*
 * Holds one subscribe-by-type-and-key request as a dictionary of named attributes, with typed
 * properties for the type, priority, subscriber type and the key parts. A static table maps each
 * attribute's numeric id string and its name to a descriptor; the key-value list uses a
 * codec-specific descriptor. A lazily created parser is asked to parse an attribute before the
 * indexer or the KeyKVList getter reads it, and to parse everything before serialization. The
 * indexer setter accepts every attribute except the message type, casting each value to its
 * declared type.
 */
namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Internal;



	/// <summary>
	/// Implementation of RequestSubscribeTypeKey.
	 /// </summary>
	[Serializable]
	internal sealed class RequestSubscribeTypeKeyData : RequestSubscribeTypeKey
		, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
	{
		/// <summary>
		/// Container for message attributes
		 /// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Attributes description
		 /// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Lazy parser
		 /// </summary>
		[NonSerialized()] private volatile CodecLazyParser lazyParser;

		/// <summary>
		/// Packager list built on first access of CustomPackagers and not carried through
		/// serialization.
		/// </summary>
		[NonSerialized()] private ArrayList packagers;
		
		/// <summary>
		/// The parser and packager list begin null in a deserialized instance and get created again
		/// when first used.
		/// </summary>
		protected RequestSubscribeTypeKeyData(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		
		/// <summary> 
		/// Access lazy parser, create it if it is needed
		 /// </summary>
		
		public CodecLazyParser LazyParser
		{
			get {
			
				// The volatile field lets a reader return an existing parser without taking the
				// lock.
				if (lazyParser != null) 
				{
					return lazyParser;
				}
				
				
				lock(this) 
				{
					
					// Rechecked under the lock so only one parser is ever stored, even when two
					// threads arrive together.
					if (lazyParser == null)
					{
						lazyParser = new CodecLazyParser(this);
					}
				}
				return lazyParser;
			}
		}
		

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// Reading the field once keeps the null check and ParseAll on the same object.
			var parser = lazyParser;
			if (parser != null)
			{
				// Needed because lazyParser is NonSerialized; anything still unparsed would
				// otherwise be missing from the serialized dictionary.
				parser.ParseAll();
			}
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{
			get 
			{
				// False until a parser has been created.
				return lazyParser != null && lazyParser.HasActions; 
			}
		}


		#region Enum descriptions support

		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		#endregion
		

		/// <summary>
		/// Default constructor
		 /// </summary>
		public RequestSubscribeTypeKeyData()
		{
			// The indexer setter has no branch for "MessageType", so this value changes only
			// through the MessageType property.
			properties["MessageType"] = MessageTypes.RequestSubscribeTypeKey;
			properties["Priority"]= MessagePriority.High;
		}
		
		
		static RequestSubscribeTypeKeyData()
		{
					attrsInfo = new Hashtable();
			// Every attribute gets two descriptors, under its id string and under its name,
			// differing only in the ninth argument; for example "8" and "KeyInteger" both lead to
			// the int KeyInteger descriptor.
			var attr0 = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", true, true, false);
			attrsInfo["4"] = attr0;
			attr0 = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", false, true, false);
			attrsInfo["MessageType"] = attr0;
			var attr1 = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", true, true, false);
			attrsInfo["5"] = attr1;
			attr1 = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", false, true, false);
			attrsInfo["Priority"] = attr1;
			var attr2 = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false);
			attrsInfo["14"] = attr2;
			attr2 = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false);
			attrsInfo["SubscriberType"] = attr2;
			// Key flags, integer key, long key and string key all use the plain descriptor with
			// the types given here; the long key is described as int, matching its int property.
			var attr3 = new AttributeInfo(typeof(int), "attr_key_flags", "7", false, false, true, false, "KeyFlags", true, false, false);
			attrsInfo["7"] = attr3;
			attr3 = new AttributeInfo(typeof(int), "attr_key_flags", "7", false, false, true, false, "KeyFlags", false, false, false);
			attrsInfo["KeyFlags"] = attr3;
			var attr4 = new AttributeInfo(typeof(int), "attr_key_int", "8", false, false, true, false, "KeyInteger", true, false, false);
			attrsInfo["8"] = attr4;
			attr4 = new AttributeInfo(typeof(int), "attr_key_int", "8", false, false, true, false, "KeyInteger", false, false, false);
			attrsInfo["KeyInteger"] = attr4;
			var attr5 = new AttributeInfo(typeof(int), "attr_key_long", "9", false, false, true, false, "KeyLong", true, false, false);
			attrsInfo["9"] = attr5;
			attr5 = new AttributeInfo(typeof(int), "attr_key_long", "9", false, false, true, false, "KeyLong", false, false, false);
			attrsInfo["KeyLong"] = attr5;
			var attr6 = new AttributeInfo(typeof(string), "attr_key_string", "10", false, false, true, false, "KeyString", true, false, false);
			attrsInfo["10"] = attr6;
			attr6 = new AttributeInfo(typeof(string), "attr_key_string", "10", false, false, true, false, "KeyString", false, false, false);
			attrsInfo["KeyString"] = attr6;
			// The key-value list is the one attribute described through CodecAttributeInfo with
			// KeyValueCodec instead of a plain AttributeInfo.
			var attr7 = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_key_kv_list", "11", false, false, true, false, "KeyKVList", true, false, false);
			attrsInfo["11"] = attr7;
			attr7 = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_key_kv_list", "11", false, false, true, false, "KeyKVList", false, false, false);
			attrsInfo["KeyKVList"] = attr7;
		}

		/// <summary>
		/// Constructor that populates mandatory and (otionally used) fields
		 /// </summary>
		/// <param name="priority">
		///  Messages priority
		 /// </param>
		/// <param name="subscriberType">
		///  Subscriber type
		 /// </param>
		/// <param name="keyFlags">
		///  Parts of a complex key that are significant for subscription
		 /// </param>
		/// <param name="keyInteger">
		///  The first key, significant only if required by the Flags field
		 /// </param>
		/// <param name="keyLong">
		///  The second key, significant only if required by the Flags field
		 /// </param>
		/// <param name="keyString">
		///  The first variable key, significant only if required by the Flags field
		 /// </param>
		
		public RequestSubscribeTypeKeyData(MessagePriority priority, int subscriberType, int keyFlags, int keyInteger, int keyLong, string keyString):
			this()
		{
			// Overwrites the High priority that this() stored. KeyKVList is not set here and stays
			// absent until assigned.
			properties["Priority"]=priority;
			properties["SubscriberType"]=subscriberType;
			properties["KeyFlags"]=keyFlags;
			properties["KeyInteger"]=keyInteger;
			properties["KeyLong"]=keyLong;
			properties["KeyString"]=keyString;
		}

		protected override MessageTypes MessageType
		{
			

			get {
				if (properties.Contains("MessageType"))
				{
					return (MessageTypes)properties["MessageType"];
				}
				return (MessageTypes)NullValues.GetDefault(typeof(MessageTypes));
				}
			set {
			
					properties["MessageType"] = value;
				
			}
		}
		public override MessagePriority Priority
		{
			

			get {
				if (properties.Contains("Priority"))
				{
					return (MessagePriority)properties["Priority"];
				}
				return (MessagePriority)NullValues.GetDefault(typeof(MessagePriority));
				}
			set {
				
					properties["Priority"] = value;
				
			}
		}
		public override int SubscriberType
		{
			

			get {
				if (properties.Contains("SubscriberType"))
				{
					return (int)properties["SubscriberType"];
				}
				return (int)NullValues.GetDefault(typeof(int));
				}
			set {
				
					properties["SubscriberType"] = value;
				
			}
		}
		public override int KeyFlags
		{
			

			get {
				if (properties.Contains("KeyFlags"))
				{
					return (int)properties["KeyFlags"];
				}
				// Used whenever KeyFlags was never stored, for example after the default
				// constructor.
				return (int)NullValues.GetDefault(typeof(int));
				}
			set {
				
					properties["KeyFlags"] = value;
				
			}
		}
		public override int KeyInteger
		{
			

			get {
				if (properties.Contains("KeyInteger"))
				{
					return (int)properties["KeyInteger"];
				}
				return (int)NullValues.GetDefault(typeof(int));
				}
			set {
				
					properties["KeyInteger"] = value;
				
			}
		}
		public override int KeyLong
		{
			

			get {
				if (properties.Contains("KeyLong"))
				{
					// Both the stored value and the property are int, so assigning a boxed long
					// through the indexer fails before reaching here.
					return (int)properties["KeyLong"];
				}
				return (int)NullValues.GetDefault(typeof(int));
				}
			set {
				
					properties["KeyLong"] = value;
				
			}
		}
		public override string KeyString
		{
			

			get {
				if (properties.Contains("KeyString"))
				{
					return (string)properties["KeyString"];
				}
				// With no stored string, the value comes from NullValues rather than an unset
				// field.
				return (string)NullValues.GetDefault(typeof(string));
				}
			set {
				
					properties["KeyString"] = value;
				
			}
		}
		public override KeyValueCollection KeyKVList
		{
			

			get {
				// Only this typed getter asks the parser first; the other typed getters read the
				// dictionary directly, so they see only values already stored.
				if (lazyParser != null)
				{
					lazyParser.Parse("KeyKVList");
				}
				if (properties.Contains("KeyKVList"))
				{
					return (KeyValueCollection)properties["KeyKVList"];
				}
				// Reached when the parser produced no list and none was assigned, as after the
				// six-argument constructor.
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			set {
				properties["KeyKVList"] = value;
			}
		}
		public IDictionary Properties
		{
			get {
				return properties;
			}
		}
		public IDictionary AttrsInfo
		{
			get {
				return attrsInfo;
			}
		}
		
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			
			get {
				
				return base.Endpoint;
					
			}
			
			set {
				
				// Writes the base field; reads go through base.Endpoint.
				end_point = value;
			}
		}
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			
			get {
				
				if (packagers == null)
				{
					// Allocated on first access; later calls return the same list.
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		
		
		public override object this[string name]
		{
			get
			{
				if (lazyParser != null)
				{
					// Parses the named attribute first so the read below comes after the parser's
					// work; without a parser the dictionary is read directly.
					lazyParser.Parse(name);
				}
				
				return properties[name];
			}
			set
			{
				// Each match stores and returns, so one branch runs per call; an unknown name or
				// "MessageType" falls through with nothing stored.
				if (String.Compare(name, "Priority") == 0)
				{
					properties[name] = (MessagePriority)value;
					return;
				}
				if (String.Compare(name, "SubscriberType") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "KeyFlags") == 0)
				{
					// Unboxing requires an exact boxed int: 5 is stored, while 5L throws
					// InvalidCastException and null throws NullReferenceException.
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "KeyInteger") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "KeyLong") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "KeyString") == 0)
				{
					// Reference casts let null through, so KeyString and KeyKVList can be set to
					// null; a value of another type throws InvalidCastException.
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "KeyKVList") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}
				
		

		public override bool Contains(string name)
		{
			// True if stored, or if an existing parser reports the attribute as still present.
			return properties.Contains(name) || ((lazyParser != null) && lazyParser.HasAttribute(name));
		}
		
		
		/// <summary>
		/// Returns string representation
		 /// </summary>
		/// <param name="hide">
		///  Replace secure data with '*'
		 /// </param>
		/// <param name="truncate">
		///  Reduce output in size. The truncate to size is defined by Torravan.Platform.Commons.Protocols.Message.ToStringMaxLen
		 /// </param>
		/// <returns>
		/// String representation of message
		 /// </returns>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
