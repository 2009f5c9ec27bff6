/*
 * Keeps the fields of one media-related event in a per-instance dictionary keyed by property name,
 * and typed overrides of the base event class read and write it. All instances share a static
 * table that maps each of the nine property names to attribute metadata. A lazy parser, built in
 * the default constructor and pointed at this instance, decodes absent values on request. Only the
 * Extension getter, the string indexer and Contains call it. Every other typed getter falls back
 * to NullValues.GetDefault when its key is absent. Interface members hand out the dictionary and
 * metadata table and accept endpoint, protocol-description and protocol-id settings.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    #region EventMediaAddedData
	
	[Serializable]
	internal sealed class EventMediaAddedData : EventMediaAdded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, 
									IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static and filled once, so all instances return this same table from AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Takes this instance in its constructor so that Parse(name) can write a decoded value
		/// into properties. Being readonly, it is set only in the default constructor, which the
		/// other two reach via this().
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		
		public String GetEnumDescription(Type enumType, Int32 val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		#region Public constructors

		public EventMediaAddedData()
		{
		    lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Writes all eight arguments, nulls included, so each of these names counts as present in
		/// Contains and the getters return the stored value, even a null.
		/// </summary>
		public EventMediaAddedData(Int32 proxyClientId, String mediaTypeName, MediaState mediaTypeState, 
				DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["MediaTypeName"] = mediaTypeName;
			properties["MediaTypeState"] = mediaTypeState;
			properties["EventTime"] = eventTime;
			properties["AgentDescription"] = agentDescription;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}
		
		#endregion
		#region Static constructor

		static EventMediaAddedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			// MediaTypeName and MediaTypeState are the two entries here beyond those of the other
			// event data classes in this namespace. Each carries its own attr_ name and id string.
			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(String), "attr_media_type_name", "39", false, false, true, false);
			attrsInfo["MediaTypeState"] = new AttributeInfo(typeof(MediaState), "attr_media_type_state", "71", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// These three use the five-argument overload, with the property name as the second
			// argument and an empty id.
			attrsInfo["AgentDescription"] = new AttributeInfo(typeof(AgentDescription), "AgentDescription", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}
		
		#endregion

		#region Custom constructors
		
		/// <summary>
		/// Leaves ProxyClientId, Reason and Extension absent. For example, after new
		/// EventMediaAddedData("email", state, t, desc, actor), ProxyClientId reads as the
		/// NullValues default for Int32, and Contains("Extension") is true only if the parser holds
		/// Extension.
		/// </summary>
		public EventMediaAddedData(String mediaTypeName, MediaState mediaTypeState, 
				DateTime eventTime, AgentDescription agentDescription, ActorInfo actor) : this()
		{
			properties["MediaTypeName"] = mediaTypeName;
			properties["MediaTypeState"] = mediaTypeState;
			properties["EventTime"] = eventTime;
			properties["AgentDescription"] = agentDescription;
			properties["Actor"] = actor;
		}
		#endregion
		#region IDataSupport implementation

		public override Int32 ReferenceId
		{
			get
			{
				// Falls back to the NullValues default when the key is absent and does not consult
				// the lazy parser.
				return properties.Contains("ReferenceId") ? (Int32)properties["ReferenceId"] : (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		public override Int32 ProxyClientId
		{
			get
			{
				return properties.Contains("ProxyClientId") ? (Int32)properties["ProxyClientId"] : (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["ProxyClientId"] = value;
			}
		}
		
		public override String MediaTypeName
		{
			get
			{
				return properties.Contains("MediaTypeName") ? (String)properties["MediaTypeName"] : (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties["MediaTypeName"] = value;
			}
		}
		
		public override MediaState MediaTypeState
		{
			get
			{
				// The stored object is unboxed to MediaState, so a value stored under this key
				// through Properties with another type throws here.
				return properties.Contains("MediaTypeState") ? (MediaState)properties["MediaTypeState"] : (MediaState)NullValues.GetDefault(typeof(MediaState));
			}
			set
			{
				properties["MediaTypeState"] = value;
			}
		}
		
		public override DateTime EventTime
		{
			get
			{
				return properties.Contains("EventTime") ? (DateTime)properties["EventTime"] : (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set
			{
				properties["EventTime"] = value;
			}
		}
		
		public override AgentDescription AgentDescription
		{
			get
			{
				return properties.Contains("AgentDescription") ? (AgentDescription)properties["AgentDescription"] : (AgentDescription)NullValues.GetDefault(typeof(AgentDescription));
			}
			set
			{
				properties["AgentDescription"] = value;
			}
		}
		
		public override ActorInfo Actor
		{
			get
			{
				return properties.Contains("Actor") ? (ActorInfo)properties["Actor"] : (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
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
				return properties.Contains("Reason") ? (ReasonInfo)properties["Reason"] : (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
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
				// The parse runs at most once per absent value: when the dictionary already holds
				// Extension, whether set or parsed earlier, the stored value is returned
				// unchanged. If parsing stores nothing, the NullValues default comes back.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
							
				return properties.Contains("Extension") ? (KeyValueCollection)properties["Extension"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
	        set
	        {
				properties["Extension"] = value;
	        }
		}
		
		/// <summary>
		/// Returns the live dictionary, so a caller's writes change what every getter returns.
		/// </summary>
		public IDictionary Properties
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
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				// Sets the base field directly, and the getter returns the base Endpoint property.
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
		#endregion
		#region CustomPackagers support
		
		private System.Collections.ArrayList packagers = null;
		
		public IList CustomPackagers
		{
			get
			{ 
				return packagers;
			}
		}
		#endregion
		#region IReferenceable implementation

		public object RetrieveReference()
		{
			// Null signals that no ReferenceId was ever stored, which differs from a stored zero.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// Null is ignored, and any other value must be a boxed Int32 or the cast throws.
			if (reference == null)
			{
				return;
			}
	
			ReferenceId = (Int32)reference;
		}
		#endregion
	    #region IDataSupport implementation
		
		public override Object this[String name]
		{
			get
			{
				// A stored value is returned without touching the parser. For other names the
				// parser runs only if it holds the name, and the result is null when nothing was
				// stored, since HybridDictionary returns null for an absent key.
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
				// Case-sensitive matches for six names, each cast to its declared type, so an
				// Int32, DateTime or MediaState null or a wrong type throws. AgentDescription,
				// Actor, Reason and unknown names match nothing and the call changes nothing.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				
				if (String.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				
				if (String.Compare(name, "MediaTypeName") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				
				if (String.Compare(name, "MediaTypeState") == 0)
				{
					properties[name] = (MediaState)value;
					return;
				}
				
				if (String.Compare(name, "EventTime") == 0)
				{
					properties[name] = (DateTime)value;
					return;
				}
				
				if (String.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}
		
		public override bool Contains(String name)
		{
			// Counts a name as present when the parser could supply it, even before it is parsed
			// into properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
		/// <summary>
		/// Initialized before any constructor body runs, so the constructors can fill it although
		/// it is declared at the end.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
	}
	#endregion
}
