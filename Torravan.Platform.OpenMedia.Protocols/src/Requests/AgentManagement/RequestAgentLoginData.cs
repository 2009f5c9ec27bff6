/*
 * Holds the fields of an agent login request in a name-keyed dictionary and exposes them as typed
 * properties. Each getter returns the stored value, or the NullValues default for its type when
 * the name is absent. Extension and MediaList first ask the lazy parser to decode a still-encoded
 * attribute into the same dictionary. A static table maps each name to its attribute metadata, and
 * the interface members hand that table, the dictionary, the endpoint, the protocol description
 * and the reference id to the protocol code.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	[Serializable]
	internal sealed class RequestAgentLoginData : RequestAgentLogin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser  lazyParser;
		private System.Collections.ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		//// Properties of RequestAgentLogin
		private readonly IDictionary properties = new HybridDictionary();

		// ctors
		public RequestAgentLoginData()
		{
			// The parser is bound to this instance through IDataSupport, and every other
			// constructor chains here, so it exists before any property is stored.
			lazyParser = new CodecLazyParser(this as IDataSupport);
		}

		/// <summary>
		/// Every argument is stored, null ones included, so Contains reports all eight names as
		/// present. A null extension, for example, makes Extension return null without consulting
		/// the lazy parser, because the key already exists.
		/// </summary>
		public RequestAgentLoginData(int proxyClientId,
			KeyValueCollection extension,
			int tenantId,
			string placeId,
			string agentId,
			bool donotDisturb,
			KeyValueCollection mediaList,
			ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["TenantId"] = tenantId;
			properties["PlaceId"] = placeId;
			properties["AgentId"] = agentId;
			properties["DonotDisturb"] = donotDisturb;
			properties["MediaList"] = mediaList;
			properties["Reason"] = reason;
		}
		static RequestAgentLoginData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			// The two KeyValueCollection fields use CodecAttributeInfo<KeyValueCodec>, so they are
			// described through that codec rather than plain AttributeInfo.
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
			attrsInfo["DonotDisturb"] = new AttributeInfo(typeof(bool), "attr_donot_disturb", "38", false, false, true, false);
			attrsInfo["MediaList"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_media_list", "40", false, false, true, false);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}
		public RequestAgentLoginData(int tenantId,
			string placeId,
			ReasonInfo reason) : this()
		{
			properties["TenantId"] = tenantId;
			properties["PlaceId"] = placeId;
			properties["Reason"] = reason;
		}

		public override int ReferenceId
		{
			get
			{
				// This is a presence check, not a null check: until ReferenceId is assigned by the
				// setter, UpdateReference or the indexer, the getter yields the int default from
				// NullValues.
				if (properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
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
				{
					return (int)properties["ProxyClientId"];
				}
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
				// The parser runs only when it holds Extension and nothing is stored yet. A
				// locally set value, even null, wins over the encoded one, and later reads skip
				// parsing.
				if (LazyParser.HasAttribute("Extension") &&
					!properties.Contains("Extension"))
				{
					LazyParser.Parse("Extension");
				}
				// The decoded value is read back from properties, so this relies on Parse storing
				// it there; otherwise the default is returned.
				if (properties.Contains("Extension"))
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

		public override int TenantId
		{
			get
			{
				// Unlike Extension and MediaList, this getter never consults the lazy parser, so a
				// value held only by the parser reads as the default here; the indexer does parse
				// for any name.
				if (properties.Contains("TenantId"))
				{
					return (int)properties["TenantId"];
				}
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
				{
					return (string)properties["PlaceId"];
				}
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
				{
					return (string)properties["AgentId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AgentId"] = value;
			}
		}

		public override bool DonotDisturb
		{
			get
			{
				if (properties.Contains("DonotDisturb"))
				{
					return (bool)properties["DonotDisturb"];
				}
				return (bool)NullValues.GetDefault(typeof(bool));
			}
			set
			{
				properties["DonotDisturb"] = value;
			}
		}

		public override KeyValueCollection MediaList
		{
			get
			{
				if (LazyParser.HasAttribute("MediaList") &&
					!properties.Contains("MediaList"))
				{
					LazyParser.Parse("MediaList");
				}
				if (properties.Contains("MediaList"))
				{
					return (KeyValueCollection)properties["MediaList"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["MediaList"] = value;
			}
		}

		public override ReasonInfo Reason
		{
			get
			{
				if (properties.Contains("Reason"))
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

		/// Implementation of protocol infrastructure
		///
		/// IDataSupport,
		/// IEndpointSupport,
		/// IProtocolDescriptionSupport,
		/// IUpdatableProtocolId,
		/// IReferenceable,
		public IDictionary Properties
		{
			// The live dictionary is returned, so writes through it bypass the typed setters and
			// the indexer's casts.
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

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		/// <summary>
		/// Returns null when no id is stored, so callers can tell an unset reference from one that
		/// equals the int default.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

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
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Each known name casts the value to its declared type. A wrong-typed value throws
				// InvalidCastException, and null for an int or bool name throws
				// NullReferenceException. Names outside these branches are ignored without error.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					this.properties[name] = (int) value;

				}
				else if (string.Compare(name, "ProxyClientId") == 0)
				{
					this.properties[name] = (int) value;

				}
				else if (string.Compare(name, "Extension") == 0)
				{
					this.properties[name] = (KeyValueCollection) value;

				}
				else if (string.Compare(name, "TenantId") == 0)
				{
					this.properties[name] = (int) value;

				}
				else if (string.Compare(name, "PlaceId") == 0)
				{
					this.properties[name] = (string) value;

				}
				else if (string.Compare(name, "AgentId") == 0)
				{
					this.properties[name] = (string) value;

				}
				else if (string.Compare(name, "DonotDisturb") == 0)
				{
					this.properties[name] = (bool) value;

				}
				else if (string.Compare(name, "MediaList") == 0)
				{
					this.properties[name] = (KeyValueCollection) value;

				}
			}
		}

		public override bool Contains(string name)
		{
			// A name still held only by the lazy parser counts as present, and checking it does
			// not trigger a parse.
			return properties.Contains(name) ||
				   LazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
#pragma warning restore 1591
