/*
 * Holds the fields of an interaction-properties event in a name-keyed dictionary and exposes them
 * as typed overrides of the base event class. Each getter reads its key from the dictionary and,
 * when the key is absent, returns NullValues.GetDefault for the property's type. Extension may
 * instead sit undecoded in the CodecLazyParser, which is asked to parse it only on first read. The
 * static attrsInfo table describes each attribute for the wire, and the endpoint, protocol and
 * reference members let outside code fill in inherited state.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events {
	/// <remarks>Do not use this class directly!</remarks>
	[Serializable()]
	sealed class EventInteractionPropertiesData : EventInteractionProperties, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		private System.Collections.ArrayList packagers;
		/// <summary>
		/// Shared by all instances and keyed by the same names as properties.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;

		/// <summary>
		/// Created with a reference to this object; Extension, the indexer and Contains consult it
		/// for values not yet in properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser{ get{ return lazyParser;}}

		
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// A key stored with a null value still counts as present, so getters return that null
		/// instead of the type default, and Extension skips lazy decoding.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		public EventInteractionPropertiesData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="proxyClientId"></param>
		/// <param name="submittedToRouterAt"></param>
		/// <param name="extension"></param>
		/// <param name="interaction"></param>
		public EventInteractionPropertiesData(Int32 proxyClientId, DateTime submittedToRouterAt, KeyValueCollection extension, InteractionProperties interaction) : this()
		{
			// All four keys become present even when a value passed is null; ReferenceId stays
			// unset.
			properties["ProxyClientId"] = proxyClientId;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Extension"] = extension;
			properties["Interaction"] = interaction;
		}
		
		/// <summary>
		/// Interaction is registered with the shorter AttributeInfo constructor and an empty code
		/// string, unlike the other four entries.
		/// </summary>
		static EventInteractionPropertiesData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
		}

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

		public override DateTime SubmittedToRouterAt
		{
			get
			{
				if(properties.Contains("SubmittedToRouterAt"))
				{
					return (DateTime)properties["SubmittedToRouterAt"];
				}
				return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set
			{
				properties["SubmittedToRouterAt"] = value;
			}

		}

		public override KeyValueCollection Extension
		{
			get
			{
				// Parse only when nothing is stored yet, so a value assigned through the setter is
				// never replaced by the wire copy; the next Contains check succeeds only if Parse
				// stored the result in properties.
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
		/// Reads go through the base Endpoint property; writes go straight to the inherited
		/// end_point field.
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
		/// Unlike the ReferenceId getter, returns null when nothing was stored: a fresh instance
		/// gives null, and after UpdateReference(7) it gives a boxed 7.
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
		/// Null is ignored; any object other than a boxed Int32 makes the cast throw.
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

		/// <summary>
		/// A name known to neither the dictionary nor the parser yields null, because a
		/// HybridDictionary lookup of a missing key returns null.
		/// </summary>
		public override object this[ string name ]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Matching is case-sensitive and each value is cast to its declared type, so a
				// wrong type throws; any other name, Interaction included, leaves properties
				// unchanged.
				if(String.Compare(name,"ReferenceId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name,"ProxyClientId") == 0)
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name,"SubmittedToRouterAt") == 0)
				{
					properties[name] = (DateTime)value;
				}
				else if(String.Compare(name,"Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// <summary>
		/// True also for values the parser still holds undecoded, so true does not mean the value
		/// was parsed.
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
