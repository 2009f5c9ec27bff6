/*
 * Invitation message for a media interaction that keeps every field in one per-instance dictionary
 * keyed by property name, alongside a static attribute table. Scalar, DateTime, enum and
 * InteractionProperties properties read directly from the dictionary with a NullValues default
 * when absent. The three KeyValueCollection properties Parties, InQueues and OutQueues, plus
 * Extension, are parsed on first read through CodecLazyParser. The string indexer and Contains
 * give name-based access to the same store, but the indexer setter accepts only the names it
 * lists. RetrieveReference and UpdateReference expose ReferenceId as an optional object.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Informs about inviting a new media interaction.
	/// </summary>	
	[Serializable]
	internal sealed class EventInviteData : EventInvite, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static table built once in the static constructor and returned by AttrsInfo; it holds
		/// ten entries, one per property, including ReferenceId, which no constructor sets.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
		    get { return lazyParser; }
		}

	    /// <summary>
	    /// Returns description of enum.
	    /// </summary>
	    /// <param name="enumType">The type of enum.</param>
	    /// <param name="val">The value of element of enum.</param>
	    /// <returns>The description string.</returns>
	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }

	    /// <summary>
	    /// Single store for all field values; a missing key means "unset or not yet parsed", and
	    /// the getters, Contains and RetrieveReference depend on that distinction.
	    /// </summary>
	    private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		/// <summary>
        /// Initializes a new instance of the <see cref="EventInviteData"/> class.
		/// </summary>
		public EventInviteData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
        /// Initializes a new instance of the <see cref="EventInviteData"/> class.
		/// </summary>
		public EventInviteData(int proxyClientId, int ticketId, DateTime submittedToRouterAt, InteractionProperties interaction, KeyValueCollection parties, KeyValueCollection inQueues, KeyValueCollection outQueues, VisibilityMode visibilityMode, KeyValueCollection extension) : this()
		{
			// All nine arguments are stored even when null, so a null collection or interaction
			// still makes Contains true for that name and stops the lazy parser from being
			// consulted for it.
			properties["ProxyClientId"] = proxyClientId;
			properties["TicketId"] = ticketId;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Interaction"] = interaction;
			properties["Parties"] = parties;
			properties["InQueues"] = inQueues;
			properties["OutQueues"] = outQueues;
			properties["VisibilityMode"] = visibilityMode;
			properties["Extension"] = extension;
		}

		static EventInviteData()
		{
		    attrsInfo = new Hashtable();
		    attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
		    attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
		    attrsInfo["TicketId"] = new AttributeInfo(typeof (int), "attr_ticket_id", "34", false, false, true, false);
		    attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof (DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
		    attrsInfo["Parties"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_patries", "36", false, false, true, false);
		    attrsInfo["InQueues"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_in_queues", "93", false, false, true, false);
		    attrsInfo["OutQueues"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_out_queues", "94", false, false, true, false);
		    attrsInfo["VisibilityMode"] = new AttributeInfo(typeof (VisibilityMode), "attr_visibility_mode", "46", false, false, true, false);
		    attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
		    // Interaction is registered with a shorter AttributeInfo overload and an empty third
		    // argument, unlike the other entries, and its type is InteractionProperties rather
		    // than a KeyValueCollection codec.
		    attrsInfo["Interaction"] = new AttributeInfo(typeof (InteractionProperties), "Interaction", "", false, true);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EventInviteData"/> class with
		/// ticket ID and interaction.
		/// </summary>
		public EventInviteData(int ticketId, InteractionProperties interaction)
			:this()
		{
			// Only TicketId and Interaction are stored; every other getter returns its NullValues
			// default until assigned or parsed.
			properties["TicketId"] = ticketId;
            properties["Interaction"] = interaction;
		}

        // ID assigned to this request by its originator.
		public override int ReferenceId
        {
			get
			{
				if (properties.Contains("ReferenceId"))
                {
					return (int)properties["ReferenceId"];
                }
                    
				return (int)NullValues.GetDefault(typeof(int)); 
			}

			set => properties["ReferenceId"] = value;
		}

		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
                    
				return (int)NullValues.GetDefault(typeof(int)); 
			}

			set => properties["ProxyClientId"] = value;
		}

        // The unique ID of a media interaction.
		public override int TicketId
        {
			get
			{
				if (properties.Contains("TicketId"))
                {
					return (int)properties["TicketId"];
                }
                    
				return (int)NullValues.GetDefault(typeof(int)); 
			}

			set => properties["TicketId"] = value;
		}

        // Time the interaction was submitted to the router.
		public override DateTime SubmittedToRouterAt
		{
			get
			{
				if (properties.Contains("SubmittedToRouterAt"))
				{
					return (DateTime)properties["SubmittedToRouterAt"];
				}
                    
				// Absent timestamps come back as the NullValues default for DateTime, so callers
				// cannot tell an unset value from that default through this getter.
				return (DateTime)NullValues.GetDefault(typeof(DateTime)); 
			}

			set => properties["SubmittedToRouterAt"] = value;
		}

		public override InteractionProperties Interaction
        {
			get
			{
				// Unlike the collection properties, this getter never asks the lazy parser, so it
				// only sees a value placed in properties by a constructor, the setter or some
				// other path that writes the dictionary.
				if (properties.Contains("Interaction"))
                {
					return (InteractionProperties)properties["Interaction"];
                }
                    
				return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties)); 
			}

			set => properties["Interaction"] = value;
		}

		public override KeyValueCollection Parties
        {
			get
			{
				// Parses only while the parser still holds Parties and nothing was stored, so an
				// assigned value is kept and repeated reads parse once; the check below expects
				// Parse to have written into properties. InQueues, OutQueues and Extension follow
				// the same pattern.
				if (lazyParser.HasAttribute("Parties") && !properties.Contains("Parties")) 
				{
					lazyParser.Parse("Parties");
				}
                
				if (properties.Contains("Parties"))
				{
					return (KeyValueCollection)properties["Parties"];
				}
                    
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}

			set => properties["Parties"] = value;
		}

		public override KeyValueCollection InQueues
        {
			get
			{
				if (lazyParser.HasAttribute("InQueues") && !properties.Contains("InQueues")) 
				{
					lazyParser.Parse("InQueues");
				}
                
				if (properties.Contains("InQueues"))
				{
					return (KeyValueCollection)properties["InQueues"];
				}
                    
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}

			set => properties["InQueues"] = value;
		}

		public override KeyValueCollection OutQueues
        {
			get
			{
				if (lazyParser.HasAttribute("OutQueues") && !properties.Contains("OutQueues")) 
				{
					lazyParser.Parse("OutQueues");
				}
                
				if (properties.Contains("OutQueues"))
				{
					return (KeyValueCollection)properties["OutQueues"];
				}
                    
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}

			set => properties["OutQueues"] = value;
		}

		public override VisibilityMode VisibilityMode
		{
			get
			{
				if (properties.Contains("VisibilityMode"))
				{
					// The stored object is unboxed to VisibilityMode; a missing key gives the
					// NullValues default for the enum instead.
					return (VisibilityMode)properties["VisibilityMode"];
				}
                    
				return (VisibilityMode)NullValues.GetDefault(typeof(VisibilityMode)); 
			}

			set => properties["VisibilityMode"] = value;
		}

		public override KeyValueCollection Extension
        {
			get
			{
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) 
				{
					lazyParser.Parse("Extension");
				}
                
				if (properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
                    
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}

			set => properties["Extension"] = value;
		}

		public IDictionary Properties => properties;

		public IDictionary AttrsInfo => attrsInfo;

		Endpoint IEndpointSupport.Endpoint
		{
			get => base.Endpoint;
		    // Reads go through base.Endpoint, while writes set the inherited end_point field
		    // directly.
		    set => end_point = value;
		}

		public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        // List of custom packager objects
        private System.Collections.ArrayList packagers;
        public IList CustomPackagers => packagers;
        

        /// <summary>
        /// Retrieves reference for stored message
        /// </summary>
        public object RetrieveReference()
        {
            // Null rather than the getter's default, so a never-set reference is distinguishable
            // from a stored 0.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }        

		public void UpdateReference(object reference)
		{
			// Null leaves ReferenceId unchanged; a non-int object throws InvalidCastException at
			// the unboxing cast.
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
				if (properties.Contains(name))
				{
					return properties[name];
				}
				
				// When neither the dictionary nor the parser has the name, properties[name] on a
				// HybridDictionary returns null instead of throwing.
				if (lazyParser.HasAttribute(name)) 
				{
					lazyParser.Parse(name); 
				}
				
				return properties[name];
			}
			
			set
			{
				// Names match case-sensitively, and unlisted names are ignored without error;
				// Interaction is not in this chain, so this["Interaction"] = x stores nothing and
				// only the Interaction property can set it. The casts unbox, so a boxed long 3L
				// for TicketId throws InvalidCastException.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "TicketId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "SubmittedToRouterAt") == 0)
				{
					// Only a boxed DateTime is accepted here; a string such as a formatted
					// timestamp throws InvalidCastException rather than being parsed.
					properties[name] = (DateTime)value;
					return;
				}
				
				if (string.Compare(name, "Parties") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "InQueues") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "OutQueues") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "VisibilityMode") == 0)
				{
					properties[name] = (VisibilityMode)value;
					return;
				}
				
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}
		
		public override bool Contains(string name)
		{
			// True for stored values and also for attributes the lazy parser has not yet
			// materialised, so this can be true for Parties before any entry exists in properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
