/*
 * Represents one agent-login event whose attribute values live in a per-instance dictionary keyed
 * by attribute name, while a static table records each attribute's type, protocol name and id
 * string. Typed properties, the string indexer and the constructors all read and write that same
 * dictionary, so a value set one way is seen through the others. MediaList and Extension can be
 * left encoded and are decoded on first read through a lazy parser bound to this instance. An
 * attribute that is neither stored nor parseable reads as the NullValues default for its type.
 */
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
	/// Sealed concrete form of EventAgentLogin that adds the data, endpoint, protocol-id and
	/// reference interfaces on top of the abstract event.
	/// </summary>
	[Serializable]
	internal sealed class EventAgentLoginData : EventAgentLogin
		, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by every instance; AttrsInfo exposes it
		/// directly, so changes through that property affect all instances.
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
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// A key that is absent means the attribute was never set or parsed, which differs from a
		/// key that holds a default or null value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		public EventAgentLoginData()
		: base()
		{
			// The other constructors chain here through this(), so every instance has a parser
			// before any property is read.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Every argument is stored, even null ones, so Contains and RetrieveReference report these
		/// keys as present regardless of their values.
		/// </summary>
		public EventAgentLoginData(
				
				int proxyClientId,
				
				bool donotDisturb,
				
				KeyValueCollection mediaList,
				
				DateTime eventTime,
				
				KeyValueCollection extension,
				
				AgentDescription agentDescription,
				
				ActorInfo actor,
				
				ReasonInfo reason)
		: this()
		  {
			
			properties["ProxyClientId"] = proxyClientId;
			
			properties["DonotDisturb"] = donotDisturb;
			
			properties["MediaList"] = mediaList;
			
			properties["EventTime"] = eventTime;
			
			properties["Extension"] = extension;
			
			properties["AgentDescription"] = agentDescription;
			
			properties["Actor"] = actor;
			
			properties["Reason"] = reason;
			
		}

		/// <summary>
		/// ReferenceId, ProxyClientId, DonotDisturb and EventTime use plain AttributeInfo,
		/// MediaList and Extension pair their KeyValueCollection type with KeyValueCodec, and the
		/// three structured attributes have an empty id string and the shorter constructor form.
		/// </summary>
		static EventAgentLoginData()
		{
			attrsInfo = new Hashtable();
			
				attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2",false,false,true,false);
			
				attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51",false,false,true,false);
			
				attrsInfo["DonotDisturb"] = new AttributeInfo(typeof(bool), "attr_donot_disturb", "38",false,false,true,false);
			
				attrsInfo["MediaList"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_media_list", "40",false,false,true,false);
			
				attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9",false,false,true,false);
			
				attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89",false,false,true,false);
			
				attrsInfo["AgentDescription"] = new AttributeInfo(typeof(AgentDescription), "AgentDescription", "",false,true);
			
				attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "",false,true);
			
				attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "",false,true);
			
		}

		/// <summary>
		/// Only three keys are stored here, so ProxyClientId, DonotDisturb, MediaList, Extension
		/// and Reason read as defaults, and RetrieveReference returns null until ReferenceId is
		/// set.
		/// </summary>
		public EventAgentLoginData(
				DateTime eventTime,
				
				AgentDescription agentDescription,
				
				ActorInfo actor)
		: this()
		  {
			
			properties["EventTime"] = eventTime;
			
			properties["AgentDescription"] = agentDescription;
			
			properties["Actor"] = actor;
			
		}
		/// <summary>
		/// The protocol name "RefId" differs from the dictionary key "ReferenceId"; the getter and
		/// the indexer use the key.
		/// </summary>
		[ProtocolAttribute("RefId", "attr_ref_id", typeof(int), "2")]
		public override int ReferenceId
		{
			get
			{
				
				if (properties.Contains("ReferenceId"))
				{
					return ((int)properties["ReferenceId"]);
				}
				// An unset reference id reads as the int default, so a caller cannot tell it from
				// a stored value this way; RetrieveReference can.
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


		[ProtocolAttribute("DonotDisturb", "attr_donot_disturb", typeof(bool), "38")]
		public override bool DonotDisturb
		{
			get
			{
				
				if (properties.Contains("DonotDisturb"))
				{
					return ((bool)properties["DonotDisturb"]);
				}
				return ((bool)NullValues.GetDefault(typeof(bool)));

				
			}
			set
			{
				properties["DonotDisturb"] = value;
			}
		}


		[ProtocolAttribute("MediaList", "attr_media_list", typeof(KeyValueCollection), "40")]
		public override KeyValueCollection MediaList
		{
			get
			{
				
					// Decoding is skipped once the key is stored, so a value assigned through the
					// setter or an earlier parse is never overwritten by the encoded copy.
					if (lazyParser.HasAttribute("MediaList") && (!properties.Contains("MediaList")))
					{
						lazyParser.Parse("MediaList");
					}
					// The dictionary is checked again because this getter depends on Parse having
					// stored the decoded value there; if it did not, the default is returned.
					if (properties.Contains("MediaList"))
					{
						return ((KeyValueCollection)properties["MediaList"]);
					}
					return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));

				
			}
			set
			{
				properties["MediaList"] = value;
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
				
					// Follows the same parse-once order as MediaList: decode only when encoded
					// data exists and no value is stored yet.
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
		/// <summary>
		/// The getter reads the base class Endpoint, and the setter writes the base field end_point
		/// directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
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
			// Returning null keeps "never set" apart from a stored 0; for example, after the
			// three-argument constructor this returns null, and after UpdateReference(7) it
			// returns 7.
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
			// A null reference leaves any existing ReferenceId unchanged, so it can never clear
			// the value.
			if (reference == null) 
			{
				return;
			}
			// Unboxing requires a boxed int; any other boxed type throws InvalidCastException.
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
				// A stored value wins, so the lazy parser is consulted only for keys not yet in
				// the dictionary.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
				}
				// For a name that is neither stored nor parseable, this dictionary lookup yields
				// null instead of throwing.
				return properties[name];
			}
			set
			{
				
					// The matching is case-sensitive and covers only six names; any other name,
					// including AgentDescription, Actor and Reason, returns without a change. The
					// casts throw InvalidCastException for a wrong type, and
					// NullReferenceException when null is given for ReferenceId, ProxyClientId,
					// DonotDisturb or EventTime.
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
					if (string.Compare(name, "DonotDisturb") == 0)
					{
						properties[name] = (bool)value;
						return;
					}
					if (string.Compare(name, "MediaList") == 0)
					{
						properties[name] = (KeyValueCollection)value;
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
			// This is true for attributes that are still encoded and unparsed, so it can return
			// true even while Properties lacks the key.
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
			// The instance itself is passed to the helper, so the output reflects the same
			// attribute data that Properties and AttrsInfo expose.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
