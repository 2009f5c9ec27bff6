/*
 * Carries the fields of a set-dialing-mode request (campaign, group, session, dial mode,
 * optimization method and goal, and extra properties) in one name-keyed dictionary shared by the
 * typed property overrides, the string indexer and the IReferenceable methods. RequestProperties
 * is the only typed property that falls back to the CodecLazyParser, which the indexer also uses
 * for any name not yet stored. A static table, filled once, describes each of the eight fields by
 * type, attribute name, identifier string and flags. The interface setters record the endpoint,
 * protocol description and protocol id in inherited members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
    [Serializable]
    sealed class RequestSetDialingModeData : RequestSetDialingMode, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Built in the parameterless constructor over this instance; the seven-argument
        /// constructor chains there first, so the parser is ready before its values are stored.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        /// <summary>
        /// Single store for every field value, keyed by the names that the indexer, Contains and
        /// attrsInfo share. An absent key means never set, while a key holding null is still
        /// present.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        #region IDataSupport
        
        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

        /// <summary>
        /// Looks up the text for a numeric enum value through OutboundServerEnumDescription.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }

        #endregion

        #region Constructor

        public RequestSetDialingModeData()
            : base()
        {
            lazyParser = new CodecLazyParser(this);
        }
        
        /// <summary>
        /// Stores all seven arguments but not ReferenceId, so RetrieveReference returns null until
        /// a reference is assigned. A null requestProperties becomes a present key with a null
        /// value, and Contains reports it as set.
        /// </summary>
        public RequestSetDialingModeData(int campaignId, int groupId, int sessionId, DialMode dialMode, OptimizationMethod optimizeBy, int optimizeGoal, KeyValueCollection requestProperties)
            : this()
        {
        
            properties["CampaignId"] = campaignId;
            properties["GroupId"] = groupId;
            properties["SessionId"] = sessionId;
            properties["DialMode"] = dialMode;
            properties["OptimizeBy"] = optimizeBy;
            properties["OptimizeGoal"] = optimizeGoal;
            properties["RequestProperties"] = requestProperties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns application reference ID that was passed in a request to Outbound Contact Server
        /// </summary>
        public override int ReferenceId
        {
            // Reads the dictionary only; an absent key yields the NullValues default for int, not
            // an exception.
            get
            {
                if(properties.Contains("ReferenceId"))
                {
                    return (int)properties["ReferenceId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            { 
                properties["ReferenceId"] = value;
            }
        }
        /// <summary>
        /// Returns application campaign ID.
        /// </summary>
        public override int CampaignId
        {
            get
            {
                if(properties.Contains("CampaignId"))
                {
                    return (int)properties["CampaignId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            { 
                properties["CampaignId"] = value;
            }
        }
        /// <summary>
        /// Returns application call list ID.
        /// </summary>
        public override int GroupId
        {
            get
            {
                if(properties.Contains("GroupId"))
                {
                    return (int)properties["GroupId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            { 
                properties["GroupId"] = value;
            }
        }
        /// <summary>
        /// Returns application predictive dialing session ID.
        /// </summary>
        public override int SessionId
        {
            get
            {
                if(properties.Contains("SessionId"))
                {
                    return (int)properties["SessionId"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            { 
                properties["SessionId"] = value;
            }
        }
        /// <summary>
        /// Returns dial mode passed in a request to Outbound Contact Server.
        /// </summary>
        public override DialMode DialMode
        {
            // The enum getters follow the same rule as the int ones: a stored value is unboxed to
            // DialMode, and otherwise NullValues supplies the default for the enum type.
            get
            {
                if(properties.Contains("DialMode"))
                {
                    return (DialMode)properties["DialMode"];
                }
                return (DialMode)NullValues.GetDefault(typeof(DialMode));
            } 
            set 
            { 
                properties["DialMode"] = value;
            }
        }
        /// <summary>
        /// Returns optimization metric (method) passed in a request to Outbound Contact Server.
        /// </summary>
        public override OptimizationMethod OptimizeBy
        {
            get
            {
                if(properties.Contains("OptimizeBy"))
                {
                    return (OptimizationMethod)properties["OptimizeBy"];
                }
                // Without a stored value the result comes from NullValues for OptimizationMethod,
                // with no parser call.
                return (OptimizationMethod)NullValues.GetDefault(typeof(OptimizationMethod));
            } 
            set 
            { 
                properties["OptimizeBy"] = value;
            }
        }
        /// <summary>
        /// Returns target value of the optimization metric (method) passed in a request to Outbound Contact Server.
        /// </summary>
        public override int OptimizeGoal
        {
            get
            {
                if(properties.Contains("OptimizeGoal"))
                {
                    return (int)properties["OptimizeGoal"];
                }
                return (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            { 
                properties["OptimizeGoal"] = value;
            }
        }
        /// <summary>
        /// Returns parameters to control execution of the predictive dialing session.
        /// </summary>
        public override KeyValueCollection RequestProperties
        {
            get
            {
                // Parsing is attempted only when the parser holds the attribute and no value is
                // stored, so a locally set collection is never overwritten and later reads use the
                // stored one.
                if(lazyParser.HasAttribute("RequestProperties")  && !properties.Contains("RequestProperties"))
                {
                     lazyParser.Parse("RequestProperties");
                }
                if(properties.Contains("RequestProperties"))
                {
                    return (KeyValueCollection)properties["RequestProperties"];
                }
                // Reached when nothing was stored and parsing produced nothing.
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } 
            set 
            { 
                properties["RequestProperties"] = value;
            }
        }

        /// <summary>
        /// Hands out the live dictionary rather than a copy; writes made through it bypass the
        /// indexer's name filter and type casts.
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                return properties;
            }
        }

        #endregion

        #region Attributes properties
        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }
        /// <summary>
        /// Shared by every instance and filled once by the static constructor. DialMode and
        /// OptimizeBy are described with their enum types, and RequestProperties alone uses a
        /// CodecAttributeInfo naming KeyValueCodec.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        static RequestSetDialingModeData()
        {        			
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
            attrsInfo["CampaignId"] = new AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
            attrsInfo["GroupId"] = new AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
            attrsInfo["DialMode"] = new AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);
            attrsInfo["OptimizeBy"] = new AttributeInfo(typeof(OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);
            attrsInfo["OptimizeGoal"] = new AttributeInfo(typeof(int), "CM_AttrOptimizeGoal", "13", false, false, true, false);
            attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
        }

        #endregion

        #region IEndpointSupport
        /// <summary>
        /// Reading goes through the inherited Endpoint property, while writing assigns end_point
        /// directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                return Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

        #endregion

        #region IProtocolDescriptionSupport
        /// <summary>
        /// Set the value of protocolDescr
        /// </summary>        
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        #endregion

        #region IUpdatableProtocolId
        /// <summary>
        /// Set the value of protId
        /// </summary>        
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }
        #endregion

        #region IDataSupport

        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }
        #endregion

        #region IReferenceable
        /// <summary>
        /// Gives null when ReferenceId was never stored, so callers can tell that apart from a
        /// stored value equal to the getter's default.
        /// </summary>
        public object RetrieveReference()
        {
            if(!properties.Contains("ReferenceId")) 
            {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// A null reference is ignored and leaves the stored ReferenceId unchanged; anything other
        /// than a boxed int throws InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if(reference == null) 
            {
                return;
            }
            ReferenceId = (int) reference;
        }
        #endregion

        #region Indexer

        public override object this[string name]
        {
            get
            {
                // A stored entry, even a null one, is returned without asking the parser.
                if(properties.Contains(name))
                {
                    return properties[name];
                }
                if(lazyParser.HasAttribute(name))
                {
                  lazyParser.Parse(name);
                }
                // When the name is unknown to both the dictionary and the parser, the
                // HybridDictionary indexer returns null instead of throwing.
                return properties[name];
            }
            set
            {
                // Only the eight known names, matched case-sensitively, are stored; any other name
                // is silently ignored. Each cast checks the type: this["OptimizeGoal"] = 80 stores
                // 80, but assigning 80L throws InvalidCastException, because a boxed long does not
                // unbox to int.
                if(string.Compare(name,"ReferenceId")==0)
                {
                    properties[name] = (int) value;
                }
                else if(string.Compare(name,"CampaignId")==0)
                {
                    properties[name] = (int) value;
                }
                else if(string.Compare(name,"GroupId")==0)
                {
                    properties[name] = (int) value;
                }
                else if(string.Compare(name,"SessionId")==0)
                {
                    properties[name] = (int) value;
                }
                else if(string.Compare(name,"DialMode")==0)
                {
                    // Unboxing to DialMode rejects a value of an unrelated boxed type.
                    properties[name] = (DialMode) value;
                }
                else if(string.Compare(name,"OptimizeBy")==0)
                {
                    properties[name] = (OptimizationMethod) value;
                }
                else if(string.Compare(name,"OptimizeGoal")==0)
                {
                    properties[name] = (int) value;
                }
                else if(string.Compare(name,"RequestProperties")==0)
                {
                    properties[name] = (KeyValueCollection) value;
                }
            }
        }
        
        /// <summary>
        /// True when the name is stored locally or the parser still holds it undecoded, so a true
        /// result does not mean the value has been parsed yet.
        /// </summary>
        public override bool Contains(string name)
        {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }
        #endregion

        #region ToString
        /// <summary>
        /// Delegates to ToStringHelper, passing the hide and truncate flags on unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
    }
}
