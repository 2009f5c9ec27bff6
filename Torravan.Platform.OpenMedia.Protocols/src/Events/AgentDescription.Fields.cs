/*
 * Defines the AgentDescription structure, made up of a tenant, a place and an optional agent id,
 * as an abstract type whose static Create methods return the internal AgentDescriptionData. Each
 * instance keeps its values boxed in a HybridDictionary keyed by property name. The typed
 * properties, the string indexer and Contains all share that dictionary. A static attrsInfo table
 * links each name to its TLV attribute. A CodecLazyParser built in the parameterless constructor
 * supplies, on demand, attributes that the dictionary does not yet hold.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using System.Collections;
using System.Runtime.Serialization;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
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
    /// A structure identifying the agent who last scheduled the event for send.
    /// 
    /// This value may be empty in persistent cases where the Interaction Server
    /// does not have the necessary system information to provide any or all of the
    /// components of the structure.
    /// </para>
    ///<para>
    /// 3
    /// 
    /// (0x0003) 
    /// 
    /// 57091
    /// 
    /// Indicates custom structure id of a AgentDescription message.
    /// 
    /// N/A
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.CommonNullable))]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages.HexBinary))]
    [Serializable]
    public abstract partial class AgentDescription : IComplexClass
    {
        /// <summary>
        /// Returns the description held statically by InteractionServerProtocolFactory, so all
        /// instances share one object.
        /// </summary>
        private ProtocolDescription ProtocolDescr
        {
            get
            {
                return InteractionServerProtocolFactory.protocolDescription;
            }
        }

        /// <summary>
        /// Because the constructor is internal, code outside this assembly must use the Create
        /// methods.
        /// </summary>
        internal AgentDescription()
        {
        }

        /// <summary>
        /// The result holds no keys, so TenantId, PlaceId and AgentId all return NullValues
        /// defaults until they are set.
        /// </summary>
        public static AgentDescription Create()
        {
            return new AgentDescriptionData();
        }

        /// <summary>
        /// Stores all three fields. A null agentId is still stored as a present key.
        /// </summary>
        public static AgentDescription Create(int tenantId, string placeId, string agentId)
        {
            return new AgentDescriptionData(tenantId, placeId, agentId);
        }

        /// <summary>
        /// Leaves AgentId absent, so its getter returns NullValues.GetDefault(typeof(string)) and
        /// Contains("AgentId") depends only on the lazy parser.
        /// </summary>
        public static AgentDescription Create(int tenantId, string placeId)
        {
            return new AgentDescriptionData(tenantId, placeId);
        }

        #region Interface_Properties
    
        /// <summary>
        /// Identifies the agent tenant (partition) id.
        /// Corresponding object attribute is TenantId
        /// Corresponding TLV attribute is TAttribute.attr_tenant_id(value=0xc)
        /// </summary>
        [DataMember(Name = "TenantId", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract int TenantId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the agent place id.
        /// Corresponding object attribute is PlaceId
        /// Corresponding TLV attribute is TAttribute.attr_place_id(value=0xb)
        /// </summary>
        [DataMember(Name = "PlaceId", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract string PlaceId
        {
            get; set;
        }

        /// <summary>
        /// Identifies the agent id assigned to the sending entity.
        /// Corresponding object attribute is AgentId
        /// Corresponding TLV attribute is TAttribute.attr_agent_id(value=0xd)
        /// </summary>
        [DataMember(Name = "AgentId", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract string AgentId
        {
            get; set;
        }

        
        public abstract Object this[string name]
        {
            get; set;
        }

        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);

        #endregion

        /// <summary>
        /// Constant structure name, independent of the instance's contents.
        /// </summary>
        public string Name
        {
            get
            {
                return "AgentDescription";
            }
        }

        /// <summary>
        /// Constant custom structure id 57091, the value given in the type summary.
        /// </summary>
        public Int32 Id
        {
            get
            {
                return 57091;
            }
        }
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Sealed internal implementation; its three fields are kept only in the properties dictionary.
    /// </summary>
    [System.Serializable]
    internal sealed class AgentDescriptionData : AgentDescription, IDataSupport
    {
        #region IDataSupport Members
        
        /// <summary>
        /// Static table filled once by the static constructor and shared by every instance through
        /// AttrsInfo.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo;
        private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
        private ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

        public string GetEnumDescription(System.Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        #endregion
        
        /// <summary>
        /// Presence of a key marks a field as set. Properties returns this same object, so keys can
        /// also be added or removed from outside.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        #region Constructors and Factory methods

        /// <summary>
        /// Creates the lazy parser around this instance. Both other constructors chain here first,
        /// so the parser exists before any field is stored.
        /// </summary>
        public AgentDescriptionData()
        {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        
        }

        public AgentDescriptionData(int tenantId, string placeId, string agentId)
            :this()
        {
            properties["TenantId"] = tenantId;
            properties["PlaceId"] = placeId;
            properties["AgentId"] = agentId;
        }

        /// <summary>
        /// Only TenantId and PlaceId are written. Calling the three-argument constructor with a
        /// null agentId differs from this one, because there AgentId becomes a present key.
        /// </summary>
        public AgentDescriptionData(int tenantId, string placeId)
            :this()
        {
            properties["TenantId"] = tenantId;
            properties["PlaceId"] = placeId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unboxes the stored value as an int. A missing key falls back to
        /// NullValues.GetDefault(typeof(int)), not to a value taken from the attributes.
        /// </summary>
        public override int TenantId
        {
            get
            {
                if (properties.Contains("TenantId"))
                {
                    return (int)properties["TenantId"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["TenantId"] = value;
            }
        }

        public override string PlaceId
        {
            get
            {
                if (properties.Contains("PlaceId"))
                {
                    return (string)properties["PlaceId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["PlaceId"] = value;
            }
        }

        /// <summary>
        /// Has the same fallback as PlaceId. A stored null and an absent key can both produce null,
        /// depending on NullValues, but only the stored null makes Contains true.
        /// </summary>
        public override string AgentId
        {
            get
            {
                if (properties.Contains("AgentId"))
                {
                    return (string)properties["AgentId"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["AgentId"] = value;
            }
        }

        #endregion

        #region Common interface members

        /// <summary>
        /// Runs once before first use. The third argument is the decimal form of each documented
        /// TLV number: "12" is 0xc, "11" is 0xb and "13" is 0xd.
        /// </summary>
        static AgentDescriptionData()
        {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12", false, false, true, false);
            attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
            attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public System.Collections.IDictionary Properties
        {
            get
            {
                return properties;
            }
        }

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

        /// <summary>
        /// Answers from the dictionary when the key is present. Otherwise it lets the lazy parser
        /// store the attribute and reads the dictionary again, which returns null for any name that
        /// is still missing.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                else if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Matching is exact and case-sensitive. A name other than the three is silently
                // dropped, and a null value given for TenantId throws NullReferenceException when
                // it is unboxed.
                if(string.Compare(name, "TenantId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if(string.Compare(name, "PlaceId") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "AgentId") == 0)
                {
                    properties[name] = (string)value;
                }
            }
        }

        /// <summary>
        /// True when the name is stored or parsable. Parsing is left to the indexer.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Delegates to ToStringHelper, passing the hide and truncate flags unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        
        #endregion
    }
}
