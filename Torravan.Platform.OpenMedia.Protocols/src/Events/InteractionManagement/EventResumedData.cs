/*
 * Carries the data of an event sent when an interaction resumes: proxy client id, extension data,
 * event time, and the interaction and actor structures. Every value sits in one name-keyed
 * dictionary shared by the typed properties, the string indexer and the Properties view, while a
 * static table describes each attribute for encoding. Only Extension is decoded lazily through the
 * parser; the other getters read the dictionary and return the NullValues default for their type
 * when a name is absent.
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
	/// Auto-generated class that encapsulates EventResumed message data
	/// </summary>
	[Serializable]
	internal sealed class EventResumedData: EventResumed, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Auxiliary attributes
	
		/// <summary>
		/// Static and shared across instances; holds six descriptors, of which Interaction and
		/// Actor are the structured entries without an id string.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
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
		public EventResumedData(): base()
		{
			// Bound to this instance; the five-argument constructor runs this first through
			// this(), so the parser is ready before any value is stored.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Auto-generated ctor for ExtendedRequest data container.
		/// Initialize all fields with specified values.
		/// </summary>
		public EventResumedData(System.Int32 proxyClientId, Torravan.Platform.Commons.Collections.KeyValueCollection extension, System.DateTime eventTime, InteractionProperties interaction, ActorInfo actor): this()
		{
			// Arguments are stored unconditionally, nulls included, which makes Contains true for
			// all five names; ReferenceId is not among them.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}

		#endregion

		#region Descriptions
	
		static EventResumedData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
			// Interaction and Actor use the five-argument AttributeInfo form with an empty id
			// string, unlike the four wire attributes above.
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
		}

		/// <summary>
        /// Object representation of attribute ReferenceId (System.Int32, attr_ref_id, DefaultAttrsIDs.Attr_ref_id = 2)
		/// </summary>
		public override System.Int32 ReferenceId
		{ 
			get
			{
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
				// Skips parsing when a value is already stored, so a value set locally is not
				// replaced by one decoded by the parser.
				if(lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}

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
		
		/// <summary>
		/// Like Interaction, Actor has no lazy-parse step and is present only once assigned through
		/// the constructor, this setter or Properties.
		/// </summary>
		public override ActorInfo Actor	
		{ 
			get
			{
				if(properties.Contains("Actor"))
				{
					return (ActorInfo)properties["Actor"];
				}

				return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
			}
			
			set
			{
				properties["Actor"] = value;
			}
		} 
		#endregion

		#region IDataSupport Members
		
		/// <summary>
		/// Storage for object attributes
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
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

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			// Reads go through the inherited Endpoint property; writes assign the inherited
			// end_point field.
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
		/// Returns null when no id was stored, separating that case from an id equal to the int
		/// default the getter would report.
		/// </summary>
		public object RetrieveReference()
		{
			if (properties.Contains("ReferenceId"))
				return ReferenceId;
			else
				return null;
		}

		/// <summary>
		/// Null is ignored and keeps any earlier id; other values must be a boxed int, so
		/// UpdateReference(3) sets ReferenceId to 3 while UpdateReference(3L) throws
		/// InvalidCastException.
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
		/// Returns a stored value first; otherwise asks the parser to decode the name and reads the
		/// dictionary again, giving null for a name that is neither stored nor parsable.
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
				// Only ReferenceId, ProxyClientId, Extension and EventTime are accepted, each cast
				// to its declared type; assigning Interaction or Actor here matches no case and
				// stores nothing.
				if (String.Compare(name, "ReferenceId" ) == 0)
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
		
				if (String.Compare(name, "EventTime" ) == 0)
				{
					properties[name] = (System.DateTime)value;
					return;
				}  
			}
		}
		
		/// <summary>
		/// Combines stored names with names the parser still holds, so an unparsed Extension counts
		/// as present.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
        public override string ToString(bool hide, bool truncate)
        {
            // Output comes from ToStringHelper using this instance and the given hide and truncate
            // flags.
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
	}

	#endregion
}
