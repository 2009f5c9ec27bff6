/*
 * Describes a workbin's content as a proxy client id, an extension, an interaction list and a
 * router submission time. All of these share one name-keyed dictionary through the typed
 * properties, the string indexer and the IDataSupport members. The static attrsInfo table maps
 * each name to its wire attribute and id. The two key-value collections can arrive unparsed and
 * are decoded through CodecLazyParser on first access. ReferenceId, ProxyClientId and
 * SubmittedToRouterAt are read from the dictionary only.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events {
	using System;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class EventWorkbinContentData : EventWorkbinContent,
			IDataSupport,
			Torravan.Platform.Commons.Protocols.IEndpointSupport,
			Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
			Torravan.Platform.Commons.Protocols.IUpdatableProtocolId,
			Torravan.Platform.Commons.Protocols.IReferenceable {
		/// <summary>
		/// Created in the parameterless constructor, which the four-argument constructor calls
		/// first through this().
		/// </summary>
		private readonly CodecLazyParser	lazyParser;
		private System.Collections.ArrayList	packagers;
		public CodecLazyParser	LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
		
		private readonly System.Collections.IDictionary	properties	= new System.Collections.Specialized.HybridDictionary();

		public EventWorkbinContentData() {
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores all four arguments, including null collections. A stored null counts as present,
		/// so the lazy getters will not parse over it.
		/// </summary>
		public EventWorkbinContentData(int proxyClientId, KeyValueCollection extension, KeyValueCollection interactions, DateTime submittedToRouterAt) : this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["Interactions"] = interactions;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
		}
		
		/// <summary>
		/// One static table serves every instance. The static constructor fills it before first
		/// use, and entries are keyed by the same names as properties.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

		static EventWorkbinContentData() {
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Interactions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_itx_list", "31", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", "109", false, false, true, false);
		}
		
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
		public override KeyValueCollection Extension { get {
			if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				lazyParser.Parse("Extension");
			return properties.Contains("Extension") ? (KeyValueCollection) properties["Extension"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["Extension"] = value;
		} }
		/// <summary>
		/// Parsing is attempted only when the parser reports the attribute and no value is stored.
		/// The second lookup relies on Parse putting the result into properties, and otherwise
		/// NullValues' default is returned.
		/// </summary>
		public override KeyValueCollection Interactions { get {
			if (lazyParser.HasAttribute("Interactions") && !properties.Contains("Interactions"))
				lazyParser.Parse("Interactions");
			return properties.Contains("Interactions") ? (KeyValueCollection) properties["Interactions"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["Interactions"] = value;
		} }
		/// <summary>
		/// Like the other scalar getters, this one never asks the parser. An absent key gives
		/// NullValues' default for DateTime.
		/// </summary>
		public override DateTime SubmittedToRouterAt { get {
			return properties.Contains("SubmittedToRouterAt") ? (DateTime) properties["SubmittedToRouterAt"] : (DateTime) NullValues.GetDefault(typeof(DateTime));
		} set {
			properties["SubmittedToRouterAt"] = value;
		} }

		public System.Collections.IDictionary Properties { get { return properties; } }
		public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
		
		/// <summary>
		/// Reads come from the base Endpoint, and writes go directly to the inherited end_point
		/// field.
		/// </summary>
		Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }
		
		public void SetProtocolDescription(ProtocolDescription pd) {
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id) {
			protId = prot_id;
		}
		
		public System.Collections.IList CustomPackagers { get { return packagers; } }
		
		public object RetrieveReference() {
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return this.ReferenceId;
		}
		
		/// <summary>
		/// A null reference is ignored. Any non-null value must be a boxed int, or the cast throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference) {
			if (reference == null)
				return;
			this.ReferenceId = (int) reference;
		}
		

		/// <summary>
		/// The getter prefers a stored value, then the parser, and otherwise returns null from
		/// HybridDictionary. The setter accepts only the five names it checks, using case-sensitive
		/// string.Compare. Any other name is dropped silently, and casting a wrong type or a null
		/// for an int or DateTime name throws.
		/// </summary>
		public override object this[string name] { get {
			if (properties.Contains(name))
				return properties[name];
			if (lazyParser.HasAttribute(name))
				lazyParser.Parse(name);
			return properties[name];
		} set {
			if (string.Compare(name, "ReferenceId") == 0) {
				properties[name] = (int) value;
				return;
			}
			if (string.Compare(name, "ProxyClientId") == 0) {
				properties[name] = (int) value;
				return;
			}
			if (string.Compare(name, "Extension") == 0) {
				properties[name] = (KeyValueCollection) value;
				return;
			}
			if (string.Compare(name, "Interactions") == 0) {
				properties[name] = (KeyValueCollection) value;
				return;
			}
			if (string.Compare(name, "SubmittedToRouterAt") == 0) {
				properties[name] = (DateTime) value;
				return;
			}
		} }

		/// <summary>
		/// Can be true before parsing, when only the parser holds the attribute and Properties
		/// lacks the key.
		/// </summary>
		public override bool Contains(string name) {
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		/// <summary>
		/// ToStringHelper does the formatting, using the hide and truncate flags as given.
		/// </summary>
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
