/*
 * Holds the attributes of a properties-changed event in one name-keyed dictionary, which the
 * constructors, typed properties, string indexer and IDataSupport members all read and write. A
 * static attrsInfo table, shared by every instance, gives each property name its wire attribute
 * name, numeric id and, for key-value collections, a codec. Collection attributes can arrive
 * unparsed. Their getters, the indexer and Contains ask the CodecLazyParser to parse a named
 * attribute only when no value is stored for it yet.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events {
	using System;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class EventPropertiesChangedData : EventPropertiesChanged,
			IDataSupport,
			Torravan.Platform.Commons.Protocols.IEndpointSupport,
			Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
			Torravan.Platform.Commons.Protocols.IUpdatableProtocolId,
			Torravan.Platform.Commons.Protocols.IReferenceable {
		/// <summary>
		/// Built around this instance in the parameterless constructor. Every other constructor
		/// chains to it with this(), so the parser exists before any getter asks it for an
		/// attribute.
		/// </summary>
		private readonly CodecLazyParser	lazyParser;
		private System.Collections.ArrayList	packagers;
		public CodecLazyParser	LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
		
		/// <summary>
		/// The one store for attribute values, keyed by the same names as attrsInfo. A missing key
		/// means the value was never set and has not been parsed.
		/// </summary>
		private readonly System.Collections.IDictionary	properties	= new System.Collections.Specialized.HybridDictionary();

		public EventPropertiesChangedData() {
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores all nine arguments under their names, and null collections are stored as keys
		/// with null values. ReferenceId is left out, so RetrieveReference returns null until it is
		/// set.
		/// </summary>
		public EventPropertiesChangedData(int proxyClientId, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, DateTime eventTime, DateTime submittedToRouterAt, KeyValueCollection extension, InteractionProperties interaction, ActorInfo actor) : this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["AddedProperties"] = addedProperties;
			properties["ChangedProperties"] = changedProperties;
			properties["DeletedProperties"] = deletedProperties;
			properties["EventTime"] = eventTime;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Extension"] = extension;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}
		
		private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

		static EventPropertiesChangedData() {
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["AddedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_added_prop", "22", false, false, true, false);
			attrsInfo["ChangedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_changed_prop", "23", false, false, true, false);
			attrsInfo["DeletedProperties"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_deleted_prop", "24", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// Interaction and Actor use the shorter AttributeInfo overload with an empty id
			// string, unlike the entries above that carry an attr_ name and a numeric id.
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
		}
		
		/// <summary>
		/// Sets only three keys. The other getters fall back to the parser or to NullValues, and
		/// Contains is false for them unless the parser holds them.
		/// </summary>
		public EventPropertiesChangedData(DateTime eventTime, InteractionProperties interaction, ActorInfo actor) : this() {
			properties["EventTime"] = eventTime;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
		}
		
		/// <summary>
		/// Scalar getters like this one read only the dictionary and never ask the parser. A
		/// missing key yields NullValues' default for the type instead of throwing.
		/// </summary>
		public override int ReferenceId { get {
			return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) NullValues.GetDefault(typeof(int));
		} set {
			properties["ReferenceId"] = value;
		} }
		public override int ProxyClientId { get {
			return properties.Contains("ProxyClientId") ? (int) properties["ProxyClientId"] : (int) NullValues.GetDefault(typeof(int));
		} set {
			properties["ProxyClientId"] = value;
		} }
		/// <summary>
		/// The parser runs only when it reports the attribute and nothing is stored yet, so a value
		/// set directly, even null, is never replaced by parsing. The lookup after Parse relies on
		/// the parser storing its result in properties.
		/// </summary>
		public override KeyValueCollection AddedProperties { get {
			if (lazyParser.HasAttribute("AddedProperties") && !properties.Contains("AddedProperties"))
				lazyParser.Parse("AddedProperties");
			return properties.Contains("AddedProperties") ? (KeyValueCollection) properties["AddedProperties"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["AddedProperties"] = value;
		} }
		public override KeyValueCollection ChangedProperties { get {
			if (lazyParser.HasAttribute("ChangedProperties") && !properties.Contains("ChangedProperties"))
				lazyParser.Parse("ChangedProperties");
			return properties.Contains("ChangedProperties") ? (KeyValueCollection) properties["ChangedProperties"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["ChangedProperties"] = value;
		} }
		public override KeyValueCollection DeletedProperties { get {
			if (lazyParser.HasAttribute("DeletedProperties") && !properties.Contains("DeletedProperties"))
				lazyParser.Parse("DeletedProperties");
			return properties.Contains("DeletedProperties") ? (KeyValueCollection) properties["DeletedProperties"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["DeletedProperties"] = value;
		} }
		public override DateTime EventTime { get {
			return properties.Contains("EventTime") ? (DateTime) properties["EventTime"] : (DateTime) NullValues.GetDefault(typeof(DateTime));
		} set {
			properties["EventTime"] = value;
		} }
		public override DateTime SubmittedToRouterAt { get {
			return properties.Contains("SubmittedToRouterAt") ? (DateTime) properties["SubmittedToRouterAt"] : (DateTime) NullValues.GetDefault(typeof(DateTime));
		} set {
			properties["SubmittedToRouterAt"] = value;
		} }
		public override KeyValueCollection Extension { get {
			if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				lazyParser.Parse("Extension");
			return properties.Contains("Extension") ? (KeyValueCollection) properties["Extension"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["Extension"] = value;
		} }
		/// <summary>
		/// The indexer's setter has no branch for Interaction or Actor, so only these typed setters
		/// and the constructors change them.
		/// </summary>
		public override InteractionProperties Interaction { get {
			return properties.Contains("Interaction") ? (InteractionProperties) properties["Interaction"] : (InteractionProperties) NullValues.GetDefault(typeof(InteractionProperties));
		} set {
			properties["Interaction"] = value;
		} }
		public override ActorInfo Actor { get {
			return properties.Contains("Actor") ? (ActorInfo) properties["Actor"] : (ActorInfo) NullValues.GetDefault(typeof(ActorInfo));
		} set {
			properties["Actor"] = value;
		} }

		public System.Collections.IDictionary Properties { get { return properties; } }
		public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
		
		/// <summary>
		/// Reads go through the base Endpoint property, while writes go straight to the inherited
		/// end_point field.
		/// </summary>
		Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }
		
		public void SetProtocolDescription(ProtocolDescription pd) {
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id) {
			protId = prot_id;
		}
		
		public System.Collections.IList CustomPackagers { get { return packagers; } }
		
		/// <summary>
		/// A fresh instance returns null here, even though its ReferenceId getter gives the
		/// NullValues default. After ReferenceId = 7 it returns a boxed 7.
		/// </summary>
		public object RetrieveReference() {
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return this.ReferenceId;
		}
		
		/// <summary>
		/// Null leaves any stored ReferenceId as it is. A non-null value that is not a boxed int
		/// throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference) {
			if (reference == null)
				return;
			this.ReferenceId = (int) reference;
		}
		

		/// <summary>
		/// A stored value wins over parsing. A name that is neither stored nor produced by the
		/// parser comes back null from HybridDictionary. The setter stores only the eight names it
		/// lists, cast to their types. A null for an int name throws on unboxing, and any other
		/// name is dropped without error.
		/// </summary>
		public override object this[string name] { get {
			if (properties.Contains(name))
				return properties[name];
			if (lazyParser.HasAttribute(name))
				lazyParser.Parse(name);
			return properties[name];
		} set {
			// string.Compare is case-sensitive here, so "referenceid" matches no branch and is
			// dropped.
			if (string.Compare(name, "ReferenceId") == 0) {
				properties[name] = (int) value;
				return;
			}
			if (string.Compare(name, "ProxyClientId") == 0) {
				properties[name] = (int) value;
				return;
			}
			if (string.Compare(name, "AddedProperties") == 0) {
				properties[name] = (KeyValueCollection) value;
				return;
			}
			if (string.Compare(name, "ChangedProperties") == 0) {
				properties[name] = (KeyValueCollection) value;
				return;
			}
			if (string.Compare(name, "DeletedProperties") == 0) {
				properties[name] = (KeyValueCollection) value;
				return;
			}
			if (string.Compare(name, "EventTime") == 0) {
				properties[name] = (DateTime) value;
				return;
			}
			if (string.Compare(name, "SubmittedToRouterAt") == 0) {
				properties[name] = (DateTime) value;
				return;
			}
			if (string.Compare(name, "Extension") == 0) {
				properties[name] = (KeyValueCollection) value;
				return;
			}
		} }

		/// <summary>
		/// Can be true while Properties still lacks the key, because the parser may hold the
		/// attribute unparsed.
		/// </summary>
		public override bool Contains(string name) {
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
