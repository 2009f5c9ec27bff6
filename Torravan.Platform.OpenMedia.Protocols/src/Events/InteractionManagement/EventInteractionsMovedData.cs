/*
 * Holds the fields of an interactions-moved event in a name-keyed dictionary, with a shared static
 * table mapping each field to a protocol attribute. Both MovedInteractions and Extension are
 * filled on demand: when the lazy parser has the attribute and the dictionary lacks it, the getter
 * or indexer parses it first and then reads the dictionary. The other fields are read straight
 * from the dictionary, falling back to NullValues defaults. Both parameterized constructors chain
 * to the default one, so the parser exists before any field is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement {
	[Serializable]
	
	internal sealed class EventInteractionsMovedData : EventInteractionsMoved,
			IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		public CodecLazyParser LazyParser {
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(Type enumType, int val) {
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// A key stored with a null value counts as present, so a getter returns that null and does
		/// not parse.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		
		private readonly CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		
		public EventInteractionsMovedData() {
			// Every other constructor runs this first, so lazyParser is always set.
			lazyParser = new CodecLazyParser(this);
		}
		

		/// <summary>
		/// Stores all four values, nulls included, which stops both lazy getters from parsing.
		/// ReferenceId is left absent.
		/// </summary>
		public EventInteractionsMovedData(int proxyClientId, int snapshotId, KeyValueCollection movedInteractions, KeyValueCollection extension) : this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["SnapshotId"] = snapshotId;
			properties["MovedInteractions"] = movedInteractions;
			properties["Extension"] = extension;
		}
		
		/// <summary>
		/// Shared by all instances and filled once by the static constructor.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		static EventInteractionsMovedData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(int), "attr_snapshot_id", "67", false, false, true, false);
			// The two KeyValueCollection fields are the ones described with a KeyValueCodec, and
			// the same two are parsed lazily.
			attrsInfo["MovedInteractions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_moved_interactions", "137", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
		}
		/// <summary>
		/// Stores only SnapshotId. For example, after new EventInteractionsMovedData(5), SnapshotId
		/// returns 5, while ProxyClientId returns the NullValues default for int.
		/// </summary>
		public EventInteractionsMovedData(int snapshotId) : this() {
			properties["SnapshotId"] = snapshotId;
		}

		public override int ReferenceId {
			get {
				if (properties.Contains("ReferenceId")) {
					return (int)properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceId"] = value; }
			
		}

		public override int ProxyClientId {
			get {
				if (properties.Contains("ProxyClientId")) {
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ProxyClientId"] = value; }
			
		}

		public override int SnapshotId {
			get {
				if (properties.Contains("SnapshotId")) {
					return (int)properties["SnapshotId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["SnapshotId"] = value; }
			
		}

		public override KeyValueCollection MovedInteractions {
			get {
				// The parse is skipped once the key is present, so a value from the setter or the
				// constructor is kept as it is.
				if (lazyParser.HasAttribute("MovedInteractions") && !properties.Contains("MovedInteractions")) {
					lazyParser.Parse("MovedInteractions");
				}
				if (properties.Contains("MovedInteractions")) {
					return (KeyValueCollection)properties["MovedInteractions"];
				}
				// Reached when there is neither a stored value nor anything to parse.
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["MovedInteractions"] = value; }
			
		}

		public override KeyValueCollection Extension {
			get {
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) {
					lazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension")) {
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extension"] = value; }
			
		}
		
		public IDictionary Properties {
			get { return properties; }
		}
		
		public IDictionary AttrsInfo {
			get { return attrsInfo; }
		}
		
		/// <summary>
		/// Reads go through the base Endpoint property, while writes set the inherited end_point
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint {
			get { return base.Endpoint; }
			set { end_point = value; }
		}
		
		public void SetProtocolDescription(ProtocolDescription pd) {
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id) {
			protId = prot_id;
		}
		
		public IList CustomPackagers {
			get { return packagers; }
		}
		
		public object RetrieveReference() {
			// Returns null rather than a default int when ReferenceId was never set.
			if (!properties.Contains("ReferenceId")) {
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference) {
			// A null is ignored. A value that is not a boxed int throws InvalidCastException.
			if (reference == null) {
				return;
			}
			ReferenceId = (int)reference;
		}
		
		public override object this[string name] {
			get {
				if (properties.Contains(name)) {
					return properties[name];
				}
				// The parse runs only for an absent key, so a stored value is never re-read from
				// the parser here.
				if (lazyParser.HasAttribute(name)){
					lazyParser.Parse(name);
				}
				// An unknown name returns null from the HybridDictionary rather than throwing.
				return properties[name];
			}	
			set {
				// All five fields are accepted here, each cast to its declared type. A wrong type
				// throws InvalidCastException, and a null for an int field throws
				// NullReferenceException. Other names are ignored.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "ProxyClientId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "SnapshotId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "MovedInteractions") == 0) {
					properties[name] = (KeyValueCollection)value;
				} else 
				if (string.Compare(name, "Extension") == 0) {
					properties[name] = (KeyValueCollection)value;
				} 
			}
		}
		
		public override bool Contains(string name) {
			// Can be true while Properties still lacks the key, until the field is read.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
