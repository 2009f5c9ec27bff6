/*
 * Holds the attribute values of one custom-reporting event in a name-keyed dictionary and exposes
 * them through typed property overrides, a string indexer and the IDataSupport, IReferenceable and
 * endpoint interfaces. A static table, filled once and shared by every instance, describes each
 * attribute's type, wire name and id string. Extension and EventContent are the only attributes
 * whose getters ask the lazy parser to decode a pending value before reading the dictionary. Every
 * other getter reads the dictionary alone and falls back to NullValues.GetDefault for its type.
 * Values set in the constructor, through a property or through the indexer all land in the same
 * dictionary.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement
{
	#region Standart methods for ExtendedRequest data container

	/// <summary>
	/// Auto-generated class that encapsulates EventCustomReporting message data
	/// </summary>
	[Serializable]
	internal sealed class EventCustomReportingData: EventCustomReporting, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Auxiliary attributes
	
		/// <summary>
		/// Shared by all instances and keyed by the same names used in properties; the static
		/// constructor fills it before any instance exists, so AttrsInfo never sees a partly built
		/// table.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Created over this instance in the parameterless constructor and consulted by Contains,
		/// the indexer and the KeyValueCollection getters when a name is not yet in properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
	    private ArrayList packagers;
	    public CodecLazyParser LazyParser
	    {
	        get { return lazyParser; }
	    }
	    public string GetEnumDescription(Type enumType, int val)
	    {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
	    }
		#endregion

		#region Ctor(s)

		/// <summary>
		/// Empty ctor. Initialize all its attributes with default values.
		/// When using this ctor user is supposed to initialize required attributes manually before sending
		/// </summary>
		public EventCustomReportingData(): base()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Auto-generated ctor for ExtendedRequest data container.
		/// Initialize all fields with specified values.
		/// </summary>
		public EventCustomReportingData(System.Int32 customEventId, System.Int32 proxyClientId, Torravan.Platform.Commons.Collections.KeyValueCollection extension, System.String mediaTypeName, Torravan.Platform.Commons.Collections.KeyValueCollection eventContent, System.DateTime eventTime, InteractionProperties interaction, PartyInfo party, ReasonInfo reason): this()
		{
			// Each argument is stored as given, null included, so Contains is true for all nine
			// names afterwards; ReferenceId is not set here and stays absent, so RetrieveReference
			// returns null for a freshly built event.
			properties["CustomEventId"] = customEventId;
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["MediaTypeName"] = mediaTypeName;
			properties["EventContent"] = eventContent;
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Party"] = party;
			properties["Reason"] = reason;
		}

		#endregion

		#region Descriptions
	
		/// <summary>
		/// Runs once per type before first use; the seven wire attributes carry a wire name and id
		/// string, while Interaction, Party and Reason use the five-argument form with an empty id
		/// string.
		/// </summary>
		static EventCustomReportingData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["CustomEventId"] = new AttributeInfo(typeof(System.Int32), "attr_custom_eventid", "151", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(System.String), "attr_media_type_name", "39", false, false, true, false);
			attrsInfo["EventContent"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_event_content", "152", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Party"] = new AttributeInfo(typeof(PartyInfo), "Party", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
        /// Object representation of attribute ReferenceId (System.Int32, attr_ref_id, DefaultAttrsIDs.Attr_ref_id = 2)
		/// </summary>
		public override System.Int32 ReferenceId
		{ 
			get
			{
				// When the key is absent the NullValues default is returned instead, so a read
				// never throws for a missing id; use RetrieveReference or Contains to tell an
				// unset id from one explicitly set to that default.
				if(properties.Contains("ReferenceId"))
				{
					return (System.Int32)properties["ReferenceId"];
				}

				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute CustomEventId (System.Int32, attr_custom_eventid, DefaultAttrsIDs.Attr_custom_eventid = 151)
		/// </summary>
		public override System.Int32 CustomEventId
		{ 
			get
			{
				if(properties.Contains("CustomEventId"))
				{
					return (System.Int32)properties["CustomEventId"];
				}

				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			
			set
			{
				properties["CustomEventId"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute ProxyClientId (System.Int32, attr_prxy_client_id, DefaultAttrsIDs.Attr_prxy_client_id = 51)
		/// </summary>
		public override System.Int32 ProxyClientId
		{ 
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (System.Int32)properties["ProxyClientId"];
				}

				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			
			set
			{
				properties["ProxyClientId"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute Extension (Torravan.Platform.Commons.Collections.KeyValueCollection, attr_extension, DefaultAttrsIDs.Attr_extension = 89)
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension	
		{ 
			get
			{
				// Decodes only if the parser still holds the attribute and nothing is stored yet,
				// so a value set through the setter or constructor is not replaced by parsing.
				if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}

				// Checked again after parsing: if Parse stored the value it is returned here,
				// otherwise the KeyValueCollection default from NullValues is.
				if(properties.Contains("Extension"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
				}

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			
			set
			{
				properties["Extension"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute MediaTypeName (System.String, attr_media_type_name, DefaultAttrsIDs.Attr_media_type_name = 39)
		/// </summary>
		public override System.String MediaTypeName
		{ 
			get
			{
				if(properties.Contains("MediaTypeName"))
				{
					return (System.String)properties["MediaTypeName"];
				}

				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			
			set
			{
				properties["MediaTypeName"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute EventContent (Torravan.Platform.Commons.Collections.KeyValueCollection, attr_event_content, DefaultAttrsIDs.Attr_event_content = 152)
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection EventContent	
		{ 
			get
			{
				if(lazyParser.HasAttribute("EventContent") && !properties.Contains("EventContent"))
				{
					lazyParser.Parse("EventContent");
				}

				if(properties.Contains("EventContent"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["EventContent"];
				}

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			
			set
			{
				properties["EventContent"] = value;
			}
		}
		
		/// <summary>
        /// Object representation of attribute EventTime (System.DateTime, attr_event_time, DefaultAttrsIDs.Attr_event_time = 9)
		/// </summary>
		public override System.DateTime EventTime
		{ 
			get
			{
				if(properties.Contains("EventTime"))
				{
					return (System.DateTime)properties["EventTime"];
				}

				return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
			}
			
			set
			{
				properties["EventTime"] = value;
			}
		}
		
		/// <summary>
		/// Interaction, Party and Reason have no lazy-parse step; they are read only from
		/// properties, so they are present only after being assigned.
		/// </summary>
		public override InteractionProperties Interaction	
		{ 
			get
			{
				if(properties.Contains("Interaction"))
				{
					return (InteractionProperties)properties["Interaction"];
				}

				return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
			}
			
			set
			{
				properties["Interaction"] = value;
			}
		} 
		
		public override PartyInfo Party	
		{ 
			get
			{
				if(properties.Contains("Party"))
				{
					return (PartyInfo)properties["Party"];
				}

				return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
			}
			
			set
			{
				properties["Party"] = value;
			}
		} 
		
		public override ReasonInfo Reason	
		{ 
			get
			{
				if(properties.Contains("Reason"))
				{
					return (ReasonInfo)properties["Reason"];
				}

				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			
			set
			{
				properties["Reason"] = value;
			}
		} 
		#endregion

		#region IDataSupport Members
		
		/// <summary>
		/// Storage for object attributes
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it skip the casts the indexer
		/// setter applies.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}
        
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion

		#region IEndpointSupport Members

		/// <summary>
		/// Explicit implementation: reads go through the inherited Endpoint property, while writes
		/// set the inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }

		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }		

        public IList CustomPackagers
        {
            get { return packagers; }
        }

		#endregion

		#region IReferenceable Members

		/// <summary>
		/// Returns the boxed id only when ReferenceId was actually stored; null signals that no
		/// reference was assigned, which the ReferenceId getter alone cannot show because it
		/// returns a default.
		/// </summary>
		public object RetrieveReference()
		{
			if (properties.Contains("ReferenceId"))
				return ReferenceId;
			else
				return null;
		}

		/// <summary>
		/// A null reference is ignored and leaves any stored id in place; any other object is
		/// unboxed to int, so a boxed long or a string throws InvalidCastException. Example:
		/// UpdateReference(7) stores 7, after which RetrieveReference returns 7.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}
		#endregion	

		#region Accessor to properties
		
		/// <summary>
		/// Getter order: a stored value wins; otherwise the parser decodes the name if it holds it,
		/// and the dictionary is read again. For a name neither stored nor parsable, the
		/// HybridDictionary indexer yields null rather than throwing.
		/// </summary>
		public override object this[string name]
        {
			get
			{
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}
			
			set
			{
				// Setter: names are matched case-sensitively against the seven wire attributes and
				// the value is cast to that attribute's type, so a wrong type throws
				// InvalidCastException and null throws for the Int32 and DateTime cases. Names
				// matching none, Interaction, Party and Reason included, fall through without
				// storing anything.
				if (String.Compare(name, "ReferenceId" ) == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}  
		
				if (String.Compare(name, "CustomEventId" ) == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}  
		
				if (String.Compare(name, "ProxyClientId" ) == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}  
		
				if (String.Compare(name, "Extension" ) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}  
		
				if (String.Compare(name, "MediaTypeName" ) == 0)
				{
					properties[name] = (System.String)value;
					return;
				}  
		
				if (String.Compare(name, "EventContent" ) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}  
		
				if (String.Compare(name, "EventTime" ) == 0)
				{
					properties[name] = (System.DateTime)value;
					return;
				}  
			}
		}
		
		/// <summary>
		/// True for a value already stored or one the parser can still decode, so Contains can be
		/// true while Properties does not yet hold the key.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
        /// <summary>
        /// Formatting is delegated to ToStringHelper with the hide and truncate flags passed
        /// through unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
	}

	#endregion
}
