/*
 * Carries a request to distribute a custom event for an interaction, storing its eight fields plus
 * ReferenceId in a name-keyed dictionary behind typed overrides of the base request. Getters fall
 * back to NullValues.GetDefault for the property's type when a key is missing. Extension and
 * EventContent can stay undecoded in the CodecLazyParser until they are first read through their
 * properties or the indexer; Parse is expected to place the decoded value in the dictionary. A
 * static table maps each attribute name to its wire description. The endpoint, protocol
 * description, protocol id and reference members let outside code fill in or read the inherited
 * state.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement {
	/// <remarks>Do not use this class directly!</remarks>
	[Serializable()]
	sealed class RequestDistributeEventData : RequestDistributeEvent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		private System.Collections.ArrayList packagers;
		/// <summary>
		/// Built once by the static constructor and returned as is by AttrsInfo for every instance.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;

		/// <summary>
		/// Bound to this object in the parameterless constructor, which every other constructor
		/// chains to, so it exists before any value is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser{ get{ return lazyParser;}}

		
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// Holds only values set through constructors, setters or the indexer, plus whatever the
		/// parser has decoded into it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		public RequestDistributeEventData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="customEventId"></param>
		/// <param name="proxyClientId"></param>
		/// <param name="extension"></param>
		/// <param name="mediaTypeName"></param>
		/// <param name="eventContent"></param>
		/// <param name="interaction"></param>
		/// <param name="party"></param>
		/// <param name="reason"></param>
		public RequestDistributeEventData(Int32 customEventId, Int32 proxyClientId, KeyValueCollection extension, String mediaTypeName, KeyValueCollection eventContent, InteractionProperties interaction, PartyInfo party, ReasonInfo reason) : this()
		{
			// Every key is written even for null arguments, so for example a null eventContent
			// makes EventContent return null and never trigger lazy decoding.
			properties["CustomEventId"] = customEventId;
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["MediaTypeName"] = mediaTypeName;
			properties["EventContent"] = eventContent;
			properties["Interaction"] = interaction;
			properties["Party"] = party;
			properties["Reason"] = reason;
		}
		
		/// <summary>
		/// Six attributes carry a wire name and numeric code, while Interaction, Party and Reason
		/// use the shorter constructor with an empty code string.
		/// </summary>
		static RequestDistributeEventData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["CustomEventId"] = new AttributeInfo(typeof(Int32), "attr_custom_eventid", "151", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(String), "attr_media_type_name", "39", false, false, true, false);
			attrsInfo["EventContent"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_event_content", "152", false, false, true, false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Party"] = new AttributeInfo(typeof(PartyInfo), "Party", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="customEventId"></param>
		public RequestDistributeEventData(Int32 customEventId) : this()
		{
			// Only CustomEventId becomes present; the other getters return type defaults unless
			// the parser holds Extension or EventContent.
			properties["CustomEventId"] = customEventId;
		}
		/// <summary>
		/// An absent key yields the Int32 default from NullValues, which cannot be told apart from
		/// a stored value here; RetrieveReference makes that distinction.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return (Int32)properties["ReferenceId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["ReferenceId"] = value;
			}

		}

		public override int CustomEventId
		{
			get
			{
				if(properties.Contains("CustomEventId"))
				{
					return (Int32)properties["CustomEventId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["CustomEventId"] = value;
			}

		}

		public override int ProxyClientId
		{
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (Int32)properties["ProxyClientId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32));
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
				// Both conditions matter: without the parser check Parse would be asked for an
				// attribute it lacks, and without the Contains check a value assigned through the
				// setter would be decoded over.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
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
				if(properties.Contains("MediaTypeName"))
				{
					return (String)properties["MediaTypeName"];
				}
				return (String)NullValues.GetDefault(typeof(String));
			}
			set
			{
				properties["MediaTypeName"] = value;
			}

		}

		public override KeyValueCollection EventContent
		{
			get
			{
				// Same lazy path as Extension: the first read decodes, and later reads find the
				// stored value.
				if (lazyParser.HasAttribute("EventContent") && !properties.Contains("EventContent"))
				{
					lazyParser.Parse("EventContent");
				}
				if(properties.Contains("EventContent"))
				{
					return (KeyValueCollection)properties["EventContent"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["EventContent"] = value;
			}

		}

		public override InteractionProperties Interaction
		{
			get
			{
				if(properties.Contains("Interaction"))
				{
					return (InteractionProperties)properties["Interaction"];
				}
				return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
			}
			set
			{
				properties["Interaction"] = value;
			}

		}

		public override PartyInfo Party
		{
			get
			{
				if(properties.Contains("Party"))
				{
					return (PartyInfo)properties["Party"];
				}
				return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
			}
			set
			{
				properties["Party"] = value;
			}

		}

		public override ReasonInfo Reason
		{
			get
			{
				if(properties.Contains("Reason"))
				{
					return (ReasonInfo)properties["Reason"];
				}
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set
			{
				properties["Reason"] = value;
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

		/// <summary>
		/// Explicit implementation whose setter writes the inherited end_point field directly,
		/// while reads go through base.Endpoint.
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

		#region IUpdatableProtocolId Support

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
		#region IReferenceable Members

		/// <summary>
		/// Returns null rather than a default when no ReferenceId was ever stored, e.g. right after
		/// the eight-argument constructor.
		/// </summary>
		public object RetrieveReference()
		{
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return this.ReferenceId;
		}

		/// <summary>
		/// Ignores null; otherwise unboxes to Int32, so a boxed long or string throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			ReferenceId = (Int32)reference;
		}

		#endregion

		public override object this[ string name ]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				// Parsing happens only on a miss, and the final lookup returns null if the name is
				// unknown to both the dictionary and the parser.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Comparison is case-sensitive, so "referenceid" matches nothing; the six listed
				// names cast to their types, and a null for an Int32 name throws on unboxing.
				if(String.Compare(name,"ReferenceId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name,"CustomEventId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name,"ProxyClientId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name,"Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name,"MediaTypeName") == 0)
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name,"EventContent") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// <summary>
		/// A true result may still need parsing, so reads should go through the indexer or the
		/// typed properties rather than Properties.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
