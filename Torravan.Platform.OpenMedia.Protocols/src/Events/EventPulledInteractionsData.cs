/*
 * Carries the result of a pull request as a proxy client id, an extension collection and an
 * interaction list, all kept in one name-keyed dictionary. The static attrsInfo table maps those
 * names, plus ReferenceId, to wire attribute names and ids. The two key-value collections can be
 * decoded lazily through CodecLazyParser on first read, while the integer attributes are read only
 * from the dictionary.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events {
	using System;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	[Serializable]
	internal sealed class EventPulledInteractionsData : EventPulledInteractions,
			IDataSupport,
			Torravan.Platform.Commons.Protocols.IEndpointSupport,
			Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
			Torravan.Platform.Commons.Protocols.IUpdatableProtocolId,
			Torravan.Platform.Commons.Protocols.IReferenceable {
		private readonly CodecLazyParser	lazyParser;
		private System.Collections.ArrayList	packagers;
		public CodecLazyParser	LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
		
		private readonly System.Collections.IDictionary	properties	= new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Every other constructor chains here, so lazyParser is set before any property is stored
		/// or read.
		/// </summary>
		public EventPulledInteractionsData() {
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Leaves ReferenceId absent. RetrieveReference therefore returns null until
		/// UpdateReference or the setter stores one.
		/// </summary>
		public EventPulledInteractionsData(int proxyClientId, KeyValueCollection extension, KeyValueCollection interactions) : this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["Interactions"] = interactions;
		}
		
		private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

		static EventPulledInteractionsData() {
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Interactions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_itx_list", "31", false, false, true, false);
		}
		
		/// <summary>
		/// Missing keys fall back to NullValues' default for int. The parser is never consulted,
		/// even if it holds attr_ref_id.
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
		public override KeyValueCollection Extension { get {
			if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				lazyParser.Parse("Extension");
			return properties.Contains("Extension") ? (KeyValueCollection) properties["Extension"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["Extension"] = value;
		} }
		/// <summary>
		/// For a received event, the first read parses the list if the parser has it and nothing is
		/// stored. Later reads find the stored key and skip the parser, and a value assigned
		/// earlier, even null, blocks parsing entirely.
		/// </summary>
		public override KeyValueCollection Interactions { get {
			if (lazyParser.HasAttribute("Interactions") && !properties.Contains("Interactions"))
				lazyParser.Parse("Interactions");
			return properties.Contains("Interactions") ? (KeyValueCollection) properties["Interactions"] : (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
		} set {
			properties["Interactions"] = value;
		} }

		public System.Collections.IDictionary Properties { get { return properties; } }
		public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
		
		Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }
		
		public void SetProtocolDescription(ProtocolDescription pd) {
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id) {
			protId = prot_id;
		}
		
		public System.Collections.IList CustomPackagers { get { return packagers; } }
		
		/// <summary>
		/// Returns null instead of the NullValues default when nothing was stored. After
		/// UpdateReference(7), it returns a boxed 7.
		/// </summary>
		public object RetrieveReference() {
			if (!properties.Contains("ReferenceId"))
				return null;
			
			return this.ReferenceId;
		}
		
		public void UpdateReference(object reference) {
			if (reference == null)
				return;
			this.ReferenceId = (int) reference;
		}
		

		/// <summary>
		/// Setting a name outside these four, such as "Foo", stores nothing. Reading "Foo" back
		/// then returns null if the parser cannot supply it. The casts throw on a wrong type, and a
		/// null assigned to an int name throws on unboxing.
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
		} }

		/// <summary>
		/// True for a stored value or one the parser can still produce, so it matches what the
		/// indexer getter can return.
		/// </summary>
		public override bool Contains(string name) {
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
