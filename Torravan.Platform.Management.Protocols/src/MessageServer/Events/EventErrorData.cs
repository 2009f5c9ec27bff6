/*
 * Holds one message-server error event as a property bag. Every attribute value lives in one
 * hashtable keyed by property name, and the typed overrides read from it, falling back to
 * NullValues defaults when a key is absent. A static table describes each attribute twice, once
 * under its wire id string and once under its property name. An optional CodecLazyParser can hold
 * values that are not yet decoded: the Time, UserData and KeyKVList getters and the string indexer
 * ask it to parse that name before reading. Serialization first forces a full parse, because the
 * parser itself is not serialized.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer.Events
{
	[Serializable]
	sealed class EventErrorData: EventError,
		IDataSupport,
		ILazyParsingActionAvailabilitySupport,
		IEndpointSupport,
		IProtocolDescriptionSupport,
		IUpdatableProtocolId,
		IUpdatableDescription,
		IReferenceable
	{
		/// <summary>
		/// Marked volatile so the double-checked locking in LazyParser sees a fully published
		/// instance. It is NonSerialized, so after deserialization it is null and every getter
		/// reads the properties table directly.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;

		#region Constructors and destructors


		/// <summary>
		/// Runs before the object is written. It pushes any pending lazy values into the properties
		/// table so they survive serialization without the parser. The field is copied to a local
		/// so the null check and the call use the same instance.
		/// </summary>
		[OnSerializing]
		void OnSerializing(StreamingContext context)
		{
			CodecLazyParser localLazyParser = lazyParser;
			if (localLazyParser == null)
				return;
			localLazyParser.ParseAll();
		}

		/// <summary>
		/// C# field initializers still run before this base call, so the properties field starts as
		/// a fresh empty table here too.
		/// </summary>
		protected EventErrorData(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#endregion

		#region Implementation of ILazyParsingActionAvailabilitySupport

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			// This reads the field rather than LazyParser, so checking for pending actions never
			// creates a parser. With no parser attached, the result is false.
			get { return lazyParser != null && lazyParser.HasActions; }
		}

		#endregion

		public string GetEnumDescription(Type enumType, int val)
		{
			// Delegates to MessageServerEnumDescription with the same enum type and integer value.
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}				

		/// <summary>
		/// Double-checked creation. The first check skips the lock once a parser exists. The second
		/// check, taken under lock(this), stops two racing threads from each installing their own
		/// parser.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				lock (this)
				{
					if (lazyParser != null)
						return lazyParser;
					lazyParser = new CodecLazyParser(this);
					return lazyParser;
				}
			}
		}

		/// <summary>
		/// Backing store for every attribute value, keyed by property name such as "Time", never by
		/// the numeric ids. The initial capacity is 7.
		/// </summary>
		readonly IDictionary properties = new OrderedHashtable(7);

		public EventErrorData()
		{
		}

		/// <summary>
		/// Sets six values. Priority, Origin, Usec, the MessageGuid parts and the Key fields stay
		/// absent, so their getters return NullValues defaults until they are set.
		/// </summary>
		public EventErrorData(MessageTypes messageType,System.DateTime time,int subscriberType,int attachedDataLength,System.Byte[] attachedData,KeyValueCollection userData)
		{
			properties["MessageType"] = messageType;
			properties["Time"] = time;
			properties["SubscriberType"] = subscriberType;
			properties["AttachedDataLength"] = attachedDataLength;
			properties["AttachedData"] = attachedData;
			properties["UserData"] = userData;
		}

		#region Attributes info

		/// <summary>
		/// Static and shared by every instance. Each attribute is added as a pair of entries: under
		/// its id string (for example "4") and under its property name ("MessageType"). Both
		/// entries carry the same type, wire name and id, and they differ only in the ninth boolean
		/// argument, which is true on the id-keyed entry.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();

		static EventErrorData()
		{
			attrsInfo.Add("4",new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, true, false, "MessageType", true, false, false));
			attrsInfo.Add("MessageType",new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, true, false, "MessageType", false, false, false));
			attrsInfo.Add("5",new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, false, false, "Priority", true, false, false));
			attrsInfo.Add("Priority",new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, false, false, "Priority", false, false, false));
			attrsInfo.Add("6",new AttributeInfo(typeof(System.Int32), "attr_origin", "6", false, false, false, false, "Origin", true, false, false));
			attrsInfo.Add("Origin",new AttributeInfo(typeof(System.Int32), "attr_origin", "6", false, false, false, false, "Origin", false, false, false));
			// Time and Usec use ids prefixed with "inner.", unlike the other plain numeric ids.
			// The Time entries use CodecAttributeInfo<UnixTimeCodec>, and the UserData and
			// KeyKVList entries use KeyValueCodec, so those values go through a codec rather than
			// being stored as raw ints or bytes.
			attrsInfo.Add("inner.1",new CodecAttributeInfo<UnixTimeCodec>(typeof(System.DateTime), "x_log_time_generated", "inner.1", false, false, true, false, "Time", true, false, false));
			attrsInfo.Add("Time",new CodecAttributeInfo<UnixTimeCodec>(typeof(System.DateTime), "x_log_time_generated", "inner.1", false, false, true, false, "Time", false, false, false));
			attrsInfo.Add("inner.16",new AttributeInfo(typeof(System.Int32), "x_log_usec", "inner.16", false, false, false, false, "Usec", true, false, false));
			attrsInfo.Add("Usec",new AttributeInfo(typeof(System.Int32), "x_log_usec", "inner.16", false, false, false, false, "Usec", false, false, false));
			attrsInfo.Add("14",new AttributeInfo(typeof(System.Int32), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false));
			attrsInfo.Add("SubscriberType",new AttributeInfo(typeof(System.Int32), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false));
			attrsInfo.Add("16",new AttributeInfo(typeof(System.Int32), "attr_attached_data_length", "16", false, false, true, false, "AttachedDataLength", true, false, false));
			attrsInfo.Add("AttachedDataLength",new AttributeInfo(typeof(System.Int32), "attr_attached_data_length", "16", false, false, true, false, "AttachedDataLength", false, false, false));
			attrsInfo.Add("15",new AttributeInfo(typeof(System.Byte[]), "attr_attached_data", "15", false, false, true, false, "AttachedData", true, false, false));
			attrsInfo.Add("AttachedData",new AttributeInfo(typeof(System.Byte[]), "attr_attached_data", "15", false, false, true, false, "AttachedData", false, false, false));
			attrsInfo.Add("17",new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_kvlist_data", "17", false, false, true, false, "UserData", true, false, false));
			attrsInfo.Add("UserData",new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_kvlist_data", "17", false, false, true, false, "UserData", false, false, false));
			attrsInfo.Add("0",new AttributeInfo(typeof(System.Int32), "attr_guid1", "0", false, false, false, false, "MessageGuid1", true, false, false));
			attrsInfo.Add("MessageGuid1",new AttributeInfo(typeof(System.Int32), "attr_guid1", "0", false, false, false, false, "MessageGuid1", false, false, false));
			attrsInfo.Add("1",new AttributeInfo(typeof(System.Int32), "attr_guid2", "1", false, false, false, false, "MessageGuid2", true, false, false));
			attrsInfo.Add("MessageGuid2",new AttributeInfo(typeof(System.Int32), "attr_guid2", "1", false, false, false, false, "MessageGuid2", false, false, false));
			attrsInfo.Add("2",new AttributeInfo(typeof(System.Int32), "attr_guid3", "2", false, false, false, false, "MessageGuid3", true, false, false));
			attrsInfo.Add("MessageGuid3",new AttributeInfo(typeof(System.Int32), "attr_guid3", "2", false, false, false, false, "MessageGuid3", false, false, false));
			attrsInfo.Add("3",new AttributeInfo(typeof(System.Byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", true, false, false));
			attrsInfo.Add("MessageGuid4",new AttributeInfo(typeof(System.Byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", false, false, false));
			attrsInfo.Add("7",new AttributeInfo(typeof(System.Int32), "attr_key_flags", "7", false, false, false, false, "KeyFlags", true, false, false));
			attrsInfo.Add("KeyFlags",new AttributeInfo(typeof(System.Int32), "attr_key_flags", "7", false, false, false, false, "KeyFlags", false, false, false));
			attrsInfo.Add("8",new AttributeInfo(typeof(System.Int32), "attr_key_int", "8", false, false, false, false, "KeyInteger", true, false, false));
			attrsInfo.Add("KeyInteger",new AttributeInfo(typeof(System.Int32), "attr_key_int", "8", false, false, false, false, "KeyInteger", false, false, false));
			attrsInfo.Add("9",new AttributeInfo(typeof(System.Int32), "attr_key_long", "9", false, false, false, false, "KeyLong", true, false, false));
			attrsInfo.Add("KeyLong",new AttributeInfo(typeof(System.Int32), "attr_key_long", "9", false, false, false, false, "KeyLong", false, false, false));
			attrsInfo.Add("10",new AttributeInfo(typeof(System.String), "attr_key_string", "10", false, false, false, false, "KeyString", true, false, false));
			attrsInfo.Add("KeyString",new AttributeInfo(typeof(System.String), "attr_key_string", "10", false, false, false, false, "KeyString", false, false, false));
			attrsInfo.Add("11",new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_key_kv_list", "11", false, false, false, false, "KeyKVList", true, false, false));
			attrsInfo.Add("KeyKVList",new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_key_kv_list", "11", false, false, false, false, "KeyKVList", false, false, false));
		}

		#endregion

		/// <summary>
		/// Sets only MessageType, Time and SubscriberType. Every other attribute, including
		/// AttachedData and UserData, is left absent.
		/// </summary>
		public EventErrorData(MessageTypes messageType,System.DateTime time,int subscriberType)
		{
			properties["MessageType"] = messageType;
			properties["Time"] = time;
			properties["SubscriberType"] = subscriberType;
		}

		public override MessageTypes MessageType
		{
			// The Contains check comes before the cast because a missing key yields null, and
			// unboxing null into an enum or int would throw. The same pattern is used by every
			// typed getter below.
			get { return properties.Contains("MessageType") ? (MessageTypes)properties["MessageType"] : (MessageTypes)NullValues.GetDefault(typeof(MessageTypes)); } 
			set { properties["MessageType"] = value; }
		}

		protected override MessagePriority Priority
		{
			get { return properties.Contains("Priority") ? (MessagePriority)properties["Priority"] : (MessagePriority)NullValues.GetDefault(typeof(MessagePriority)); } 
			set { properties["Priority"] = value; }
		}

		protected override System.Int32 Origin
		{
			get { return properties.Contains("Origin") ? (System.Int32)properties["Origin"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["Origin"] = value; }
		}

		public override System.DateTime Time
		{
			get
			{
				// Decodes a pending "Time" value before the table is read. The field is read
				// directly, so a getter never creates a parser.
				if(lazyParser != null) {
					lazyParser.Parse("Time");
				}
				return properties.Contains("Time") ? (System.DateTime)properties["Time"] : (System.DateTime)NullValues.GetDefault(typeof(System.DateTime)); 
			} 
			set { properties["Time"] = value; }
		}

		protected override System.Int32 Usec
		{
			get { return properties.Contains("Usec") ? (System.Int32)properties["Usec"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["Usec"] = value; }
		}

		public override System.Int32 SubscriberType
		{
			get { return properties.Contains("SubscriberType") ? (System.Int32)properties["SubscriberType"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["SubscriberType"] = value; }
		}

		public override System.Int32 AttachedDataLength
		{
			get { return properties.Contains("AttachedDataLength") ? (System.Int32)properties["AttachedDataLength"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["AttachedDataLength"] = value; }
		}

		public override System.Byte[] AttachedData
		{
			get { return properties.Contains("AttachedData") ? (System.Byte[])properties["AttachedData"] : (System.Byte[])NullValues.GetDefault(typeof(System.Byte[])); } 
			set { properties["AttachedData"] = value; }
		}

		public override KeyValueCollection UserData
		{
			get
			{
				// Same lazy step as Time: a still-encoded UserData value is parsed into the table
				// first.
				if(lazyParser != null) {
					lazyParser.Parse("UserData");
				}
				return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			} 
			set { properties["UserData"] = value; }
		}

		protected override System.Int32 MessageGuid1
		{
			get { return properties.Contains("MessageGuid1") ? (System.Int32)properties["MessageGuid1"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["MessageGuid1"] = value; }
		}

		protected override System.Int32 MessageGuid2
		{
			get { return properties.Contains("MessageGuid2") ? (System.Int32)properties["MessageGuid2"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["MessageGuid2"] = value; }
		}

		protected override System.Int32 MessageGuid3
		{
			get { return properties.Contains("MessageGuid3") ? (System.Int32)properties["MessageGuid3"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["MessageGuid3"] = value; }
		}

		protected override System.Byte[] MessageGuid4
		{
			get { return properties.Contains("MessageGuid4") ? (System.Byte[])properties["MessageGuid4"] : (System.Byte[])NullValues.GetDefault(typeof(System.Byte[])); } 
			set { properties["MessageGuid4"] = value; }
		}

		protected override System.Int32 KeyFlags
		{
			get { return properties.Contains("KeyFlags") ? (System.Int32)properties["KeyFlags"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["KeyFlags"] = value; }
		}

		protected override System.Int32 KeyInteger
		{
			get { return properties.Contains("KeyInteger") ? (System.Int32)properties["KeyInteger"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["KeyInteger"] = value; }
		}

		protected override System.Int32 KeyLong
		{
			get { return properties.Contains("KeyLong") ? (System.Int32)properties["KeyLong"] : (System.Int32)NullValues.GetDefault(typeof(System.Int32)); } 
			set { properties["KeyLong"] = value; }
		}

		protected override System.String KeyString
		{
			get { return properties.Contains("KeyString") ? (System.String)properties["KeyString"] : (System.String)NullValues.GetDefault(typeof(System.String)); } 
			set { properties["KeyString"] = value; }
		}

		protected override KeyValueCollection KeyKVList
		{
			get
			{
				if(lazyParser != null) {
					// KeyKVList is the third lazily parsed attribute. Like UserData, it uses the
					// key-value codec.
					lazyParser.Parse("KeyKVList");
				}
				return properties.Contains("KeyKVList") ? (KeyValueCollection)properties["KeyKVList"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			} 
			set { properties["KeyKVList"] = value; }
		}


		/// <summary>
		/// Returns the live table rather than a copy. Writes made through it skip the name and type
		/// casts that the indexer setter applies.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Exposes the static table, so any change made through it affects every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}


	#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint 
		{ 
			get 
			{  
				// Reads through the inherited Endpoint member but writes the end_point field
				// directly.
				return Endpoint;
			}  
			set 
			{
				// The assignment is stored as given, with no null check.
				end_point = value;
			}
		}

		#endregion

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#region ImplementationOf_CustomPackager

		[NonSerialized]
		private ArrayList packagers;

		/// <summary>
		/// include codec for unix time.
		/// </summary>
		/// <remarks>This collection will not be null.</remarks>
		public IList CustomPackagers
		{
			// Built on first access and holds one UnixTimeCodec. Because the list is
			// NonSerialized, a deserialized instance rebuilds it on its next access.
			get {
				if (packagers==null) {
					packagers=new ArrayList();
					packagers.Add(new UnixTimeCodec());
				}
				return packagers;
			}
		}
		#endregion


		public object RetrieveReference()
		{
			// Returns null rather than 0 when MessageGuid1 was never set, so callers can tell
			// "unset" apart from a stored zero. A set value is returned boxed.
			if (!properties.Contains("MessageGuid1"))
				return null;
			return MessageGuid1;
		}

		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			// A null reference leaves the current value unchanged. A non-int object throws
			// InvalidCastException on the unboxing cast.
			MessageGuid1 = (int) reference;
		}

		public override object this[string name]
		{
			set
			{
				// Only six names are accepted, and string.Compare is case-sensitive, so "time" or
				// "Priority" are silently ignored. Each cast throws if the value has the wrong
				// type, and a null value for an int, enum or DateTime name fails on unboxing.
				if (0 == string.Compare(name,"MessageType"))
				{
					properties[name] = (MessageTypes)value;
				}
				else if (0 == string.Compare(name,"Time"))
				{
					properties[name] = (System.DateTime)value;
				}
				else if (0 == string.Compare(name,"SubscriberType"))
				{
					properties[name] = (System.Int32)value;
				}
				else if (0 == string.Compare(name,"AttachedDataLength"))
				{
					properties[name] = (System.Int32)value;
				}
				else if (0 == string.Compare(name,"AttachedData"))
				{
					properties[name] = (System.Byte[])value;
				}
				else if (0 == string.Compare(name,"UserData"))
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
			get
			{
				// Unlike the typed getters, this returns properties[name] as is. An absent key
				// therefore gives null: on a fresh instance this["Priority"] is null, while
				// Priority returns the NullValues default.
				if(lazyParser != null) {
					lazyParser.Parse(name);
				}
				return properties[name];
			}
		}

		public override bool Contains(string name)
		{
			// True if the name is stored or the parser still holds it undecoded. The check never
			// triggers parsing, so Contains can be true while Properties lacks the key.
			return properties.Contains(name) || ((lazyParser != null) && lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper together with the hide and truncate flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
