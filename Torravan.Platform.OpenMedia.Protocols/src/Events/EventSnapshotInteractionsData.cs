/*
 * Holds the fields of a snapshot-interactions event in a dictionary keyed by property name. The
 * constructors, typed setters or string indexer fill it, and typed getters read it back, returning
 * a NullValues default when a key is absent. The static attrsInfo table pairs each name with its
 * value type, attribute name and id. Extension and Interactions are parsed on demand through the
 * CodecLazyParser before the dictionary is read. ReferenceId also serves as the object's reference
 * through RetrieveReference and UpdateReference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// This class is an implementation portion of the EventSnapshotInteractions event class.
	/// </summary>
	[Serializable]
	internal sealed class EventSnapshotInteractionsData : EventSnapshotInteractions, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor; its keys match the
		/// names used in properties and the indexer.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Whether a key is present, not its value, decides if a getter returns the stored value or
		/// the default; HybridDictionary returns null for a missing key.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Constructs empty data object.
		/// </summary>
		
		public EventSnapshotInteractionsData()
		{
			// The parser is handed this instance; the other constructors chain here, so it exists
			// before any property is stored.
			lazyParser = new CodecLazyParser(this);
		}

		
		public EventSnapshotInteractionsData(
			int proxyClientId,
			KeyValueCollection extension,
			int snapshotId,
			KeyValueCollection interactions) : this()
		{
			// Every key is written even when extension or interactions is null, and a stored null
			// makes the getter skip the lazy parser.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["SnapshotId"] = snapshotId;
			properties["Interactions"] = interactions;
		}

		static EventSnapshotInteractionsData()
		{
			attrsInfo = new Hashtable();
			// Each entry gives the value type, attribute name and id string; only Extension and
			// Interactions use a KeyValueCodec, matching the two getters that parse lazily.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", @"2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", @"51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", @"89", false, false, true, false);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(Int32), "attr_snapshot_id", @"67", false, false, true, false);
			attrsInfo["Interactions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_itx_list", @"31", false, false, true, false);

		}

		public EventSnapshotInteractionsData(int snapshotId, KeyValueCollection interactions) : this()
		{
			// Only these two keys are set; ProxyClientId, Extension and ReferenceId stay absent
			// and read as defaults.
			properties["SnapshotId"] = snapshotId;
			properties["Interactions"] = interactions;
		}
		public override Int32 ReferenceId
		{
			get 
			{
				// A missing key and a stored default read the same here; RetrieveReference tests
				// the key itself to tell them apart.
				if (properties.Contains("ReferenceId")) {
					return ((Int32)properties["ReferenceId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["ReferenceId"] = value;
			}
		}
		public override Int32 ProxyClientId
		{
			get 
			{
				if (properties.Contains("ProxyClientId")) {
					return ((Int32)properties["ProxyClientId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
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
				// Parses only when the parser knows the attribute and nothing is stored yet, so a
				// value from a constructor or setter is never replaced by parsing.
				if ((lazyParser.HasAttribute("Extension") && (!properties.Contains("Extension")))) {
					lazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension")) {
					return ((KeyValueCollection)properties["Extension"]);
				} else {
					return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
				}
			}
			set 
			{
				properties["Extension"] = value;
			}
		}
		public override Int32 SnapshotId
		{
			get 
			{
				if (properties.Contains("SnapshotId")) {
					return ((Int32)properties["SnapshotId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["SnapshotId"] = value;
			}
		}
		public override KeyValueCollection Interactions
		{
			get 
			{
				// Same on-demand step as Extension; once a value is stored, later reads skip the
				// parser.
				if ((lazyParser.HasAttribute("Interactions") && (!properties.Contains("Interactions")))) {
					lazyParser.Parse("Interactions");
				}
				if (properties.Contains("Interactions")) {
					return ((KeyValueCollection)properties["Interactions"]);
				} else {
					return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
				}
			}
			set 
			{
				properties["Interactions"] = value;
			}
		}
		public IDictionary Properties { get { return properties; } }

		public IDictionary AttrsInfo { get { return attrsInfo; } }

		/// <summary>
		/// Field endpoint
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { this.end_point = value; } }

		/// <summary>
		/// Sets a description of the protocol.
		/// </summary>
		/// <param name="pd">Protocol description</param>
		public void SetProtocolDescription(ProtocolDescription pd) { this.protocolDescr = pd; }

		/// <summary>
		/// Sets the identifier of the protocol used to build the request/event message.
		/// </summary>
		/// <param name="prot_id">Protocol identifier</param>
		public void SetProtocolId(int prot_id) { this.protId = prot_id; }

		/// <summary>
		/// Specifies additional packagers to be used for packaging/unpackaging
		/// the message in addition to the standard ones.
		/// </summary>
		public IList CustomPackagers { get { return this.packagers; } }

		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId")) {
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves any stored ReferenceId as it is; a non-Int32 value throws
			// InvalidCastException on unboxing.
			if (reference == null) {
				return;
			}
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Stored values win; otherwise the attribute is parsed if the parser has it and
				// the dictionary is read again, giving null for an unknown name.
				if (this.properties.Contains(name)) {
					return this.properties[name];
				} else {
					if (this.lazyParser.HasAttribute(name)) {
						this.lazyParser.Parse(name);
					}
					return this.properties[name];
				}
			}
			set
			{
				// Names match case-sensitively and each value is cast to its property's type, so a
				// wrong type throws and a null for an Int32 name throws NullReferenceException;
				// unlisted names are ignored.
				if (String.Compare(name, @"ReferenceId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"ProxyClientId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"Extension") == 0) {
					this.properties[name] = (KeyValueCollection)value;
				} else if (String.Compare(name, @"SnapshotId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"Interactions") == 0) {
					this.properties[name] = (KeyValueCollection)value;
				}
			}
		}
		/// <summary>
		/// True for an attribute the parser holds even before it has been parsed into properties.
		/// </summary>
		public override bool Contains(string name) { return (this.properties.Contains(name) || this.lazyParser.HasAttribute(name)); }
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
