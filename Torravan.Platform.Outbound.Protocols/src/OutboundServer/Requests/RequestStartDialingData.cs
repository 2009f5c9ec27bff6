/*
 * Implements the members of RequestStartDialing by keeping each field boxed in a name-keyed
 * dictionary, beside a static table that ties every name to a protocol attribute. Besides the
 * campaign, group, session and reference fields, it carries a DialMode, an OptimizationMethod and
 * an integer goal. Typed properties and the indexer share the dictionary, and a missing key reads
 * as the NullValues default for the type. Only the RequestProperties getter and the untyped paths
 * (indexer getter and Contains) draw on the lazy parser for values not yet stored.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	using Torravan.Platform.Commons.Protocols;
	using Internal = Torravan.Platform.Commons.Protocols.Internal;

	[System.Serializable] internal sealed class RequestStartDialingData : RequestStartDialing , Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Holds eight entries, one per property including both enum-typed ones. Each pairs the
		/// name with its type, its attribute name and a key string, and every instance shares the
		/// table.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Created with this instance in the default constructor. It supplies attributes that have
		/// not yet been moved into properties.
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
		/// <summary>
		/// Looks up the text for an enum value, such as a DialMode or OptimizationMethod, through
		/// OutboundServerEnumDescription.
		/// </summary>
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return OutboundServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// The one store for field values, keyed by the names used in attrsInfo. Entries appear
		/// only through setters, the constructor or a parse.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public RequestStartDialingData()
		{
			this.lazyParser = new Internal.CodecLazyParser(this);
		}
		/// <summary>
		/// Runs the default constructor first so that lazyParser is ready, then stores seven
		/// fields. ReferenceId stays absent, so RetrieveReference gives null until something sets
		/// it.
		/// </summary>
		public RequestStartDialingData(int campaignId, int groupId, int sessionId, DialMode dialMode, OptimizationMethod optimizeBy, int optimizeGoal, Commons.Collections.KeyValueCollection requestProperties) : this()
		{
			properties["CampaignId"] = campaignId;
			properties["GroupId"] = groupId;
			properties["SessionId"] = sessionId;
			properties["DialMode"] = dialMode;
			properties["OptimizeBy"] = optimizeBy;
			properties["OptimizeGoal"] = optimizeGoal;
			properties["RequestProperties"] = requestProperties;
		}
		/// <summary>
		/// Filled once per type before first use, so all instances describe their attributes with
		/// one table.
		/// </summary>
		static RequestStartDialingData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new Internal.AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
			attrsInfo["CampaignId"] = new Internal.AttributeInfo(typeof(int), "CM_AttrCampaignID", "8", false, false, true, false);
			attrsInfo["GroupId"] = new Internal.AttributeInfo(typeof(int), "CM_AttrGroupID", "9", false, false, true, false);
			attrsInfo["SessionId"] = new Internal.AttributeInfo(typeof(int), "GSW_CM_AttrSessionID", "16", false, false, true, false);
			attrsInfo["DialMode"] = new Internal.AttributeInfo(typeof(DialMode), "CM_AttrDialMode", "11", false, false, true, false);
			attrsInfo["OptimizeBy"] = new Internal.AttributeInfo(typeof(OptimizationMethod), "CM_AttrOptimizeBy", "12", false, false, true, false);
			attrsInfo["OptimizeGoal"] = new Internal.AttributeInfo(typeof(int), "CM_AttrOptimizeGoal", "13", false, false, true, false);
			attrsInfo["RequestProperties"] = new Internal.CodecAttributeInfo<Internal.KeyValueCodec>(typeof(Commons.Collections.KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
		}
		public override int ReferenceId
		{
			get
			{
				// With no entry, the NullValues default for int is returned rather than an
				// exception. Use RetrieveReference to tell an unset reference apart.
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
		public override DialMode DialMode
		{
			get
			{
				// Follows the same pattern for the enum, so an unset DialMode reads as the
				// NullValues default for DialMode.
				if (properties.Contains("DialMode"))
				{
					return ((DialMode)properties["DialMode"]);
				}
				return ((DialMode)Internal.NullValues.GetDefault(typeof(DialMode)));
			}
			set
			{
				properties["DialMode"] = value;
			}
		}
		public override OptimizationMethod OptimizeBy
		{
			get
			{
				// Unboxes the stored value to OptimizationMethod; an absent key yields that enum's
				// NullValues default.
				if (properties.Contains("OptimizeBy"))
				{
					return ((OptimizationMethod)properties["OptimizeBy"]);
				}
				return ((OptimizationMethod)Internal.NullValues.GetDefault(typeof(OptimizationMethod)));
			}
			set
			{
				properties["OptimizeBy"] = value;
			}
		}
		public override int OptimizeGoal
		{
			get
			{
				if (properties.Contains("OptimizeGoal"))
				{
					return ((int)properties["OptimizeGoal"]);
				}
				return ((int)Internal.NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["OptimizeGoal"] = value;
			}
		}
		public override Commons.Collections.KeyValueCollection RequestProperties
		{
			get
			{
				// Parses only if the parser holds the attribute and nothing is stored yet. A value
				// assigned locally is never overwritten, and later reads skip the parse.
				if (this.lazyParser.HasAttribute("RequestProperties") && !this.properties.Contains("RequestProperties"))
				{
					this.lazyParser.Parse("RequestProperties");
				}
				// Re-checked after parsing so that a value the parse stored is returned rather
				// than the typed default.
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
		/// Reads go through the inherited Endpoint property, while writes set the inherited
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
		/// Yields null while ReferenceId is absent, so callers can separate "never set" from a
		/// default int.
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
		/// Null is ignored and the old value kept. A non-null value that is not a boxed int throws
		/// InvalidCastException on unboxing.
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
			// Returns a stored value first, then tries the parser. HybridDictionary gives null for
			// an absent key, so an unknown name returns null.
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
				// Each known name is unboxed to its declared type, so this["OptimizeGoal"] = 20
				// stores 20 but this["OptimizeGoal"] = 20L throws InvalidCastException. Unlisted
				// names fall through and store nothing.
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
				if (string.Compare(name, "DialMode") == 0)
				{
					properties[name] = (DialMode)value;
					return;
				}
				if (string.Compare(name, "OptimizeBy") == 0)
				{
					properties[name] = (OptimizationMethod)value;
					return;
				}
				if (string.Compare(name, "OptimizeGoal") == 0)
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
		/// Also reports names the lazy parser still holds, so it can be true before the value is
		/// stored in properties.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Hands formatting to ToStringHelper, passing hide and truncate through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
