/*
 * Defines four campaign request messages: register, unregister, force-unload and complete. Each
 * pairs its abstract base with a per-instance dictionary that holds every attribute value. Values
 * reach that dictionary from the value constructor, the typed setters, the string indexer, or a
 * codec lazy parser that can decode an attribute the first time it is read. A static table in each
 * class maps the same string keys to wire attribute names, tag strings and codec info. Hooks for
 * reference id, endpoint, protocol description and protocol id let the surrounding framework stamp
 * routing data onto a message. The four classes have the same layout and attribute entries and
 * differ only in base type.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
}namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	/// <summary>
	/// Register-campaign request. Attribute values live in the properties dictionary rather than in
	/// fields, so the typed properties, the indexer, IDataSupport consumers and the lazy parser all
	/// share one store.
	/// </summary>
	[global::System.Serializable]

internal sealed class RequestRegisterCampaignData : RequestRegisterCampaign, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Static and shared by every instance. It maps each property key to its wire attribute
		/// name, tag string and flags, and AttrsInfo exposes it. Its keys must match the strings
		/// used with properties, or lookups by name miss.
		/// </summary>
		private static readonly global::System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor with this instance, so it can work against this
		/// object's attribute data.
		/// </summary>
		private readonly global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private global::System.Collections.ArrayList packagers;
		#region IDataSupport Members
		public global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		#endregion
		#region IProtocolDescriptionSupport Members
		/// <summary>
		/// Enum text comes from the outbound server's shared description lookup and does not depend
		/// on this instance.
		/// </summary>
		public string GetEnumDescription(global::System.Type enumType, int val)
		{
			return global::Torravan.Platform.Outbound.Protocols.OutboundServer.OutboundServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		/// <summary>
		/// HybridDictionary keeps a small list while it holds few entries and moves to a hashtable
		/// as it grows. Reading a missing key returns null, which the indexer getter passes
		/// straight through.
		/// </summary>
		private readonly global::System.Collections.IDictionary properties = new global::System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// The value constructor chains here, so the lazy parser exists however the message is
		/// built.
		/// </summary>
		public RequestRegisterCampaignData() : base()
		{
			this.lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores four values but leaves ReferenceId absent, so RetrieveReference returns null
		/// until a reference is set. A null requestProperties is stored as a real entry, so
		/// Contains reports it and the RequestProperties getter returns null without calling the
		/// parser.
		/// </summary>
		public RequestRegisterCampaignData(int campaignId, int groupId, int sessionId, global::Torravan.Platform.Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["RequestProperties"] = requestProperties;
		}
		
		/// <summary>
		/// Runs once per type, before first use. RequestProperties gets a CodecAttributeInfo bound
		/// to KeyValueCodec so its nested collection has a dedicated codec; the int attributes use
		/// plain AttributeInfo.
		/// </summary>
		static RequestRegisterCampaignData()
		{
			attrsInfo = new global::System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["CampaignId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["SessionId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
			attrsInfo["RequestProperties"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
		}
		
		#region IAttributes Members
		public override int ReferenceId
		{
			get
			{
				// A missing key falls back to the NullValues default for int instead of throwing.
				// This getter never calls the lazy parser, so an int still pending in the parser
				// reads as the default here, while the indexer would decode it.
				return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				// Overwrites any earlier value, including one stored by the parser.
				properties["ReferenceId"] = value;
			}
		}
		public override int CampaignId
		{
			get
			{
				return properties.Contains("CampaignId") ? (int) properties["CampaignId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CampaignId"] = value;
			}
		}
		public override int GroupId
		{
			get
			{
				return properties.Contains("GroupId") ? (int) properties["GroupId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["GroupId"] = value;
			}
		}
		public override int SessionId
		{
			get
			{
				return properties.Contains("SessionId") ? (int) properties["SessionId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionId"] = value;
			}
		}
		public override global::Torravan.Platform.Commons.Collections.KeyValueCollection RequestProperties
		{
			get
			{
				// Decodes only when the parser still holds the attribute and nothing is stored
				// yet. A value the caller set, even null, is never replaced by parsed data.
				if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
				{
					lazyParser.Parse("RequestProperties");
				}
				// Reads the dictionary again after parsing. If Parse stored nothing, the result is
				// the NullValues default for the collection type.
				return properties.Contains("RequestProperties") ? (global::Torravan.Platform.Commons.Collections.KeyValueCollection) properties["RequestProperties"] : (global::Torravan.Platform.Commons.Collections.KeyValueCollection) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["RequestProperties"] = value;
			}
		}
		#endregion
		#region IDataSupport Members
		/// <summary>
		/// Returns the live dictionary rather than a copy. Writes made through it skip the
		/// indexer's key checks and casts.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		/// <summary>
		/// Returns the static table, so any change to it reaches every message of this type.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion
		#region IEndpointSupport members
		/// <summary>
		/// Explicit implementation. The getter reads base Endpoint, and this setter writes the base
		/// field end_point directly; it is reachable only through an IEndpointSupport reference.
		/// </summary>
		global::Torravan.Platform.Commons.Protocols.Endpoint global::Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion
		#region IProtocolDescriptionSupport members
		/// <summary>
		/// Stores the description in the base field protocolDescr, replacing any earlier one.
		/// </summary>
		public void SetProtocolDescription(global::Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		#region IUpdatableProtocolId members
		/// <summary>
		/// Overwrites the base field protId with the given id.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Returns null when no ReferenceId was ever stored, which keeps "never set" apart from a
		/// stored 0. Otherwise it returns the boxed int.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		/// <summary>
		/// A null reference leaves the stored id unchanged. A boxed int 5 sets ReferenceId to 5,
		/// while a boxed long 5 fails the unboxing cast with InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}
		
		public override object this[string name]
		{
			get
			{
				// A stored value wins over the parser, even a stored null.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// Unlike the typed int getters, this path asks the parser about every name before
				// the final read.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// If the key is still absent, because the name is unknown or Parse stored nothing,
				// the dictionary returns null, not the NullValues default.
				return properties[name];
			}
			set
			{
				// Only the five known names are stored, and any other name is ignored without
				// error. The match is case-sensitive, so "campaignid" is dropped.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					// Unboxing cast: a null value throws NullReferenceException, and a boxed type
					// other than int throws InvalidCastException.
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "GroupId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "SessionId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "RequestProperties") == 0)
				{
					// Reference cast, so null is stored as-is and an object of another type throws
					// InvalidCastException.
					properties[name] = (global::Torravan.Platform.Commons.Collections.KeyValueCollection) value;
				}
			}
		}
		
		/// <summary>
		/// Also true for attributes the parser still holds but has not decoded yet.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		/// <summary>
		/// Formatting is delegated to ToStringHelper with this instance; hide and truncate pass
		/// through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return global::Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// Unregister-campaign request with the same dictionary-backed layout, constructors and
	/// attribute entries as the register request. Each class keeps its own copy of the key strings
	/// and attribute table, so an edit to one is not picked up by the others.
	/// </summary>
	[global::System.Serializable]

internal sealed class RequestUnregisterCampaignData : RequestUnregisterCampaign, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// A separate static table from the register request's, even though the entries match.
		/// </summary>
		private static readonly global::System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Built with this instance in the parameterless constructor, so on-demand decoding works
		/// against this object's data.
		/// </summary>
		private readonly global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private global::System.Collections.ArrayList packagers;
		#region IDataSupport Members
		public global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		#endregion
		#region IProtocolDescriptionSupport Members
		public string GetEnumDescription(global::System.Type enumType, int val)
		{
			return global::Torravan.Platform.Outbound.Protocols.OutboundServer.OutboundServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		private readonly global::System.Collections.IDictionary properties = new global::System.Collections.Specialized.HybridDictionary();
		public RequestUnregisterCampaignData() : base()
		{
			this.lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}
		
		/// <summary>
		/// Chains to this() first, so lazyParser is assigned before any value is stored.
		/// ReferenceId is not set here and arrives later through UpdateReference or its setter.
		/// </summary>
		public RequestUnregisterCampaignData(int campaignId, int groupId, int sessionId, global::Torravan.Platform.Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["RequestProperties"] = requestProperties;
		}
		
		/// <summary>
		/// Fills the shared table once, before first use; the keys here must equal the ones used by
		/// the properties and the indexer.
		/// </summary>
		static RequestUnregisterCampaignData()
		{
			attrsInfo = new global::System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["CampaignId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["SessionId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
			attrsInfo["RequestProperties"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
		}
		
		#region IAttributes Members
		public override int ReferenceId
		{
			get
			{
				// Returns the NullValues int default when the key is absent, without consulting
				// the parser.
				return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int CampaignId
		{
			get
			{
				return properties.Contains("CampaignId") ? (int) properties["CampaignId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CampaignId"] = value;
			}
		}
		public override int GroupId
		{
			get
			{
				return properties.Contains("GroupId") ? (int) properties["GroupId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["GroupId"] = value;
			}
		}
		public override int SessionId
		{
			get
			{
				return properties.Contains("SessionId") ? (int) properties["SessionId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionId"] = value;
			}
		}
		public override global::Torravan.Platform.Commons.Collections.KeyValueCollection RequestProperties
		{
			get
			{
				// Parses only if the attribute is pending and no value has been stored, so an
				// explicit assignment always takes precedence.
				if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
				{
					lazyParser.Parse("RequestProperties");
				}
				return properties.Contains("RequestProperties") ? (global::Torravan.Platform.Commons.Collections.KeyValueCollection) properties["RequestProperties"] : (global::Torravan.Platform.Commons.Collections.KeyValueCollection) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["RequestProperties"] = value;
			}
		}
		#endregion
		#region IDataSupport Members
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion
		#region IEndpointSupport members
		/// <summary>
		/// The getter goes through base Endpoint, while the setter assigns the base field end_point
		/// directly.
		/// </summary>
		global::Torravan.Platform.Commons.Protocols.Endpoint global::Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion
		#region IProtocolDescriptionSupport members
		public void SetProtocolDescription(global::Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		#region IUpdatableProtocolId members
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Null means no id was stored; a stored 0 comes back as a boxed 0, not null.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		/// <summary>
		/// Skips null. Any other value must be a boxed int, or the cast throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}
		
		public override object this[string name]
		{
			get
			{
				// A stored entry is returned as-is, even when it is null.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Returns null for a name that is neither stored nor produced by the parser.
				return properties[name];
			}
			set
			{
				// Names outside the five known keys are ignored, and so are case variants such as
				// "SessionID".
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "GroupId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "SessionId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "RequestProperties") == 0)
				{
					properties[name] = (global::Torravan.Platform.Commons.Collections.KeyValueCollection) value;
				}
			}
		}
		
		/// <summary>
		/// Counts a name as present if it is either stored or still pending in the lazy parser.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			return global::Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// Force-unload request. It uses the same attribute keys, constructors and lookup rules as the
	/// other requests here, over its own dictionary and static table.
	/// </summary>
	[global::System.Serializable]

internal sealed class RequestForceUnloadCampaignData : RequestForceUnloadCampaign, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		private static readonly global::System.Collections.Hashtable attrsInfo;
		private readonly global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private global::System.Collections.ArrayList packagers;
		#region IDataSupport Members
		public global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		#endregion
		#region IProtocolDescriptionSupport Members
		public string GetEnumDescription(global::System.Type enumType, int val)
		{
			return global::Torravan.Platform.Outbound.Protocols.OutboundServer.OutboundServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		private readonly global::System.Collections.IDictionary properties = new global::System.Collections.Specialized.HybridDictionary();
		public RequestForceUnloadCampaignData() : base()
		{
			this.lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}
		
		/// <summary>
		/// Example: (3, 4, 5, null) stores CampaignId 3, GroupId 4, SessionId 5 and a null
		/// RequestProperties entry; ReferenceId stays absent.
		/// </summary>
		public RequestForceUnloadCampaignData(int campaignId, int groupId, int sessionId, global::Torravan.Platform.Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["RequestProperties"] = requestProperties;
		}
		
		/// <summary>
		/// Runs once per type. Only RequestProperties carries a codec type, KeyValueCodec, for its
		/// nested collection.
		/// </summary>
		static RequestForceUnloadCampaignData()
		{
			attrsInfo = new global::System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["CampaignId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["SessionId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
			attrsInfo["RequestProperties"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
		}
		
		#region IAttributes Members
		public override int ReferenceId
		{
			get
			{
				// When the key is absent, reads return the NullValues int default; a pending
				// parser value is not decoded by this getter.
				return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int CampaignId
		{
			get
			{
				return properties.Contains("CampaignId") ? (int) properties["CampaignId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CampaignId"] = value;
			}
		}
		public override int GroupId
		{
			get
			{
				return properties.Contains("GroupId") ? (int) properties["GroupId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["GroupId"] = value;
			}
		}
		public override int SessionId
		{
			get
			{
				return properties.Contains("SessionId") ? (int) properties["SessionId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionId"] = value;
			}
		}
		public override global::Torravan.Platform.Commons.Collections.KeyValueCollection RequestProperties
		{
			get
			{
				// Guards against re-parsing over a stored value, so a caller's assignment,
				// including null, survives.
				if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
				{
					lazyParser.Parse("RequestProperties");
				}
				return properties.Contains("RequestProperties") ? (global::Torravan.Platform.Commons.Collections.KeyValueCollection) properties["RequestProperties"] : (global::Torravan.Platform.Commons.Collections.KeyValueCollection) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["RequestProperties"] = value;
			}
		}
		#endregion
		#region IDataSupport Members
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion
		#region IEndpointSupport members
		global::Torravan.Platform.Commons.Protocols.Endpoint global::Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion
		#region IProtocolDescriptionSupport members
		public void SetProtocolDescription(global::Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		#region IUpdatableProtocolId members
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Yields null until a ReferenceId has been stored, then returns its boxed int.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}
		
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// Decodes a pending attribute before the final read, so the lookup below can find
				// a freshly parsed value.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Only known keys are stored; an unknown name is dropped without error.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "GroupId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "SessionId") == 0)
				{
					// Unboxing: passing a boxed long or a string here throws InvalidCastException.
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "RequestProperties") == 0)
				{
					properties[name] = (global::Torravan.Platform.Commons.Collections.KeyValueCollection) value;
				}
			}
		}
		
		/// <summary>
		/// True either for a stored entry or for an attribute still waiting in the parser.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			return global::Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// Complete-campaign request with the same dictionary-backed storage, lazy decoding of
	/// RequestProperties and reference handling as the three requests above.
	/// </summary>
	[global::System.Serializable]

internal sealed class RequestCompleteCampaignData : RequestCompleteCampaign, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		private static readonly global::System.Collections.Hashtable attrsInfo;
		private readonly global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private global::System.Collections.ArrayList packagers;
		#region IDataSupport Members
		public global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		#endregion
		#region IProtocolDescriptionSupport Members
		public string GetEnumDescription(global::System.Type enumType, int val)
		{
			return global::Torravan.Platform.Outbound.Protocols.OutboundServer.OutboundServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion
		private readonly global::System.Collections.IDictionary properties = new global::System.Collections.Specialized.HybridDictionary();
		public RequestCompleteCampaignData() : base()
		{
			this.lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores four values through this(), so the lazy parser already exists; ReferenceId is
		/// left for UpdateReference.
		/// </summary>
		public RequestCompleteCampaignData(int campaignId, int groupId, int sessionId, global::Torravan.Platform.Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["RequestProperties"] = requestProperties;
		}
		
		/// <summary>
		/// Static table filled once, before first use, with the same five entries as the other
		/// request types.
		/// </summary>
		static RequestCompleteCampaignData()
		{
			attrsInfo = new global::System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["CampaignId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["SessionId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
			attrsInfo["RequestProperties"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
		}
		
		#region IAttributes Members
		public override int ReferenceId
		{
			get
			{
				return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int CampaignId
		{
			get
			{
				return properties.Contains("CampaignId") ? (int) properties["CampaignId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CampaignId"] = value;
			}
		}
		public override int GroupId
		{
			get
			{
				return properties.Contains("GroupId") ? (int) properties["GroupId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["GroupId"] = value;
			}
		}
		public override int SessionId
		{
			get
			{
				return properties.Contains("SessionId") ? (int) properties["SessionId"] : (int) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionId"] = value;
			}
		}
		public override global::Torravan.Platform.Commons.Collections.KeyValueCollection RequestProperties
		{
			get
			{
				if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties"))
				{
					lazyParser.Parse("RequestProperties");
				}
				// After a possible Parse, a still-missing key falls back to the NullValues default
				// for KeyValueCollection.
				return properties.Contains("RequestProperties") ? (global::Torravan.Platform.Commons.Collections.KeyValueCollection) properties["RequestProperties"] : (global::Torravan.Platform.Commons.Collections.KeyValueCollection) global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["RequestProperties"] = value;
			}
		}
		#endregion
		#region IDataSupport Members
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion
		#region IEndpointSupport members
		global::Torravan.Platform.Commons.Protocols.Endpoint global::Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				// Writes the base field end_point, while reads go through base Endpoint.
				end_point = value;
			}
		}
		#endregion
		#region IProtocolDescriptionSupport members
		public void SetProtocolDescription(global::Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		#region IUpdatableProtocolId members
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		/// <summary>
		/// A null argument is a no-op. For example, boxed int 12 sets ReferenceId to 12.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}
		
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Returns the dictionary's null for unknown or undecoded names rather than a typed
				// default.
				return properties[name];
			}
			set
			{
				// Five exact, case-sensitive name checks; anything else falls through and nothing
				// is stored.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "GroupId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "SessionId") == 0)
				{
					properties[name] = (int) value;
				}
				else if (string.Compare(name, "RequestProperties") == 0)
				{
					// Accepts null; another object type fails the cast.
					properties[name] = (global::Torravan.Platform.Commons.Collections.KeyValueCollection) value;
				}
			}
		}
		
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		/// <summary>
		/// Output comes from ToStringHelper with this instance and the given hide and truncate
		/// flags.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return global::Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
