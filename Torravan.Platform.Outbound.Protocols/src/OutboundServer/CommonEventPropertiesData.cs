/*
 * Holds the common event attributes of the outbound server protocol (request, campaign and group
 * ids, dial and optimization settings, request properties, error details and schedule script) in
 * one keyed dictionary. That dictionary backs every typed property, the string indexer and the
 * IDataSupport view. A shared static table maps each key to its type and wire identifiers. Values
 * the CodecLazyParser still holds are decoded on first access: the RequestProperties getter and
 * the indexer ask it to parse before reading the dictionary, while the other typed getters read
 * only the dictionary. ReferenceId is exchanged through the IReferenceable methods.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
#pragma warning disable 1591
namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
    [Serializable]
    internal sealed class CommonEventPropertiesData : CommonEventProperties, IDataSupport, IReferenceable
    {
        //
        //METADATA
        //
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Created in the parameterless constructor, which the other constructor chains to, so
        /// every instance has a parser bound to this object. The getters read the dictionary right
        /// after Parse, so they rely on the parser having stored the decoded value there.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Delegates to OutboundServerEnumDescription, so DialMode, GroupCampaignStatus and
        /// OptimizationMethod values in this class are all described from the same outbound server
        /// table.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }

        //
        //PROPERTIES
        //
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// Leaves the dictionary empty, so every typed getter returns its NullValues default and
        /// Contains reports only what the lazy parser holds, until values are set or parsed.
        /// </summary>
        public CommonEventPropertiesData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all eleven arguments, including a null requestProperties or errorMessage, so
        /// Contains is true for each of those keys afterwards. ReferenceId is not among them and
        /// stays unset, which makes RetrieveReference return null until it is assigned.
        /// </summary>
        public CommonEventPropertiesData(int requestId, int campaignId, int groupId, Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode dialMode, int optimizeGoal, Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus groupCampaignStatus, Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod optimizeBy, KeyValueCollection requestProperties, string errorMessage, int errorCode, int scheduleScriptId)
            : this()
        {
            properties["RequestId"] = requestId;
            properties["CampaignId"] = campaignId;
            properties["GroupId"] = groupId;
            properties["DialMode"] = dialMode;
            properties["OptimizeGoal"] = optimizeGoal;
            properties["GroupCampaignStatus"] = groupCampaignStatus;
            properties["OptimizeBy"] = optimizeBy;
            properties["RequestProperties"] = requestProperties;
            properties["ErrorMessage"] = errorMessage;
            properties["ErrorCode"] = errorCode;
            properties["ScheduleScriptId"] = scheduleScriptId;
        }

        /// <summary>
        /// Runs once per type, before first use, and fills the table that AttrsInfo exposes to
        /// every instance. Keys here must match the dictionary keys used by the properties and the
        /// indexer, or a stored value has no metadata entry.
        /// </summary>
        static CommonEventPropertiesData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
            attrsInfo["RequestId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
            attrsInfo["CampaignId"] = new AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
            attrsInfo["GroupId"] = new AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
            attrsInfo["DialMode"] = new AttributeInfo(typeof(Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode), "CM_AttrDialMode", "11", false, false, true, false);
            attrsInfo["OptimizeGoal"] = new AttributeInfo(typeof(int), "CM_AttrOptimizeGoal", "13", false, false, true, false);
            attrsInfo["GroupCampaignStatus"] = new AttributeInfo(typeof(Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus), "CM_AttrGroupCampStatus", "10", false, false, true, false);
            attrsInfo["OptimizeBy"] = new AttributeInfo(typeof(Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);
            // RequestProperties is the only entry registered with a codec (KeyValueCodec), and it
            // is also the only typed property whose getter consults the lazy parser.
            attrsInfo["RequestProperties"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "CM_AttrErrorMessage", "4", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "CM_AttrError", "5", false, false, true, false);
            attrsInfo["ScheduleScriptId"] = new AttributeInfo(typeof(int), "GSW_CM_AttrSchedScriptID", "17", false, false, true, false);
        }

        /// <summary>
        /// Neither constructor sets this value; it is filled only through this setter, the indexer
        /// or UpdateReference.
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                if (properties.Contains("ReferenceId")) {
                    return (int)properties["ReferenceId"];
                } 
                else
                {
                    // An absent key falls back to NullValues.GetDefault for the property type
                    // instead of throwing; every typed getter below follows the same fallback.
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        public override int RequestId
        {
            get
            {
                if (properties.Contains("RequestId")) {
                    return (int)properties["RequestId"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["RequestId"] = value;
            }
        }

        public override int CampaignId
        {
            get
            {
                if (properties.Contains("CampaignId")) {
                    return (int)properties["CampaignId"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["CampaignId"] = value;
            }
        }

        public override int GroupId
        {
            get
            {
                if (properties.Contains("GroupId")) {
                    return (int)properties["GroupId"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["GroupId"] = value;
            }
        }

        public override Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode DialMode
        {
            get
            {
                if (properties.Contains("DialMode")) {
                    return (Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode)properties["DialMode"];
                } 
                else
                {
                    return (Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode)NullValues.GetDefault(typeof(Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode));
                }
            }
            set
            {
                properties["DialMode"] = value;
            }
        }

        public override int OptimizeGoal
        {
            get
            {
                if (properties.Contains("OptimizeGoal")) {
                    return (int)properties["OptimizeGoal"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["OptimizeGoal"] = value;
            }
        }

        public override Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus GroupCampaignStatus
        {
            get
            {
                if (properties.Contains("GroupCampaignStatus")) {
                    return (Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus)properties["GroupCampaignStatus"];
                } 
                else
                {
                    return (Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus)NullValues.GetDefault(typeof(Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus));
                }
            }
            set
            {
                properties["GroupCampaignStatus"] = value;
            }
        }

        public override Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod OptimizeBy
        {
            get
            {
                if (properties.Contains("OptimizeBy")) {
                    return (Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod)properties["OptimizeBy"];
                } 
                else
                {
                    return (Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod)NullValues.GetDefault(typeof(Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod));
                }
            }
            set
            {
                properties["OptimizeBy"] = value;
            }
        }

        public override KeyValueCollection RequestProperties
        {
            get
            {
                // Parses only when the parser still holds the attribute and the dictionary lacks
                // it, so a locally assigned value is never overwritten and decoding happens once.
                // For example, on a received event the first get parses and stores the value, and
                // a second get takes the dictionary branch directly.
                if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties")) {
                    lazyParser.Parse("RequestProperties");
                }
                // If Parse stored nothing, this falls through to the NullValues default for
                // KeyValueCollection.
                if (properties.Contains("RequestProperties")) {
                    return (KeyValueCollection)properties["RequestProperties"];
                } 
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set
            {
                // Assigning any value, even null, puts the key in the dictionary, so later gets
                // skip the lazy parser for this attribute.
                properties["RequestProperties"] = value;
            }
        }

        public override string ErrorMessage
        {
            get
            {
                if (properties.Contains("ErrorMessage")) {
                    return (string)properties["ErrorMessage"];
                } 
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["ErrorMessage"] = value;
            }
        }

        public override int ErrorCode
        {
            get
            {
                if (properties.Contains("ErrorCode")) {
                    return (int)properties["ErrorCode"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        public override int ScheduleScriptId
        {
            get
            {
                if (properties.Contains("ScheduleScriptId")) {
                    return (int)properties["ScheduleScriptId"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["ScheduleScriptId"] = value;
            }
        }

        // IDataSupport
        public IDictionary Properties
        {
            get
            {
                // Returns the live dictionary, not a copy, so entries written through it are seen
                // at once by the typed getters and the indexer.
                return properties;
            }
        }

        public IDictionary AttrsInfo
        {
            get
            {
                // Returns the shared static table, so a change made through this reference affects
                // every instance.
                return attrsInfo;
            }
        }

        private ArrayList packagers;
        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }

        // IReferenceable
        public object RetrieveReference()
        {
            // Reports null rather than a default int when no reference was set, so callers can
            // tell an unset reference from a stored 0.
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }
        
        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceId untouched. A non-null value must be
            // a boxed int, or the cast throws InvalidCastException.
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }
        public override object this[string name]
        {
            get
            {
              // A stored value wins, including a stored null, so the parser is asked only about
              // keys not yet in the dictionary.
              if (properties.Contains(name))
              {
                return properties[name];
              }

              if (lazyParser.HasAttribute(name))
              {
                  lazyParser.Parse(name);
              }
                // A name that is neither stored nor held by the parser yields null here, since
                // HybridDictionary returns null for a missing key instead of throwing.
                return properties[name];
            }
            set
            {
                // Names are matched case-sensitively against the known keys, and each value is
                // cast to that key's type. A value of the wrong type throws, null throws for the
                // int and enum keys, and an unknown name is ignored without storing anything.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "RequestId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "CampaignId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "GroupId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "DialMode") == 0)
                {
                    properties[name] = (Torravan.Platform.Outbound.Protocols.OutboundServer.DialMode)value;
                }
                else if (string.Compare(name, "OptimizeGoal") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "GroupCampaignStatus") == 0)
                {
                    properties[name] = (Torravan.Platform.Outbound.Protocols.OutboundServer.GroupCampaignStatus)value;
                }
                else if (string.Compare(name, "OptimizeBy") == 0)
                {
                    properties[name] = (Torravan.Platform.Outbound.Protocols.OutboundServer.OptimizationMethod)value;
                }
                else if (string.Compare(name, "RequestProperties") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else if (string.Compare(name, "ErrorMessage") == 0)
                {
                    properties[name] = (string)value;
                }
                else if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "ScheduleScriptId") == 0)
                {
                    properties[name] = (int)value;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Checks without parsing, so a value still held by the lazy parser counts as present
            // before it is decoded.
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Passes hide and truncate through unchanged to ToStringHelper, which receives this
            // object as an IComplexClass rather than as a message.
            return ToStringHelper.ToString((IComplexClass)this, hide, truncate);
        }
    }
}
