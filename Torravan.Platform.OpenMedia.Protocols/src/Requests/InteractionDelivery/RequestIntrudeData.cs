/*
 * Carries the fields of an intrude request: proxy client id, extension, visibility mode,
 * interaction id and reference id. They are kept in a name-keyed dictionary behind typed
 * properties that fall back to NullValues defaults when a name was never stored. Extension is the
 * one typed property decoded on demand through the lazy parser. The string indexer reaches any
 * name and parses it first if needed. The static attribute table and the interface members expose
 * the data and connection details to the protocol code.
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
	internal sealed class RequestIntrudeData : RequestIntrude, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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

		//// Properties of RequestIntrude
		private readonly IDictionary properties = new HybridDictionary();

		// ctors
		public RequestIntrudeData()
		{
			lazyParser = new CodecLazyParser(this as IDataSupport);
		}

		/// <summary>
		/// Stores all four arguments, null ones included. A null interaction id therefore counts as
		/// present in Contains and reads back as null.
		/// </summary>
		public RequestIntrudeData(int proxyClientId,
			KeyValueCollection extension,
			VisibilityMode visibilityMode,
			string interactionId) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["VisibilityMode"] = visibilityMode;
			properties["InteractionId"] = interactionId;
		}
		static RequestIntrudeData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// VisibilityMode is described with its enum type, and the getter unboxes the stored
			// object to that enum.
			attrsInfo["VisibilityMode"] = new AttributeInfo(typeof(VisibilityMode), "attr_visibility_mode", "46", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);
		}
		/// <summary>
		/// Only visibility mode and interaction id are set here; ReferenceId, ProxyClientId and
		/// Extension read as their defaults until assigned.
		/// </summary>
		public RequestIntrudeData(VisibilityMode visibilityMode,
			string interactionId) : this()
		{
			properties["VisibilityMode"] = visibilityMode;
			properties["InteractionId"] = interactionId;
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
				// Decoding happens at most once per value: after Parse stores Extension, the
				// presence check skips the parser on later reads.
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

		public override VisibilityMode VisibilityMode
		{
			get
			{
				if (properties.Contains("VisibilityMode"))
				{
					return (VisibilityMode)properties["VisibilityMode"];
				}
				return (VisibilityMode)NullValues.GetDefault(typeof(VisibilityMode));
			}
			set
			{
				properties["VisibilityMode"] = value;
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

		/// Implementation of protocol infrastructure
		///
		/// IDataSupport,
		/// IEndpointSupport,
		/// IProtocolDescriptionSupport,
		/// IUpdatableProtocolId,
		/// IReferenceable,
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

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				// The getter reads the inherited Endpoint property, while the setter writes the
				// inherited end_point field directly.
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
		/// Absence is reported as null rather than the int default, and presence returns the boxed
		/// ReferenceId.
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
			// Null leaves the current id untouched; any other value must be a boxed int, or the
			// cast throws InvalidCastException.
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
				// Parsing happens only for a name the parser holds. The final lookup uses
				// HybridDictionary's indexer, which yields null for a still-missing key instead of
				// throwing.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Names are matched exactly with string.Compare. An unmatched name is dropped
				// silently, and a value of the wrong type for a matched name throws on the cast.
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
				else if (string.Compare(name, "VisibilityMode") == 0)
				{
					this.properties[name] = (VisibilityMode) value;

				}
				else if (string.Compare(name, "InteractionId") == 0)
				{
					this.properties[name] = (string) value;

				}
			}
		}

		/// <summary>
		/// True for a stored name or one still encoded in the parser; the check itself decodes
		/// nothing.
		/// </summary>
		public override bool Contains(string name)
		{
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
