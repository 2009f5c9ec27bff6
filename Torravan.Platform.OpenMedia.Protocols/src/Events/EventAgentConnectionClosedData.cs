/*
 * Holds the fields of an agent-connection-closed event in one name-keyed dictionary, with a shared
 * static table that maps each field to a protocol attribute. The typed properties and the string
 * indexer both read and write that dictionary. When a key is absent they fall back to NullValues
 * defaults. Extension is filled on demand: if the lazy parser reports the attribute and the
 * dictionary lacks it, the code asks the parser to parse it and then reads the dictionary again.
 * The parameterized constructor chains to the default one, so the lazy parser exists before any
 * field is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events {
	[Serializable]
	
	internal sealed class EventAgentConnectionClosedData : EventAgentConnectionClosed,
			IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		/// <summary>
		/// Exposes the parser built in the default constructor, which is given this instance as its
		/// owner.
		/// </summary>
		public CodecLazyParser LazyParser {
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(Type enumType, int val) {
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// Backing store for every field. A key stored with a null value counts as present, so the
		/// getters return that null rather than the NullValues default.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		
		private readonly CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		
		public EventAgentConnectionClosedData() {
			// Created here because every other constructor chains to this one, so the parser is
			// ready before any field is stored or read.
			lazyParser = new CodecLazyParser(this);
		}
		

		/// <summary>
		/// Stores all seven values, nulls included, so each key is present afterwards and the
		/// Extension getter skips the lazy parse. ReferenceId is not set here and stays absent
		/// until assigned.
		/// </summary>
		public EventAgentConnectionClosedData(int proxyClientId, int tenantId, string placeId, string agentId, string clientName, KeyValueCollection extension, ReasonInfo reason) : this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["TenantId"] = tenantId;
			properties["PlaceId"] = placeId;
			properties["AgentId"] = agentId;
			properties["ClientName"] = clientName;
			properties["Extension"] = extension;
			properties["Reason"] = reason;
		}
		
		/// <summary>
		/// Shared by all instances and filled once by the static constructor, keyed by the same
		/// names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		static EventAgentConnectionClosedData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
			attrsInfo["ClientName"] = new AttributeInfo(typeof(string), "attr_client_name", "1", false, false, true, false);
			// Extension is the only entry described with a KeyValueCodec, and it is also the only
			// property that goes through the lazy parser.
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// Reason uses the shorter AttributeInfo form with an empty third argument.
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		public override int ReferenceId {
			get {
				if (properties.Contains("ReferenceId")) {
					return (int)properties["ReferenceId"];
				}
				// Reached when ReferenceId was never assigned; only RetrieveReference can tell
				// this case apart from a stored value.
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

		public override int TenantId {
			get {
				if (properties.Contains("TenantId")) {
					return (int)properties["TenantId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TenantId"] = value; }
			
		}

		public override string PlaceId {
			get {
				if (properties.Contains("PlaceId")) {
					return (string)properties["PlaceId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["PlaceId"] = value; }
			
		}

		public override string AgentId {
			get {
				if (properties.Contains("AgentId")) {
					return (string)properties["AgentId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AgentId"] = value; }
			
		}

		public override string ClientName {
			get {
				if (properties.Contains("ClientName")) {
					return (string)properties["ClientName"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ClientName"] = value; }
			
		}

		public override KeyValueCollection Extension {
			get {
				// The parse is skipped once the key is present, so a value stored by the setter or
				// the constructor is returned as it is.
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

		public override ReasonInfo Reason {
			get {
				if (properties.Contains("Reason")) {
					return (ReasonInfo)properties["Reason"];
				}
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set { properties["Reason"] = value; }
			
		}
		
		public IDictionary Properties {
			get { return properties; }
		}
		
		public IDictionary AttrsInfo {
			get { return attrsInfo; }
		}
		
		/// <summary>
		/// Reads go through the base Endpoint property, while writes set the inherited end_point
		/// field directly.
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
			// Returns null rather than a default int when ReferenceId was never set, unlike the
			// ReferenceId getter.
			if (!properties.Contains("ReferenceId")) {
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference) {
			// A null leaves any existing ReferenceId unchanged. A value that is not a boxed int
			// throws InvalidCastException on the unbox.
			if (reference == null) {
				return;
			}
			ReferenceId = (int)reference;
		}
		
		/// <summary>
		/// The getter returns the stored value, parsing it lazily first if needed. An unknown name
		/// yields null from the HybridDictionary rather than an exception.
		/// </summary>
		public override object this[string name] {
			get {
				if (properties.Contains(name)) {
					return properties[name];
				}
				if (lazyParser.HasAttribute(name)){
					lazyParser.Parse(name);
				}
				return properties[name];
			}	
			set {
				// Each known name is cast to its declared type before it is stored. A wrongly
				// typed value throws InvalidCastException, and a null for an int field throws
				// NullReferenceException. Any other name, Reason included, is ignored without
				// error.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "ProxyClientId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "TenantId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "PlaceId") == 0) {
					properties[name] = (string)value;
				} else 
				if (string.Compare(name, "AgentId") == 0) {
					properties[name] = (string)value;
				} else 
				if (string.Compare(name, "ClientName") == 0) {
					properties[name] = (string)value;
				} else 
				if (string.Compare(name, "Extension") == 0) {
					properties[name] = (KeyValueCollection)value;
				} 
			}
		}
		
		public override bool Contains(string name) {
			// Also true for an attribute the parser still holds unparsed, so Contains can be true
			// while Properties lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
