/*
 * Holds the fields of a request that places an interaction in a workbin, with optional hold and
 * property changes, as named entries in a per-instance dictionary, described to the codec by a
 * static attribute table. The typed properties, the string indexer, Contains and the reference
 * methods all share that one dictionary. The four KeyValueCollection fields are parsed lazily on
 * first read, while Hold, Workbin, Reason and the other plain values are only looked up. The
 * constructors differ in which fields they fill, and each absent field reads as its NullValues
 * default.
 */
using System;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using System.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// Sealed request type whose state lives in the properties dictionary; every constructor chains
	/// to the parameterless one, so the lazy parser exists before any value is stored.
	/// </summary>
	[Serializable]
	internal sealed class RequestPlaceInWorkbinData : RequestPlaceInWorkbin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by all instances. Workbin and Reason are
		/// described with an empty id string and the shorter AttributeInfo constructor, unlike the
		/// other eight entries.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Consulted by the collection getters, the indexer and Contains to decide whether encoded
		/// data for a name is still pending and must be parsed.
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
		/// Keyed by the names in attrsInfo; a key stored with a null value counts as present, so no
		/// lazy parse or default is applied for it.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		private System.Collections.ArrayList packagers;

		public RequestPlaceInWorkbinData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores the three property-change collections even when they are null, which marks them
		/// as present and stops lazy parsing for them. Hold is not stored, so it reads as the bool
		/// default.
		/// </summary>
		public RequestPlaceInWorkbinData(int proxyClientId, KeyValueCollection extension, string interactionId, WorkbinInfo workbin, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, ReasonInfo reason)
			: this()
		{
			this.properties["ProxyClientId"] = proxyClientId;
			this.properties["Extension"] = extension;
			this.properties["InteractionId"] = interactionId;
			this.properties["Workbin"] = workbin;
			this.properties["AddedProperties"] = addedProperties;
			this.properties["ChangedProperties"] = changedProperties;
			this.properties["DeletedProperties"] = deletedProperties;
			this.properties["Reason"] = reason;
		}

		/// <summary>
		/// Stores neither Hold nor any property-change collection; the collection getters may still
		/// fill those from pending encoded data.
		/// </summary>
		public RequestPlaceInWorkbinData(int proxyClientId, KeyValueCollection extension, string interactionId, WorkbinInfo workbin, ReasonInfo reason)
			: this()
		{
			this.properties["ProxyClientId"] = proxyClientId;
			this.properties["Extension"] = extension;
			this.properties["InteractionId"] = interactionId;
			this.properties["Workbin"] = workbin;
			this.properties["Reason"] = reason;
		}

		/// <summary>
		/// The only constructor that stores Hold; for example, passing true makes Hold return true
		/// and Contains("Hold") true.
		/// </summary>
		public RequestPlaceInWorkbinData(int proxyClientId, KeyValueCollection extension, string interactionId, bool hold, WorkbinInfo workbin, ReasonInfo reason)
			: this()
		{
			this.properties["ProxyClientId"] = proxyClientId;
			this.properties["Extension"] = extension;
			this.properties["InteractionId"] = interactionId;
			this.properties["Hold"] = hold;
			this.properties["Workbin"] = workbin;
			this.properties["Reason"] = reason;
		}

		/// <summary>
		/// Runs once before the type is first used, whatever its position among the constructors.
		/// </summary>
		static RequestPlaceInWorkbinData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["Hold"] = new AttributeInfo(typeof(bool), "attr_hold", "147", false, false, true, false);
			attrsInfo["AddedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_added_prop", "22", false, false, true, false);
			attrsInfo["ChangedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_changed_prop", "23", false, false, true, false);
			attrsInfo["DeletedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_deleted_prop", "24", false, false, true, false);
			attrsInfo["Workbin"] = new AttributeInfo(typeof(WorkbinInfo), "Workbin", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// Stores only InteractionId, Workbin and Reason; ProxyClientId, Extension and the rest
		/// read as NullValues defaults or come from the lazy parser.
		/// </summary>
		public RequestPlaceInWorkbinData(string interactionId, WorkbinInfo workbin, ReasonInfo reason)
			: this()
		{
			this.properties["InteractionId"] = interactionId;
			this.properties["Workbin"] = workbin;
			this.properties["Reason"] = reason;
		}

		/// <summary>
		/// With no stored id this returns the NullValues default for int; use RetrieveReference to
		/// tell unset from set.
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
		/// A stored value takes precedence over encoded data; Parse runs only when data is pending
		/// and nothing is stored, and the dictionary is then read again.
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

		/// <summary>
		/// Not lazily parsed: if no constructor or setter stored Hold, it reads as the bool
		/// default.
		/// </summary>
		public override bool Hold
		{
			get
			{
				if (this.properties.Contains("Hold"))
				{
					return (bool)((this.properties["Hold"]));
				}
				return (bool)NullValues.GetDefault(typeof(bool));
			}
			set
			{
				this.properties["Hold"] = value;
			}
		}

		/// <summary>
		/// Workbin is read only from the dictionary and is not accepted by the indexer setter, so
		/// it can be set only by a constructor or this property.
		/// </summary>
		public override WorkbinInfo Workbin
		{
			get
			{
				if (this.properties.Contains("Workbin"))
				{
					return (WorkbinInfo)((this.properties["Workbin"]));
				}
				return (WorkbinInfo)NullValues.GetDefault(typeof(WorkbinInfo));
			}
			set
			{
				this.properties["Workbin"] = value;
			}
		}

		/// <summary>
		/// Same pattern as Extension: pending encoded data is parsed only while no value is stored
		/// under this name.
		/// </summary>
		public override KeyValueCollection AddedProperties
		{
			get
			{
				if (this.lazyParser.HasAttribute("AddedProperties") && !(this.properties.Contains("AddedProperties")))
				{
					this.lazyParser.Parse("AddedProperties");
				}
				if (this.properties.Contains("AddedProperties"))
				{
					return (KeyValueCollection)((this.properties["AddedProperties"]));
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["AddedProperties"] = value;
			}
		}

		public override KeyValueCollection ChangedProperties
		{
			get
			{
				if (this.lazyParser.HasAttribute("ChangedProperties") && !(this.properties.Contains("ChangedProperties")))
				{
					this.lazyParser.Parse("ChangedProperties");
				}
				if (this.properties.Contains("ChangedProperties"))
				{
					return (KeyValueCollection)((this.properties["ChangedProperties"]));
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["ChangedProperties"] = value;
			}
		}

		public override KeyValueCollection DeletedProperties
		{
			get
			{
				if (this.lazyParser.HasAttribute("DeletedProperties") && !(this.properties.Contains("DeletedProperties")))
				{
					this.lazyParser.Parse("DeletedProperties");
				}
				if (this.properties.Contains("DeletedProperties"))
				{
					return (KeyValueCollection)((this.properties["DeletedProperties"]));
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["DeletedProperties"] = value;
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
		/// Exposes the live dictionary, not a copy, so writes through it reach every getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}

		/// <summary>
		/// Returns the shared static table; any change to it affects every instance.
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
		/// Returns null when ReferenceId was never stored, and otherwise the stored id boxed as an
		/// object.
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
		/// Null leaves the id unchanged; any boxed value other than an int throws
		/// InvalidCastException.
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
		/// For a missing or unknown name HybridDictionary yields null, so no NullValues default is
		/// applied here.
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
			// Names are matched case-sensitively and cast to their type; Workbin, Reason and
			// unknown names fall through and change nothing. Unboxing to Int32 or Boolean throws
			// if the value is null or boxed as another type, for example a boxed long for
			// ProxyClientId.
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
				else if (String.Compare(name, "Hold") == 0)
				{
					this.properties[name] = (System.Boolean)value;
				}
				else if (String.Compare(name, "AddedProperties") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "ChangedProperties") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "DeletedProperties") == 0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// <summary>
		/// True if a name is stored or still pending in the parser; no parsing happens here.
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
