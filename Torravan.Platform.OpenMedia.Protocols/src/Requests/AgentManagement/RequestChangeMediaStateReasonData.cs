/*
 * Carries the fields of a request to change a media state with a reason: ReferenceId,
 * ProxyClientId, Extension, MediaTypeName and a ReasonInfo. All of them live in one per-instance
 * HybridDictionary, keyed by the same names as the static attrsInfo descriptor table. The typed
 * properties, the indexer and Properties read and write that dictionary directly. Extension is the
 * only typed property that consults the CodecLazyParser, parsing on first read when the parser
 * holds it and the dictionary does not. Unset fields return NullValues.GetDefault for their type.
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
	internal sealed class RequestChangeMediaStateReasonData : RequestChangeMediaStateReason, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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
		/// Only set or parsed fields have keys here, and key absence is what makes each getter fall
		/// back to the default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public RequestChangeMediaStateReasonData()
		{
			// Each other constructor chains here, so lazyParser is ready before any field is
			// stored.
			lazyParser = new CodecLazyParser(this);
		}
		
		#region AttributeConstructor
        public RequestChangeMediaStateReasonData(
            int proxyClientId,
            KeyValueCollection extension,
            string mediaTypeName,
            ReasonInfo reason
            ):this()
        {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["MediaTypeName"] = mediaTypeName;
			properties["Reason"] = reason;
        }

        static RequestChangeMediaStateReasonData()
        {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(string), "attr_media_type_name", "39", false, false, true, false);
			// Reason is described with the five-argument AttributeInfo overload and an empty third
			// argument, unlike the entries above. As with them, its key must match the literal
			// used by the Reason property.
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}
		#endregion

		#region CommonConstructor
        /// <summary>
        /// Stores MediaTypeName only, so Reason reads as the ReasonInfo default and
        /// RetrieveReference returns null until those fields are set.
        /// </summary>
        public RequestChangeMediaStateReasonData(string mediaTypeName):this()
        {
			properties["MediaTypeName"] = mediaTypeName;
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
				// Parses only while the key is absent, so a stored value, including a stored null,
				// is never replaced by the parser.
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
		
		public override string MediaTypeName
		{
			get
			{
				if (properties.Contains("MediaTypeName"))
					return (string)properties["MediaTypeName"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["MediaTypeName"] = value;
			}
		}
		
		public override ReasonInfo Reason
		{
			get
			{
				// Unlike Extension, Reason never asks the parser: it is either stored or the
				// default.
				if (properties.Contains("Reason"))
					return (ReasonInfo)properties["Reason"];
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set
			{
				properties["Reason"] = value;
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
				// The setter writes the end_point field directly, while the getter goes through
				// the Endpoint property.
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
			// Null here means no ReferenceId was stored, a case the int property cannot express.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null argument leaves the stored ReferenceId as it is, and a non-int value throws
			// InvalidCastException.
			if (reference == null) return;
			this.ReferenceId = (int)reference;
		}
        
		public override object this[string name]
		{
			get
			{
				// A stored key wins first. Otherwise any name the parser knows is parsed, and a
				// name found in neither place returns null.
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
				// Names are compared case-sensitively and each value is cast to its field type. So
				// this["MediaTypeName"] = "x" stores "x", while a non-string value throws
				// InvalidCastException.
				if (String.Compare(name, "ReferenceId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "ProxyClientId") == 0)
					this.properties[name] = (int)value;
				if (String.Compare(name, "Extension") == 0)
					this.properties[name] = (KeyValueCollection)value;
				if (String.Compare(name, "MediaTypeName") == 0)
					this.properties[name] = (string)value;
			}
		}

		public override bool Contains(string name)
		{
			// True for stored fields and for fields the parser could supply; no parsing happens
			// here.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
