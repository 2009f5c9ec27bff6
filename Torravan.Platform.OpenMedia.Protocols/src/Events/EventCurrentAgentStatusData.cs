/*
 * Keeps the fields of a current-agent-status event (do-not-disturb, media state list, media
 * capacity list and the shared agent and timing fields) in one string-keyed dictionary. That
 * dictionary backs both the typed overrides and the by-name indexer. The static attrsInfo table
 * maps each property name to a wire attribute, and the three collection-valued entries are
 * declared with a KeyValueCodec. Those collections, MediaStateList, MediaCapacityList and
 * Extension, are the typed properties whose getters may call the lazy parser before reading the
 * dictionary; all other typed getters read the dictionary only. The parameterless constructor
 * creates the parser, and both other constructors chain to it first.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    [Serializable]
    sealed class EventCurrentAgentStatusData : EventCurrentAgentStatus, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// One table for all instances, filled in the static constructor and returned as is by
        /// AttrsInfo.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();
        /// <summary>
        /// Bound to this instance in the parameterless constructor; HasAttribute and Parse on it
        /// drive the collection getters, the indexer getter and Contains.
        /// </summary>
        private readonly CodecLazyParser lazyParser; 
        private System.Collections.ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        { 
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Case-sensitive store keyed by property name; whether a key exists, not whether its value
        /// is null, decides if a getter falls back to defaults or the parser.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public EventCurrentAgentStatusData()
            : base()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all seven arguments, null references included, so every key except ReferenceId is
        /// present and the lazy parser is not consulted for the three collections while those keys
        /// remain.
        /// </summary>
        public EventCurrentAgentStatusData(int proxyClientId, bool donotDisturb, KeyValueCollection mediaStateList, KeyValueCollection mediaCapacityList, AgentDescription agentDescription, KeyValueCollection extension, DateTime eventTime)
            : this()
        { 
            properties["ProxyClientId"] = proxyClientId;
            properties["DonotDisturb"] = donotDisturb;
            properties["MediaStateList"] = mediaStateList;
            properties["MediaCapacityList"] = mediaCapacityList;
            properties["AgentDescription"] = agentDescription;
            properties["Extension"] = extension;
            properties["EventTime"] = eventTime;
        }

        static EventCurrentAgentStatusData()
        {
                        attrsInfo["ReferenceId"] =new AttributeInfo(typeof(System.Int32),"attr_ref_id","2",false,false,true,false);

            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (System.Int32), "attr_prxy_client_id", "51", false, false, true, false);

            // DonotDisturb is the only Boolean attribute; like the other scalars it has no codec.
            attrsInfo["DonotDisturb"] = new AttributeInfo(typeof (System.Boolean), "attr_donot_disturb", "38", false, false, true, false);

            // Both media lists and Extension are described with KeyValueCodec, matching the three
            // typed getters that may lazily parse.
            attrsInfo["MediaStateList"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_media_state_list", "41", false, false, true, false);

            attrsInfo["MediaCapacityList"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_media_capacity_list", "42", false, false, true, false);

            // AgentDescription is a composite member, described with the shorter constructor and
            // an empty third argument.
            attrsInfo["AgentDescription"] = new AttributeInfo(typeof (AgentDescription), "AgentDescription", "", false, true);

            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);

            attrsInfo["EventTime"] = new AttributeInfo(typeof (System.DateTime), "attr_event_time", "9", false, false, true, false);
        }

        /// <summary>
        /// Sets only DonotDisturb, the two media lists and AgentDescription; ProxyClientId,
        /// Extension and EventTime stay absent, so EventTime then returns
        /// NullValues.GetDefault(typeof(DateTime)) and Extension first asks the lazy parser.
        /// </summary>
        public EventCurrentAgentStatusData(bool donotDisturb, KeyValueCollection mediaStateList, KeyValueCollection mediaCapacityList, AgentDescription agentDescription):this()
        { 
            properties["DonotDisturb"] = donotDisturb;
            properties["MediaStateList"] = mediaStateList;
            properties["MediaCapacityList"] = mediaCapacityList;
            properties["AgentDescription"] = agentDescription;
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

        public override System.Boolean DonotDisturb { 
            get
            {
                // An unset flag reads as NullValues.GetDefault(typeof(bool)); only Contains or
                // Properties can tell an unset flag from a stored one.
                return properties.Contains("DonotDisturb") ? ((System.Boolean) properties["DonotDisturb"]) : (System.Boolean)NullValues.GetDefault(typeof (System.Boolean));
            }
            set{
                        properties["DonotDisturb"] = value;
            }
        }

        public override KeyValueCollection MediaStateList { 
            get
            {
                // Consults the parser only while the key is missing, so once MediaStateList is
                // stored, by parsing or by the setter, later reads skip parsing.
                if(lazyParser.HasAttribute("MediaStateList") && !properties.Contains("MediaStateList"))
                {
                    lazyParser.Parse("MediaStateList");
                }
                // Re-reads the dictionary after Parse; if parsing stored nothing under this key,
                // the KeyValueCollection default is returned.
                return properties.Contains("MediaStateList") ? ((KeyValueCollection)properties["MediaStateList"]) : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set{
                             properties["MediaStateList"] = value;
            }
        }

        public override KeyValueCollection MediaCapacityList { 
            get
            {
                // Same on-demand check as MediaStateList, under its own key.
                if(lazyParser.HasAttribute("MediaCapacityList") && !properties.Contains("MediaCapacityList"))
                {
                    lazyParser.Parse("MediaCapacityList");
                }
                return properties.Contains("MediaCapacityList") ? ((KeyValueCollection)properties["MediaCapacityList"]) : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set{
                             properties["MediaCapacityList"] = value;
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

        public override KeyValueCollection Extension { 
            get
            {
                // Again parsed only while absent, so a value assigned through the setter takes
                // precedence over a received Extension.
                if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                {
                    lazyParser.Parse("Extension");
                }
                return properties.Contains("Extension") ? ((KeyValueCollection)properties["Extension"]) : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set{
                             properties["Extension"] = value;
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

        /// <summary>
        /// Exposes the live dictionary; entries written through it skip the casts of the indexer
        /// setter and are seen by every getter.
        /// </summary>
        public System.Collections.IDictionary Properties { get { return properties; } }

        public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Getter goes through the inherited Endpoint member; setter assigns the end_point field
        /// directly.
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
            // Null, rather than the ReferenceId getter's default, signals that no reference was
            // stored.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // Null is ignored, so it never removes a stored reference; other values are unboxed as
            // Int32 and throw InvalidCastException if boxed as another type.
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
                // A stored entry wins, even one holding null, and the parser is not asked.
                if(properties.Contains(name))
                {
                    return properties[name];
                }

                // Any name the parser knows is parsed here, not only the three collections the
                // typed getters parse.
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // HybridDictionary gives null for a missing key, so an unknown or unparsed name
                // reads as null rather than a NullValues default.
                return properties[name];
            }
            set
            {
              // Only the seven names below are written; AgentDescription and any other name fall
              // through the switch and the value is discarded without error.
              switch (name)
                  { 
                      case "ReferenceId": properties[name] = (Int32)value;
                          break;
        

                      case "ProxyClientId": properties[name] = (Int32)value;
                          break;
        

                      // These are unboxing casts: a null value throws NullReferenceException for
                      // the Boolean, Int32 and DateTime cases, a wrong type throws
                      // InvalidCastException, and the collection cases accept null.
                      case "DonotDisturb": properties[name] = (Boolean)value;
                          break;
        

                      case "MediaStateList": properties[name] = (KeyValueCollection)value;
                          break;
        

                      case "MediaCapacityList": properties[name] = (KeyValueCollection)value;
                          break;
        

                      case "Extension": properties[name] = (KeyValueCollection)value;
                          break;
        

                      case "EventTime": properties[name] = (DateTime)value;
                          break;
                    
              }
            }
        }

        public override bool Contains(string name)
        {
            // Does not parse; a name the parser still holds counts as present even though nothing
            // is stored yet.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
           // Formatting, including the effect of hide and truncate, is left to ToStringHelper.
           return ToStringHelper.ToString(this, hide, truncate);
        }

    }
}
