/*
 * Models a processing-stopped event, keeping its fields in a HybridDictionary keyed by field name.
 * The typed properties, the string indexer and the Properties view all go through that dictionary.
 * A static attrsInfo table, built once for the type, gives per-field metadata. A CodecLazyParser
 * owned by each instance lets raw attributes wait undecoded until a getter or the indexer asks for
 * them. Unset fields read back as NullValues.GetDefault for their type, so Contains, Properties
 * and RetrieveReference are needed to tell an absent field from a default one.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace  Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	[System.Serializable]
	sealed class EventProcessingStoppedData : EventProcessingStopped, IDataSupport, IEndpointSupport,
		IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
			
		
		#region CustomAttributesDeclaration
		/// <summary>
		/// Populated once in the static constructor and shared by all instances; its keys match the
		/// names stored in properties and are exposed through AttrsInfo.
		/// </summary>
		static readonly Hashtable  attrsInfo;
		/// <summary>
		/// Assigned in the parameterless constructor, which both other constructors call through
		/// this(), so every instance has a parser.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		#endregion

		#region IDataSupport implementation

		/// <summary>
		/// The factory of lazy parser to be used by protocol buffer to cut off the transport buffer to segments and postpone their deserialization.
		/// </summary>
		/// <value>Returns <see cref="CodecLazyParser"/> object.</value>
		public CodecLazyParser LazyParser { get { return lazyParser; } }

		/// <summary>
		/// Returns lexems and phrases as they were defined in the protocol .xml file. 
		/// </summary>
		/// <param name="enumType"> 
		/// Enum definition to dig out its definition. The enum type should be declared as nested type inside protocols.
		/// <example>
		/// GetEnumDescription(typeof(Action), 1)
		/// </example>
		/// </param>
		/// <param name="val"> 
		/// The value of corresponding  enum.
		/// </param>
		///<returns>  Localized  string </returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		// -----------------------------------------------------
		// Message members 
		//
		// Pairs {name, object} are stored in properties
		// 
		// -----------------------------------------------------

		
		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		

		public EventProcessingStoppedData()
		{
				lazyParser = new CodecLazyParser(this);
			
		}

		/// <summary>
		/// Stores every message field except ReferenceId, which is left absent until assigned
		/// separately.
		/// </summary>
		public EventProcessingStoppedData(int proxyClientId, System.DateTime eventTime, System.DateTime submittedToRouterAt,  InteractionProperties interaction,  ActorInfo actor,  ReasonInfo reason, KeyValueCollection extension): this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["EventTime"] = eventTime;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}
				
		/// <summary>
		/// Executes once per type. The five scalar entries carry a wire name and a code string, and
		/// two of them are DateTime fields: EventTime and SubmittedToRouterAt. The Interaction,
		/// Actor and Reason entries use the property name with an empty code and different flags.
		/// Extension is the only entry bound to KeyValueCodec.
		/// </summary>
		static EventProcessingStoppedData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(System.DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// Sets three fields only. ProxyClientId, SubmittedToRouterAt, Reason and Extension stay
		/// absent and read back as their NullValues defaults, and Contains returns false for them
		/// unless the lazy parser holds them.
		/// </summary>
		public EventProcessingStoppedData(System.DateTime eventTime,  InteractionProperties interaction,  ActorInfo actor): this()
		{
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}

		#region Public properties

		public override int ReferenceId
		{
			get
			{
				// Tested first because an unset key yields null, which cannot be unboxed to int.
				if(properties.Contains("ReferenceId"))
				{
					return (int) properties["ReferenceId"];
				}
				else return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int ProxyClientId
		{
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (int) properties["ProxyClientId"];
				}
				else return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ProxyClientId"] = value;
			}
		}
		public override System.DateTime EventTime
		{
			get
			{
				if(properties.Contains("EventTime"))
				{
					return (System.DateTime) properties["EventTime"];
				}
				else return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
			}
			set
			{
				properties["EventTime"] = value;
			}
		}
		public override System.DateTime SubmittedToRouterAt
		{
			get
			{
				// Unlike Extension, this getter never consults the lazy parser; the indexer is the
				// path that decodes a pending value for this name.
				if(properties.Contains("SubmittedToRouterAt"))
				{
					return (System.DateTime) properties["SubmittedToRouterAt"];
				}
				else return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
			}
			set
			{
				properties["SubmittedToRouterAt"] = value;
			}
		}
		public override InteractionProperties Interaction
		{
			get
			{
				if(properties.Contains("Interaction"))
				{
					return (InteractionProperties) properties["Interaction"];
				}
				else return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
			}
			set
			{
				properties["Interaction"] = value;
			}
		}
		public override ActorInfo Actor
		{
			get
			{
				if(properties.Contains("Actor"))
				{
					return (ActorInfo) properties["Actor"];
				}
				else return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
			}
			set
			{
				properties["Actor"] = value;
			}
		}
		public override ReasonInfo Reason
		{
			get
			{
				if(properties.Contains("Reason"))
				{
					return (ReasonInfo) properties["Reason"];
				}
				else return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set
			{
				properties["Reason"] = value;
			}
		}
		public override KeyValueCollection Extension
		{
			get
			{
				// Parses only when the parser still has the raw attribute and nothing is stored,
				// so an explicitly set value is kept as it is.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				
				// The second check covers a parse that stores nothing; the default is returned in
				// that case.
				if(properties.Contains("Extension"))
				{
					return (KeyValueCollection) properties["Extension"];
				}
				else return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extension"] = value;
			}
		}
		#endregion

		#region IDataSupport Members

		/// <summary>
		/// The same dictionary the getters read, not a copy.
		/// </summary>
		public IDictionary  Properties
		{
			get
			{
				return properties;
			}
		}
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		#region IEndpointSupport Members
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				// The getter goes through the base property and the setter writes the inherited
				// end_point field.
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion
		/// <summary>
		/// This method assigns a protocol description.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#region Custom properties for reference
		System.Collections.ArrayList packagers;
        public IList CustomPackagers
        {
            get { return packagers; }
        }
		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region IReferenceable Members

		public object RetrieveReference()
		{
			// The dictionary test keeps an unset reference as null instead of the int default the
			// getter would give; after UpdateReference(3) it returns 3.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
			
		public void UpdateReference(object reference)
		{
			// A null reference changes nothing; a non-int reference fails at the unboxing cast.
			if (reference == null)
			{
				return;
			}

			ReferenceId = (int)reference;
		}
		#endregion

		public override object this[string name]
		{
			get
			{
			// Stored entries are returned directly. A name pending in the lazy parser is parsed
			// first, and a name found nowhere returns null from the HybridDictionary.
			if (properties.Contains(name))
			{
				return properties[name];
			}
			if (lazyParser.HasAttribute(name))
			{
				lazyParser.Parse(name);
			}
			return properties[name];
			}
			set
			{
				// The setter handles only ReferenceId, ProxyClientId, EventTime,
				// SubmittedToRouterAt and Extension, casting each value so the wrong type throws.
				// Any other name returns without storing, so structured fields must be set through
				// their typed properties.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
					return;
				}
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int) value;
					return;
				}
				if (string.Compare(name, "EventTime") == 0)
				{
					properties[name] = (System.DateTime) value;
					return;
				}
				if (string.Compare(name, "SubmittedToRouterAt") == 0)
				{
					properties[name] = (System.DateTime) value;
					return;
				}
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection) value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Reports a field as present while it is still raw in the lazy parser, before any
			// decode has put it in properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#region ToString functions
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
