/*
 * Carries a configuration-server permissions-updated event: a recursion flag value, an XDocument
 * of permissions, an event number and a time, plus ReferenceId. Every value lives in a
 * per-instance dictionary keyed by property name, and a static table maps those names to
 * AttributeInfo entries exposed through AttrsInfo. ConfPermissions is the one field decoded on
 * demand: its getter, the indexer and Contains consult the lazy parser when the dictionary lacks
 * it. The integer properties never touch the parser.
 */
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[System.Serializable]
	internal sealed class EventPermissionsUpdatedData : EventPermissionsUpdated, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Keyed by the same strings as properties and the indexer, and filled once per process by
		/// the static constructor. All instances read this one table.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Assigned only by the parameterless constructor. Both other constructors chain to it, and
		/// any new one must too, or ConfPermissions, the indexer and Contains hit a null parser.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Contains a key only after a setter, a constructor or a parse stores it. Absence is how
		/// missing fields are represented.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private System.Collections.ArrayList packagers;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return global::Torravan.Platform.Configuration.Protocols.ConfServer.ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public EventPermissionsUpdatedData()
		{
			lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser((global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport)this);
		}

		/// <summary>
		/// Stores all four event fields but not ReferenceId, which stays absent until it is set or
		/// updated.
		/// </summary>
		public EventPermissionsUpdatedData(int recursion, global::System.Xml.Linq.XDocument confPermissions, int unsolisitedEventNumber, int time) : this() {
			properties["Recursion"] = recursion;
			properties["ConfPermissions"] = confPermissions;
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
			properties["Time"] = time;
		}

		static EventPermissionsUpdatedData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["Recursion"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_ISRECURSIVE", "20", false, false, true, false);
			// This is the only codec-typed entry, which pairs with the XDocumentCodecV6 that
			// CustomPackagers adds.
			attrsInfo["ConfPermissions"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6>(typeof(global::System.Xml.Linq.XDocument), "SATRCFG_ACL", "24", false, false, true, false);
			attrsInfo["UnsolisitedEventNumber"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
			attrsInfo["Time"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_TIMESTAMP", "26", false, false, true, false);
		}

		/// <summary>
		/// Stores only Recursion. The other integer getters then return the NullValues default, and
		/// ConfPermissions returns whatever the parser yields, or its default.
		/// </summary>
		public EventPermissionsUpdatedData(int recursion) : this() {
			properties["Recursion"] = recursion;
		}

		public override System.Int32 ReferenceId {
			get {
				// Reads the dictionary only, so an unstored ReferenceId reads as the Int32
				// default. Use RetrieveReference to detect that it is absent.
				return properties.Contains("ReferenceId") ? (System.Int32)properties["ReferenceId"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["ReferenceId"] = value;
			}
		}

		public override System.Int32 Recursion {
			get {
				return properties.Contains("Recursion") ? (System.Int32)properties["Recursion"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["Recursion"] = value;
			}
		}

		public override global::System.Xml.Linq.XDocument ConfPermissions {
			get {
				// Asks the parser only when it has the attribute and nothing is stored, so an
				// assigned document takes precedence. After a parse stores a value, later reads go
				// straight to the dictionary.
				if (lazyParser.HasAttribute("ConfPermissions") && !properties.Contains("ConfPermissions")) {
					lazyParser.Parse("ConfPermissions");
				}
				// Falls back to the NullValues default for XDocument when neither a stored nor a
				// parsed value exists.
				return properties.Contains("ConfPermissions") ? (global::System.Xml.Linq.XDocument)properties["ConfPermissions"] : (global::System.Xml.Linq.XDocument)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::System.Xml.Linq.XDocument));
			}
			set {
				properties["ConfPermissions"] = value;
			}
		}

		public override System.Int32 UnsolisitedEventNumber {
			get {
				// Like the other integer getters, this ignores the lazy parser. It returns the
				// Int32 default when the key is absent, for example after the Recursion-only
				// constructor.
				return properties.Contains("UnsolisitedEventNumber") ? (System.Int32)properties["UnsolisitedEventNumber"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["UnsolisitedEventNumber"] = value;
			}
		}

		public override System.Int32 Time {
			get {
				return properties.Contains("Time") ? (System.Int32)properties["Time"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["Time"] = value;
			}
		}

		public System.Collections.IDictionary Properties => properties;

		public System.Collections.IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// The getter uses the base Endpoint property, but the setter bypasses it and writes the
		/// base end_point field.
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
		/// Built on first access with a single XDocumentCodecV6 and cached in packagers. Callers
		/// get the same mutable list each time.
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
			// Yields null instead of the default when ReferenceId was never stored, so an unset
			// reference differs from zero.
			if (!properties.Contains("ReferenceId")) return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored and the current ReferenceId is kept. A non-null value that is not a
			// boxed int makes the cast throw.
			if (reference == null) return;
			ReferenceId = (int)reference;
		}

		public override object this[string name] {
			get {
				// Returns a stored entry first. Otherwise it triggers a parse if the parser has
				// the name, then returns whatever the dictionary holds, which is null for an
				// unknown or unparsed name.
				if (properties.Contains(name)) {
					return properties[name];
				}
				if (lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set {
				// Accepts only the five declared names and silently drops others. Integer names
				// need a boxed int, since the unboxing cast throws for null or other numeric
				// types, while ConfPermissions accepts null.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "Recursion") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "ConfPermissions") == 0) {
					properties[name] = (global::System.Xml.Linq.XDocument)(value);
				}
				else if (string.Compare(name, "UnsolisitedEventNumber") == 0) {
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "Time") == 0) {
					properties[name] = (int)(value);
				}
			}
		}

		public override bool Contains(string name)
		{
			// Also true for a name the parser holds but has not yet parsed. A true result
			// therefore does not mean the value is in Properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
