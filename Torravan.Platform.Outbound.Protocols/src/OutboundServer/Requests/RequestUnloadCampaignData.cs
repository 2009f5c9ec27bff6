/*
 * Implements the members of RequestUnloadCampaign, storing each field as a boxed value in one
 * dictionary keyed by property name. A static table links each name to its protocol attribute.
 * Typed properties and the string indexer read and write the same dictionary, and an absent entry
 * reads as the NullValues default for its type. Only the RequestProperties getter among the typed
 * members uses the lazy parser, though the indexer getter and Contains consult it for any name.
 * ReferenceId reaches the reference machinery as an object that is null while unset.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	using Torravan.Platform.Commons.Protocols;
	using Internal = Torravan.Platform.Commons.Protocols.Internal;

	[System.Serializable] internal sealed class RequestUnloadCampaignData : RequestUnloadCampaign , Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// One table shared by all instances and returned by AttrsInfo. Each entry gives a property
		/// name's type, its protocol attribute name and a key string.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Constructed over this instance by the default constructor. It is queried for attributes
		/// not yet copied into properties.
		/// </summary>
		private readonly Internal.CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		public Internal.CodecLazyParser LazyParser
		{
			get
			{
				return this.lazyParser;
			}
		}
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// Holds every field value under the names used in attrsInfo. A key appears only once a
		/// setter, the constructor or a parse adds it.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestUnloadCampaignData()
		{
			this.lazyParser = new Internal.CodecLazyParser(this);
		}
		/// <summary>
		/// Calls the default constructor first so that lazyParser is created. ReferenceId is not
		/// stored, so RetrieveReference returns null until it is set.
		/// </summary>
		public RequestUnloadCampaignData(int campaignId, int groupId, int sessionId, Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["RequestProperties"] = requestProperties;
		}
		/// <summary>
		/// Executes once per type before first use, so the table is complete before any instance
		/// reads it.
		/// </summary>
		static RequestUnloadCampaignData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new Internal.AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["CampaignId"] = new Internal.AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new Internal.AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["SessionId"] = new Internal.AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
			attrsInfo["RequestProperties"] = new Internal.CodecAttributeInfo<Internal.KeyValueCodec>(typeof(Commons.Collections.KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
		}
		public override int ReferenceId
		{
			get
			{
				// Without an entry, the NullValues default for int is returned, which looks the
				// same as a stored default. RetrieveReference makes the difference visible.
				if (properties.Contains("ReferenceId"))
				{
					return ((int)properties["ReferenceId"]);
				}
				return ((int)Internal.NullValues.GetDefault(typeof(int)));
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
				if (properties.Contains("CampaignId"))
				{
					return ((int)properties["CampaignId"]);
				}
				return ((int)Internal.NullValues.GetDefault(typeof(int)));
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
				if (properties.Contains("GroupId"))
				{
					return ((int)properties["GroupId"]);
				}
				return ((int)Internal.NullValues.GetDefault(typeof(int)));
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
				if (properties.Contains("SessionId"))
				{
					return ((int)properties["SessionId"]);
				}
				return ((int)Internal.NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["SessionId"] = value;
			}
		}
		public override Commons.Collections.KeyValueCollection RequestProperties
		{
			get
			{
				// The parse happens only when the parser has the attribute and nothing is stored.
				// A locally assigned value is never replaced, and no second parse occurs.
				if (this.lazyParser.HasAttribute("RequestProperties") && !this.properties.Contains("RequestProperties"))
				{
					this.lazyParser.Parse("RequestProperties");
				}
				// Checked again so that whatever the parse stored is returned; failing that, the
				// typed default comes back.
				if (properties.Contains("RequestProperties"))
				{
					return ((Commons.Collections.KeyValueCollection)properties["RequestProperties"]);
				}
				return ((Commons.Collections.KeyValueCollection)Internal.NullValues.GetDefault(typeof(Commons.Collections.KeyValueCollection)));
			}
			set
			{
				properties["RequestProperties"] = value;
			}
		}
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
		/// <summary>
		/// The getter uses the inherited Endpoint property, whereas the setter assigns the
		/// inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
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
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Returns null when no ReferenceId was stored, distinguishing that case from the default
		/// the property getter gives.
		/// </summary>
		public object RetrieveReference()
		{
			if (properties.Contains("ReferenceId"))
			{
				return ReferenceId;
			}
			return null;
		}
		/// <summary>
		/// A null argument changes nothing. A non-null argument that is not a boxed int throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			this.ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			// Prefers a stored value, otherwise asks the parser. Because HybridDictionary returns
			// null for an absent key, an unknown name reads as null.
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Known names unbox to their declared type, so this["CampaignId"] = 3 stores 3
				// while this["CampaignId"] = 3L throws InvalidCastException. Unmatched names store
				// nothing.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CampaignId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "GroupId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "SessionId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "RequestProperties") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
			}
		}
		/// <summary>
		/// Counts names the lazy parser still holds as present, even before their values are parsed
		/// into properties.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}
		public override string ToString(bool hide, bool truncate)
		{
			return Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
