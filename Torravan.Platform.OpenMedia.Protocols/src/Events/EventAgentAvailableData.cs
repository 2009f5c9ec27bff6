/*
 * Holds the fields of an agent-available event in a string-keyed dictionary and exposes them both
 * as typed overrides of the base event and as a by-name indexer. A static table maps each property
 * name to its wire attribute description and is handed out through AttrsInfo. Scalar fields are
 * read straight from the dictionary. The Extension collection, and any name read through the
 * indexer, may first be filled on demand by the lazy parser. That parser is created in the
 * parameterless constructor, and every other constructor chains to that one, so the parser exists
 * before any field is stored.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    [Serializable]
    sealed class EventAgentAvailableData : EventAgentAvailable, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by every instance and filled once in the static constructor; its keys are the
        /// same property-name strings used as keys in properties.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();
        private readonly CodecLazyParser lazyParser; 
        private System.Collections.ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        { 
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Backing store for every field, keyed by exact, case-sensitive property name; a key that
        /// is present, even holding null, counts as set for the getters and Contains.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public EventAgentAvailableData()
            : base()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all six arguments, null references included, so each of these keys is present
        /// afterwards; ReferenceId stays unset.
        /// </summary>
        public EventAgentAvailableData(int proxyClientId, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
            : this()
        { 
            properties["ProxyClientId"] = proxyClientId;
            properties["EventTime"] = eventTime;
            properties["AgentDescription"] = agentDescription;
            properties["Actor"] = actor;
            properties["Reason"] = reason;
            properties["Extension"] = extension;
        }

        static EventAgentAvailableData()
        {
                        // Each scalar entry pairs the property name with its wire attribute name
                        // and a number given as a string; the trailing flags are passed to
                        // AttributeInfo as they stand.
                        attrsInfo["ReferenceId"] =new AttributeInfo(typeof(System.Int32),"attr_ref_id","2",false,false,true,false);

            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (System.Int32), "attr_prxy_client_id", "51", false, false, true, false);

            attrsInfo["EventTime"] = new AttributeInfo(typeof (System.DateTime), "attr_event_time", "9", false, false, true, false);

            // Extension is the only entry here declared with a codec, and it is also the only
            // typed property whose getter goes through the lazy parser.
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);

            // The three composite members use the shorter AttributeInfo constructor, with the
            // property name repeated and an empty third argument.
            attrsInfo["AgentDescription"] = new AttributeInfo(typeof (AgentDescription), "AgentDescription", "", false, true);

            attrsInfo["Actor"] = new AttributeInfo(typeof (ActorInfo), "Actor", "", false, true);

            attrsInfo["Reason"] = new AttributeInfo(typeof (ReasonInfo), "Reason", "", false, true);
        }

        /// <summary>
        /// Leaves ProxyClientId, Reason and Extension unset, so their getters fall back to
        /// NullValues.GetDefault (or, for Extension, to the lazy parser) until they are assigned.
        /// </summary>
        public EventAgentAvailableData(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor):this()
        { 
            properties["EventTime"] = eventTime;
            properties["AgentDescription"] = agentDescription;
            properties["Actor"] = actor;
        }

        public override System.Int32 ReferenceId { 
            get
            {
                // An absent key yields NullValues.GetDefault(typeof(int)) rather than an
                // exception; RetrieveReference checks the key itself to tell unset from stored.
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
                // Parses at most while the key is missing: once a value is stored, by parsing or
                // by the setter, the parser is no longer asked, so an assigned Extension overrides
                // the received one.
                if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                {
                    lazyParser.Parse("Extension");
                }
                // Read again after Parse, since a value appears only if parsing stored it under
                // this key; otherwise the KeyValueCollection default is returned.
                return properties.Contains("Extension") ? ((KeyValueCollection)properties["Extension"]) : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set{
                             properties["Extension"] = value;
            }
        }

        /// <summary>
        /// Live dictionary: writes through it bypass the typed setters and the casts in the indexer
        /// setter.
        /// </summary>
        public System.Collections.IDictionary Properties { get { return properties; } }

        public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Reads through the inherited Endpoint member but writes the end_point field directly.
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
            // Returns null when no ReferenceId was stored, rather than the getter's default, so a
            // caller can tell an unset reference from a set one.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceId untouched; any other value must be a
            // boxed Int32, because unboxing a boxed long, for example, throws
            // InvalidCastException.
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
                if(properties.Contains(name))
                {
                    return properties[name];
                }

                // Unlike the typed scalar getters, the indexer lazily parses any name the parser
                // knows, not only Extension.
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // If nothing was stored, HybridDictionary returns null for the missing key, so the
                // indexer yields null where the typed getters would return NullValues defaults.
                return properties[name];
            }
            set
            {
              // Only these four names are stored; any other name, AgentDescription, Actor and
              // Reason included, matches no case and the value is dropped without error. A wrong
              // type throws InvalidCastException, and null throws NullReferenceException for the
              // Int32 and DateTime cases.
              switch (name)
                  { 
                      case "ReferenceId": properties[name] = (Int32)value;
                          break;
        

                      case "ProxyClientId": properties[name] = (Int32)value;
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
            // Counts a name as present when it is stored or still held by the parser, without
            // triggering a parse.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
           return ToStringHelper.ToString(this, hide, truncate);
        }

    }
}
