/*
 * Holds the fields of one event in a per-instance dictionary keyed by property name, with typed
 * overrides of the base event class reading and writing that dictionary. A static table, shared by
 * every instance, maps each property name to its attribute metadata. A lazy parser built in the
 * default constructor can fill absent values on demand, but only the Extension getter, the string
 * indexer and Contains consult it. The other typed getters return the NullValues default for an
 * absent key. The remaining members expose the dictionary, the metadata table and the endpoint,
 * protocol-description and protocol-id settings through the implemented interfaces.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    #region EventDoNotDisturbOffData
	
	[Serializable]
	internal sealed class EventDoNotDisturbOffData : EventDoNotDisturbOff, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, 
									IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Filled once by the static constructor and shared by all instances. Maps each property
		/// name to its AttributeInfo and is returned as is by AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Built with this instance as its target, so Parse(name) can place a decoded value in
		/// properties. It is readonly, so the other constructors chain to the default one with
		/// this().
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

		public EventDoNotDisturbOffData()
		{
		    lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores every argument, nulls included, so Contains reports all six names as present
		/// afterwards.
		/// </summary>
		public EventDoNotDisturbOffData(Int32 proxyClientId, DateTime eventTime, 
				AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["EventTime"] = eventTime;
			properties["AgentDescription"] = agentDescription;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}
		
		#endregion
		#region Static constructor

		static EventDoNotDisturbOffData()
		{
			attrsInfo = new Hashtable();
			// Entries with an attr_ name and an id string use the seven-argument overload. The
			// last three register the property name itself with an empty id.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["AgentDescription"] = new AttributeInfo(typeof(AgentDescription), "AgentDescription", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}
		
		#endregion

		#region Custom constructors
		
		/// <summary>
		/// Sets only three properties. ProxyClientId, Reason and Extension stay absent, so
		/// ProxyClientId then reads as NullValues.GetDefault(typeof(Int32)). RetrieveReference
		/// returns null until ReferenceId is set.
		/// </summary>
		public EventDoNotDisturbOffData(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor) : this()
		{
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
				// An absent key yields the NullValues default rather than throwing. Unlike
				// Extension, this getter never asks the lazy parser.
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
				// Parses only when the parser holds Extension and the dictionary does not, so a
				// value that was set or parsed earlier is not overwritten. If Parse leaves the key
				// absent, the default is returned.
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
				// Writes the base field directly, while the getter reads back through the base
				// Endpoint property.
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
			// Returning null lets a caller tell an unset ReferenceId apart from a stored zero;
			// otherwise the value comes back as a boxed Int32.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// A null leaves any stored ReferenceId as it was. A non-Int32 object throws on the
			// unboxing cast.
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
				// Stored values win, and the parser is tried only for absent names. A name that is
				// neither stored nor parsed returns null, because HybridDictionary yields null for
				// an absent key.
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
				// String.Compare is case-sensitive, so "eventtime" matches no branch. Only these
				// four names are written. AgentDescription, Actor, Reason and any other name fall
				// through and store nothing, and a wrongly typed value or a null for an Int32 or
				// DateTime throws on its cast.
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
			// True also for a name that only the parser could still supply.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
		/// <summary>
		/// Instance field initializers run before any constructor body, so the constructors can
		/// write here even though the declaration comes last.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
	}
	#endregion
}
