/*
 * Holds the fields of an agent-available request in a per-instance HybridDictionary keyed by
 * property name. A static attrsInfo table holds AttributeInfo descriptors under the same keys. The
 * typed properties, the string indexer and Properties all read and write that one dictionary, so a
 * value set through one path is visible through the others. Extension is filled on demand: its
 * getter and the indexer ask the CodecLazyParser to parse it when the parser knows it but the
 * dictionary does not yet hold it. Unset fields fall back to NullValues.GetDefault for their type.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class RequestAgentAvailableData : RequestAgentAvailable, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Its keys must match
		/// the literal property names used below, since both dictionaries are looked up by those
		/// strings.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return this.lazyParser; }
		}

		public String GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Holds only the fields that were set or parsed. The getters use the absence of a key to
		/// tell an unset field from a stored one.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestAgentAvailableData()
		{
			// Every other constructor chains here through this(), so the lazy parser exists before
			// any field is stored.
			lazyParser = new CodecLazyParser(this);
		}
		
		#region AttributeConstructor
        public RequestAgentAvailableData(
            int proxyClientId,
            KeyValueCollection extension,
            int tenantId,
            string placeId,
            string agentId
            ):this()
        {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["TenantId"] = tenantId;
			properties["PlaceId"] = placeId;
			properties["AgentId"] = agentId;
        }

        static RequestAgentAvailableData()
        {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
		}
		#endregion

		#region CommonConstructor
        /// <summary>
        /// Sets PlaceId only and leaves every other field absent. For example, TenantId then
        /// returns the NullValues default and RetrieveReference returns null.
        /// </summary>
        public RequestAgentAvailableData(string placeId):this()
        {
			properties["PlaceId"] = placeId;
		}
		#endregion


		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
					return (int)properties["ProxyClientId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ProxyClientId"] = value;
			}
		}
		
		public override KeyValueCollection Extension
		{
			get
			{
				// The parser is consulted only while the key is absent, so a value set or parsed
				// earlier is never replaced by a later parse, even when that value is null.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				// Parse is expected to leave the value in properties; if it does not, the type
				// default is returned.
				if (properties.Contains("Extension"))
					return (KeyValueCollection)properties["Extension"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extension"] = value;
			}
		}
		
		public override int TenantId
		{
			get
			{
				if (properties.Contains("TenantId"))
					return (int)properties["TenantId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TenantId"] = value;
			}
		}
		
		public override string PlaceId
		{
			get
			{
				if (properties.Contains("PlaceId"))
					return (string)properties["PlaceId"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["PlaceId"] = value;
			}
		}
		
		public override string AgentId
		{
			get
			{
				if (properties.Contains("AgentId"))
					return (string)properties["AgentId"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AgentId"] = value;
			}
		}

		#region IDataSupport Members
		public IDictionary Properties
		{
			get { return properties; }
		}
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion

		#region IEndpoint Members
		Endpoint IEndpointSupport.Endpoint
		{
			get { return this.Endpoint; }
			// The setter writes the end_point field directly, while the getter reads through the
			// Endpoint property.
			set
			{
				end_point = value;
			}
		}
		#endregion
		#region PDSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion
        private ArrayList packagers;

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Returns null rather than the int default when ReferenceId was never stored, so callers
		/// can tell an unset reference from one equal to the default.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored and leaves any stored ReferenceId in place. A boxed
			// value that is not an int fails the cast with InvalidCastException.
			if (reference == null) return;
			this.ReferenceId = (int)reference;
		}
        
		public override object this[string name]
		{
			get
			{
				// Unlike the typed getters, this getter lazily parses any name the parser knows,
				// not just Extension. A name that is neither stored nor parseable yields null from
				// the HybridDictionary lookup.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Names are matched with case-sensitive String.Compare, and each value is cast to
				// its field type before it is stored. So this["TenantId"] = 5 stores 5, while "5"
				// throws InvalidCastException, and a name matching none of the checks is not
				// stored.
				if (String.Compare(name, "ReferenceId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "ProxyClientId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "Extension") == 0)
					this.properties[name] = (KeyValueCollection)value;
				if (String.Compare(name, "TenantId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "PlaceId") == 0)
					this.properties[name] = (string)value;
				if (String.Compare(name, "AgentId") == 0)
					this.properties[name] = (string)value;
			}
		}

		public override bool Contains(string name)
		{
			// Reports a field as present if it is stored or the parser can supply it, without
			// triggering a parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
