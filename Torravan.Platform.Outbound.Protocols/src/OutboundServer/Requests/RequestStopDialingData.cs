/*
 * Keeps the fields of a stop-dialing request in one name-keyed dictionary that the typed property
 * overrides, the string indexer and the IReferenceable methods all share. The CodecLazyParser is
 * asked for RequestProperties when that value is first read, and by the indexer for any name not
 * yet stored; the integer getters use only the dictionary. A static table, shared by all
 * instances, describes the five fields by type, attribute name, identifier string and flags. The
 * interface setters store the endpoint, protocol description and protocol id in inherited members.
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
    sealed class RequestStopDialingData : RequestStopDialing, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Set once in the parameterless constructor, with this instance passed in; the
        /// four-argument constructor runs that first, so the parser exists before any field is
        /// stored.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        /// <summary>
        /// Backing store for all field values, keyed by the names used by the indexer, Contains and
        /// attrsInfo. A missing key means unset, while a null value under a key still counts as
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
        /// Delegates enum-value text lookup to OutboundServerEnumDescription.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }

        #endregion

        #region Constructor

        public RequestStopDialingData()
            : base()
        {
            lazyParser = new CodecLazyParser(this);
        }
        
        /// <summary>
        /// ReferenceId is not among the arguments, so it stays unset and RetrieveReference returns
        /// null. For example, (7, 2, 4, null) reads back CampaignId 7, GroupId 2, SessionId 4, and
        /// a RequestProperties of null that Contains still reports.
        /// </summary>
        public RequestStopDialingData(int campaignId, int groupId, int sessionId, KeyValueCollection requestProperties)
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
            // Uses the dictionary alone; without a stored value the NullValues default for int is
            // returned.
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
        /// Returns additional parameters to control stopping of the predictive dialing session..
        /// </summary>
        public override KeyValueCollection RequestProperties
        {
            get
            {
                // The parser runs only if it holds the attribute and nothing is stored yet, so a
                // value assigned locally takes precedence and is kept.
                if(lazyParser.HasAttribute("RequestProperties")  && !properties.Contains("RequestProperties"))
                {
                     lazyParser.Parse("RequestProperties");
                }
                if(properties.Contains("RequestProperties"))
                {
                    return (KeyValueCollection)properties["RequestProperties"];
                }
                // Used when no value was stored and parsing supplied none.
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } 
            set 
            { 
                properties["RequestProperties"] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary; anything written through it skips the indexer's name
        /// matching and type casts.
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
        /// Built once by the static constructor and shared by all instances; only RequestProperties
        /// is described with a CodecAttributeInfo naming KeyValueCodec.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        static RequestStopDialingData()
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
        /// The getter goes through the inherited Endpoint property, while the setter writes
        /// end_point directly.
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
        /// Returns null when ReferenceId was never stored, so an unset reference is not mistaken
        /// for the default the getter supplies.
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
        /// Null leaves any existing ReferenceId as it is; a value that is not a boxed int throws
        /// InvalidCastException.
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
                // An entry already stored, null included, is returned without consulting the
                // parser.
                if(properties.Contains(name))
                {
                    return properties[name];
                }
                if(lazyParser.HasAttribute(name))
                {
                  lazyParser.Parse(name);
                }
                // For a name that neither the dictionary nor the parser knows, HybridDictionary
                // returns null.
                return properties[name];
            }
            set
            {
                // Matching against the five known names is case-sensitive, so a name such as
                // "sessionid" is dropped without error. The casts throw on a value of the wrong
                // type.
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
        
        /// <summary>
        /// Counts a name as present if it is stored or the parser can still supply it, so the value
        /// may not have been decoded yet.
        /// </summary>
        public override bool Contains(string name)
        {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }
        #endregion

        #region ToString
        /// <summary>
        /// Formatting is done by ToStringHelper with the given hide and truncate flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
    }
}
