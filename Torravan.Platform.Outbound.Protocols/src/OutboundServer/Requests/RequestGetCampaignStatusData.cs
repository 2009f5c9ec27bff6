/*
 * Holds the fields of a get-campaign-status request in one name-keyed dictionary that the typed
 * property overrides, the string indexer and the IReferenceable methods all read and write, so a
 * value set through one is seen through the others. Only RequestProperties, and any name read
 * through the indexer, is filled on demand from the CodecLazyParser; the integer getters look at
 * the dictionary alone. A static table, shared by every instance, pairs each property name with
 * its type, attribute name, identifier string and flags. The interface setters put the endpoint,
 * protocol description and protocol id into inherited members.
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
    sealed class RequestGetCampaignStatusData : RequestGetCampaignStatus, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Created once, in the parameterless constructor, over this instance; the other
        /// constructor chains there, so the parser exists before any property is written.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        /// <summary>
        /// Backing store for every field value, keyed by the same names that the indexer, Contains
        /// and attrsInfo use. A missing key means the field was never set, while a key holding null
        /// still counts as present.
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
        /// Delegates to OutboundServerEnumDescription for the text of a numeric value of the given
        /// enum type.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }

        #endregion

        #region Constructor

        public RequestGetCampaignStatusData()
            : base()
        {
            lazyParser = new CodecLazyParser(this);
        }
        
        /// <summary>
        /// Stores the four arguments under their property names and leaves ReferenceId unset, so
        /// RetrieveReference returns null until one is assigned. For example, (5, 3, 0, null) gives
        /// CampaignId 5, GroupId 3, SessionId 0, and a RequestProperties key that is present but
        /// null.
        /// </summary>
        public RequestGetCampaignStatusData(int campaignId, int groupId, int sessionId, KeyValueCollection requestProperties)
            : this()
        {
        
            properties["CampaignId"] = campaignId;
            properties["GroupId"] = groupId;
            properties["SessionId"] = sessionId;
            properties["RequestProperties"] = requestProperties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns application reference ID that was passed in a request to Outbound Contact Server
        /// </summary>
        public override int ReferenceId
        {
            // Reads only the dictionary and never the lazy parser; an absent key gives the
            // NullValues default for int instead of an exception.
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
        /// Structure containing name-value pairs to control execution of the Campaign Control operation.
        /// </summary>
        public override KeyValueCollection RequestProperties
        {
            get
            {
                // Decodes the attribute only when the parser has it and nothing is stored yet, so
                // a value set locally is never replaced by the parsed one.
                if(lazyParser.HasAttribute("RequestProperties")  && !properties.Contains("RequestProperties"))
                {
                     lazyParser.Parse("RequestProperties");
                }
                if(properties.Contains("RequestProperties"))
                {
                    return (KeyValueCollection)properties["RequestProperties"];
                }
                // Reached when neither a stored value nor a parsed one exists.
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } 
            set 
            { 
                properties["RequestProperties"] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary itself, so entries written through it skip the indexer's
        /// name check and casts.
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
        /// Filled once by the static constructor and shared by all instances. Unlike the int
        /// entries, RequestProperties is described by a CodecAttributeInfo that names
        /// KeyValueCodec.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        static RequestGetCampaignStatusData()
        {        			
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
            attrsInfo["CampaignId"] = new AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
            attrsInfo["GroupId"] = new AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
            attrsInfo["RequestProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
        }

        #endregion

        #region IEndpointSupport
        /// <summary>
        /// The getter reads the inherited Endpoint property, while the setter assigns end_point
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
        /// Returns null when no ReferenceId was ever stored, rather than the default the
        /// ReferenceId getter would give, so a caller can tell an unset reference from a set one.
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
        /// A null argument is ignored and leaves any stored ReferenceId in place; a non-int
        /// argument throws InvalidCastException at the unboxing cast.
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
                // A stored entry wins, even one holding null, so the parser is consulted only for
                // names not yet stored.
                if(properties.Contains(name))
                {
                    return properties[name];
                }
                if(lazyParser.HasAttribute(name))
                {
                  lazyParser.Parse(name);
                }
                // When the name is neither stored nor known to the parser, or parsing stored
                // nothing, the HybridDictionary indexer yields null.
                return properties[name];
            }
            set
            {
                // Names are matched case-sensitively against the five known fields, and any other
                // name is silently dropped. Each cast rejects a value of the wrong type, and a
                // null given for an int field fails when it is unboxed.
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
                else if(string.Compare(name,"RequestProperties")==0)
                {
                    properties[name] = (KeyValueCollection) value;
                }
            }
        }
        
        public override bool Contains(string name)
        {
            // True for a name that is stored or still available to the parser, so it can be true
            // before the value has been decoded.
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }
        #endregion

        #region ToString
        /// <summary>
        /// Formatting is handed to ToStringHelper together with the caller's hide and truncate
        /// flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
    }
}
