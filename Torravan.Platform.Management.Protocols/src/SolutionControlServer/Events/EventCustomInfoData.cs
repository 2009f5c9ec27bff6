/*
 * Holds the fields of a server-to-client event as entries in one dictionary keyed by property
 * name: a client id, a control object type, a control object id, a byte payload and a reference
 * id. A static table, built once, describes each attribute twice, under its numeric id string and
 * under its property name, and AttrsInfo exposes that table. Values come from the constructor, the
 * typed setters or the indexer. A CodecLazyParser, created through LazyParser, can also supply
 * them on demand. The indexer getter asks that parser to parse a name before reading it, and
 * serialization forces every pending parse first.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events {

	#region EventCustomInfoData

	/// <summary>
	/// <br>Description</br>
	///	<ul>
	///	<li> <b>Direction: </b>Server to Client </li>
	///	<li> <b>Transport Protocol: </b>TCP/IP</li>
	///	</ul>
	/// </summary>
	[Serializable]
	internal sealed class EventCustomInfoData : EventCustomInfo, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable {
		/// <summary>
		/// Shared by every instance and filled only by the static constructor; it holds ten
		/// entries, two per attribute.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created on first use of LazyParser and left out of serialization; volatile so a thread
		/// that sees it non-null also sees a fully constructed parser.
		/// </summary>
		[NonSerialized] private volatile CodecLazyParser lazyParser;
		[NonSerialized] private ArrayList packagers;
		/// <summary>
		/// Per-instance store of attribute values keyed by property name, such as "Client"; an
		/// absent key means the value was never set, which the typed getters turn into a default.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);
		#region Constructors

		/// <summary>
		/// serialization constructor
		/// </summary>
		protected EventCustomInfoData(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

		/// <summary>
		/// getter
		/// </summary>
		public CodecLazyParser LazyParser
		{
		  // Double-checked creation: the unlocked read returns an existing parser cheaply, and the
		  // second check inside the lock stops two threads that both saw null from each creating a
		  // parser and replacing the other's.
		  get
		  {
		    if (lazyParser != null)
		      return lazyParser;

		    lock(this)
		    {
		      if (lazyParser != null)
		        return lazyParser;

		      lazyParser = new CodecLazyParser(this);
		    }

		    return lazyParser;
		  }
		}

		/// <summary>
		/// The parser field is not serialized, so any attributes it has not yet parsed are parsed
		/// now, before the object is written; otherwise they would be lost along with the parser.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		    // Reads the volatile field once so the null check and the call use the same instance.
		    CodecLazyParser l = lazyParser;
		    if (l != null)
		        l.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			// Reads the field rather than LazyParser, so asking this never creates a parser; with
			// none created yet the answer is false.
			get { return lazyParser != null && lazyParser.HasActions; }
		}

		public string GetEnumDescription(Type enumType, int val)
        {
            // Delegates to the shared enum description table, which returns an empty string for
            // the enums it knows.
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }

		/// <summary>
		/// parameterless constructor
		/// </summary>
		public EventCustomInfoData() {
		}

		/// <summary>
		/// constructor from necessary parameters
		/// </summary>
		public EventCustomInfoData(int client, ControlObjectType controlObjectType, int controlObjectId, byte[] customData) : this() {
			// Values go straight into the dictionary without the casts the indexer setter applies.
			// A null customData is therefore stored as a present key, and CustomData then returns
			// null rather than the NullValues default.
			properties["Client"] = client;
			properties["ControlObjectType"] = controlObjectType;
			properties["ControlObjectId"] = controlObjectId;
			properties["CustomData"] = customData;
		}

		#endregion

		/// <summary>
		/// static constructor for descriptors
		/// </summary>
		static EventCustomInfoData() {
			attrsInfo = new Hashtable();
			AttributeInfo attrDesc = new AttributeInfo(
			typeof (int),
			"attr_ref_id",
			"0",
			false,
			false,
			true,
			false,
			"ReferenceId",
			true,
			false,
			false
			);
			// Each attribute is registered twice with identical arguments except the ninth flag:
			// true for the entry keyed by the numeric id string, false for the one keyed by
			// property name, so both "0" and "ReferenceId" find a descriptor.
			attrsInfo["0"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (int),
			"attr_ref_id",
			"0",
			false,
			false,
			true,
			false,
			"ReferenceId",
			false,
			false,
			false
			);
			attrsInfo["ReferenceId"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (int),
			"attr_client",
			"7",
			false,
			false,
			true,
			false,
			"Client",
			true,
			false,
			false
			);
			attrsInfo["7"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (int),
			"attr_client",
			"7",
			false,
			false,
			true,
			false,
			"Client",
			false,
			false,
			false
			);
			attrsInfo["Client"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (ControlObjectType),
			"attr_cfg_obj_type",
			"1",
			false,
			false,
			true,
			false,
			"ControlObjectType",
			true,
			false,
			false
			);
			attrsInfo["1"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (ControlObjectType),
			"attr_cfg_obj_type",
			"1",
			false,
			false,
			true,
			false,
			"ControlObjectType",
			false,
			false,
			false
			);
			attrsInfo["ControlObjectType"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (int),
			"attr_cfg_obj_id",
			"2",
			false,
			false,
			true,
			false,
			"ControlObjectId",
			true,
			false,
			false
			);
			attrsInfo["2"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (int),
			"attr_cfg_obj_id",
			"2",
			false,
			false,
			true,
			false,
			"ControlObjectId",
			false,
			false,
			false
			);
			attrsInfo["ControlObjectId"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (byte[]),
			"attr_custom_data",
			"17",
			false,
			false,
			true,
			false,
			"CustomData",
			true,
			false,
			false
			);
			attrsInfo["17"] = attrDesc;
			attrDesc = new AttributeInfo(
			typeof (byte[]),
			"attr_custom_data",
			"17",
			false,
			false,
			true,
			false,
			"CustomData",
			false,
			false,
			false
			);
			attrsInfo["CustomData"] = attrDesc;
		}

		#region Public properties

		/// <summary>
		/// refid
		/// </summary>
		public override int ReferenceId {
			// Returns the stored value if the key exists, otherwise whatever NullValues supplies
			// as the int default; unlike the indexer, these typed getters never ask the lazy
			// parser to parse first.
			get{ return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) NullValues.GetDefault(typeof (int)); }
			set{ properties["ReferenceId"] = value; }
		}

		/// <summary>
		/// client
		/// Connected Client ID
		/// </summary>
		public override int Client {
			get{ return properties.Contains("Client") ? (int) properties["Client"] : (int) NullValues.GetDefault(typeof (int)); }
			set{ properties["Client"] = value; }
		}

		/// <summary>
		/// appObjType
		/// </summary>
		public override ControlObjectType ControlObjectType {
			get{ return properties.Contains("ControlObjectType") ? (ControlObjectType) properties["ControlObjectType"] : (ControlObjectType) NullValues.GetDefault(typeof (ControlObjectType)); }
			set{ properties["ControlObjectType"] = value; }
		}

		/// <summary>
		/// expDBID
		/// </summary>
		public override int ControlObjectId {
			get{ return properties.Contains("ControlObjectId") ? (int) properties["ControlObjectId"] : (int) NullValues.GetDefault(typeof (int)); }
			set{ properties["ControlObjectId"] = value; }
		}

		/// <summary>
		/// data
		/// </summary>
		public override byte[] CustomData {
			get{ return properties.Contains("CustomData") ? (byte[]) properties["CustomData"] : (byte[]) NullValues.GetDefault(typeof (byte[])); }
			set{ properties["CustomData"] = value; }
		}

		#endregion

		#region IDataSupport Members

		public IDictionary Properties {
			get { return properties; }
		}

		public IDictionary AttrsInfo {
			get { return attrsInfo; }
		}

		#endregion

		Endpoint IEndpointSupport.Endpoint {
			get { return base.Endpoint; }
			// The getter reads through the base property while the setter writes the base field
			// end_point directly.
			set { this.end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd) {
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id) {
			this.protId = prot_id;
		}

		public IList CustomPackagers {
			get { return packagers; }
		}
		#region IReferenceable Members

		public object RetrieveReference() {
			// Returns null when no reference id was ever stored, so callers can tell an unset
			// reference apart from the default that ReferenceId would return.
			if(!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference) {
			if(reference is null)
				return;
			// Null leaves the current reference untouched; any other value must be a boxed int,
			// since unboxing another type throws InvalidCastException.
			ReferenceId = (int) reference;
		}

		#endregion

		#region set-get properties impl.

		/// <summary>
		/// extended indexer
		/// </summary>
		public override object this[string name] {
			get{
				// Lets the lazy parser fill this name before reading; with no parser nothing is
				// parsed, and a name never stored yields null from the dictionary rather than a
				// default.
				if (lazyParser != null)
					lazyParser.Parse(name);
				return properties[name]; }
			set {
				// Only the five known names are stored, each cast to its declared type, so a wrong
				// type fails here with InvalidCastException; any other name is silently ignored.
				// For example, this["Client"] = 5 stores 5, while this["Other"] = 5 changes
				// nothing.
				if (String.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int) value;
				} else if (String.Compare(name, "Client") == 0) {
					properties[name] = (int) value;
				} else if (String.Compare(name, "ControlObjectType") == 0) {
					properties[name] = (ControlObjectType) value;
				} else if (String.Compare(name, "ControlObjectId") == 0) {
					properties[name] = (int) value;
				} else if (String.Compare(name, "CustomData") == 0) {
					properties[name] = (byte[]) value;
				}
			}
		}

		/// <summary>
		/// extended method
		/// </summary>
		public override bool Contains(string name) {
			// True if the value is already stored or the parser reports it can supply it; this
			// check neither forces a parse nor creates a parser.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}

		#endregion
		#region Public methods

		public override string ToString(bool hide, bool truncate) {
			// Formatting, including the effect of hide and truncate, is left to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}


		#endregion
	}

	#endregion
}
