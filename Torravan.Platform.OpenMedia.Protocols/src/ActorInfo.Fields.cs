/*
 * Defines the ActorInfo protocol structure as an abstract public type, and each of its three
 * static Create methods returns the internal sealed ActorInfoData. ActorInfoData keeps every field
 * value boxed in one per-instance HybridDictionary keyed by property name. The typed properties,
 * the string indexer, Contains and the Properties view all read and write that same store. A field
 * counts as set when its key is present, and the typed getters fall back to NullValues.GetDefault
 * for the property type when the key is missing. A static attrsInfo table links each property name
 * to its TLV attribute name and number. The CodecLazyParser made in construction lets the indexer
 * and Contains reach attributes that are not yet in the dictionary.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using System.Collections;
using System.Runtime.Serialization;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// 
    ///<para>
    /// 
    /// Direction: N/A
    /// </para>
    ///<para>
    /// 
    /// Replied to with: N/A
    /// 
    /// </para>
    ///<para>
    /// Defines the actor of a given event. Based on the role of the actor some
    /// information may or may not be included depending upon system
    /// configuation.
    /// </para>
    ///<para>
    /// 3
    /// 
    /// (0x0003) 
    /// 
    /// 57085
    /// 
    /// Indicates custom structure id of a ActorInfo message.
    /// 
    /// N/A
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.CommonNullable))]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages.HexBinary))]
    [Serializable]
    public abstract partial class ActorInfo : IComplexClass
    {
        /// <summary>
        /// Returns the description held statically by InteractionServerProtocolFactory, so every
        /// instance reads that one object instead of keeping its own.
        /// </summary>
        private ProtocolDescription ProtocolDescr
        {
            get
            {
                return InteractionServerProtocolFactory.protocolDescription;
            }
        }

        /// <summary>
        /// Because the constructor is internal, code outside this assembly cannot derive from
        /// ActorInfo and must obtain instances through the Create methods.
        /// </summary>
        internal ActorInfo()
        {
        }

        /// <summary>
        /// The parameterless ActorInfoData constructor stores no keys, so every typed getter
        /// returns its NullValues default until a value is assigned.
        /// </summary>
        public static ActorInfo Create()
        {
            return new ActorInfoData();
        }

        /// <summary>
        /// All nine fields are stored, including null strings. Contains therefore reports each of
        /// them as present even when its value is null, because presence is decided by the key and
        /// not by the value.
        /// </summary>
        public static ActorInfo Create(Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorType actorType, string actorMediaServerId, int actorTenantId, string actorStrategyId, string actorRouterId, string actorPlaceId, string actorAgentId, string agentLoginSessionId, System.DateTime loggedInAt)
        {
            return new ActorInfoData(actorType, actorMediaServerId, actorTenantId, actorStrategyId, actorRouterId, actorPlaceId, actorAgentId, agentLoginSessionId, loggedInAt);
        }

        /// <summary>
        /// Only ActorType is stored. For the other eight fields, Contains depends on the lazy
        /// parser alone, and the typed getters return their NullValues defaults.
        /// </summary>
        public static ActorInfo Create(Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorType actorType)
        {
            return new ActorInfoData(actorType);
        }

        #region Interface_Properties
    
        /// <summary>
        /// The type of actor determines what information may or may not be
        /// supplied. For example media server id and agent id are not valid for
        /// the external actor type.
        /// Corresponding object attribute is ActorType
        /// Corresponding TLV attribute is TAttribute.attr_actor_type(value=0x34)
        /// </summary>
        [DataMember(Name = "ActorType", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract Torravan.Platform.OpenMedia.Protocols.InteractionServer.ActorType ActorType
        {
            // Setting this through ActorInfoData writes the "ActorType" key, so the value is seen
            // at once by the indexer and by Contains.
            get; set;
        }

        /// <summary>
        /// Identifies the server ID of the media server which took this action.
        /// Corresponding object attribute is ActorMediaServerId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_actor_media_server_id(value=0x3c)
        /// </summary>
        [DataMember(Name = "ActorMediaServerId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string ActorMediaServerId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the tenant of the actor if available.
        /// Corresponding object attribute is ActorTenantId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_actor_tenant_id(value=0x38)
        /// </summary>
        [DataMember(Name = "ActorTenantId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public abstract int ActorTenantId
        {
            // The DefaultValue attribute says 0, but ActorInfoData's getter takes its fallback
            // from NullValues.GetDefault(typeof(int)), not from this attribute.
            get; set;
        }

        /// <summary>
        /// Identifies the strategy the actor is running when applicable.
        /// Corresponding object attribute is ActorStrategyId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_actor_strategy_id(value=0x3b)
        /// </summary>
        [DataMember(Name = "ActorStrategyId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string ActorStrategyId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the router of the actor when available.
        /// Corresponding object attribute is ActorRouterId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_actor_router_id(value=0x3a)
        /// </summary>
        [DataMember(Name = "ActorRouterId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string ActorRouterId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the logical place on the SIP-S if available.
        /// Corresponding object attribute is ActorPlaceId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_actor_place_id(value=0x37)
        /// </summary>
        [DataMember(Name = "ActorPlaceId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string ActorPlaceId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the agent id from the configuration.
        /// Corresponding object attribute is ActorAgentId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_actor_agent_id(value=0x39)
        /// </summary>
        [DataMember(Name = "ActorAgentId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string ActorAgentId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the agent id from the configuration.
        /// Corresponding object attribute is AgentLoginSessionId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_agent_login_session_id(value=0x76)
        /// </summary>
        [DataMember(Name = "AgentLoginSessionId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string AgentLoginSessionId
        {
            get; set;
        }

        /// <summary>
        /// The time the associated agent whose previous action caused this
        /// message to be sent logged in/signed in.
        /// Corresponding object attribute is LoggedInAt
        /// Corresponding TLV attribute is
        /// TAttribute.attr_logged_in_at(value=0x77)
        /// </summary>
        [DataMember(Name = "LoggedInAt", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        public abstract DateTime LoggedInAt
        {
            get; set;
        }

        
        /// <summary>
        /// Untyped access by property name. The names must match the dictionary keys exactly, for
        /// example "ActorTenantId".
        /// </summary>
        public abstract Object this[string name]
        {
            get; set;
        }

        /// <summary>
        /// Reports whether a field is stored or can still be parsed, without reading its value.
        /// </summary>
        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);

        #endregion

        /// <summary>
        /// Constant structure name, the same for every instance whatever fields it holds.
        /// </summary>
        public string Name
        {
            get
            {
                return "ActorInfo";
            }
        }

        /// <summary>
        /// Constant custom structure id 57085, matching the id in the type summary. Unlike the
        /// dictionary values, it does not vary from one instance to another.
        /// </summary>
        public Int32 Id
        {
            get
            {
                return 57085;
            }
        }
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Concrete store behind ActorInfo. Because it is sealed and internal, it is reached through
    /// ActorInfo.Create or other code in this assembly.
    /// </summary>
    [System.Serializable]
    internal sealed class ActorInfoData : ActorInfo, IDataSupport
    {
        #region IDataSupport Members
        
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. It maps each of the
        /// nine property names to the AttributeInfo that describes its TLV attribute.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo;
        /// <summary>
        /// Created with this instance as its argument in the parameterless constructor, and both
        /// other constructors chain to that constructor, so the parser is in place before any field
        /// is stored.
        /// </summary>
        private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
        private ArrayList packagers;

        /// <summary>
        /// Exposes the per-instance parser that the indexer and Contains consult for names that are
        /// missing from the dictionary.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

        /// <summary>
        /// Turns an enum type and an integer value into text by delegating to
        /// InteractionServerEnumDescription.
        /// </summary>
        public string GetEnumDescription(System.Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        #endregion
        
        /// <summary>
        /// The single store for the field values, kept boxed. The key, not a non-null value, marks
        /// a field as set. The typed setters only ever add the nine known names, but Properties
        /// hands out this same object, so other code can add or remove keys as well.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        #region Constructors and Factory methods

        /// <summary>
        /// Only the lazy parser is set up here. No field gets a starting value, so a fresh instance
        /// reports nothing present except what the parser can supply.
        /// </summary>
        public ActorInfoData()
        {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        
        }

        /// <summary>
        /// The :this() call runs first, so lazyParser exists before any of the nine keys is
        /// written.
        /// </summary>
        public ActorInfoData(ActorType actorType, string actorMediaServerId, int actorTenantId, string actorStrategyId, string actorRouterId, string actorPlaceId, string actorAgentId, string agentLoginSessionId, System.DateTime loggedInAt)
            :this()
        {
            // Each assignment adds the key or overwrites an existing one. A duplicate name
            // therefore keeps only the last value.
            properties["ActorType"] = actorType;
            properties["ActorMediaServerId"] = actorMediaServerId;
            properties["ActorTenantId"] = actorTenantId;
            properties["ActorStrategyId"] = actorStrategyId;
            properties["ActorRouterId"] = actorRouterId;
            properties["ActorPlaceId"] = actorPlaceId;
            properties["ActorAgentId"] = actorAgentId;
            properties["AgentLoginSessionId"] = agentLoginSessionId;
            properties["LoggedInAt"] = loggedInAt;
        }

        public ActorInfoData(ActorType actorType)
            :this()
        {
            properties["ActorType"] = actorType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads the dictionary directly. A missing key yields the NullValues default for ActorType
        /// instead of an exception.
        /// </summary>
        public override ActorType ActorType
        {
            get
            {
                if (properties.Contains("ActorType"))
                {
                    return (ActorType)properties["ActorType"];
                }
                else
                {
                    return (ActorType)NullValues.GetDefault(typeof(ActorType));
                }
            }
            // Storing the value here makes the field present for Contains and for the indexer,
            // which use the same "ActorType" key.
            set
            {
                properties["ActorType"] = value;
            }
        }

        /// <summary>
        /// The string getters repeat the ActorType pattern: a stored null is returned as null, and
        /// only an absent key falls back to NullValues.GetDefault(typeof(string)).
        /// </summary>
        public override string ActorMediaServerId
        {
            get
            {
                if (properties.Contains("ActorMediaServerId"))
                {
                    return (string)properties["ActorMediaServerId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ActorMediaServerId"] = value;
            }
        }

        /// <summary>
        /// The cast unboxes the stored value, so the key must hold a boxed int. The indexer setter
        /// enforces this, but a different type written through Properties would throw
        /// InvalidCastException here.
        /// </summary>
        public override int ActorTenantId
        {
            get
            {
                if (properties.Contains("ActorTenantId"))
                {
                    return (int)properties["ActorTenantId"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["ActorTenantId"] = value;
            }
        }

        public override string ActorStrategyId
        {
            get
            {
                if (properties.Contains("ActorStrategyId"))
                {
                    return (string)properties["ActorStrategyId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ActorStrategyId"] = value;
            }
        }

        public override string ActorRouterId
        {
            get
            {
                if (properties.Contains("ActorRouterId"))
                {
                    return (string)properties["ActorRouterId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ActorRouterId"] = value;
            }
        }

        public override string ActorPlaceId
        {
            get
            {
                if (properties.Contains("ActorPlaceId"))
                {
                    return (string)properties["ActorPlaceId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ActorPlaceId"] = value;
            }
        }

        public override string ActorAgentId
        {
            get
            {
                if (properties.Contains("ActorAgentId"))
                {
                    return (string)properties["ActorAgentId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ActorAgentId"] = value;
            }
        }

        public override string AgentLoginSessionId
        {
            get
            {
                if (properties.Contains("AgentLoginSessionId"))
                {
                    return (string)properties["AgentLoginSessionId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["AgentLoginSessionId"] = value;
            }
        }

        /// <summary>
        /// LoggedInAt has no DefaultValue attribute. A missing key yields
        /// NullValues.GetDefault(typeof(DateTime)), unboxed to DateTime.
        /// </summary>
        public override System.DateTime LoggedInAt
        {
            get
            {
                if (properties.Contains("LoggedInAt"))
                {
                    return (System.DateTime)properties["LoggedInAt"];
                }
                else
                {
                    return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
                }
            }
            set
            {
                properties["LoggedInAt"] = value;
            }
        }

        #endregion

        #region Common interface members

        /// <summary>
        /// Runs once per type, before the first instance is created or any static member is used,
        /// so attrsInfo is complete before any caller reads AttrsInfo.
        /// </summary>
        static ActorInfoData()
        {
            attrsInfo = new System.Collections.Hashtable();
            // The third argument is the decimal form of the TLV number given in the property
            // documentation. For example, "52" is 0x34 for attr_actor_type, and "60" on the next
            // line is 0x3c for attr_actor_media_server_id.
            attrsInfo["ActorType"] = new AttributeInfo(typeof(ActorType), "attr_actor_type", "52", false, false, true, false);
            attrsInfo["ActorMediaServerId"] = new AttributeInfo(typeof(string), "attr_actor_media_server_id", "60", false, false, true, false);
            attrsInfo["ActorTenantId"] = new AttributeInfo(typeof(int), "attr_actor_tenant_id", "56", false, false, true, false);
            attrsInfo["ActorStrategyId"] = new AttributeInfo(typeof(string), "attr_actor_strategy_id", "59", false, false, true, false);
            attrsInfo["ActorRouterId"] = new AttributeInfo(typeof(string), "attr_actor_router_id", "58", false, false, true, false);
            attrsInfo["ActorPlaceId"] = new AttributeInfo(typeof(string), "attr_actor_place_id", "55", false, false, true, false);
            attrsInfo["ActorAgentId"] = new AttributeInfo(typeof(string), "attr_actor_agent_id", "57", false, false, true, false);
            // "118" and "119" are 0x76 and 0x77, the numbers documented for
            // attr_agent_login_session_id and attr_logged_in_at.
            attrsInfo["AgentLoginSessionId"] = new AttributeInfo(typeof(string), "attr_agent_login_session_id", "118", false, false, true, false);
            attrsInfo["LoggedInAt"] = new AttributeInfo(typeof(System.DateTime), "attr_logged_in_at", "119", false, false, true, false);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so any change made through it is seen by every
        /// typed property and by the indexer.
        /// </summary>
        public System.Collections.IDictionary Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// Returns the shared static table, so a change made through it would affect every
        /// ActorInfoData instance.
        /// </summary>
        public System.Collections.IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }

        public System.Collections.IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }

        public override object this[string name]
        {
            get
            {
                // A key already in the dictionary takes precedence, even when its value is null,
                // and in that case the lazy parser is not consulted.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                else if (lazyParser.HasAttribute(name))
                {
                    // Parse is called only for a name the parser reports. Its result is not used;
                    // the value is obtained by reading the dictionary again on the next line.
                    lazyParser.Parse(name);
                }
                // For an unknown name, or one that Parse did not store, the HybridDictionary
                // indexer returns null instead of throwing.
                return properties[name];
            }
            // Names are matched with string.Compare, which is case-sensitive, so "actortype"
            // matches nothing. A name outside the nine is ignored and no error is raised.
            set
            {
                if(string.Compare(name, "ActorType") == 0)
                {
                    // The cast checks the type of the value. A boxed value of another type throws
                    // InvalidCastException, and a null value throws NullReferenceException for the
                    // value-typed fields ActorType, ActorTenantId and LoggedInAt.
                    properties[name] = (ActorType)value;
                }
                else if(string.Compare(name, "ActorMediaServerId") == 0)
                {
                    // String fields accept null, which is stored as a present key with a null
                    // value.
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "ActorTenantId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if(string.Compare(name, "ActorStrategyId") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "ActorRouterId") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "ActorPlaceId") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "ActorAgentId") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "AgentLoginSessionId") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "LoggedInAt") == 0)
                {
                    properties[name] = (System.DateTime)value;
                }
            }
        }

        /// <summary>
        /// Returns true for a field that is already stored or one that the lazy parser can still
        /// supply. It does not trigger parsing, so the dictionary is not changed.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Formatting is left to ToStringHelper, which receives this instance together with the
        /// hide and truncate flags exactly as they were passed in.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        
        #endregion
    }
}
