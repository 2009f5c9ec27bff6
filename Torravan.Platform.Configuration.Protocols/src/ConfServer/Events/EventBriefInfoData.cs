/*
 * Holds the fields of a configuration-server brief-info event as named entries in a per-instance
 * dictionary. The typed properties and the string indexer both read and write that dictionary. A
 * static table records, for each property name, an AttributeInfo holding its type, an attribute
 * name and further settings, and generic protocol code reads it through AttrsInfo. Only the
 * XDocument field goes through the lazy parser: its getter, the indexer and Contains ask the
 * parser for it when it is not yet stored. The integer getters read the dictionary alone.
 */
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[System.Serializable]
	internal sealed class EventBriefInfoData : EventBriefInfo, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Its keys are the same
		/// strings used in properties and the indexer, so a key renamed in one place but not the
		/// others silently breaks lookups.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Assigned only in the parameterless constructor, so every other constructor must chain to
		/// it. Otherwise this field stays null and BriefInfo, the indexer and Contains throw.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Holds only values that were set or parsed. An absent key means the field is missing,
		/// which getters turn into a NullValues default and RetrieveReference turns into null.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private System.Collections.ArrayList packagers;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return global::Torravan.Platform.Configuration.Protocols.ConfServer.ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public EventBriefInfoData()
		{
			lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser((global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport)this);
		}

		/// <summary>
		/// ReferenceId is not set here, so it stays absent until it is assigned or updated.
		/// </summary>
		public EventBriefInfoData(int objectType, int objectCount, global::System.Xml.Linq.XDocument briefInfo) : this() {
			properties["ObjectType"] = objectType;
			properties["ObjectCount"] = objectCount;
			properties["BriefInfo"] = briefInfo;
		}

		static EventBriefInfoData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ObjectType"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
			attrsInfo["ObjectCount"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_OBJECTCOUNT", "16", false, false, true, false);
			// This is the only entry typed with a codec, which matches the single XDocumentCodecV6
			// that CustomPackagers supplies.
			attrsInfo["BriefInfo"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6>(typeof(global::System.Xml.Linq.XDocument), "SATRCFG_OBJECT", "9", false, false, true, false);
		}

		public override System.Int32 ReferenceId {
			get {
				// Reads the dictionary without the lazy parser. An absent value yields the
				// NullValues default for Int32, so to callers a missing value looks like a stored
				// default; RetrieveReference tells the two apart.
				return properties.Contains("ReferenceId") ? (System.Int32)properties["ReferenceId"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["ReferenceId"] = value;
			}
		}

		public override System.Int32 ObjectType {
			get {
				return properties.Contains("ObjectType") ? (System.Int32)properties["ObjectType"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["ObjectType"] = value;
			}
		}

		public override System.Int32 ObjectCount {
			get {
				return properties.Contains("ObjectCount") ? (System.Int32)properties["ObjectCount"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["ObjectCount"] = value;
			}
		}

		public override global::System.Xml.Linq.XDocument BriefInfo {
			get {
				// Parses only when the parser reports the attribute and nothing is stored yet, so
				// a value assigned through the setter is not replaced here. Once a parse leaves a
				// value in properties, later reads skip the parser.
				if (lazyParser.HasAttribute("BriefInfo") && !properties.Contains("BriefInfo")) {
					lazyParser.Parse("BriefInfo");
				}
				// If parsing left nothing in properties, the NullValues default for XDocument is
				// returned instead.
				return properties.Contains("BriefInfo") ? (global::System.Xml.Linq.XDocument)properties["BriefInfo"] : (global::System.Xml.Linq.XDocument)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::System.Xml.Linq.XDocument));
			}
			set {
				properties["BriefInfo"] = value;
			}
		}

		public System.Collections.IDictionary Properties => properties;

		public System.Collections.IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// Reads go through the base Endpoint property, while writes set the base end_point field
		/// directly.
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
		/// Created on first read with one XDocumentCodecV6. The same mutable list is returned
		/// afterwards, so additions made by callers persist for this instance.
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
			// Returns null rather than a default when no ReferenceId was stored, so callers can
			// tell an unset reference from a zero one.
			if (!properties.Contains("ReferenceId")) return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceId unchanged. Any other value must be a boxed int,
			// or the unboxing cast throws.
			if (reference == null) return;
			ReferenceId = (int)reference;
		}

		public override object this[string name] {
			get {
				// A stored value wins. Otherwise the parser is asked for the name, and a name
				// neither stored nor parsed yields null from the dictionary, not a typed default.
				if (properties.Contains(name)) {
					return properties[name];
				}
				if (lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set {
				// Only the four known names are stored, and any other name is ignored without
				// error. For the integer names the cast unboxes, so a null or a boxed long throws.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "ObjectType") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "ObjectCount") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "BriefInfo") == 0) {
					properties[name] = (global::System.Xml.Linq.XDocument)(value);
				}
			}
		}

		public override bool Contains(string name)
		{
			// True for a value already stored or one the lazy parser still reports as an
			// attribute.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
