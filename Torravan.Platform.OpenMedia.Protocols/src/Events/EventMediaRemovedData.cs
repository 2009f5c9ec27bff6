/*
 * Stores the fields of one media-related event in a per-instance HybridDictionary keyed by
 * property name, with typed overrides of the base event class on top of it. A static table holds
 * attribute metadata for eight property names and is shared by all instances. A lazy parser,
 * created in the default constructor with this instance as its target, can supply absent values,
 * but only the Extension getter, the string indexer and Contains consult it. Other typed getters
 * return the NullValues default for an absent key. Interface members expose the dictionary and
 * table and accept endpoint, protocol-description and protocol-id values.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    #region EventMediaRemovedData
	
	[Serializable]
	internal sealed class EventMediaRemovedData : EventMediaRemoved, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, 
									IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and returned by AttrsInfo to every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Given this instance so that Parse(name) can store into properties. The full and custom
		/// constructors chain to the default one, which is the only place it is assigned.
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

		public EventMediaRemovedData()
		{
		    lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Every argument is stored, even a null, so all seven names count as present afterwards.
		/// </summary>
		public EventMediaRemovedData(Int32 proxyClientId, String mediaTypeName, 
				DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["MediaTypeName"] = mediaTypeName;
			properties["EventTime"] = eventTime;
			properties["AgentDescription"] = agentDescription;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}
		
		#endregion
		#region Static constructor

		static EventMediaRemovedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			// Unlike the media-added event data, there is no MediaTypeState entry, so the indexer
			// setter and typed properties cover only MediaTypeName for media.
			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(String), "attr_media_type_name", "39", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// The last three use the five-argument overload, with the name itself and an empty id
			// string.
			attrsInfo["AgentDescription"] = new AttributeInfo(typeof(AgentDescription), "AgentDescription", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}
		
		#endregion

		#region Custom constructors
		
		/// <summary>
		/// Leaves ProxyClientId, Reason and Extension unset. For example, new
		/// EventMediaRemovedData("email", t, desc, actor) then reports ProxyClientId as the
		/// NullValues default for Int32, and RetrieveReference returns null.
		/// </summary>
		public EventMediaRemovedData(String mediaTypeName, 
				DateTime eventTime, AgentDescription agentDescription, ActorInfo actor) : this()
		{
			properties["MediaTypeName"] = mediaTypeName;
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
				// Absent keys give the NullValues default. The lazy parser is not asked, so a
				// value it holds for ReferenceId stays invisible here.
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
				// Parses only if the parser has Extension and the dictionary lacks it, so a set or
				// previously parsed value is kept. If Parse stores nothing, the default is
				// returned.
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
				// Assigns the base field directly, while the getter goes through the base Endpoint
				// property.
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
			// Null means no ReferenceId was stored, distinct from a stored zero.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// A null reference is ignored, and anything other than a boxed Int32 throws on the
			// cast.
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
				// The dictionary is checked first, and the parser runs only for absent names it
				// holds. A name that is still absent returns null, because HybridDictionary does
				// so for an absent key.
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
				// Case-sensitive checks for five names, each cast to its type, so a wrong type
				// throws, as does a null for an Int32 or DateTime. AgentDescription, Actor, Reason
				// and other names match nothing and nothing is stored.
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
			// Also true for a name the parser holds but has not yet written into properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
		/// <summary>
		/// Field initializers run before constructor bodies, so this is ready when the constructors
		/// write to it.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
	}
	#endregion
}
