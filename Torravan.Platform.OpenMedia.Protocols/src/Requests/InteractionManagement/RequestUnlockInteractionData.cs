#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	///This class represents the request data that is based on a key-value implementation.
	///This class is an auto-generated implementation of a protocol message type representation.
	///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
	[Serializable]
	internal sealed class RequestUnlockInteractionData : RequestUnlockInteraction, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region IDataSupport implementation.

		/// <summary>
		/// Shared by every instance and filled once by the static constructor; the protocol layer
		/// reads it through AttrsInfo to encode, decode and print each property.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser = null;
		
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		///  Initializes a new instance of the <see cref="RequestUnlockInteractionData"/> message type.
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		public RequestUnlockInteractionData() : base()
		{
			// The parser is bound to this instance, so attributes it decodes later land in this
			// object's property store.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		///  Initializes a new instance of the <see cref="RequestUnlockInteractionData"/> message type
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		/// <param name="proxyClientId"><see cref="RequestUnlockInteraction.ProxyClientId"/></param>
		/// <param name="extension"><see cref="RequestUnlockInteraction.Extension"/></param>
		/// <param name="interactionId"><see cref="RequestUnlockInteraction.InteractionId"/></param>
		/// <param name="snapshotId"><see cref="RequestUnlockInteraction.SnapshotId"/></param>
		/// <param name="reason"><see cref="RequestUnlockInteraction.Reason"/></param>
		public RequestUnlockInteractionData(
			int proxyClientId,
			KeyValueCollection extension,
			string interactionId,
			int snapshotId,
			ReasonInfo reason) : this()
		{
			// Every argument is stored, even a null extension, so the key exists and the getter
			// returns the stored value instead of the default.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["InteractionId"] = interactionId;
			properties["SnapshotId"] = snapshotId;
			properties["Reason"] = reason;
		}

		#endregion
		#region AttributesInfo

		/// <summary>
		/// Keys here must match the property-store keys exactly, since each entry pairs a property
		/// with its wire name and numeric attribute id.
		/// </summary>
		static RequestUnlockInteractionData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			// Extension gets its own codec because a KeyValueCollection needs nested encoding
			// rather than a plain scalar.
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof (string), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof (int), "attr_snapshot_id", "67", false, false, true, false);
			// Reason has an empty attribute id and different flags from the other entries, so it
			// is not described the same way as the numbered wire attributes.
			attrsInfo["Reason"] = new AttributeInfo(typeof (ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="RequestUnlockInteractionData"/> message type
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		/// <param name="interactionId"><see cref="RequestUnlockInteraction.InteractionId"/></param>
		/// <param name="snapshotId"><see cref="RequestUnlockInteraction.SnapshotId"/></param>
		/// <param name="reason"><see cref="RequestUnlockInteraction.Reason"/></param>
		public RequestUnlockInteractionData(
			string interactionId,
			int snapshotId,
			ReasonInfo reason) : this()
		{
			properties["InteractionId"] = interactionId;
			properties["SnapshotId"] = snapshotId;
			properties["Reason"] = reason;
		}

		#endregion
		#region Accessors

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
				// A key absent from the store yields the registered default for int, so a missing
				// value and a default one look the same here.
				return (int)NullValues.GetDefault(typeof (int));
			}
			set { properties["ReferenceId"] = value; }
		}

		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set { properties["ProxyClientId"] = value; }
		}

		public override KeyValueCollection Extension
		{
			get
			{
				// Only Extension is parsed lazily here; the check on the store stops a value
				// already present, whether decoded or set, from being parsed again.
				if (LazyParser.HasAttribute("Extension") &&
					!properties.Contains("Extension"))
				{
					LazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				// A missing extension falls back to the type's registered null value rather than
				// throwing.
				return (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Extension"] = value; }
		}

		public override string InteractionId
		{
			get
			{
				if (properties.Contains("InteractionId"))
				{
					return (string)properties["InteractionId"];
				}
				return (string)NullValues.GetDefault(typeof (string));
			}
			set { properties["InteractionId"] = value; }
		}

		public override int SnapshotId
		{
			get
			{
				if (properties.Contains("SnapshotId"))
				{
					return (int)properties["SnapshotId"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set { properties["SnapshotId"] = value; }
		}

		public override ReasonInfo Reason
		{
			get
			{
				if (properties.Contains("Reason"))
				{
					return (ReasonInfo)properties["Reason"];
				}
				return (ReasonInfo)NullValues.GetDefault(typeof (ReasonInfo));
			}
			set { properties["Reason"] = value; }
		}

		#endregion
		#region ProtocolDescription related code
		public System.Collections.IDictionary Properties
		{
			get { return properties; }
		}

		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
#region private data
		private System.Collections.ArrayList packagers = null;
		
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		
#endregion
		
#endregion

		public object RetrieveReference()
		{
			// Returns null rather than the default when no reference was ever set, so callers can
			// tell "unset" from an id of zero.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// A null reference is ignored and leaves any existing ReferenceId unchanged.
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		
		public override object this [string name]
		{
			get
			{
				// Values already present are returned as they are; otherwise a pending lazy
				// attribute is decoded into the store before the lookup.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (LazyParser.HasAttribute(name))
				{
					LazyParser.Parse(name);
				}
				// Names that are neither stored nor lazily available give null, since a missing
				// key in a HybridDictionary reads as null.
				return properties[name];
			}
			set
			{
				// Each known name casts the value to its declared type, so a wrong type throws
				// InvalidCastException before anything is stored.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "InteractionId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				
				// Reason has no branch here, and any unlisted name is silently dropped without
				// storing anything.
				if (string.Compare(name, "SnapshotId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True for attributes still waiting to be decoded, so Contains can be true before the
			// value is in the property store.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}

		//to string implementation
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

#pragma warning restore 1591
