/*
 * Holds the fields of a deliver request for an interaction as named entries in a per-instance
 * dictionary, alongside a static table that describes each field to the codec. The typed
 * properties, the string indexer, Contains and the reference methods all read and write that one
 * dictionary, so a value stored by any path is seen by every other. The KeyValueCollection fields
 * are decoded lazily: on first read, the parser is asked to fill the dictionary from encoded data.
 * The interface members let callers set the endpoint, protocol description and protocol id held by
 * the base request.
 */
using System;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using System.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// Sealed request type whose state lives in the properties dictionary rather than in typed
	/// fields. Every constructor chains to the parameterless one, so the lazy parser always exists
	/// before any value is stored.
	/// </summary>
	[Serializable]
	internal sealed class RequestDeliverData : RequestDeliver, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by all instances. It maps each property
		/// name to its value type, wire name, id string and flags; Reason uses a shorter
		/// constructor with an empty id string.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Asked by the collection getters, the indexer and Contains whether encoded data for a
		/// name is still pending, and told to parse it on demand.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get
			{
				return this.lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Keyed by the same names as attrsInfo. A key stored with a null value still counts as
		/// present, so getters return null instead of the NullValues default and skip lazy parsing.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		private System.Collections.ArrayList packagers;

		public RequestDeliverData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all eight values even when they are null; for example, passing null for extension
		/// makes Contains("Extension") true and Extension return null without consulting the
		/// parser.
		/// </summary>
		public RequestDeliverData(int proxyClientId, KeyValueCollection extension, string interactionId, string agentId, string placeId, KeyValueCollection inQueues, KeyValueCollection outQueues, ReasonInfo reason)
			: this()
		{
			this.properties["ProxyClientId"] = proxyClientId;
			this.properties["Extension"] = extension;
			this.properties["InteractionId"] = interactionId;
			this.properties["AgentId"] = agentId;
			this.properties["PlaceId"] = placeId;
			this.properties["InQueues"] = inQueues;
			this.properties["OutQueues"] = outQueues;
			this.properties["Reason"] = reason;
		}

		/// <summary>
		/// Runs once, before the type is first used, even though it appears after an instance
		/// constructor.
		/// </summary>
		static RequestDeliverData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
			attrsInfo["InQueues"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_in_queues", "93", false, false, true, false);
			attrsInfo["OutQueues"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_out_queues", "94", false, false, true, false);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// Stores only InteractionId and Reason; every other getter returns its NullValues default
		/// until a value is set.
		/// </summary>
		public RequestDeliverData(string interactionId, ReasonInfo reason)
			: this()
		{
			this.properties["InteractionId"] = interactionId;
			this.properties["Reason"] = reason;
		}

		/// <summary>
		/// With no stored id the getter returns the NullValues default for int, so it cannot tell
		/// unset from set; RetrieveReference makes that distinction.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if (this.properties.Contains("ReferenceId"))
				{
					return (int)((this.properties["ReferenceId"]));
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ReferenceId"] = value;
			}
		}

		public override int ProxyClientId
		{
			get
			{
				if (this.properties.Contains("ProxyClientId"))
				{
					return (int)((this.properties["ProxyClientId"]));
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ProxyClientId"] = value;
			}
		}

		/// <summary>
		/// A stored value, including one written by the setter, takes precedence over encoded data;
		/// Parse is called only when data is pending and nothing is stored, and the dictionary is
		/// then read again.
		/// </summary>
		public override KeyValueCollection Extension
		{
			get
			{
				if (this.lazyParser.HasAttribute("Extension") && !(this.properties.Contains("Extension")))
				{
					this.lazyParser.Parse("Extension");
				}
				if (this.properties.Contains("Extension"))
				{
					return (KeyValueCollection)((this.properties["Extension"]));
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["Extension"] = value;
			}
		}

		/// <summary>
		/// Plain values such as this string are never lazily parsed; only the dictionary is
		/// checked.
		/// </summary>
		public override string InteractionId
		{
			get
			{
				if (this.properties.Contains("InteractionId"))
				{
					return (string)((this.properties["InteractionId"]));
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["InteractionId"] = value;
			}
		}

		public override string AgentId
		{
			get
			{
				if (this.properties.Contains("AgentId"))
				{
					return (string)((this.properties["AgentId"]));
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["AgentId"] = value;
			}
		}

		public override string PlaceId
		{
			get
			{
				if (this.properties.Contains("PlaceId"))
				{
					return (string)((this.properties["PlaceId"]));
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["PlaceId"] = value;
			}
		}

		public override KeyValueCollection InQueues
		{
			get
			{
				if (this.lazyParser.HasAttribute("InQueues") && !(this.properties.Contains("InQueues")))
				{
					this.lazyParser.Parse("InQueues");
				}
				if (this.properties.Contains("InQueues"))
				{
					return (KeyValueCollection)((this.properties["InQueues"]));
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["InQueues"] = value;
			}
		}

		public override KeyValueCollection OutQueues
		{
			get
			{
				if (this.lazyParser.HasAttribute("OutQueues") && !(this.properties.Contains("OutQueues")))
				{
					this.lazyParser.Parse("OutQueues");
				}
				if (this.properties.Contains("OutQueues"))
				{
					return (KeyValueCollection)((this.properties["OutQueues"]));
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["OutQueues"] = value;
			}
		}

		public override ReasonInfo Reason
		{
			get
			{
				if (this.properties.Contains("Reason"))
				{
					return (ReasonInfo)((this.properties["Reason"]));
				}
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set
			{
				this.properties["Reason"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so writes through it are seen by all getters.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}

		/// <summary>
		/// Returns the shared static table, so a change made through it affects every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// Reads go through the base Endpoint property, while writes set the base end_point field
		/// directly.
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

		public IList CustomPackagers
		{
			get
			{
				return this.packagers;
			}
		}

		/// <summary>
		/// Returns null when no id was ever stored, and otherwise the boxed int.
		/// </summary>
		public object RetrieveReference()
		{
			if (!(this.properties.Contains("ReferenceId")))
			{
				return null;
			}
			return ReferenceId;
		}

		/// <summary>
		/// A null reference leaves the id unchanged; a boxed value of any type other than int
		/// throws InvalidCastException when unboxed.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			this.ReferenceId = (int)reference;
		}

		/// <summary>
		/// Returns the stored value if present; otherwise it parses pending data and reads again.
		/// HybridDictionary yields null for a missing key, so unknown or unset names give null
		/// rather than a NullValues default.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (this.properties.Contains(name))
				{
					return this.properties[name];
				}
				else if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return this.properties[name];
			}
			// Names are matched case-sensitively with String.Compare and cast to their declared
			// type. Only the eight listed names are stored; any other name, Reason included,
			// changes nothing. A boxed long or null passed for an int name throws on unboxing.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0)
				{
					this.properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "ProxyClientId") == 0)
				{
					this.properties[name] = (System.Int32)value;
				}
				else if (String.Compare(name, "Extension") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "InteractionId") == 0)
				{
					this.properties[name] = (System.String)value;
				}
				else if (String.Compare(name, "AgentId") == 0)
				{
					this.properties[name] = (System.String)value;
				}
				else if (String.Compare(name, "PlaceId") == 0)
				{
					this.properties[name] = (System.String)value;
				}
				else if (String.Compare(name, "InQueues") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "OutQueues") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// <summary>
		/// Reports a name as present if it is stored or still pending in the parser, without
		/// parsing it.
		/// </summary>
		public override bool Contains(string name)
		{
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated to ToStringHelper, passing the hide and truncate flags through
		/// unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
