using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;



namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Wire event for agent logout. It has the same layout as the login event but no DonotDisturb
	/// or MediaList. Extension is the only lazily parsed attribute.
	/// </summary>
	[Serializable]
	internal sealed class EventAgentLogoutData : EventAgentLogout
		, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Attribute metadata shared by all instances and filled once by the static constructor.
		/// Keys must match the property keys.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Gets the lazy parser bound with the attributes of this instance
		/// </summary>
		public CodecLazyParser LazyParser 
		{ 
			get 
			{ 
				return lazyParser; 
			} 
		}

		/// <summary>
		/// Gets the symbolic description of the enum value from the current Enum Type
		/// </summary>
		/// <param name="enumType">Enum Type</param>
		/// <param name="val">Integer representation of the enum value</param>
		/// <returns>Symbolic description of the enum value</returns>
		public string GetEnumDescription(Type enumType,int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// Built in the parameterless constructor, which every other constructor chains to, so it
		/// is never null in getters.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// A missing key means the attribute is absent. Getters then return the NullValues default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		public EventAgentLogoutData()
		: base()
		{
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Null arguments are still stored, so Contains reports those keys as present.
		/// </summary>
		public EventAgentLogoutData(
				
				int proxyClientId,
				
				DateTime eventTime,
				
				KeyValueCollection extension,
				
				AgentDescription agentDescription,
				
				ActorInfo actor,
				
				ReasonInfo reason)
		: this()
		  {
			
			properties["ProxyClientId"] = proxyClientId;
			
			properties["EventTime"] = eventTime;
			
			properties["Extension"] = extension;
			
			properties["AgentDescription"] = agentDescription;
			
			properties["Actor"] = actor;
			
			properties["Reason"] = reason;
			
		}

		static EventAgentLogoutData()
		{
			attrsInfo = new Hashtable();
			
				attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2",false,false,true,false);
			
				attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51",false,false,true,false);
			
				// The wire ids match the login event for shared attributes. For example, EventTime
				// uses "9" and Extension uses "89".
				attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9",false,false,true,false);
			
				attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89",false,false,true,false);
			
				attrsInfo["AgentDescription"] = new AttributeInfo(typeof(AgentDescription), "AgentDescription", "",false,true);
			
				attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "",false,true);
			
				attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "",false,true);
			
		}

		/// <summary>
		/// Sets only the time, agent and actor. ProxyClientId, Reason and Extension stay absent.
		/// </summary>
		public EventAgentLogoutData(
				DateTime eventTime,
				
				AgentDescription agentDescription,
				
				ActorInfo actor)
		: this()
		  {
			
			properties["EventTime"] = eventTime;
			
			properties["AgentDescription"] = agentDescription;
			
			properties["Actor"] = actor;
			
		}
		[ProtocolAttribute("RefId", "attr_ref_id", typeof(int), "2")]
		public override int ReferenceId
		{
			get
			{
				
				if (properties.Contains("ReferenceId"))
				{
					return ((int)properties["ReferenceId"]);
				}
				// With no stored id this returns the int default. RetrieveReference checks the key
				// instead, so it can return null.
				return ((int)NullValues.GetDefault(typeof(int)));

				
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}


		[ProtocolAttribute("ProxyClientId", "attr_prxy_client_id", typeof(int), "51")]
		public override int ProxyClientId
		{
			get
			{
				
				if (properties.Contains("ProxyClientId"))
				{
					return ((int)properties["ProxyClientId"]);
				}
				return ((int)NullValues.GetDefault(typeof(int)));

				
			}
			set
			{
				properties["ProxyClientId"] = value;
			}
		}


		[ProtocolAttribute("EventTime", "attr_event_time", typeof(DateTime), "9")]
		public override DateTime EventTime
		{
			get
			{
				
				if (properties.Contains("EventTime"))
				{
					return ((DateTime)properties["EventTime"]);
				}
				return ((DateTime)NullValues.GetDefault(typeof(DateTime)));

				
			}
			set
			{
				properties["EventTime"] = value;
			}
		}


		[ProtocolAttribute("Extension", "attr_extension", typeof(KeyValueCollection), "89")]
		public override KeyValueCollection Extension
		{
			get
			{
				
					// Parses from the wire only if the value is not already in the table. A value
					// set by hand is never replaced.
					if (lazyParser.HasAttribute("Extension") && (!properties.Contains("Extension")))
					{
						lazyParser.Parse("Extension");
					}
					if (properties.Contains("Extension"))
					{
						return ((KeyValueCollection)properties["Extension"]);
					}
					return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));

				
			}
			set
			{
				properties["Extension"] = value;
			}
		}


		[ProtocolAttribute("AgentDescription", "AgentDescription", typeof(AgentDescription), "",false,false)]
		public override AgentDescription AgentDescription
		{
			get
			{
				
				if (properties.Contains("AgentDescription"))
				{
					return ((AgentDescription)properties["AgentDescription"]);
				}
				return ((AgentDescription)NullValues.GetDefault(typeof(AgentDescription)));

				
			}
			set
			{
				properties["AgentDescription"] = value;
			}
		}


		[ProtocolAttribute("Actor", "Actor", typeof(ActorInfo), "",false,false)]
		public override ActorInfo Actor
		{
			get
			{
				
				if (properties.Contains("Actor"))
				{
					return ((ActorInfo)properties["Actor"]);
				}
				return ((ActorInfo)NullValues.GetDefault(typeof(ActorInfo)));

				
			}
			set
			{
				properties["Actor"] = value;
			}
		}


		[ProtocolAttribute("Reason", "Reason", typeof(ReasonInfo), "",false,false)]
		public override ReasonInfo Reason
		{
			get
			{
				
				if (properties.Contains("Reason"))
				{
					return ((ReasonInfo)properties["Reason"]);
				}
				return ((ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo)));

				
			}
			set
			{
				properties["Reason"] = value;
			}
		}


		/// <summary>
		/// Gets the properties for all the attributes of this instance
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		/// <summary>
		/// Gets the AttributeInfo for all the attributes of this instance
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			// The getter reads the base property, while the setter writes the field directly.
			set { end_point = value; }
		}
		/// <summary>
		/// Sets the protocol description.
		/// </summary>
		/// <param name="pd">The protocol description.</param>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		/// <summary>
		/// Sets the protocol id.
		/// </summary>
		/// <param name="prot_id">The protocol id.</param>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		private ArrayList packagers;
		/// <summary>
		/// Gets the packagers if there are any custom attributes defined
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Gets the reference id.
		/// </summary>
		/// <returns>The reference id.</returns>
		public object RetrieveReference()
		{
			// Null, not 0, signals that no reference id is stored.
			if (!this.properties.Contains("ReferenceId"))
			{
				return null;
			}
			return this.ReferenceId;
		}

		/// <summary>
		/// Updates the reference id.
		/// </summary>
		/// <param name="reference">The reference id.</param>
		public void UpdateReference(object reference)
		{
			// Null leaves the id unchanged. Any non-null value must unbox to int.
			if (reference == null) 
			{
				return;
			}
			this.ReferenceId = ((int)reference);
		}

		/// <summary>
		/// Gets or sets the attribute by its name.
		/// </summary>
		/// <param name="name">The name of the attribute</param>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					// Unknown names are not parsed, so the read below returns null for them.
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
				}
				return properties[name];
			}
			set
			{
				
					// Only ReferenceId, ProxyClientId, EventTime and Extension can be set by name.
					// A wrong value type throws on the cast, and other names are ignored.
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
					if (string.Compare(name, "EventTime") == 0)
					{
						properties[name] = (DateTime)value;
						return;
					}
					if (string.Compare(name, "Extension") == 0)
					{
						properties[name] = (KeyValueCollection)value;
						return;
					}
				
			}
		}
		public override bool Contains(string name)
		{
			// Counts attributes still held by the parser, so true does not mean the value has been
			// parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance, with the option of hiding password.
		/// </summary>
		/// <param name="hide">if set to <c>true</c> [hide].</param>
		/// <param name="truncate">if set to <c>true</c> [turncate].</param>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
