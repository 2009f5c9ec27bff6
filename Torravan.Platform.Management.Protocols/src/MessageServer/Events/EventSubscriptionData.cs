/*
 * Holds the fields of an event subscription message in an ordered dictionary keyed by property
 * name. A static table maps both wire ids and property names to attribute metadata. Typed property
 * overrides and a string indexer read and write that dictionary. The four codec-backed values
 * (Time, UserData, LogParameters and KeyKVList) first go through a lazy parser when one exists, so
 * their encoded data is decoded only on demand. Before binary serialization every pending lazy
 * parse is finished, because the parser itself is not serialized. Reference support reads and
 * writes MessageGuid1 as the message's reference id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Management.Protocols.MessageServer.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer.Events
{
	/// <summary>
	/// Every value lives in properties. A property that was never set is absent rather than stored
	/// as a default, and Contains, RetrieveReference and the getters' fallback all depend on that
	/// distinction.
	/// </summary>
	[Serializable]
	internal sealed class EventSubscriptionData : EventSubscription, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Not serialized, so a deserialized copy starts without a parser. Volatile so that the
		/// unlocked first check in LazyParser sees an instance published by another thread.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser = null;
		/// <summary>
		/// Keyed only by property names, never by wire ids. These same keys drive Contains, the
		/// indexer and the Properties view.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Leaves all restoring of state to the base serialization constructor.
		/// </summary>
		protected EventSubscriptionData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Creates the parser on first access using double-checked locking. The outer check skips
		/// the lock once the parser is set. The inner check stops two threads that both saw null
		/// from each creating a parser. Until this getter runs, lazyParser stays null and every
		/// getter below skips parsing entirely.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
				{
					return lazyParser;
				}
				lock (this)
				{
					if (lazyParser != null)
					{
						return lazyParser;
					}                    
					lazyParser = new CodecLazyParser(this);
				}
				return lazyParser;				
			}
		}
		
		[OnSerializing]
		void OnSerializing(StreamingContext context)
		{
			// Reads the volatile field once so the null check and the call act on the same
			// instance. ParseAll moves every pending value into properties, which is serialized
			// while the parser is not. Skipping this step would drop values that were not yet
			// parsed.
			CodecLazyParser parser = lazyParser;
			if(parser != null) parser.ParseAll();
		}
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				// Reports false when no parser has been created, and does not create one.
				return lazyParser != null && lazyParser.HasActions;
			}
		}
		/// <summary>
		/// Passes the enum type and raw integer straight to the message server's description
		/// lookup.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		public EventSubscriptionData() : base()
		{
		}

        #region Data constructors
        /// <summary>
        /// Stores all 19 arguments under their property names. MessageGuid1 is not a parameter, so
        /// it stays absent until it is set through its property, the indexer or UpdateReference.
        /// Until then RetrieveReference returns null.
        /// </summary>
        public EventSubscriptionData(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes messageType, Torravan.Platform.Management.Protocols.MessageServer.MessagePriority priority, System.Int32 origin, System.DateTime time, System.Int32 usec, System.Int32 subscriberType, System.Int32 attachedDataLength, System.Byte[] attachedData, KeyValueCollection userData, System.Int64 timeGenerated, KeyValueCollection logParameters, System.Int32 messageGuid2, System.Int32 messageGuid3, System.Byte[] messageGuid4, System.Int32 keyFlags, System.Int32 keyInteger, System.Int32 keyLong, System.String keyString, KeyValueCollection keyKVList) :
			this()
		{
			properties["MessageType"] = messageType;
			properties["Priority"] = priority;
			properties["Origin"] = origin;
			properties["Time"] = time;
			properties["Usec"] = usec;
			properties["SubscriberType"] = subscriberType;
			properties["AttachedDataLength"] = attachedDataLength;
			properties["AttachedData"] = attachedData;
			properties["UserData"] = userData;
			properties["TimeGenerated"] = timeGenerated;
			properties["LogParameters"] = logParameters;
			properties["MessageGuid2"] = messageGuid2;
			properties["MessageGuid3"] = messageGuid3;
			properties["MessageGuid4"] = messageGuid4;
			properties["KeyFlags"] = keyFlags;
			properties["KeyInteger"] = keyInteger;
			properties["KeyLong"] = keyLong;
			properties["KeyString"] = keyString;
			properties["KeyKVList"] = keyKVList;
		}
        #endregion

		#region Attributes info
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Registers 20 attributes, each twice, giving 40 entries. One entry is keyed by its wire
		/// id, such as "4" or "inner.1", and the other by its property name. The two objects differ
		/// only in the flag right after the property name: true for the id entry, false for the
		/// name entry. Ids and names never collide, because no name is numeric or starts with
		/// "inner.". This runs once per type, so every instance shares the same fixed table.
		/// </summary>
		static EventSubscriptionData()
		{
			// MessageType
			AttributeInfo attrMessageType = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes), @"attr_message_type", "4", false, false, true, false, "MessageType", true, false, false);
			attrsInfo["4"] = attrMessageType;
			attrMessageType = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes), @"attr_message_type", "4", false, false, true, false, "MessageType", false, false, false);
			attrsInfo["MessageType"] = attrMessageType;
			// Priority
			AttributeInfo attrPriority = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority), @"attr_priority", "5", false, false, true, false, "Priority", true, false, false);
			attrsInfo["5"] = attrPriority;
			attrPriority = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority), @"attr_priority", "5", false, false, true, false, "Priority", false, false, false);
			attrsInfo["Priority"] = attrPriority;
			// Origin
			AttributeInfo attrOrigin = new AttributeInfo(typeof(System.Int32), @"attr_origin", "6", false, false, true, false, "Origin", true, false, false);
			attrsInfo["6"] = attrOrigin;
			attrOrigin = new AttributeInfo(typeof(System.Int32), @"attr_origin", "6", false, false, true, false, "Origin", false, false, false);
			attrsInfo["Origin"] = attrOrigin;
			// Time
			CodecAttributeInfo<UnixTimeCodec> attrTime = new CodecAttributeInfo<UnixTimeCodec>(typeof(System.DateTime), @"x_log_time_generated", "inner.1", false, false, true, false, "Time", true, false, false);
			attrsInfo["inner.1"] = attrTime;
			attrTime = new CodecAttributeInfo<UnixTimeCodec>(typeof(System.DateTime), @"x_log_time_generated", "inner.1", false, false, true, false, "Time", false, false, false);
			attrsInfo["Time"] = attrTime;
			// Usec
			AttributeInfo attrUsec = new AttributeInfo(typeof(System.Int32), @"x_log_usec", "inner.16", false, false, true, false, "Usec", true, false, false);
			attrsInfo["inner.16"] = attrUsec;
			attrUsec = new AttributeInfo(typeof(System.Int32), @"x_log_usec", "inner.16", false, false, true, false, "Usec", false, false, false);
			attrsInfo["Usec"] = attrUsec;
			// SubscriberType
			AttributeInfo attrSubscriberType = new AttributeInfo(typeof(System.Int32), @"attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false);
			attrsInfo["14"] = attrSubscriberType;
			attrSubscriberType = new AttributeInfo(typeof(System.Int32), @"attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false);
			attrsInfo["SubscriberType"] = attrSubscriberType;
			// AttachedDataLength
			AttributeInfo attrAttachedDataLength = new AttributeInfo(typeof(System.Int32), @"attr_attached_data_length", "16", false, false, true, false, "AttachedDataLength", true, false, false);
			attrsInfo["16"] = attrAttachedDataLength;
			attrAttachedDataLength = new AttributeInfo(typeof(System.Int32), @"attr_attached_data_length", "16", false, false, true, false, "AttachedDataLength", false, false, false);
			attrsInfo["AttachedDataLength"] = attrAttachedDataLength;
			// AttachedData
			AttributeInfo attrAttachedData = new AttributeInfo(typeof(System.Byte[]), @"attr_attached_data", "15", false, false, true, false, "AttachedData", true, false, false);
			attrsInfo["15"] = attrAttachedData;
			attrAttachedData = new AttributeInfo(typeof(System.Byte[]), @"attr_attached_data", "15", false, false, true, false, "AttachedData", false, false, false);
			attrsInfo["AttachedData"] = attrAttachedData;
			// UserData
			CodecAttributeInfo<KeyValueCodec> attrUserData = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), @"attr_kvlist_data", "17", false, false, true, false, "UserData", true, false, false);
			attrsInfo["17"] = attrUserData;
			attrUserData = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), @"attr_kvlist_data", "17", false, false, true, false, "UserData", false, false, false);
			attrsInfo["UserData"] = attrUserData;
			// TimeGenerated
			AttributeInfo attrTimeGenerated = new AttributeInfo(typeof(System.Int64), @"attr_time_generated", "12", false, false, true, false, "TimeGenerated", true, false, false);
			attrsInfo["12"] = attrTimeGenerated;
			attrTimeGenerated = new AttributeInfo(typeof(System.Int64), @"attr_time_generated", "12", false, false, true, false, "TimeGenerated", false, false, false);
			attrsInfo["TimeGenerated"] = attrTimeGenerated;
			// LogParameters
			CodecAttributeInfo<KeyValueCodec> attrLogParameters = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), @"x_log_params", "inner.11", false, false, true, false, "LogParameters", true, false, false);
			attrsInfo["inner.11"] = attrLogParameters;
			attrLogParameters = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), @"x_log_params", "inner.11", false, false, true, false, "LogParameters", false, false, false);
			attrsInfo["LogParameters"] = attrLogParameters;
			// MessageGuid1
			AttributeInfo attrMessageGuid1 = new AttributeInfo(typeof(System.Int32), @"attr_guid1", "0", false, false, true, false, "MessageGuid1", true, false, false);
			// MessageGuid1 is registered like the others even though the data constructor takes no
			// value for it.
			attrsInfo["0"] = attrMessageGuid1;
			attrMessageGuid1 = new AttributeInfo(typeof(System.Int32), @"attr_guid1", "0", false, false, true, false, "MessageGuid1", false, false, false);
			attrsInfo["MessageGuid1"] = attrMessageGuid1;
			// MessageGuid2
			AttributeInfo attrMessageGuid2 = new AttributeInfo(typeof(System.Int32), @"attr_guid2", "1", false, false, true, false, "MessageGuid2", true, false, false);
			attrsInfo["1"] = attrMessageGuid2;
			attrMessageGuid2 = new AttributeInfo(typeof(System.Int32), @"attr_guid2", "1", false, false, true, false, "MessageGuid2", false, false, false);
			attrsInfo["MessageGuid2"] = attrMessageGuid2;
			// MessageGuid3
			AttributeInfo attrMessageGuid3 = new AttributeInfo(typeof(System.Int32), @"attr_guid3", "2", false, false, true, false, "MessageGuid3", true, false, false);
			attrsInfo["2"] = attrMessageGuid3;
			attrMessageGuid3 = new AttributeInfo(typeof(System.Int32), @"attr_guid3", "2", false, false, true, false, "MessageGuid3", false, false, false);
			attrsInfo["MessageGuid3"] = attrMessageGuid3;
			// MessageGuid4
			AttributeInfo attrMessageGuid4 = new AttributeInfo(typeof(System.Byte[]), @"attr_guid4", "3", false, false, true, false, "MessageGuid4", true, false, false);
			attrsInfo["3"] = attrMessageGuid4;
			attrMessageGuid4 = new AttributeInfo(typeof(System.Byte[]), @"attr_guid4", "3", false, false, true, false, "MessageGuid4", false, false, false);
			attrsInfo["MessageGuid4"] = attrMessageGuid4;
			// KeyFlags
			AttributeInfo attrKeyFlags = new AttributeInfo(typeof(System.Int32), @"attr_key_flags", "7", false, false, true, false, "KeyFlags", true, false, false);
			attrsInfo["7"] = attrKeyFlags;
			attrKeyFlags = new AttributeInfo(typeof(System.Int32), @"attr_key_flags", "7", false, false, true, false, "KeyFlags", false, false, false);
			attrsInfo["KeyFlags"] = attrKeyFlags;
			// KeyInteger
			AttributeInfo attrKeyInteger = new AttributeInfo(typeof(System.Int32), @"attr_key_int", "8", false, false, true, false, "KeyInteger", true, false, false);
			attrsInfo["8"] = attrKeyInteger;
			attrKeyInteger = new AttributeInfo(typeof(System.Int32), @"attr_key_int", "8", false, false, true, false, "KeyInteger", false, false, false);
			attrsInfo["KeyInteger"] = attrKeyInteger;
			// KeyLong
			AttributeInfo attrKeyLong = new AttributeInfo(typeof(System.Int32), @"attr_key_long", "9", false, false, true, false, "KeyLong", true, false, false);
			attrsInfo["9"] = attrKeyLong;
			attrKeyLong = new AttributeInfo(typeof(System.Int32), @"attr_key_long", "9", false, false, true, false, "KeyLong", false, false, false);
			attrsInfo["KeyLong"] = attrKeyLong;
			// KeyString
			AttributeInfo attrKeyString = new AttributeInfo(typeof(System.String), @"attr_key_string", "10", false, false, true, false, "KeyString", true, false, false);
			attrsInfo["10"] = attrKeyString;
			attrKeyString = new AttributeInfo(typeof(System.String), @"attr_key_string", "10", false, false, true, false, "KeyString", false, false, false);
			attrsInfo["KeyString"] = attrKeyString;
			// KeyKVList
			CodecAttributeInfo<KeyValueCodec> attrKeyKVList = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), @"attr_key_kv_list", "11", false, false, true, false, "KeyKVList", true, false, false);
			attrsInfo["11"] = attrKeyKVList;
			attrKeyKVList = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), @"attr_key_kv_list", "11", false, false, true, false, "KeyKVList", false, false, false);
			attrsInfo["KeyKVList"] = attrKeyKVList;
		}
		#endregion

        #region  Wrappers for values of properties
		/// <summary>
		/// Every wrapper follows one pattern. The getter returns the stored value cast to its type
		/// if the key exists, otherwise the cast result of NullValues.GetDefault for that type. The
		/// setter stores the value, so afterwards Contains reports true even when the value equals
		/// the default.
		/// </summary>
		public override Torravan.Platform.Management.Protocols.MessageServer.MessageTypes MessageType
		{
			get
			{
				if (properties.Contains("MessageType"))
				{
					return (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)properties["MessageType"];
				}
				return (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes));
			}
			set
			{
				properties["MessageType"] = value;
			}
		}
		
		public override Torravan.Platform.Management.Protocols.MessageServer.MessagePriority Priority
		{
			get
			{
				if (properties.Contains("Priority"))
				{
					return (Torravan.Platform.Management.Protocols.MessageServer.MessagePriority)properties["Priority"];
				}
				return (Torravan.Platform.Management.Protocols.MessageServer.MessagePriority)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority));
			}
			set
			{
				properties["Priority"] = value;
			}
		}
		
		public override System.Int32 Origin
		{
			get
			{
				if (properties.Contains("Origin"))
				{
					return (System.Int32)properties["Origin"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["Origin"] = value;
			}
		}
		
		public override System.DateTime Time
		{
			get
			{
				// Parse runs before the Contains check so that a value still encoded in the lazy
				// parser reaches properties first. Without this step the getter would return the
				// default for data the message actually carries.
				if (lazyParser != null)
				{
					lazyParser.Parse("Time");
				}
				if (properties.Contains("Time"))
				{
					return (System.DateTime)properties["Time"];
				}
				return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
			}
			set
			{
				properties["Time"] = value;
			}
		}
		
		public override System.Int32 Usec
		{
			get
			{
				if (properties.Contains("Usec"))
				{
					return (System.Int32)properties["Usec"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["Usec"] = value;
			}
		}
		
		public override System.Int32 SubscriberType
		{
			get
			{
				if (properties.Contains("SubscriberType"))
				{
					return (System.Int32)properties["SubscriberType"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["SubscriberType"] = value;
			}
		}
		
		public override System.Int32 AttachedDataLength
		{
			get
			{
				if (properties.Contains("AttachedDataLength"))
				{
					return (System.Int32)properties["AttachedDataLength"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["AttachedDataLength"] = value;
			}
		}
		
		public override System.Byte[] AttachedData
		{
			get
			{
				if (properties.Contains("AttachedData"))
				{
					return (System.Byte[])properties["AttachedData"];
				}
				return (System.Byte[])NullValues.GetDefault(typeof(System.Byte[]));
			}
			set
			{
				properties["AttachedData"] = value;
			}
		}
		
		public override KeyValueCollection UserData
		{
			get
			{
				// Same parse-before-read step as Time, here for a key-value list handled by the
				// key-value codec.
				if (lazyParser != null)
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}
		
		public override System.Int64 TimeGenerated
		{
			get
			{
				if (properties.Contains("TimeGenerated"))
				{
					return (System.Int64)properties["TimeGenerated"];
				}
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				properties["TimeGenerated"] = value;
			}
		}
		
		public override KeyValueCollection LogParameters
		{
			get
			{
				// Same parse-before-read step, needed because LogParameters is also codec-backed.
				if (lazyParser != null)
				{
					lazyParser.Parse("LogParameters");
				}
				if (properties.Contains("LogParameters"))
				{
					return (KeyValueCollection)properties["LogParameters"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["LogParameters"] = value;
			}
		}
		
		public override System.Int32 MessageGuid1
		{
			get
			{
				if (properties.Contains("MessageGuid1"))
				{
					return (System.Int32)properties["MessageGuid1"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["MessageGuid1"] = value;
			}
		}
		
		public override System.Int32 MessageGuid2
		{
			get
			{
				if (properties.Contains("MessageGuid2"))
				{
					return (System.Int32)properties["MessageGuid2"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["MessageGuid2"] = value;
			}
		}
		
		public override System.Int32 MessageGuid3
		{
			get
			{
				if (properties.Contains("MessageGuid3"))
				{
					return (System.Int32)properties["MessageGuid3"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["MessageGuid3"] = value;
			}
		}
		
		public override System.Byte[] MessageGuid4
		{
			get
			{
				if (properties.Contains("MessageGuid4"))
				{
					return (System.Byte[])properties["MessageGuid4"];
				}
				return (System.Byte[])NullValues.GetDefault(typeof(System.Byte[]));
			}
			set
			{
				properties["MessageGuid4"] = value;
			}
		}
		
		public override System.Int32 KeyFlags
		{
			get
			{
				if (properties.Contains("KeyFlags"))
				{
					return (System.Int32)properties["KeyFlags"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["KeyFlags"] = value;
			}
		}
		
		public override System.Int32 KeyInteger
		{
			get
			{
				if (properties.Contains("KeyInteger"))
				{
					return (System.Int32)properties["KeyInteger"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["KeyInteger"] = value;
			}
		}
		
		public override System.Int32 KeyLong
		{
			get
			{
				if (properties.Contains("KeyLong"))
				{
					return (System.Int32)properties["KeyLong"];
				}
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				properties["KeyLong"] = value;
			}
		}
		
		public override System.String KeyString
		{
			get
			{
				if (properties.Contains("KeyString"))
				{
					return (System.String)properties["KeyString"];
				}
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
				properties["KeyString"] = value;
			}
		}
		
		public override KeyValueCollection KeyKVList
		{
			get
			{
				// Same parse-before-read step, the last of the four codec-backed getters.
				if (lazyParser != null)
				{
					lazyParser.Parse("KeyKVList");
				}
				if (properties.Contains("KeyKVList"))
				{
					return (KeyValueCollection)properties["KeyKVList"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["KeyKVList"] = value;
			}
		}
		#endregion
		#region IDataSupport Implementation
		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it skip the typed casts that
		/// the indexer setter applies.
		/// </summary>
		public IDictionary Properties { get { return properties; } }
		/// <summary>
		/// Returns the shared static table, the same object for every instance.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }
		#endregion
		#region IEndpointSupport Implementation
		/// <summary>
		/// The getter reads the inherited Endpoint property, while the setter writes the inherited
		/// end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}
		#endregion

		/// <summary>
		/// Stores the description into the inherited field with no checks.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Stores the id into the inherited field with no range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#region IUnknownAttributeSupport Implementation
		// CustomPackagers	
		[NonSerialized]
		private ArrayList packagers;
		/// <summary>
		/// Built on first access holding a single UnixTimeCodec. The list is not serialized, so a
		/// deserialized copy rebuilds it here on next use.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
					packagers.Add(new UnixTimeCodec());
			
				}
				return packagers;
			}
		}

		#endregion

		#region IReferenceable Implementation
		public object RetrieveReference()
		{
			// Checks presence rather than value, so a message whose MessageGuid1 was never set
			// yields null instead of the getter's default. For example, after UpdateReference(42)
			// this returns a boxed 42.
			if (!properties.Contains("MessageGuid1")) return null;
			
			return MessageGuid1;
		}
		#endregion
		#region IUpdatable Implementation
		/// <summary>
		/// Updates the reference id for this message.
		/// </summary>
		/// <param name="reference"> new reference's value </param>
        public void UpdateReference(Object reference)
		{
			// A null reference leaves MessageGuid1 unchanged. Any other value must be a boxed int,
			// or the unboxing cast throws InvalidCastException.
			if (reference == null) return;
			MessageGuid1 = (int) reference; 
		}
		#endregion

		#region IndexAccessor
		/// <summary>
		/// Index accessor
		/// </summary>
		/// <value>
		/// Property value by property name
		/// </value>
		public override System.Object this[string name]
		{
			get
			{
				// Parses only the requested name, then reads properties directly. A name with no
				// stored value gets whatever the dictionary returns for a missing key, not the
				// typed default the wrappers use.
				if (lazyParser != null)
				{
				    lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
                // Each branch casts the value to that property's type, so a wrongly typed value
                // throws InvalidCastException before anything is stored. Null for a value-typed
                // property throws on unboxing. Names are compared case-sensitively, and a name
                // matching none of the 20 branches is ignored without being stored.
                if(string.Compare(name,"MessageType")==0)
				{
					properties[name] = (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)value;
				} 
				else 
				if(string.Compare(name,"Priority")==0)
				{
					properties[name] = (Torravan.Platform.Management.Protocols.MessageServer.MessagePriority)value;
				} 
				else 
				if(string.Compare(name,"Origin")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"Time")==0)
				{
					properties[name] = (System.DateTime)value;
				} 
				else 
				if(string.Compare(name,"Usec")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"SubscriberType")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"AttachedDataLength")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"AttachedData")==0)
				{
					properties[name] = (System.Byte[])value;
				} 
				else 
				if(string.Compare(name,"UserData")==0)
				{
					properties[name] = (KeyValueCollection)value;
				} 
				else 
				if(string.Compare(name,"TimeGenerated")==0)
				{
					properties[name] = (System.Int64)value;
				} 
				else 
				if(string.Compare(name,"LogParameters")==0)
				{
					properties[name] = (KeyValueCollection)value;
				} 
				else 
				if(string.Compare(name,"MessageGuid1")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"MessageGuid2")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"MessageGuid3")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"MessageGuid4")==0)
				{
					properties[name] = (System.Byte[])value;
				} 
				else 
				if(string.Compare(name,"KeyFlags")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"KeyInteger")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"KeyLong")==0)
				{
					properties[name] = (System.Int32)value;
				} 
				else 
				if(string.Compare(name,"KeyString")==0)
				{
					properties[name] = (System.String)value;
				} 
				else 
				if(string.Compare(name,"KeyKVList")==0)
				{
					properties[name] = (KeyValueCollection)value;
				} 
			}
		}

		/// <summary>
		/// Index accessor
		/// </summary>
		/// <value>
		/// Returns true if name contains in name2value
		/// </value>
		public override bool Contains(System.String name)
		{
			// True when the value is already stored or the lazy parser still holds it undecoded.
			// So Contains can report true before a getter or the indexer has moved the value into
			// properties.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}
		#endregion
		public override string ToString(bool hide, bool truncate)
		{
			// Hands this instance and both flags unchanged to the shared string formatter.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
