/*
 * Defines the ReasonInfo structure, made up of a system name, a description and an integer code,
 * as an abstract type whose static Create methods return the internal ReasonInfoData. Values live
 * in a per-instance HybridDictionary keyed by property name, which is shared by the typed
 * properties, the string indexer and Contains. A static attrsInfo table gives each name its TLV
 * attribute. Unlike the string fields, Reason is seeded to 0 by the parameterless constructor, and
 * every other constructor chains to it, so a new instance always starts with Reason present.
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
    /// The reason provides additional information about the event/request
    /// context.
    /// </para>
    ///<para>
    /// 3
    /// 
    /// (0x0003) 
    /// 
    /// 165
    /// 
    /// Indicates custom structure id of a ReasonInfo message.
    /// 
    /// N/A
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.CommonNullable))]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages.HexBinary))]
    [Serializable]
    public abstract partial class ReasonInfo : IComplexClass
    {
        /// <summary>
        /// Returns the description held statically by InteractionServerProtocolFactory, so one
        /// object is shared by every instance.
        /// </summary>
        private ProtocolDescription ProtocolDescr
        {
            get
            {
                return InteractionServerProtocolFactory.protocolDescription;
            }
        }

        /// <summary>
        /// Because the constructor is internal, code outside this assembly must create instances
        /// through Create.
        /// </summary>
        internal ReasonInfo()
        {
        }

        /// <summary>
        /// The result has Reason already stored as 0, while ReasonSystemName and ReasonDescription
        /// stay absent.
        /// </summary>
        public static ReasonInfo Create()
        {
            return new ReasonInfoData();
        }

        /// <summary>
        /// Replaces the seeded 0. For example, Create("x", "y", 42) leaves Reason at 42 and both
        /// strings present.
        /// </summary>
        public static ReasonInfo Create(string reasonSystemName, string reasonDescription, int reason)
        {
            return new ReasonInfoData(reasonSystemName, reasonDescription, reason);
        }

        #region Interface_Properties
    
        /// <summary>
        /// The system generated code/string for a given reason. This field is
        /// unlikely to change once deployed and can be used to localize the
        /// display_string.
        /// Corresponding object attribute is ReasonSystemName
        /// Corresponding TLV attribute is
        /// TAttribute.attr_reason_system_name(value=0x5f)
        /// </summary>
        [DataMember(Name = "ReasonSystemName", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract string ReasonSystemName
        {
            get; set;
        }

        /// <summary>
        /// A literal description of the reason for the specified resource state.
        /// This can be used as a fall back display in the customer side.
        /// Corresponding object attribute is ReasonDescription
        /// Corresponding TLV attribute is
        /// TAttribute.attr_reason_desc(value=0x12)
        /// </summary>
        [DataMember(Name = "ReasonDescription", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract string ReasonDescription
        {
            get; set;
        }

        /// <summary>
        /// An error code that is returned as the result of some action. This
        /// could be a T-Server error.
        /// Corresponding object attribute is Reason
        /// Corresponding TLV attribute is TAttribute.attr_reason(value=0x11)
        /// </summary>
        [DataMember(Name = "Reason", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract int Reason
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
        /// Constant structure name, the same for every instance.
        /// </summary>
        public string Name
        {
            get
            {
                return "ReasonInfo";
            }
        }

        /// <summary>
        /// Constant custom structure id 165, matching the value in the type summary.
        /// </summary>
        public Int32 Id
        {
            get
            {
                return 165;
            }
        }
    }
}
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Sealed internal implementation; all three fields are kept in the properties dictionary.
    /// </summary>
    [System.Serializable]
    internal sealed class ReasonInfoData : ReasonInfo, IDataSupport
    {
        #region IDataSupport Members
        
        /// <summary>
        /// Filled once by the static constructor and shared by all instances through AttrsInfo.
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
        /// The key, not the value, marks a field as set. The setters only write the three known
        /// names, but the dictionary is also exposed through Properties.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        #region Constructors and Factory methods

        /// <summary>
        /// Builds the lazy parser around this instance before anything else, because the other
        /// constructors chain here.
        /// </summary>
        public ReasonInfoData()
        {
            lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
        
            // Seeds Reason to 0, so Contains("Reason") is true and the Reason getter uses the
            // stored value, even on an instance created by Create().
            properties["Reason"] = 0;
        }

        public ReasonInfoData(string reasonSystemName, string reasonDescription, int reason)
            :this()
        {
            properties["ReasonSystemName"] = reasonSystemName;
            properties["ReasonDescription"] = reasonDescription;
            // Overwrites the seeded 0 with the given code.
            properties["Reason"] = reason;
        }

        /// <summary>
        /// Assigns through the property setters rather than writing the dictionary directly, which
        /// has the same effect. Reason keeps the 0 seeded by :this().
        /// </summary>
        public ReasonInfoData(string reasonSystemName, string reasonDescription)
            :this()
        {
            this.ReasonSystemName = reasonSystemName;
            this.ReasonDescription = reasonDescription;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A missing key returns NullValues.GetDefault(typeof(string)), while a stored null is
        /// returned as null.
        /// </summary>
        public override string ReasonSystemName
        {
            get
            {
                if (properties.Contains("ReasonSystemName"))
                {
                    return (string)properties["ReasonSystemName"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ReasonSystemName"] = value;
            }
        }

        public override string ReasonDescription
        {
            get
            {
                if (properties.Contains("ReasonDescription"))
                {
                    return (string)properties["ReasonDescription"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ReasonDescription"] = value;
            }
        }

        /// <summary>
        /// Because construction seeds this key, the NullValues fallback applies only after the key
        /// has been removed, for instance through Properties.
        /// </summary>
        public override int Reason
        {
            get
            {
                if (properties.Contains("Reason"))
                {
                    return (int)properties["Reason"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["Reason"] = value;
            }
        }

        #endregion

        #region Common interface members

        /// <summary>
        /// Runs once before first use. The third argument is the decimal form of each documented
        /// TLV number: "95" is 0x5f, "18" is 0x12 and "17" is 0x11.
        /// </summary>
        static ReasonInfoData()
        {
            attrsInfo = new System.Collections.Hashtable();
            attrsInfo["ReasonSystemName"] = new AttributeInfo(typeof(string), "attr_reason_system_name", "95", false, false, true, false);
            attrsInfo["ReasonDescription"] = new AttributeInfo(typeof(string), "attr_reason_desc", "18", false, false, true, false);
            attrsInfo["Reason"] = new AttributeInfo(typeof(int), "attr_reason", "17", false, false, true, false);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so any change made through it is seen by every
        /// accessor.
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

        public override object this[string name]
        {
            get
            {
                // On an instance whose Reason key was seeded, a lookup of "Reason" is answered
                // here and never reaches the lazy parser.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                else if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // Reads the dictionary again after any parse. A name that is still missing gives
                // null rather than an exception.
                return properties[name];
            }
            set
            {
                // Matching is case-sensitive and limited to three names, and any other name is
                // ignored. A null value for Reason throws NullReferenceException when it is
                // unboxed to int.
                if(string.Compare(name, "ReasonSystemName") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "ReasonDescription") == 0)
                {
                    properties[name] = (string)value;
                }
                else if(string.Compare(name, "Reason") == 0)
                {
                    properties[name] = (int)value;
                }
            }
        }

        /// <summary>
        /// Contains("Reason") is true from construction on. For the string fields, the result
        /// depends on whether they are stored or can be parsed.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Delegates to ToStringHelper, passing hide and truncate unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }
        
        #endregion
    }
}
