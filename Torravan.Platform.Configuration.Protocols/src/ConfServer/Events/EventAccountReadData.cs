/*
 * Keeps an account-read event's fields in a table keyed by field name and fills it from the wire
 * only on demand. When a field is read and is not yet in the table, the getter or indexer asks the
 * lazy parser whether the raw message carries that attribute, calls Parse if so, and then reads
 * the table. A static table maps each field name to its wire attribute name, number and flags, and
 * CustomPackagers supplies the codec instance for the XML field. The endpoint, protocol
 * description and protocol id setters write the base class's protected fields, so the base getters
 * return whatever the protocol layer assigns.
 */
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// Holds an account-read event with a single XML AccountId field, which is decoded lazily from
	/// the wire.
	/// </summary>
	[System.Serializable]
	internal sealed class EventAccountReadData : EventAccountRead, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor; AttrsInfo hands out
		/// this same table, so a change made through it affects every event of this type.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Holds only fields that were assigned or parsed; an absent key makes the typed getters
		/// return their type's registered null default.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private System.Collections.ArrayList packagers;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return global::Torravan.Platform.Configuration.Protocols.ConfServer.ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public EventAccountReadData()
		{
			// The parser is bound to this instance through IDataSupport, which exposes both
			// Properties and AttrsInfo.
			lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser((global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport)this);
		}

		/// <summary>
		/// Only AccountId is stored, so ReferenceId stays absent and RetrieveReference returns null
		/// until a reference is assigned.
		/// </summary>
		public EventAccountReadData(global::System.Xml.Linq.XDocument accountId) : this() {
			properties["AccountId"] = accountId;
		}

		static EventAccountReadData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_REQUESTID", "2", false, false, true, false);
			// AccountId is the only codec-backed attribute, so CustomPackagers supplies exactly
			// one codec.
			attrsInfo["AccountId"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6>(typeof(global::System.Xml.Linq.XDocument), "SATRCFG_ACCOUNTID", "19", false, false, true, false);
		}

		public override System.Int32 ReferenceId {
			get {
				// Unlike AccountId, this getter never consults the lazy parser; with no stored
				// value it returns the Int32 null default.
				return properties.Contains("ReferenceId") ? (System.Int32)properties["ReferenceId"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["ReferenceId"] = value;
			}
		}

		public override global::System.Xml.Linq.XDocument AccountId {
			get {
				// A locally assigned AccountId suppresses parsing, so the wire value is never read
				// over it.
				if (lazyParser.HasAttribute("AccountId") && !properties.Contains("AccountId")) {
					lazyParser.Parse("AccountId");
				}
				return properties.Contains("AccountId") ? (global::System.Xml.Linq.XDocument)properties["AccountId"] : (global::System.Xml.Linq.XDocument)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::System.Xml.Linq.XDocument));
			}
			set {
				properties["AccountId"] = value;
			}
		}

		public System.Collections.IDictionary Properties => properties;

		public System.Collections.IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// Explicit implementation whose getter reads the base Endpoint and whose setter writes the
		/// protected end_point field that base getter returns.
		/// </summary>
		global::Torravan.Platform.Commons.Protocols.Endpoint global::Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint {
			get {
				return base.Endpoint;
			}
			set {
				end_point = value;
			}
		}

		public void SetProtocolDescription(global::Torravan.Platform.Commons.Protocols.ProtocolDescription pd) {
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id) {
			protId = prot_id;
		}

		/// <summary>
		/// Built on the first read and cached, so every later read returns the same list and codec
		/// instance.
		/// </summary>
		public System.Collections.IList CustomPackagers {
			get {
				if (packagers == null) {
					packagers = new System.Collections.ArrayList();
					packagers.Add(new global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6());
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
			// An absent id returns null so callers can tell that no reference has been assigned
			// yet.
			if (!properties.Contains("ReferenceId")) return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null argument leaves the stored id unchanged.
			if (reference == null) return;
			ReferenceId = (int)reference;
		}

		public override object this[string name] {
			get {
				if (properties.Contains(name)) {
					return properties[name];
				}
				// Names that the wire does not carry return null here instead of throwing.
				if (lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key, so a name that is neither
				// stored nor parsed yields null.
				return properties[name];
			}
			set {
				// Only ReferenceId and AccountId are accepted. Any other name is dropped without
				// error.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "AccountId") == 0) {
					properties[name] = (global::System.Xml.Linq.XDocument)(value);
				}
			}
		}

		/// <summary>
		/// True for a field the wire carries even before it is parsed, so this can be true while
		/// Properties still lacks the key.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting goes to a shared helper, which receives this object together with both flags.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
