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
	internal sealed class RequestReleaseSnapshotData : RequestReleaseSnapshot, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region IDataSupport implementation.

		/// <summary>
		/// Filled once by the static constructor and shared by all instances; it describes each
		/// property's wire name, attribute id and codec.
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
		///  Initializes a new instance of the <see cref="RequestReleaseSnapshotData"/> message type.
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		public RequestReleaseSnapshotData() : base()
		{
			// The parser holds this instance so that decoded attributes are written into its
			// property store.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		///  Initializes a new instance of the <see cref="RequestReleaseSnapshotData"/> message type
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		/// <param name="proxyClientId"><see cref="RequestReleaseSnapshot.ProxyClientId"/></param>
		/// <param name="extension"><see cref="RequestReleaseSnapshot.Extension"/></param>
		/// <param name="snapshotId"><see cref="RequestReleaseSnapshot.SnapshotId"/></param>
		public RequestReleaseSnapshotData(
			int proxyClientId,
			KeyValueCollection extension,
			int snapshotId) : this()
		{
			// A null extension is still stored under its key, which makes the getter return null
			// instead of the registered default.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["SnapshotId"] = snapshotId;
		}

		#endregion
		#region AttributesInfo

		/// <summary>
		/// Keys must match the property-store keys, because encoding and decoding look up attribute
		/// metadata by property name.
		/// </summary>
		static RequestReleaseSnapshotData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof (int), "attr_snapshot_id", "67", false, false, true, false);
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="RequestReleaseSnapshotData"/> message type
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		/// <param name="snapshotId"><see cref="RequestReleaseSnapshot.SnapshotId"/></param>
		public RequestReleaseSnapshotData(
			int snapshotId) : this()
		{
			properties["SnapshotId"] = snapshotId;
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
				// Extension is decoded on first read only when the parser holds it and no value
				// has been stored yet.
				if (LazyParser.HasAttribute("Extension") &&
					!properties.Contains("Extension"))
				{
					LazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Extension"] = value; }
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
			// No stored ReferenceId gives null instead of zero, which marks the reference as never
			// set.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// A null reference is a no-op, and any other value must unbox to int or the cast
			// throws.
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
				// A stored value wins; otherwise a lazily held attribute is parsed into the store
				// first, and an unknown name returns null.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (LazyParser.HasAttribute(name))
				{
					LazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Each recognised name is cast to its declared type before storing; a mismatched
				// value throws, and an unknown name is ignored.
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
				
				if (string.Compare(name, "SnapshotId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Counts attributes still held by the lazy parser, so a name may be reported present
			// before it has been decoded.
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
