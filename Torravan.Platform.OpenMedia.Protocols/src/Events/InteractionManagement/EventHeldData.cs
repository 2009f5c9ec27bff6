/*
 * Holds the fields of a held-interaction event in a name-keyed dictionary, with a shared static
 * table mapping each field to a protocol attribute. The typed properties and the string indexer
 * read and write that one dictionary, and an absent key yields the NullValues default for the
 * property's type. Extension is filled on demand: if the lazy parser has it and the dictionary
 * does not, the code parses it first. Every constructor chains to the default one, which creates
 * the parser before any field is stored.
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
	
	internal sealed class EventHeldData : EventHeld,
			IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		public CodecLazyParser LazyParser {
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(Type enumType, int val) {
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// A key stored with a null value counts as present, so getters return that null instead of
		/// a NullValues default.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		
		private readonly CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		
		public EventHeldData() {
			// Runs first for the parameterized constructor too, so lazyParser is never null when a
			// getter uses it.
			lazyParser = new CodecLazyParser(this);
		}
		

		/// <summary>
		/// Stores all five values, nulls included, so the Extension getter will not parse.
		/// ReferenceId stays absent until assigned.
		/// </summary>
		public EventHeldData(int proxyClientId, KeyValueCollection extension, System.DateTime eventTime, InteractionProperties interaction, ActorInfo actor) : this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}
		
		/// <summary>
		/// Shared by every instance and filled once by the static constructor.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		static EventHeldData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			// Extension is the only entry described with a KeyValueCodec, matching the lazy-parse
			// path in its getter.
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(System.DateTime), "attr_event_time", "9", false, false, true, false);
			// Interaction and Actor use the shorter AttributeInfo form with an empty third
			// argument.
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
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

		public override KeyValueCollection Extension {
			get {
				// The parse is skipped once the key is present, so a value from the setter or the
				// constructor is returned as it is.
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

		public override System.DateTime EventTime {
			get {
				if (properties.Contains("EventTime")) {
					return (System.DateTime)properties["EventTime"];
				}
				// Reached when EventTime was never stored; the value comes from NullValues for
				// DateTime.
				return (System.DateTime)NullValues.GetDefault(typeof(System.DateTime));
			}
			set { properties["EventTime"] = value; }
			
		}

		public override InteractionProperties Interaction {
			get {
				if (properties.Contains("Interaction")) {
					return (InteractionProperties)properties["Interaction"];
				}
				return (InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties));
			}
			set { properties["Interaction"] = value; }
			
		}

		public override ActorInfo Actor {
			get {
				if (properties.Contains("Actor")) {
					return (ActorInfo)properties["Actor"];
				}
				return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
			}
			set { properties["Actor"] = value; }
			
		}
		
		public IDictionary Properties {
			get { return properties; }
		}
		
		public IDictionary AttrsInfo {
			get { return attrsInfo; }
		}
		
		/// <summary>
		/// Reads use the base Endpoint property, while writes go straight to the inherited
		/// end_point field.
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
			// Returns null when ReferenceId was never stored, which the ReferenceId getter cannot
			// express.
			if (!properties.Contains("ReferenceId")) {
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference) {
			// A null leaves ReferenceId as it was. A value that is not a boxed int throws
			// InvalidCastException.
			if (reference == null) {
				return;
			}
			ReferenceId = (int)reference;
		}
		
		public override object this[string name] {
			get {
				// Stored values, including nulls, are returned without consulting the parser.
				if (properties.Contains(name)) {
					return properties[name];
				}
				if (lazyParser.HasAttribute(name)){
					lazyParser.Parse(name);
				}
				// An unknown name that the parser does not hold returns null here instead of
				// throwing.
				return properties[name];
			}	
			set {
				// Only the four listed names are stored, each cast to its declared type.
				// Interaction, Actor and any other name are ignored without error, so those two
				// can be set only through their properties or the constructor.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "ProxyClientId") == 0) {
					properties[name] = (int)value;
				} else 
				if (string.Compare(name, "Extension") == 0) {
					properties[name] = (KeyValueCollection)value;
				} else 
				if (string.Compare(name, "EventTime") == 0) {
					properties[name] = (System.DateTime)value;
				} 
			}
		}
		
		public override bool Contains(string name) {
			// True also for an attribute the parser has not parsed yet.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
