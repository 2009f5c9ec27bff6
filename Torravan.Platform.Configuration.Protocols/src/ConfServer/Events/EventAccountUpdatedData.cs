/*
 * Holds an account-updated configuration event as a property table keyed by field name, with its
 * two XML document fields decoded on demand by a lazy parser. The typed properties and the string
 * indexer all read and write that one dictionary, and a missing entry reads as the default that
 * NullValues gives for the field's type. A static attribute table describes each field's type,
 * wire name and id for the shared protocol code. The packager list supplies the codec instances
 * for the XML fields, and the reference id is exposed through RetrieveReference and
 * UpdateReference.
 */
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// Holds an account-updated event. Its two XML fields, ApplicationId and AccountId, are each
	/// decoded lazily and independently.
	/// </summary>
	[System.Serializable]
	internal sealed class EventAccountUpdatedData : EventAccountUpdated, global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport, global::Torravan.Platform.Commons.Protocols.IEndpointSupport, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, global::Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, global::Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Shared by all instances, filled once in the static constructor and keyed by the same
		/// names as the instance dictionary.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;
		/// <summary>
		/// Built around this instance so that a parse can store into the property table, which the
		/// getters read right after parsing.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// A field counts as set when its key is present, not when its value is non-null, so
		/// storing null still marks it as set.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Stays null until CustomPackagers is first read.
		/// </summary>
		private System.Collections.ArrayList packagers;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser => lazyParser;

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return global::Torravan.Platform.Configuration.Protocols.ConfServer.ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public EventAccountUpdatedData()
		{
			// Every other constructor chains here, so the lazy parser exists before any property
			// is read.
			lazyParser = new global::Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser((global::Torravan.Platform.Commons.Protocols.Internal.IDataSupport)this);
		}

		/// <summary>
		/// This overload sets all fields except ReferenceId. The two-argument overload leaves
		/// UnsolisitedEventNumber and Time absent, so they read as defaults.
		/// </summary>
		public EventAccountUpdatedData(global::System.Xml.Linq.XDocument applicationId, global::System.Xml.Linq.XDocument accountId, int unsolisitedEventNumber, int time) : this() {
			properties["ApplicationId"] = applicationId;
			properties["AccountId"] = accountId;
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
			properties["Time"] = time;
		}

		static EventAccountUpdatedData()
		{
			attrsInfo = new System.Collections.Hashtable();
			// Each entry gives the field's CLR type, its wire attribute name and an id string.
			attrsInfo["ReferenceId"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_REQUESTID", "2", false, false, true, false);
			// ApplicationId and AccountId each register the XML document codec, and those are the
			// two codec-backed attributes.
			attrsInfo["ApplicationId"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6>(typeof(global::System.Xml.Linq.XDocument), "SATRCFG_APPID", "18", false, false, true, false);
			attrsInfo["AccountId"] = new global::Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6>(typeof(global::System.Xml.Linq.XDocument), "SATRCFG_ACCOUNTID", "19", false, false, true, false);
			attrsInfo["UnsolisitedEventNumber"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
			attrsInfo["Time"] = new global::Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), "IATRCFG_TIMESTAMP", "26", false, false, true, false);
		}

		public EventAccountUpdatedData(global::System.Xml.Linq.XDocument applicationId, global::System.Xml.Linq.XDocument accountId) : this() {
			properties["ApplicationId"] = applicationId;
			properties["AccountId"] = accountId;
		}

		public override System.Int32 ReferenceId {
			get {
				// ReferenceId reads only the table and never asks the lazy parser, unlike the
				// indexer; when unset, it reads as the int default from NullValues.
				return properties.Contains("ReferenceId") ? (System.Int32)properties["ReferenceId"] : (System.Int32)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
			}
			set {
				properties["ReferenceId"] = value;
			}
		}

		public override global::System.Xml.Linq.XDocument ApplicationId {
			get {
				// Each XML field is parsed separately, so reading ApplicationId does not force
				// AccountId to decode.
				if (lazyParser.HasAttribute("ApplicationId") && !properties.Contains("ApplicationId")) {
					lazyParser.Parse("ApplicationId");
				}
				// If parsing stored nothing, the NullValues default for XDocument is returned.
				return properties.Contains("ApplicationId") ? (global::System.Xml.Linq.XDocument)properties["ApplicationId"] : (global::System.Xml.Linq.XDocument)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::System.Xml.Linq.XDocument));
			}
			set {
				// Storing any value, null included, marks the field present, so a later read no
				// longer triggers a parse.
				properties["ApplicationId"] = value;
			}
		}

		public override global::System.Xml.Linq.XDocument AccountId {
			get {
				// A value that is already stored takes precedence over the one carried on the
				// wire.
				if (lazyParser.HasAttribute("AccountId") && !properties.Contains("AccountId")) {
					lazyParser.Parse("AccountId");
				}
				return properties.Contains("AccountId") ? (global::System.Xml.Linq.XDocument)properties["AccountId"] : (global::System.Xml.Linq.XDocument)global::Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(global::System.Xml.Linq.XDocument));
			}
			set {
				properties["AccountId"] = value;
			}
		}

		public override System.Int32 UnsolisitedEventNumber {
			get {
				// Like ReferenceId and Time, this reads the table only and never triggers a parse.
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

		global::Torravan.Platform.Commons.Protocols.Endpoint global::Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint {
			get {
				// The getter reads the base class's Endpoint property, while the setter writes the
				// inherited end_point field.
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

		public System.Collections.IList CustomPackagers {
			get {
				// Created on first access. Two codec instances are added, one per codec-backed
				// attribute.
				if (packagers == null) {
					// Each entry is its own XDocumentCodecV6, and later reads return the same
					// list.
					packagers = new System.Collections.ArrayList();
					packagers.Add(new global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6());
					packagers.Add(new global::Torravan.Platform.Configuration.Protocols.Internal.Codecs.XDocumentCodecV6());
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
			// Null is returned until an id is assigned, keeping "unset" distinct from 0.
			if (!properties.Contains("ReferenceId")) return null;
			// Goes through the typed getter, so a set id comes back as a boxed int.
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null argument is a no-op. A non-int value throws on the cast.
			if (reference == null) return;
			ReferenceId = (int)reference;
		}

		public override object this[string name] {
			get {
				if (properties.Contains(name)) {
					// A stored entry wins, even when it is null.
					return properties[name];
				}
				// If neither the table nor the wire has the name, the dictionary lookup returns
				// null.
				if (lazyParser.HasAttribute(name)) {
					// A parse is attempted only for names the wire actually carries.
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set {
				// The string comparison is ordinal-exact and case-sensitive. Names that match none
				// of the branches are ignored.
				if (string.Compare(name, "ReferenceId") == 0) {
					// Values are converted when stored, so a null for an int field throws
					// NullReferenceException and a value of the wrong type throws
					// InvalidCastException.
					properties[name] = (int)(value);
				}
				else if (string.Compare(name, "ApplicationId") == 0) {
					// The XDocument cast lets null through but throws for any other type.
					properties[name] = (global::System.Xml.Linq.XDocument)(value);
				}
				else if (string.Compare(name, "AccountId") == 0) {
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
			// Also true for wire attributes not yet parsed, so Contains can be true while the
			// table still lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting, including the hide and truncate behaviour, is left to ToStringHelper.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
