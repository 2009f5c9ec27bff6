/*
 * Holds a request to retrieve the environment, carrying a KeyValueCollection of request data plus
 * a reference id. Values live in the `properties` dictionary keyed by property name. Both
 * collection-valued attributes, RequestData and XkvData, are described with the AttrXKVDataCodec
 * in the static attrsInfo table. Their getters ask the lazy parser to parse the name before
 * reading the dictionary. The CodecLazyParser is created on first use, consulted by the indexer
 * and Contains, and drained before serialization so no parsed-on-demand value is lost.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests
{
	[Serializable]
	internal sealed class RequestRetrieveEnvironmentData : RequestRetrieveEnvironment, IDataSupport, ILazyParsingActionAvailabilitySupport,
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
		Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IUpdatableDescription,
		Torravan.Platform.Commons.Protocols.IReferenceable
	{
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		private static readonly Hashtable attrsInfo;
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		private readonly IDictionary properties = new OrderedHashtable(7);

		protected RequestRetrieveEnvironmentData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The inner check under the lock keeps two threads that raced past the outer check from
		/// creating two parsers.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				lock (this)
				{
					if (lazyParser != null)
						return lazyParser;
					
					lazyParser = new CodecLazyParser(this);
				}

				return lazyParser;
			}
		}
		/// <summary>
		/// The parser is not serialized, so ParseAll moves every pending value into properties
		/// first.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			var lp = lazyParser;
			if (lp != null)
				lp.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return SolutionControlServerEnumDescription.GetDescription(enumType, val);
		}

		public RequestRetrieveEnvironmentData() : base()
		{
		}
		/// <summary>
		/// Stores the collection under "RequestData" and leaves ReferenceId absent, so
		/// RetrieveReference returns null until an id is assigned.
		/// </summary>
		public RequestRetrieveEnvironmentData(KeyValueCollection requestData) 
			: this()
		{
			properties["RequestData"] = requestData;
		}

		static RequestRetrieveEnvironmentData()
		{
			attrsInfo = new Hashtable();
			AttributeInfo attrInfo = null;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(Int32), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = attrInfo;
			// Codec-backed entries use CodecAttributeInfo with AttrXKVDataCodec, so the collection
			// attributes carry their codec type. RequestData is registered under "1001" and under
			// its name.
			CodecAttributeInfo<AttrXKVDataCodec> codecAttrInfo = null;
			codecAttrInfo = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(KeyValueCollection), "attr_xkv_data", "1001", false, false, true, false, "RequestData", true, false, false);
			attrsInfo["1001"] = codecAttrInfo;
			codecAttrInfo = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(KeyValueCollection), "attr_xkv_data", "1001", false, false, true, false, "RequestData", false, false, false);
			attrsInfo["RequestData"] = codecAttrInfo;
			// XkvData shares the attribute name "attr_xkv_data" and the codec with RequestData. It
			// uses key "13", and its fourth argument is true where the sixth is false, the reverse
			// of RequestData.
			codecAttrInfo = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(KeyValueCollection), "attr_xkv_data", "13", true, false, false, false, "XkvData", true, false, false);
			attrsInfo["13"] = codecAttrInfo;
			codecAttrInfo = new CodecAttributeInfo<AttrXKVDataCodec>(typeof(KeyValueCollection), "attr_xkv_data", "13", true, false, false, false, "XkvData", false, false, false);
			attrsInfo["XkvData"] = codecAttrInfo;
		}

		public override int ReferenceId
		{
			get
			{
				// Unlike the collection getters, this one reads the dictionary without asking the
				// lazy parser.
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override KeyValueCollection RequestData
		{
			get
			{
				// Parse runs before the lookup so that a value held only by the parser reaches the
				// dictionary. With no parser, or nothing parsed, the NullValues default for
				// KeyValueCollection is returned.
				var lp = lazyParser;
				if (lp != null)
					lp.Parse("RequestData");
				if (properties.Contains("RequestData"))
					return (KeyValueCollection)properties["RequestData"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["RequestData"] = value;
			}
		}
		/// <summary>
		/// Protected, and the indexer setter has no branch for it, so code outside this class
		/// hierarchy cannot assign it.
		/// </summary>
		protected override KeyValueCollection XkvData
		{
			get
			{
				var lp = lazyParser;
				if (lp != null)
					lp.Parse("XkvData");
				if (properties.Contains("XkvData"))
					return (KeyValueCollection)properties["XkvData"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["XkvData"] = value;
			}
		}

		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Null means no reference id was stored. Otherwise the id is returned boxed.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return ReferenceId;
		}
		/// <summary>
		/// Null is ignored. A boxed non-int throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				var lp = lazyParser;
				if (lp != null)
					lp.Parse(name);
				return properties[name];
			}
			set
			{
				// Only ReferenceId and RequestData are stored; XkvData and unknown names are
				// silently ignored. A value that is not a KeyValueCollection makes the cast throw
				// InvalidCastException.
				if (string.Compare(name, "ReferenceId") == 0)
				{ 
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "RequestData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		/// <summary>
		/// True for a stored value or for one the parser reports, even before the value is parsed
		/// into the dictionary.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) ||
				lazyParser != null && lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
