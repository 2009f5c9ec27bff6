/*
 * Carries the fields of a request to start agent state reporting for a place: ReferenceId,
 * ProxyClientId, PlaceId, TenantId and Extension. Values live in one per-instance HybridDictionary
 * whose keys match the static attrsInfo descriptor table. The typed properties, the string indexer
 * and Properties all read and write that dictionary. Extension is parsed on demand through the
 * CodecLazyParser when the parser has it but the dictionary does not. Fields never stored return
 * NullValues.GetDefault for their type.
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
	internal sealed class RequestStartPlaceAgentStateReportingData : RequestStartPlaceAgentStateReporting, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return this.lazyParser; }
		}

		public String GetEnumDescription(Type enumType, int val)
		{
			// Descriptions come from InteractionServerEnumDescription, not from anything stored on
			// this instance.
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Only set or parsed fields have keys, and the getters rely on key absence to choose the
		/// default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestStartPlaceAgentStateReportingData()
		{
			// Other constructors chain here, so lazyParser exists before any field is stored.
			lazyParser = new CodecLazyParser(this);
		}
		
		#region AttributeConstructor
        /// <summary>
        /// Arguments come in the order ProxyClientId, PlaceId, TenantId, Extension. Each is stored
        /// under its own key, so the order has no effect on lookups.
        /// </summary>
        public RequestStartPlaceAgentStateReportingData(
            int proxyClientId,
            string placeId,
            int tenantId,
            KeyValueCollection extension
            ):this()
        {
			properties["ProxyClientId"] = proxyClientId;
			properties["PlaceId"] = placeId;
			properties["TenantId"] = tenantId;
			properties["Extension"] = extension;
        }

        static RequestStartPlaceAgentStateReportingData()
        {
			// Filled once for the type and shared by all instances. Keys must equal the literals
			// used by the accessors.
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
		}
		#endregion

		#region CommonConstructor
        /// <summary>
        /// Stores PlaceId only. TenantId then reads as the int default, and RetrieveReference
        /// returns null until ReferenceId is assigned.
        /// </summary>
        public RequestStartPlaceAgentStateReportingData(string placeId):this()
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
		
		public override KeyValueCollection Extension
		{
			get
			{
				// The parser is asked only while the key is absent, so a value set through the
				// setter, even null, is returned unchanged.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				// Parse is expected to store the value in properties; if it does not, the type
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

		public object RetrieveReference()
		{
			// Returns null when ReferenceId was never stored, so an unset reference is
			// distinguishable from one holding the default.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored. Any value that is not a boxed int throws InvalidCastException.
			if (reference == null) return;
			this.ReferenceId = (int)reference;
		}
        
		public override object this[string name]
		{
			get
			{
				// Checks the dictionary first, then parses any name the parser knows. A name found
				// in neither place returns null.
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
				// Case-sensitive name checks, each casting to its field type. So this["PlaceId"] =
				// "p" stores "p", while this["TenantId"] = "3" throws InvalidCastException, and a
				// name matching none of the checks is not stored.
				if (String.Compare(name, "ReferenceId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "ProxyClientId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "PlaceId") == 0)
					this.properties[name] = (string)value;
				if (String.Compare(name, "TenantId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "Extension") == 0)
					this.properties[name] = (KeyValueCollection)value;
			}
		}

		public override bool Contains(string name)
		{
			// A field counts as present if stored or parseable; this check does not parse it.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper, with the hide and truncate flags passed
			// through unchanged.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
