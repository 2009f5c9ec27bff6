using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

// Generated file: message Event Disconnected wrapper

namespace Torravan.Platform.Management.Protocols.MessageServer.Events
{
	[Serializable]
	internal sealed class EventDisconnectedData : EventDisconnected,
		IDataSupport,
		ILazyParsingActionAvailabilitySupport,
		IEndpointSupport,
		IProtocolDescriptionSupport,
		IUpdatableProtocolId,
		IUpdatableDescription,
		IReferenceable
	{
		/*!<summary>
		Holds descriptors of known attributes. The name of the attribute and
		AttributeInfo object are 'key-value' pair.
		</summary>*/
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Capacity 7 is only the starting size; the table grows as more attributes are stored.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);
		/// <summary>
		/// Not serialized: after deserialization the parser is null until LazyParser creates a new
		/// one. Any values it held have already been moved into properties during serialization.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		/*! <summary>
		Help structure that holds the functions that are used indirectly (based on CustomPackager mechanism) 
		for converting values to the byte array or back.
		</summary>*/
		[NonSerialized]
		private ArrayList packagers;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventDisconnectedData"/> class.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo" />
		/// that holds the serialized object data.</param>
		/// <param name="context">The <see cref="StreamingContext" />
		/// that contains contextual information about the source
		/// or destination.</param>
		protected EventDisconnectedData(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#region Serialization
		/// <summary>
		/// Creates the lazy parser on first use; later calls return the same instance.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
				{
				    return lazyParser;
				}
			    // Double-checked creation: the volatile field lets the unlocked read see a fully
			    // built parser. The lock makes sure that two threads racing here still end up
			    // sharing one parser.
			    lock (this)
			    {
			        return lazyParser ?? (lazyParser = new CodecLazyParser(this));
			    }
			}
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		    // The field is copied once so the null check and the call use the same instance.
		    var parser = lazyParser;

		    // The parser is not serialized, so any attributes still waiting to be parsed must be
		    // moved into the properties table now. Otherwise they would be lost from the
		    // serialized copy.
		    if (parser != null) parser.ParseAll();
		}
		#endregion

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			// Without a parser there is nothing deferred, so this is false.
			get { return lazyParser != null && lazyParser.HasActions; }
		}

		/// <summary>
		/// Enum descriptions are looked up in the message server's own table. The value is passed
		/// as a raw Int32 so any enum of this protocol can use the same call.
		/// </summary>
		public string GetEnumDescription(Type enumType, Int32 val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventDisconnectedData"/> class.
		/// </summary>
		public EventDisconnectedData() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="EventDisconnectedData"/> class.
		/// </summary>
		/// <param name="messageType">MessageType part of the message header.</param>
		/// <param name="priority">Priority part of the message header.</param>
		/// <param name="origin">none</param>
		/// <param name="timeGenerated">TimeGenerated part of the message header.</param>
		/// <param name="subscriberType">none</param>
		/// <param name="attachedDataLength">none</param>
		/// <param name="attachedData">none</param>
		/// <param name="userData">none</param>
		/// <param name="messageKey">none</param>
		public EventDisconnectedData(MessageTypes messageType, MessagePriority priority, int origin, long timeGenerated, int subscriberType, int attachedDataLength, byte[] attachedData, KeyValueCollection userData, MessageKey messageKey) : this()
		{
			// The full constructor stores every attribute, including null arrays or collections,
			// so Contains reports them as present.
			properties["MessageType"] = messageType;
			properties["Priority"] = priority;
			properties["Origin"] = origin;
			properties["TimeGenerated"] = timeGenerated;
			properties["SubscriberType"] = subscriberType;
			properties["AttachedDataLength"] = attachedDataLength;
			properties["AttachedData"] = attachedData;
			properties["UserData"] = userData;
			properties["MessageKey"] = messageKey;
		}

		static EventDisconnectedData()
		{
			attrsInfo = new Hashtable();

			// Each attribute is registered twice: under its numeric wire id and under its property
			// name, so lookups work from either side. The id-keyed entry differs from the
			// name-keyed one only in the first of the last three flags (true here, false in the
			// next entry).
			var attrInfo = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, true, false, "MessageType", true, false, false); 
			attrsInfo["4"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, true, false, "MessageType", false, false, false); 
			attrsInfo["MessageType"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", true, false, false); 
			attrsInfo["5"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(MessagePriority), "attr_priority", "5", false, false, true, false, "Priority", false, false, false); 
			attrsInfo["Priority"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_origin", "6", false, false, true, false, "Origin", true, false, false); 
			attrsInfo["6"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_origin", "6", false, false, true, false, "Origin", false, false, false); 
			attrsInfo["Origin"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int64), "attr_time_generated", "12", false, false, true, false, "TimeGenerated", true, false, false); 
			attrsInfo["12"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int64), "attr_time_generated", "12", false, false, true, false, "TimeGenerated", false, false, false); 
			attrsInfo["TimeGenerated"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false); 
			attrsInfo["14"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false); 
			attrsInfo["SubscriberType"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_attached_data_length", "16", false, false, true, false, "AttachedDataLength", true, false, false); 
			attrsInfo["16"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_attached_data_length", "16", false, false, true, false, "AttachedDataLength", false, false, false); 
			attrsInfo["AttachedDataLength"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Byte[]), "attr_attached_data", "15", false, false, true, false, "AttachedData", true, false, false); 
			attrsInfo["15"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Byte[]), "attr_attached_data", "15", false, false, true, false, "AttachedData", false, false, false); 
			attrsInfo["AttachedData"] = attrInfo; 
			var caInfo = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_kvlist_data", "17", false, false, true, false, "UserData", true, false, false); 
			attrsInfo["17"] = caInfo; 
			caInfo = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_kvlist_data", "17", false, false, true, false, "UserData", false, false, false); 
			attrsInfo["UserData"] = caInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_guid1", "0", false, false, false, false, "MessageGuid1", true, false, false); 
			attrsInfo["0"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_guid1", "0", false, false, false, false, "MessageGuid1", false, false, false); 
			attrsInfo["MessageGuid1"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_guid2", "1", false, false, false, false, "MessageGuid2", true, false, false); 
			attrsInfo["1"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_guid2", "1", false, false, false, false, "MessageGuid2", false, false, false); 
			attrsInfo["MessageGuid2"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_guid3", "2", false, false, false, false, "MessageGuid3", true, false, false); 
			attrsInfo["2"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Int32), "attr_guid3", "2", false, false, false, false, "MessageGuid3", false, false, false); 
			attrsInfo["MessageGuid3"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", true, false, false); 
			attrsInfo["3"] = attrInfo; 
			attrInfo = new AttributeInfo(typeof(Byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", false, false, false); 
			attrsInfo["MessageGuid4"] = attrInfo;
			
			// Ids 7 to 11 are collected only if no earlier entry claimed them, so an explicit
			// registration above would never be overwritten. With the entries above, all five are
			// added.
			var names = new List<string>();
			if (!attrsInfo.Contains("7")) names.Add("7");
			if (!attrsInfo.Contains("8")) names.Add("8");
			if (!attrsInfo.Contains("9")) names.Add("9");
			if (!attrsInfo.Contains("10")) names.Add("10");
			if (!attrsInfo.Contains("11")) names.Add("11");

		    if (names.Count > 0)
		    {
		        // All collected ids share one MessageKey descriptor with an empty id, created on
		        // the first pass and reused for the rest.
		        AttributeInfo attrInfoN = null;
		        foreach (string name in names)
		        {
		            if (attrInfoN == null)
		                attrInfoN = new AttributeInfo(typeof(MessageKey), "MessageKey", "", false, true, true, false,
		                    "MessageKey", true, false, true);
		            attrsInfo[name] = attrInfoN;
		        }
		    }
		    // The name-keyed MessageKey entry is added whether or not any of ids 7 to 11 were
		    // added. Like the other name entries, it has false in the first of the last three
		    // flags.
		    var attrInfo1 = new AttributeInfo(typeof(MessageKey), "MessageKey", "", false, true, true, false, "MessageKey", false, false, true); 
			attrsInfo["MessageKey"] = attrInfo1;

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventDisconnectedData"/> class.
		/// </summary>
		/// <param name="messageType">MessageType part of the message header.</param>
		/// <param name="priority">Priority part of the message header.</param>
		/// <param name="origin">none</param>
		/// <param name="timeGenerated">TimeGenerated part of the message header.</param>
		/// <param name="subscriberType">none</param>
		/// <param name="messageKey">none</param>
		public EventDisconnectedData(MessageTypes messageType, MessagePriority priority, int origin, long timeGenerated, int subscriberType, MessageKey messageKey) : this()
		{
			// AttachedDataLength, AttachedData and UserData are not stored here. Contains returns
			// false for them, and their getters return the NullValues defaults.
			properties["MessageType"] = messageType;
			properties["Priority"] = priority;
			properties["Origin"] = origin;
			properties["TimeGenerated"] = timeGenerated;
			properties["SubscriberType"] = subscriberType;
			properties["MessageKey"] = messageKey;
		}
		/// <summary>
		/// Allows to get or set MessageType property value. See field description above.
		/// </summary>
		public override MessageTypes MessageType
		{
			// A missing key yields the type's default from NullValues instead of throwing. Every
			// typed getter below follows the same rule.
			get { return properties.Contains("MessageType") ? (MessageTypes)properties["MessageType"] : (MessageTypes) NullValues.GetDefault(typeof(MessageTypes)); }
			set { properties["MessageType"] = value; }
		}
		/// <summary>
		/// Allows to get or set Priority property value. See field description above.
		/// </summary>
		public override MessagePriority Priority
		{
			get { return properties.Contains("Priority") ? (MessagePriority)properties["Priority"] : (MessagePriority) NullValues.GetDefault(typeof(MessagePriority)); }
			set { properties["Priority"] = value; }
		}
		/// <summary>
		/// Allows to get or set Origin property value. See field description above.
		/// </summary>
		public override int Origin
		{
			get { return properties.Contains("Origin") ? (int)properties["Origin"] : (int) NullValues.GetDefault(typeof(int)); }
			set { properties["Origin"] = value; }
		}
		/// <summary>
		/// Allows to get or set TimeGenerated property value. See field description above.
		/// </summary>
		public override Int64 TimeGenerated
		{
			get { return properties.Contains("TimeGenerated") ? (Int64)properties["TimeGenerated"] : (long) NullValues.GetDefault(typeof(long)); }
			set { properties["TimeGenerated"] = value; }
		}
		/// <summary>
		/// Allows to get or set SubscriberType property value. See field description above.
		/// </summary>
		public override int SubscriberType
		{
			get { return properties.Contains("SubscriberType") ? (int)properties["SubscriberType"] : (int) NullValues.GetDefault(typeof(int)); }
			set { properties["SubscriberType"] = value; }
		}
		/// <summary>
		/// Allows to get or set AttachedDataLength property value. See field description above.
		/// </summary>
		public override int AttachedDataLength
		{
			get { return properties.Contains("AttachedDataLength") ? (int)properties["AttachedDataLength"] : (int) NullValues.GetDefault(typeof(int)); }
			set { properties["AttachedDataLength"] = value; }
		}
		/// <summary>
		/// Allows to get or set AttachedData property value. See field description above.
		/// </summary>
		public override byte[] AttachedData
		{
			get { return properties.Contains("AttachedData") ? (byte[])properties["AttachedData"] : (byte[]) NullValues.GetDefault(typeof(byte[])); }
			set { properties["AttachedData"] = value; }
		}
		/// <summary>
		/// Allows to get or set UserData property value. See field description above.
		/// </summary>
		public override KeyValueCollection UserData
		{
			// UserData is the only typed property that triggers deferred parsing. Its key-value
			// codec is the one attribute that can be decoded late, so reading it first forces the
			// decode of that single attribute.
			get { if (lazyParser != null) lazyParser.Parse("UserData"); return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection)); }
			set { properties["UserData"] = value; }
		}
		/// <summary>
		/// Allows to get or set MessageGuid1 property value. See field description above.
		/// </summary>
		protected override Int32 MessageGuid1
		{
			get { return properties.Contains("MessageGuid1") ? (Int32)properties["MessageGuid1"] : (int) NullValues.GetDefault(typeof(int)); }
			set { properties["MessageGuid1"] = value; }
		}
		/// <summary>
		/// Allows to get or set MessageGuid2 property value. See field description above.
		/// </summary>
		protected override Int32 MessageGuid2
		{
			get { return properties.Contains("MessageGuid2") ? (Int32)properties["MessageGuid2"] : (int) NullValues.GetDefault(typeof(int)); }
			set { properties["MessageGuid2"] = value; }
		}
		/// <summary>
		/// Allows to get or set MessageGuid3 property value. See field description above.
		/// </summary>
		protected override Int32 MessageGuid3
		{
			get { return properties.Contains("MessageGuid3") ? (Int32)properties["MessageGuid3"] : (int) NullValues.GetDefault(typeof(int)); }
			set { properties["MessageGuid3"] = value; }
		}
		/// <summary>
		/// Allows to get or set MessageGuid4 property value. See field description above.
		/// </summary>
		protected override Byte[] MessageGuid4
		{
			get { return properties.Contains("MessageGuid4") ? (byte[])properties["MessageGuid4"] : (byte[]) NullValues.GetDefault(typeof(byte[])); }
			set { properties["MessageGuid4"] = value; }
		}
		/// <summary>
		/// Allows to get or set MessageKey property value. See field description above.
		/// </summary>
		public override MessageKey MessageKey
		{
			get { return properties.Contains("MessageKey") ? (MessageKey) properties["MessageKey"] : (MessageKey) NullValues.GetDefault(typeof(MessageKey)); }
			set { properties["MessageKey"] = value; }
		}
		#region IDataSupport Members
		/// <summary>
		/// Returns properties' key-value pairs stored in this object.
		/// </summary>
		/// <value>IDictionary properties.</value>
		public IDictionary Properties
		{
			get { return properties; }
		}
		/// <summary>
		/// Returns attributes descriptions.
		/// </summary>
		/// <value>IDictionary attributes info.</value>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
        #endregion

        #region IEndpointSupport
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // Reads go through the inherited Endpoint property, while writes set the backing
                // field directly.
                return Endpoint;
            }
            set
            {
                // The value is stored as given; a null endpoint is accepted.
                end_point = value;
            }
        }
        #endregion

        #region Internal Members
        public void SetProtocolDescription(ProtocolDescription pd) { protocolDescr = pd; }
		public void SetProtocolId(int prot_id) { protId = prot_id; }

		/// <summary>
		/// Stores custom packagers for this protocol version
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				// The list is not serialized, so it is null after deserialization and is recreated
				// empty the first time it is read.
				if(packagers == null) packagers = new ArrayList(); 
				return packagers;
			}
		}

		/// <summary>
		/// Reference tracking uses MessageGuid1 as the message's reference.
		/// </summary>
		public object RetrieveReference()
		{
			// Null, not zero, marks a message whose reference was never set, so callers can tell
			// "unset" apart from a stored 0.
			if (!properties.Contains("MessageGuid1")) return null; 
			return MessageGuid1;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves the current value untouched. Any non-null value must be a
			// boxed int, or the unboxing throws InvalidCastException.
			if (reference == null) return; 
			MessageGuid1 = (int)reference;
		}
		#endregion

		#region IMessage Members
		/// <summary>
        /// Allows to access message attributes by key. 
        /// </summary>
        /// <value>Returns the value by that key, or throws ArgumentException if no attribute exists.</value>
        /// <exception cref="System.ArgumentException">System.ArgumentException if no attribute exists ( see <see cref="Contains"/> ).</exception>
        public override Object this[string name]
		{
            get
			{
                // Parsing is forced for the requested name before the table is read, so a deferred
                // attribute is decoded on first access.
                if (lazyParser != null) lazyParser.Parse(name);
                return properties[name];
            }

			set
			{ 
				// Names are matched with a case-sensitive comparison. Each value is cast to the
				// attribute's declared type, so a value of the wrong type throws
				// InvalidCastException and nothing is stored.
				if (String.Compare(name, "MessageType") == 0) 
				{
					properties[name] = (MessageTypes)value;
					return;
				}

				if (String.Compare(name, "Priority") == 0) 
				{
					properties[name] = (MessagePriority)value;
					return;
				}

				if (String.Compare(name, "Origin") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "TimeGenerated") == 0) 
				{
					properties[name] = (Int64)value;
					return;
				}

				if (String.Compare(name, "SubscriberType") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "AttachedDataLength") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "AttachedData") == 0) 
				{
					properties[name] = (byte[])value;
					return;
				}

				// Names not listed here, such as MessageKey or the MessageGuid parts, are ignored
				// by this setter. They can only be set through their own properties.
				if (String.Compare(name, "UserData") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

        /// <summary>
		/// Determines whether the message contains a specific attribute; true, if it does.
		/// </summary>
		/// <param name="name">The key of the attribute.</param>
		public override bool Contains(string name)
		{
			// An attribute still held by the lazy parser counts as present even though it is not
			// in the table yet.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
