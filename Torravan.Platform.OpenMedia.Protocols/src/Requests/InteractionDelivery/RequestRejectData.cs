/*
 * Represents a reject request whose fields are proxy client id, extension, ticket id, interaction
 * id, reason and reference id, stored in a name-keyed dictionary behind typed properties. A
 * missing name reads as the NullValues default for that property's type. Extension alone is
 * decoded lazily from the parser on first read. The shared attribute table, built once by the
 * static constructor, describes each field's type and attribute name. The interface members let
 * the protocol code read and replace the dictionary's contents, endpoint, protocol description,
 * protocol id and reference id.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery
{
	[Serializable]
	internal sealed class RequestRejectData : RequestReject, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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

		//// Properties of RequestReject
		private readonly IDictionary properties = new HybridDictionary();

		// ctors
		public RequestRejectData()
		{
			lazyParser = new CodecLazyParser(this as IDataSupport);
		}

		/// <summary>
		/// Stores all five arguments, so each name is present even when its value is null, and the
		/// Extension getter then skips the lazy parser.
		/// </summary>
		public RequestRejectData(int proxyClientId,
			KeyValueCollection extension,
			int ticketId,
			string interactionId,
			ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["TicketId"] = ticketId;
			properties["InteractionId"] = interactionId;
			properties["Reason"] = reason;
		}
		static RequestRejectData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["TicketId"] = new AttributeInfo(typeof(int), "attr_ticket_id", "34", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);
			// Reason is registered with its own type name and an empty id string instead of an
			// attr_ name like the other entries.
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}
		/// <summary>
		/// Sets ticket, interaction and reason only; the other typed getters fall back to their
		/// defaults until those names are stored.
		/// </summary>
		public RequestRejectData(int ticketId,
			string interactionId,
			ReasonInfo reason) : this()
		{
			properties["TicketId"] = ticketId;
			properties["InteractionId"] = interactionId;
			properties["Reason"] = reason;
		}

		public override int ReferenceId
		{
			get
			{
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
				// The parser is asked only when it holds Extension and properties lacks it, so an
				// assigned value, null included, is never overwritten by decoding.
				if (LazyParser.HasAttribute("Extension") &&
					!properties.Contains("Extension"))
				{
					LazyParser.Parse("Extension");
				}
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

		public override int TicketId
		{
			get
			{
				// TicketId does not consult the lazy parser; an unstored ticket id reads as the
				// int default even if the parser holds it.
				if (properties.Contains("TicketId"))
				{
					return (int)properties["TicketId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TicketId"] = value;
			}
		}

		public override string InteractionId
		{
			get
			{
				if (properties.Contains("InteractionId"))
				{
					return (string)properties["InteractionId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["InteractionId"] = value;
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
				// The default comes from NullValues for ReasonInfo, so callers see that value
				// rather than an exception when no reason was stored.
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
			// Returns the same dictionary the typed properties use, so changes through it are
			// visible immediately in every getter.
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

		/// <summary>
		/// The description and protocol id are written into inherited fields, so whoever builds the
		/// request sets them after construction.
		/// </summary>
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

		public object RetrieveReference()
		{
			// A stored ReferenceId is returned boxed; without one the result is null, unlike the
			// getter's int default.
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
				// The parser is used only when the name is not already stored, so a locally set
				// value is never replaced by decoding.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			// Five names are accepted, each cast to its declared type; any other name leaves
			// properties unchanged, and a mismatched value type throws on the cast.
			set
			{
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
				else if (string.Compare(name, "TicketId") == 0)
				{
					this.properties[name] = (int) value;

				}
				else if (string.Compare(name, "InteractionId") == 0)
				{
					this.properties[name] = (string) value;

				}
			}
		}

		public override bool Contains(string name)
		{
			// Presence covers both stored values and attributes the parser can still decode,
			// without decoding them.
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
