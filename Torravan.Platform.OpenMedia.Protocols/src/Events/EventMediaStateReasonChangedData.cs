/*
 * Represents a media-state-reason-changed event for one media type, keeping every field in a
 * string-keyed dictionary that serves both the typed overrides and the by-name indexer. A static
 * attrsInfo table, built once, maps each property name to its wire attribute description, with
 * Extension as the only codec-backed collection. Extension is the only typed property whose getter
 * may call the lazy parser before reading the dictionary, while the indexer getter can parse any
 * name the parser reports. The parameterless constructor creates that parser, and the two
 * field-setting constructors chain to it.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    [Serializable]
    sealed class EventMediaStateReasonChangedData : EventMediaStateReasonChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Built once in the static constructor and shared by all instances through AttrsInfo.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();
        /// <summary>
        /// Bound to this instance at construction; the Extension getter, the indexer getter and
        /// Contains all rely on its HasAttribute answer.
        /// </summary>
        private readonly CodecLazyParser lazyParser; 
        private System.Collections.ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        { 
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Case-sensitive store keyed by property name; the absence of a key, not a null value, is
        /// what makes a getter fall back to defaults.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public EventMediaStateReasonChangedData()
            : base()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all seven arguments, nulls included, so each of these keys is present and
        /// Contains is true for it.
        /// </summary>
        public EventMediaStateReasonChangedData(int proxyClientId, string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
            : this()
        { 
            properties["ProxyClientId"] = proxyClientId;
            properties["MediaTypeName"] = mediaTypeName;
            properties["EventTime"] = eventTime;
            properties["AgentDescription"] = agentDescription;
            properties["Actor"] = actor;
            properties["Reason"] = reason;
            properties["Extension"] = extension;
        }

        static EventMediaStateReasonChangedData()
        {
                        attrsInfo["ReferenceId"] =new AttributeInfo(typeof(System.Int32),"attr_ref_id","2",false,false,true,false);

            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (System.Int32), "attr_prxy_client_id", "51", false, false, true, false);

            // MediaTypeName is the only string-valued attribute; like the other scalars it is
            // described without a codec.
            attrsInfo["MediaTypeName"] = new AttributeInfo(typeof (System.String), "attr_media_type_name", "39", false, false, true, false);

            attrsInfo["EventTime"] = new AttributeInfo(typeof (System.DateTime), "attr_event_time", "9", false, false, true, false);

            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);

            // The three composite members use the shorter constructor, with the property name
            // repeated and an empty third argument.
            attrsInfo["AgentDescription"] = new AttributeInfo(typeof (AgentDescription), "AgentDescription", "", false, true);

            attrsInfo["Actor"] = new AttributeInfo(typeof (ActorInfo), "Actor", "", false, true);

            attrsInfo["Reason"] = new AttributeInfo(typeof (ReasonInfo), "Reason", "", false, true);
        }

        /// <summary>
        /// ProxyClientId and Extension are left unset here; ProxyClientId then reads as
        /// NullValues.GetDefault(typeof(int)) and Extension may be filled by the lazy parser on
        /// first read.
        /// </summary>
        public EventMediaStateReasonChangedData(string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason):this()
        { 
            properties["MediaTypeName"] = mediaTypeName;
            properties["EventTime"] = eventTime;
            properties["AgentDescription"] = agentDescription;
            properties["Actor"] = actor;
            properties["Reason"] = reason;
        }

        public override System.Int32 ReferenceId { 
            get
            {
                return properties.Contains("ReferenceId") ? ((System.Int32)properties["ReferenceId"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set{
                properties["ReferenceId"] = value;
            }
        }

        public override System.Int32 ProxyClientId { 
            get
            {
                return properties.Contains("ProxyClientId") ? ((System.Int32) properties["ProxyClientId"]) : (System.Int32)NullValues.GetDefault(typeof (System.Int32));
            }
            set{
                        properties["ProxyClientId"] = value;
            }
        }

        public override System.String MediaTypeName { 
            get
            {
                // A missing key returns NullValues.GetDefault(typeof(string)); a stored null is
                // returned as null, since the cast to String accepts it.
                return properties.Contains("MediaTypeName") ? ((System.String) properties["MediaTypeName"]) : (System.String)NullValues.GetDefault(typeof (System.String));
            }
            set{
                        properties["MediaTypeName"] = value;
            }
        }

        public override System.DateTime EventTime { 
            get
            {
                return properties.Contains("EventTime") ? ((System.DateTime) properties["EventTime"]) : (System.DateTime)NullValues.GetDefault(typeof (System.DateTime));
            }
            set{
                        properties["EventTime"] = value;
            }
        }

        public override AgentDescription AgentDescription { 
            get
            {
                return properties.Contains("AgentDescription") ? ((AgentDescription)properties["AgentDescription"]) : (AgentDescription)NullValues.GetDefault(typeof(AgentDescription));
            }
            set{
                properties["AgentDescription"] = value;
            }
        }

        public override ActorInfo Actor { 
            get
            {
                return properties.Contains("Actor") ? ((ActorInfo) properties["Actor"]) : (ActorInfo)NullValues.GetDefault(typeof (ActorInfo));
            }
            set{
                        properties["Actor"] = value;
            }
        }

        public override ReasonInfo Reason { 
            get
            {
                return properties.Contains("Reason") ? ((ReasonInfo) properties["Reason"]) : (ReasonInfo)NullValues.GetDefault(typeof (ReasonInfo));
            }
            set{
                        properties["Reason"] = value;
            }
        }

        public override KeyValueCollection Extension { 
            get
            {
                // Parse is attempted only while no Extension is stored, so a value set through the
                // setter takes precedence over anything the parser holds.
                if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                {
                    lazyParser.Parse("Extension");
                }
                // Checked again after Parse, because a value is present only if parsing stored it
                // under this key.
                return properties.Contains("Extension") ? ((KeyValueCollection)properties["Extension"]) : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set{
                             properties["Extension"] = value;
            }
        }

        /// <summary>
        /// Live dictionary, not a copy; writes through it bypass the typed setters and the indexer
        /// casts.
        /// </summary>
        public System.Collections.IDictionary Properties { get { return properties; } }

        public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Getter reads the inherited Endpoint member; setter writes the end_point field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr=pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public System.Collections.IList CustomPackagers
        {
            get { return packagers;}
        }

        public object RetrieveReference()
        {
            // Returns null, not the getter's default, when no ReferenceId key exists, so an unset
            // reference is distinguishable.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // Null leaves the stored reference as it is; a non-null value must be a boxed Int32 or
            // the unboxing cast throws InvalidCastException.
            if (reference == null)
            {
                return;
            }
            ReferenceId = (System.Int32)reference;
        }

        public override object this[string name]
        {
            get
            {
                // A stored value, even null, is returned without asking the parser.
                if(properties.Contains(name))
                {
                    return properties[name];
                }

                // Any name the parser knows is parsed here, beyond the Extension the typed getters
                // handle.
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // HybridDictionary returns null for a missing key, so an unknown name reads as
                // null instead of a NullValues default.
                return properties[name];
            }
            set
            {
              // Only the five names below are stored; AgentDescription, Actor, Reason and any
              // other name match no case and the value is dropped without error.
              switch (name)
                  { 
                      case "ReferenceId": properties[name] = (Int32)value;
                          break;
        

                      case "ProxyClientId": properties[name] = (Int32)value;
                          break;
        

                      // A null MediaTypeName passes the String cast and is stored, whereas null
                      // for the Int32 or DateTime cases throws NullReferenceException on unboxing.
                      case "MediaTypeName": properties[name] = (String)value;
                          break;
        

                      case "EventTime": properties[name] = (DateTime)value;
                          break;
        

                      case "Extension": properties[name] = (KeyValueCollection)value;
                          break;
                    
              }
            }
        }

        public override bool Contains(string name)
        {
            // Reports a name as present when stored or still held by the parser, without parsing
            // it.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
           return ToStringHelper.ToString(this, hide, truncate);
        }

    }
}
