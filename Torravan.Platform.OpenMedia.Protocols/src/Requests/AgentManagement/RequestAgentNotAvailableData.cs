/*
 * Carries the fields of an agent-not-available request (ReferenceId, ProxyClientId and Extension)
 * in a per-instance HybridDictionary. A static attrsInfo table describes them under the same
 * names. The typed properties, the indexer and Properties share that dictionary. Extension is
 * parsed on demand through the CodecLazyParser when the parser has it but the dictionary does not.
 * Unset fields return NullValues.GetDefault for their type, and RetrieveReference and
 * UpdateReference expose ReferenceId as a boxed reference.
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
	internal sealed class RequestAgentNotAvailableData : RequestAgentNotAvailable, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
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
		/// Only set or parsed fields have keys here, and the getters use key absence to decide when
		/// to return the default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestAgentNotAvailableData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		#region AttributeConstructor
        /// <summary>
        /// Chains to the parameterless constructor first so lazyParser is created. ReferenceId is
        /// left unset, so RetrieveReference returns null until it is assigned.
        /// </summary>
        public RequestAgentNotAvailableData(
            int proxyClientId,
            KeyValueCollection extension
            ):this()
        {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
        }

        /// <summary>
        /// Runs once per type. The descriptor keys must equal the string literals used by the
        /// getters, setters and indexer.
        /// </summary>
        static RequestAgentNotAvailableData()
        {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
		}
		#endregion

		#region CommonConstructor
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
				// Storing null through the setter still adds the key, so a later read returns null
				// without asking the parser.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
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
			// Null signals that no ReferenceId was stored, which the int getter alone cannot show.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null leaves the current ReferenceId untouched, and any non-int value throws on the
			// cast.
			if (reference == null) return;
			this.ReferenceId = (int)reference;
		}
        
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
					return properties[name];
				// Any name the parser knows is parsed here, not only Extension. An unknown name
				// ends in a null lookup result.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Matches names case-sensitively and casts each value to its field type. So
				// this["ProxyClientId"] = 7 stores 7, while this["Extension"] = 7 throws
				// InvalidCastException.
				if (String.Compare(name, "ReferenceId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "ProxyClientId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "Extension") == 0)
					this.properties[name] = (KeyValueCollection)value;
			}
		}

		public override bool Contains(string name)
		{
			// Counts a parseable field as present without parsing it.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
