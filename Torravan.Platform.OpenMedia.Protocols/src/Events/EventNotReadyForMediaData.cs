using System;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using System.Collections;
using System.Collections.Specialized;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary><para><tt>EventNotReadyForMedia</tt> informs a client that the specified media channel has changed its state
    /// to <tt>NotReady</tt>.</para></summary>
    [Serializable]
    
	sealed class EventNotReadyForMediaData : EventNotReadyForMedia, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        /// <summary>
        /// One table shared by all instances, built once by the static constructor and keyed by
        /// property name; it maps each name to its wire attribute or structure.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Created in the parameterless constructor, which every other constructor chains to, so it
        /// is never null once an instance exists.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser { get { return lazyParser; } }
        
        private System.Collections.ArrayList packagers;
		// translates enumeration type values to string
        public new string GetEnumDescription(System.Type enumType, int val)
        {
            // Enum text comes from the Interaction Server table rather than the base class lookup,
            // because this method hides the base one with "new".
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

		/// <summary>
		/// Holds only values that were set or already parsed. A missing key means "absent", which
		/// is different from a key that holds null or a default value.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Every other constructor chains here so that the lazy parser exists before any property
		/// is read.
		/// </summary>
		public EventNotReadyForMediaData()
		{
            lazyParser = new CodecLazyParser(this);
		}

        /// <summary>
        /// ReferenceId is not a parameter here. It stays absent until UpdateReference or the setter
        /// stores it.
        /// </summary>
        public EventNotReadyForMediaData(
            // presence or absence of value or optional attribute attr_prxy_client_id
            // presence or absence of optional attribute attr_ref_id
            Int32 proxyClientId,
            // presence or absence of value or optional attribute attr_media_type_name
            String mediaTypeName,
            // presence or absence of value or optional attribute attr_event_time
            System.DateTime eventTime,
            // presence or absence of value or optional structure ReasonInfo
            ReasonInfo reason,
            // presence or absence of value or optional structure AgentDescription
            AgentDescription agentDescription,
            // presence or absence of value or optional structure ActorInfo
            ActorInfo actor,
            // presence or absence optional value or optional attribute attr_extension
            // This is a reserved field that should be empty.
            Torravan.Platform.Commons.Collections.KeyValueCollection extension)
            : this()
        {
            // Every argument is stored, including null or default ones, so Contains reports each
            // field as present even when its value is empty.
            properties["ProxyClientId"] = proxyClientId;
            properties["MediaTypeName"] = mediaTypeName;
            properties["EventTime"] = eventTime;
            properties["Reason"] = reason;
            properties["AgentDescription"] = agentDescription;
            properties["Actor"] = actor;
            properties["Extension"] = extension;
        }

		/// <summary>
		/// AttributeInfo entries that have a wire name and code describe flat attributes. Entries
		/// with an empty code describe nested structures.
		/// </summary>
		static EventNotReadyForMediaData()
		{
            // Reason, AgentDescription and Actor are registered as structures, not as coded
            // attributes, so the indexer setter never writes them.
            attrsInfo = new System.Collections.Hashtable();
            // required attribute ReferenceId
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
            // required attribute ProxyClientId
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
            // required attribute MediaTypeName
            attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(System.String), "attr_media_type_name", "39", false, false, true, false);
            // required attribute EventTime
            attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
            // required attribute Extension
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
            // structure Reason
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
            // structure AgentDescription
            attrsInfo["AgentDescription"] = new AttributeInfo(typeof(AgentDescription), "AgentDescription", "", false, true);
            // structure Actor
            attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
		}
        
        /// <summary>
        /// ProxyClientId, Reason and Extension are left absent here, so their getters fall back to
        /// NullValues defaults.
        /// </summary>
        public EventNotReadyForMediaData(
        // presence or absence of value or optional attribute attr_media_type_name
        String mediaTypeName,
        // presence or absence of value or optional attribute attr_event_time
        System.DateTime eventTime,
        // presence or absence of value or optional structure AgentDescription
        AgentDescription agentDescription,
        // presence or absence of value or optional structure ActorInfo
        ActorInfo actor)
            : this()
		{
            properties["MediaTypeName"] = mediaTypeName;
            properties["EventTime"] = eventTime;
            properties["AgentDescription"] = agentDescription;
            properties["Actor"] = actor;
		}
        /// <summary>
        /// Filds: ReferenceId
        /// <para>
        /// </para>
        /// <para>
        /// This field is internal to the API. 
        /// Its presence in the API is required, but Contact Center applications cannot set or use it.
        /// </para>

        /// </summary>
        public override System.Int32 ReferenceId
        {
            // A missing key yields the NullValues default for Int32 rather than throwing, so an
            // unset value and a stored default look the same to callers.
            get
            {
                if (properties.Contains("ReferenceId"))
                    return (System.Int32)properties["ReferenceId"];
                return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["ReferenceId"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: ProxyClientId
        /// <para>
        /// </para>
        /// <para>
        /// Identifies the client switch to which the <tt>Interaction Server</tt>
        /// is connected. This value is sent in event correlating with an API request.
        /// <tt>Interaction Server</tt> is connected on a one my switches the
        /// configured <tt>ClientId</tt>.</para>
        /// </summary>
        public override System.Int32 ProxyClientId
        {
            get
            {
                if (properties.Contains("ProxyClientId"))
                    return (System.Int32)properties["ProxyClientId"];
                return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["ProxyClientId"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: MediaTypeName
        /// <para>
        /// </para>
        /// <para>
        /// The media type name, as defined in the media type configuration.
        /// </para>
        /// </summary>
        public override System.String MediaTypeName
        {
            get
            {
                if (properties.Contains("MediaTypeName"))
                    return (System.String)properties["MediaTypeName"];
                return (System.String)NullValues.GetDefault(typeof(System.String));
            }
            set
            {
                properties["MediaTypeName"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: EventTime
        /// <para>
        /// </para>
        /// <para>
        /// The date and time the event took place.
        /// </para>
        /// </summary>
        public override System.DateTime EventTime
        {
            get
            {
                if (properties.Contains("EventTime"))
                    return (System.DateTime)properties["EventTime"];
                return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
            }
            set
            {
                properties["EventTime"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: Reason
        /// <para>
        /// </para>
        /// <para>
        /// Reasons added by the Agent or Supervisor.  These
        /// are typically reasons without which the action is not
        /// successful: why the agent is not ready or why the agent is
        /// logging out.
        /// </para>
        /// </summary>
        public override ReasonInfo Reason
        {
            get
            {
                if (properties.Contains("Reason"))
                    return (ReasonInfo)properties["Reason"];
                return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
            }
            set
            {
                properties["Reason"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: AgentDescription
        /// <para>
        /// </para>
        /// <para>
        /// Agent info used for a logged in agent.
        /// 
        /// </para>
        /// </summary>
        public override AgentDescription AgentDescription
        {
            get
            {
                if (properties.Contains("AgentDescription"))
                    return (AgentDescription)properties["AgentDescription"];
                return (AgentDescription)NullValues.GetDefault(typeof(AgentDescription));
            }
            set
            {
                properties["AgentDescription"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: Actor
        /// <para>
        /// </para>
        /// <para>
        /// Defines the actor of the recorded action (who initiated an action)
        /// 
        /// 
        /// </para>
        /// </summary>
        public override ActorInfo Actor
        {
            get
            {
                if (properties.Contains("Actor"))
                    return (ActorInfo)properties["Actor"];
                return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
            }
            set
            {
                properties["Actor"] = value;
                
                
            }
        }
        /// <summary>
        /// Filds: Extension
        /// <para>
        /// </para>
        /// <para>
        /// This is a reserved field that should be empty.
        /// </para>
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
        {
            get
            {
                // Only Extension is parsed on demand. The check on properties keeps an already
                // parsed or explicitly set value from being overwritten by a second parse.
                if ( lazyParser.HasAttribute("Extension") && !properties.Contains("Extension") )
                    lazyParser.Parse("Extension");
                
                // If the parse stored nothing, the getter falls through to the NullValues default.
                if (properties.Contains("Extension"))
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
                return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
            set
            {
                // Setting Extension directly wins over any wire value, because the getter parses
                // only when no entry exists.
                properties["Extension"] = value;
                
                
            }
        }

        /// <summary> 
        /// Returns the deserialized request parameters (fields).
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                // This returns the live dictionary, not a copy, so writes through it bypass the
                // typed setters and their casts.
                return properties;
            }
        }
        /// <summary> 
        /// Returns the deserialized request parameters descriptions.
        /// </summary>
        public System.Collections.IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }
        /// <summary> 
        /// Returns/Set the context to which message belongs.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            { 
				// Reads go to the base Endpoint, while writes go to the protected field directly.
				return base.Endpoint; 
			}
            set
            {
                end_point = value;
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public System.Collections.IList CustomPackagers
        {
            get
            {
               return packagers;
            }
        }
        
        public object RetrieveReference()
        {
            // Reports absence as null instead of the Int32 default, so a caller can tell "never
            // set" from zero.
            if (!properties.Contains("ReferenceId"))
            { return null; }

            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceId unchanged. A non-int value throws on
            // the unboxing cast.
            if (reference == null)
            { return; }

            ReferenceId = (int)reference;
        }

        public override object this[string name]
        {
            get
            {
                
                // Values that are already stored are returned without touching the parser.
                if (properties.Contains(name))
                    return properties[name];
                
                // Parsing stores into properties as a side effect, so the lookup below sees the
                // parsed value. Unknown names come back as null from the HybridDictionary.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
            
                return properties[name];
            }
            set
            {
                // Only these five names are stored, each cast to its declared type, so a wrong
                // type throws InvalidCastException. Any other name is dropped without error. The
                // comparison is ordinal-style and case-sensitive.
                if (String.Compare(name, "ReferenceId") == 0)
        	        properties[name] = (Int32)value;
                else
            	if (String.Compare(name, "ProxyClientId") == 0)
        	        properties[name] = (Int32)value;
                else
            	if (String.Compare(name, "MediaTypeName") == 0)
        	        properties[name] = (String)value;
                else
            	if (String.Compare(name, "EventTime") == 0)
        	        properties[name] = (DateTime)value;
                else
            	if (String.Compare(name, "Extension") == 0)
        	        properties[name] = (KeyValueCollection)value;
            }
        }
        
        
        public override bool Contains(string name)
        {
            // True also for attributes still waiting in the wire data, even before they are
            // parsed.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString( this, hide, truncate);
        }

	}
}
