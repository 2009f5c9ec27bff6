/*
 * Holds the attributes of one MessageServer connected event in a per-instance dictionary keyed by
 * property name, and exposes them through typed properties and a string indexer. Each typed getter
 * returns the stored value, or the NullValues default for its type when the key is absent. A
 * static table maps each attribute, under both its numeric wire id and its property name, to an
 * AttributeInfo descriptor. A CodecLazyParser is created on first use of LazyParser. The UserData
 * getter, the indexer and Contains consult that parser only if it already exists, and
 * serialization runs ParseAll on it first. MessageGuid1 doubles as the reference used to track the
 * message.
 */
namespace Torravan.Platform.Management.Protocols.MessageServer.Events {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols.Internal;

    /// <summary>
    /// Only properties is serialized with the instance: lazyParser and packagers are NonSerialized,
    /// so OnSerializing completes any lazy parsing before the dictionary is written.
    /// </summary>
    [Serializable]
    internal sealed class EventConnectedData : EventConnected, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
    {
        /// <summary>
        /// Only forwards to the base deserialization constructor. C# field initializers run before
        /// the base call, so properties is a new empty table when this body starts.
        /// </summary>
        protected EventConnectedData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// holds the lazy parser associated with this message. this will be null until something
        /// is lazy parsed. if the message is serialized then the lazy parser will be completely parsed first.
        /// </summary>
        [NonSerialized] private volatile CodecLazyParser lazyParser;

        /// <summary>
        /// contains additional packagers that can be defined dynamically.
        /// </summary>
        [NonSerialized] private ArrayList packagers = null;

        /// <summary>
        /// this is the original data as parsed by the protocol.
        /// </summary>
        private readonly IDictionary properties = new OrderedHashtable(7);

        /// <summary>
        /// the lazy parser is responsible for coordinating the lazy parsing of message instances.
        /// the locking ensures that we always have at most one
        /// lazy parser instantiated for a specific message.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get
            {
                // Fast path without locking. The field is volatile, so a parser published by
                // another thread is seen here.
                if (this.lazyParser != null)
                {
                    return this.lazyParser;
                }
                // Re-checked under the lock because another thread may have created the parser
                // between the first check and acquiring the lock. Without the second check two
                // parsers could exist for one message.
                lock (this)
                {
                    if (this.lazyParser != null)
                    {
                        return this.lazyParser;
                    }
                    // The parser is given this message, so it is bound to this instance and its
                    // properties.
                    this.lazyParser = new CodecLazyParser(this);
                }
                return this.lazyParser;
            }
        }

        /// <summary>
        /// On serialization triggers any lazy actions if they exist so that tha data is ready for serializing.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Reads the field into a local rather than calling LazyParser, so serializing a
            // message that never lazy-parsed does not create a parser. The local also keeps the
            // null check and the call on the same reference.
            CodecLazyParser lp = this.lazyParser;
            if (lp != null)
            {
                lp.ParseAll();
            }
        }

        bool
        Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport.
            HasLazyActions
        {
            get
            {
                // Reads the field directly and does not create a parser, so a message with no
                // parser reports no lazy actions.
                return this.lazyParser != null && this.lazyParser.HasActions;
            }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            // Lookup is delegated entirely, so this class adds no enum knowledge of its own.
            return MessageServerEnumDescription.GetDescription(enumType, val);

        }
        #region Constructors


    /// <summary>
    /// Leaves properties empty, so every typed getter returns its NullValues default until a value
    /// is set.
    /// </summary>
    public EventConnectedData()
        {
        }

        /// <summary>
        /// Stores exactly the four attributes whose descriptors below have the third boolean set to
        /// true. Priority, Origin, the attached data, UserData and the guids stay absent until set.
        /// </summary>
        public EventConnectedData(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes messageType, long timeGenerated, int subscriberType, Torravan.Platform.Management.Protocols.MessageServer.MessageKey messageKey) : this()
        {
            properties["MessageType"] = messageType;
            properties["TimeGenerated"] = timeGenerated;
            properties["SubscriberType"] = subscriberType;
            properties["MessageKey"] = messageKey;
        }
            
        #endregion
        

        #region Attributes
        /// <summary>
        /// Shared by every instance and built once by the static constructor. AttrsInfo returns
        /// this same object from every message.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        static EventConnectedData()
        {
            attrsInfo = new Hashtable();
            
            // Each attribute gets two descriptors that differ only in the boolean right after the
            // property name: true for the entry keyed by wire id, false for the entry keyed by
            // property name. For example, "4" maps to AttributeInfo0 and "MessageType" maps to
            // AttributeInfo1.
            AttributeInfo AttributeInfo0 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes), "attr_message_type", "4", false, false, true, false, "MessageType", true, false, false);
            attrsInfo["4"] = AttributeInfo0;
            AttributeInfo AttributeInfo1 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes), "attr_message_type", "4", false, false, true, false, "MessageType", false, false, false);
            attrsInfo["MessageType"] = AttributeInfo1;
            AttributeInfo AttributeInfo2 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority), "attr_priority", "5", false, false, false, false, "Priority", true, false, false);
            attrsInfo["5"] = AttributeInfo2;
            AttributeInfo AttributeInfo3 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessagePriority), "attr_priority", "5", false, false, false, false, "Priority", false, false, false);
            attrsInfo["Priority"] = AttributeInfo3;
            AttributeInfo AttributeInfo4 = new AttributeInfo(typeof(int), "attr_origin", "6", false, false, false, false, "Origin", true, false, false);
            attrsInfo["6"] = AttributeInfo4;
            AttributeInfo AttributeInfo5 = new AttributeInfo(typeof(int), "attr_origin", "6", false, false, false, false, "Origin", false, false, false);
            attrsInfo["Origin"] = AttributeInfo5;
            AttributeInfo AttributeInfo6 = new AttributeInfo(typeof(long), "attr_time_generated", "12", false, false, true, false, "TimeGenerated", true, false, false);
            attrsInfo["12"] = AttributeInfo6;
            AttributeInfo AttributeInfo7 = new AttributeInfo(typeof(long), "attr_time_generated", "12", false, false, true, false, "TimeGenerated", false, false, false);
            attrsInfo["TimeGenerated"] = AttributeInfo7;
            AttributeInfo AttributeInfo8 = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", true, false, false);
            attrsInfo["14"] = AttributeInfo8;
            AttributeInfo AttributeInfo9 = new AttributeInfo(typeof(int), "attr_subscriber_type", "14", false, false, true, false, "SubscriberType", false, false, false);
            attrsInfo["SubscriberType"] = AttributeInfo9;
            AttributeInfo AttributeInfo10 = new AttributeInfo(typeof(int), "attr_attached_data_length", "16", false, false, false, false, "AttachedDataLength", true, false, false);
            attrsInfo["16"] = AttributeInfo10;
            AttributeInfo AttributeInfo11 = new AttributeInfo(typeof(int), "attr_attached_data_length", "16", false, false, false, false, "AttachedDataLength", false, false, false);
            attrsInfo["AttachedDataLength"] = AttributeInfo11;
            AttributeInfo AttributeInfo12 = new AttributeInfo(typeof(byte[]), "attr_attached_data", "15", false, false, false, false, "AttachedData", true, false, false);
            attrsInfo["15"] = AttributeInfo12;
            AttributeInfo AttributeInfo13 = new AttributeInfo(typeof(byte[]), "attr_attached_data", "15", false, false, false, false, "AttachedData", false, false, false);
            attrsInfo["AttachedData"] = AttributeInfo13;
            // UserData is the only attribute described by a CodecAttributeInfo with KeyValueCodec.
            // It is also the only typed getter that asks the lazy parser to parse before reading.
            CodecAttributeInfo<KeyValueCodec> CodecAttributeInfo14 = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_kvlist_data", "17", false, false, false, false, "UserData", true, false, false);
            attrsInfo["17"] = CodecAttributeInfo14;
            CodecAttributeInfo<KeyValueCodec> CodecAttributeInfo15 = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_kvlist_data", "17", false, false, false, false, "UserData", false, false, false);
            attrsInfo["UserData"] = CodecAttributeInfo15;
            AttributeInfo AttributeInfo16 = new AttributeInfo(typeof(int), "attr_guid1", "0", false, false, false, false, "MessageGuid1", true, false, false);
            attrsInfo["0"] = AttributeInfo16;
            AttributeInfo AttributeInfo17 = new AttributeInfo(typeof(int), "attr_guid1", "0", false, false, false, false, "MessageGuid1", false, false, false);
            attrsInfo["MessageGuid1"] = AttributeInfo17;
            AttributeInfo AttributeInfo18 = new AttributeInfo(typeof(int), "attr_guid2", "1", false, false, false, false, "MessageGuid2", true, false, false);
            attrsInfo["1"] = AttributeInfo18;
            AttributeInfo AttributeInfo19 = new AttributeInfo(typeof(int), "attr_guid2", "1", false, false, false, false, "MessageGuid2", false, false, false);
            attrsInfo["MessageGuid2"] = AttributeInfo19;
            AttributeInfo AttributeInfo20 = new AttributeInfo(typeof(int), "attr_guid3", "2", false, false, false, false, "MessageGuid3", true, false, false);
            attrsInfo["2"] = AttributeInfo20;
            AttributeInfo AttributeInfo21 = new AttributeInfo(typeof(int), "attr_guid3", "2", false, false, false, false, "MessageGuid3", false, false, false);
            attrsInfo["MessageGuid3"] = AttributeInfo21;
            AttributeInfo AttributeInfo22 = new AttributeInfo(typeof(byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", true, false, false);
            attrsInfo["3"] = AttributeInfo22;
            AttributeInfo AttributeInfo23 = new AttributeInfo(typeof(byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", false, false, false);
            attrsInfo["MessageGuid4"] = AttributeInfo23;
            
            // Ids "7" to "11" are collected only if not yet registered. The keys added so far are
            // 0–6, 12 and 14–17, so at this point all five are collected.
            List<string> registeredKeys = new List<string>();
            if (!attrsInfo.Contains("7"))
            {
                registeredKeys.Add("7");
            }
            if (!attrsInfo.Contains("8"))
            {
                registeredKeys.Add("8");
            }
            if (!attrsInfo.Contains("9"))
            {
                registeredKeys.Add("9");
            }
            if (!attrsInfo.Contains("10"))
            {
                registeredKeys.Add("10");
            }
            if (!attrsInfo.Contains("11"))
            {
                registeredKeys.Add("11");
            }
            
            if(registeredKeys.Count > 0)
            {
                // One descriptor is created on the first collected key and reused, so ids "7" to
                // "11" all resolve to the same AttributeInfo object, with an empty id string.
                AttributeInfo AttributeInfo24 = null;
                
                foreach(string key in registeredKeys)
                {
                    if (AttributeInfo24 == null)
                    {
                        AttributeInfo24 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageKey), "MessageKey", "", false, true, true, false, "MessageKey", true, false, true);
                    }
                    attrsInfo[key] = AttributeInfo24;
                }
            }
            
            // The name-keyed MessageKey entry differs from the shared id-keyed one in the boolean
            // after the name, and is a separate object.
            AttributeInfo AttributeInfo25 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageKey), "MessageKey", "", false, true, true, false, "MessageKey", false, false, true);
            attrsInfo["MessageKey"] = AttributeInfo25;
        }

        #endregion


        #region Properties


    public override Torravan.Platform.Management.Protocols.MessageServer.MessageTypes MessageType
        { 
            get
            {
                // Contains is checked first, so a missing key yields the type default instead of a
                // cast of a missing entry. The setter below stores the boxed value with no parsing
                // or validation.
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

        /// <summary>
        /// Same pattern as MessageType: a stored value, else NullValues.GetDefault for
        /// MessagePriority.
        /// </summary>
        protected override Torravan.Platform.Management.Protocols.MessageServer.MessagePriority Priority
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

        /// <summary>
        /// Stored int when present, otherwise NullValues.GetDefault(typeof(int)).
        /// </summary>
        protected override int Origin
        { 
            get
            {
                if (properties.Contains("Origin"))
                {
                    return (int)properties["Origin"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Origin"] = value;
            }
        }

        /// <summary>
        /// A value may come from the four-argument constructor, this setter or the indexer. All
        /// three write the same "TimeGenerated" key.
        /// </summary>
        public override long TimeGenerated
        { 
            get
            {
                if (properties.Contains("TimeGenerated"))
                {
                    return (long)properties["TimeGenerated"];
                }
                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["TimeGenerated"] = value;
            }
        }

        /// <summary>
        /// A value may come from the four-argument constructor, this setter or the indexer, which
        /// all write "SubscriberType".
        /// </summary>
        public override int SubscriberType
        { 
            get
            {
                if (properties.Contains("SubscriberType"))
                {
                    return (int)properties["SubscriberType"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["SubscriberType"] = value;
            }
        }

        /// <summary>
        /// This length is stored independently of AttachedData; neither setter updates the other.
        /// </summary>
        protected override int AttachedDataLength
        { 
            get
            {
                if (properties.Contains("AttachedDataLength"))
                {
                    return (int)properties["AttachedDataLength"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AttachedDataLength"] = value;
            }
        }

        /// <summary>
        /// Returns the stored array reference itself, so callers see the same array that was set.
        /// </summary>
        protected override byte[] AttachedData
        { 
            get
            {
                if (properties.Contains("AttachedData"))
                {
                    return (byte[])properties["AttachedData"];
                }
                return (byte[])NullValues.GetDefault(typeof(byte[]));
            }
            set
            {
                properties["AttachedData"] = value;
            }
        }

        protected override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
        { 
            get
            {
                // Parsing is requested only when a parser already exists. Reading the field
                // directly rather than LazyParser avoids creating one, so a message without a
                // parser just reads properties.
                if (lazyParser != null)
                {
                    lazyParser.Parse("UserData");
                } 
                if (properties.Contains("UserData"))
                {
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
                }
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
            set
            {
                properties["UserData"] = value;
            }
        }

        /// <summary>
        /// MessageGuid1 is also the value returned by RetrieveReference and written by
        /// UpdateReference.
        /// </summary>
        protected override int MessageGuid1
        { 
            get
            {
                if (properties.Contains("MessageGuid1"))
                {
                    return (int)properties["MessageGuid1"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["MessageGuid1"] = value;
            }
        }

        /// <summary>
        /// Stored int when present, otherwise NullValues.GetDefault(typeof(int)).
        /// </summary>
        protected override int MessageGuid2
        { 
            get
            {
                if (properties.Contains("MessageGuid2"))
                {
                    return (int)properties["MessageGuid2"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["MessageGuid2"] = value;
            }
        }

        /// <summary>
        /// Stored int when present, otherwise NullValues.GetDefault(typeof(int)).
        /// </summary>
        protected override int MessageGuid3
        { 
            get
            {
                if (properties.Contains("MessageGuid3"))
                {
                    return (int)properties["MessageGuid3"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["MessageGuid3"] = value;
            }
        }

        /// <summary>
        /// Returns the stored array reference itself when present, otherwise the byte[] default
        /// from NullValues.
        /// </summary>
        protected override byte[] MessageGuid4
        { 
            get
            {
                if (properties.Contains("MessageGuid4"))
                {
                    return (byte[])properties["MessageGuid4"];
                }
                return (byte[])NullValues.GetDefault(typeof(byte[]));
            }
            set
            {
                properties["MessageGuid4"] = value;
            }
        }

        /// <summary>
        /// Not assignable through the indexer, only through this setter or the four-argument
        /// constructor.
        /// </summary>
        public override Torravan.Platform.Management.Protocols.MessageServer.MessageKey MessageKey
        { 
            get
            {
                if (properties.Contains("MessageKey"))
                {
                    return (Torravan.Platform.Management.Protocols.MessageServer.MessageKey)properties["MessageKey"];
                }
                return (Torravan.Platform.Management.Protocols.MessageServer.MessageKey)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageKey));
            }
            set
            {
                properties["MessageKey"] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Writes through it bypass the typed setters and
        /// the indexer's casts.
        /// </summary>
        public IDictionary Properties { get { return properties; } }
        /// <summary>
        /// Returns the shared static table, so changes through it affect every instance.
        /// </summary>
        public IDictionary AttrsInfo { get { return attrsInfo; } }
        #endregion

        /// <summary>
        /// Explicit interface member: the getter reads through base.Endpoint, while the setter
        /// writes the base field end_point directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint 
        { 
            get
            {
                return base.Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Writes the inherited field directly, without any check on pd.
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            // Writes the inherited field directly, without any check on prot_id.
            protId = prot_id;
        }

        /// <summary>
        /// returns a list of custom packagers. that is the list contains any packagers registered by the user specifically for the
        /// processing of this event. This might be over and above any protocol defined packagers.
        /// </summary>
        public IList CustomPackagers
        {
            get
            {
                // Created on first access. Because the field is NonSerialized, it is null after
                // deserialization, and a fresh empty list is created on the next read.
                if (this.packagers == null)
                {
                    this.packagers = new ArrayList();
                }
                return this.packagers;
            }
        }

        // returns a singular object that is used to uniquely identify a message,
        // or null if the message carries no such reference.
        public object RetrieveReference()
        {
            // Returns null only when MessageGuid1 was never stored. A stored 0 is still returned,
            // boxed as an int.
            if (!properties.Contains("MessageGuid1"))
            {
                return null;
            }
            return MessageGuid1;
        }

        // Update the reference so that even when a message is changed it can still be tracked.
        public void UpdateReference(object reference)
        {
            // A null reference leaves MessageGuid1 unchanged rather than clearing it.
            if(reference == null)
            {
                return;
            }
            // Unboxing requires a boxed int, so a boxed long such as 5L throws
            // InvalidCastException here.
            MessageGuid1 = (int)reference;
         }    
    
     #region Methods
        public override object this[string name]
        {
            get
            {
                // For an existing parser, the named attribute is parsed before reading. No parser
                // is created here, so without one only already stored values are visible.
                if (lazyParser != null)
                {
                    lazyParser.Parse(name);
                }
                return properties[name]; // may be null but should be ok.
            }
            set
            {
                // Only three names are accepted, compared case-sensitively. For any other name,
                // such as "Priority" or "MessageKey", the setter does nothing. The casts throw
                // InvalidCastException when value is not of the named type.
                if (string.Compare(name, "MessageType") == 0)
                {
                    properties[name] = (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)value;
                } 
                else if (string.Compare(name, "TimeGenerated") == 0)
                {
                    properties[name] = (long)value;
                } 
                else if (string.Compare(name, "SubscriberType") == 0)
                {
                    properties[name] = (int)value;
                }
            }
        }
        
        public override bool Contains(string name)
        {
            // True when the name is stored, or when an existing parser reports the attribute. It
            // never creates a parser.
            return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper with this message and both flags passed
            // unchanged.
            return ToStringHelper.ToString(this, hide , truncate);
        }
        #endregion
    }
}
