/*
 * Implements the members of RequestLoadCampaign by keeping every field as a boxed value in one
 * name-keyed dictionary. A static table maps each of those names to a protocol attribute. The
 * typed properties and the string indexer all read and write that same dictionary, and a missing
 * entry reads as the NullValues default for its type. Among the typed getters only
 * RequestProperties falls back to the lazy parser, while the indexer getter and Contains consult
 * the parser for any name. ReferenceId is handed to the reference machinery as an object that is
 * null while unset.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	using Torravan.Platform.Commons.Protocols;
	using Internal = Torravan.Platform.Commons.Protocols.Internal;

	[System.Serializable] internal sealed class RequestLoadCampaignData : RequestLoadCampaign , Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and exposed through AttrsInfo. Each entry pairs a property name
		/// with its value type, its protocol attribute name and a key string.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Built over this instance by the default constructor. Readers ask it for attributes that
		/// are not yet present in properties.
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
		/// Single store for all field values, keyed by the same names as attrsInfo. A key exists
		/// only after a setter, the constructor or a parse has put it there.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestLoadCampaignData()
		{
			this.lazyParser = new Internal.CodecLazyParser(this);
		}
		/// <summary>
		/// Chains to the default constructor so that lazyParser exists before any value is stored.
		/// ReferenceId is not set here, so RetrieveReference returns null until it is assigned.
		/// </summary>
		public RequestLoadCampaignData(int campaignId, int groupId, int sessionId, Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["RequestProperties"] = requestProperties;
		}
		/// <summary>
		/// Runs once per type, before first use, so every instance reads the same filled table.
		/// </summary>
		static RequestLoadCampaignData()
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
				// A missing key returns the NullValues default for int instead of throwing, so
				// this getter cannot tell an unset value from that default.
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
				// Parses only when the parser holds the attribute and nothing is stored yet. A
				// locally set value is therefore never replaced by parsing, and repeated reads do
				// not parse again.
				if (this.lazyParser.HasAttribute("RequestProperties") && !this.properties.Contains("RequestProperties"))
				{
					this.lazyParser.Parse("RequestProperties");
				}
				// Checked again after the parse so that a value the parse stored is returned;
				// otherwise the typed default comes back.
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
		/// The getter reads the inherited Endpoint property, but the setter writes the inherited
		/// end_point field directly.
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
		/// Returns null when ReferenceId was never stored, unlike the property getter, which would
		/// return a default int.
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
		/// A null reference leaves the stored value as it is. Any other value must be a boxed int,
		/// or the unbox throws InvalidCastException.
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
			// A stored value wins, and otherwise the parser is asked for the name.
			// HybridDictionary returns null for a missing key, so an unknown name reads as null.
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
				// Each known name unboxes to its declared type, so this["GroupId"] = 5 stores 5
				// but this["GroupId"] = 5L throws InvalidCastException. A name not matched below
				// stores nothing.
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
		/// Also true for values the lazy parser still holds unparsed, so this can succeed before
		/// the value reaches properties.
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
