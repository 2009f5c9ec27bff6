/*
 * Holds the fields of a server-to-client response event as entries in one dictionary keyed by
 * property name: a key-value collection of event data and a reference id. A static table describes
 * each attribute under its numeric id string and its property name, and binds EventData and
 * XkvData to AttrXKVDataCodec. Values come from the constructor, the setters or the indexer. A
 * CodecLazyParser made through LazyParser can also supply them on demand, and the EventData,
 * XkvData and indexer getters ask it to parse first. Serialization forces every pending parse.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Internal;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events {

	#region EventXResponseData

	/// <summary>
	/// <br>Description</br>
	///	<ul>
	///	<li> <b>Direction: </b>Server to Client </li>
	///	<li> <b>Transport Protocol: </b>TCP/IP</li>
	///	</ul>
	/// </summary>
	[Serializable]
	internal sealed class EventXResponseData : EventXResponse, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable {
		/// <summary>
		/// Six entries, two per attribute, built once and shared by all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Not serialized; volatile to make the double-checked creation in LazyParser publish a
		/// complete parser.
		/// </summary>
		[NonSerialized] private volatile CodecLazyParser lazyParser;
		[NonSerialized] private ArrayList packagers;
		/// <summary>
		/// Values keyed by property name; an absent key means unset.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);
		#region Constructors

		/// <summary>
		/// serialization constructor
		/// </summary>
		protected EventXResponseData(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

		/// <summary>
		/// getter
		/// </summary>
		public CodecLazyParser LazyParser
		{
		  // Unlocked fast path, then a second check under the lock so only one parser is ever
		  // assigned.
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
		/// The parser is dropped by serialization, so its pending attributes are parsed into the
		/// object before writing.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		    CodecLazyParser l = lazyParser;
		    if (l != null)
		        l.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			// Never creates a parser; false until one exists and reports pending actions.
			get { return lazyParser != null && lazyParser.HasActions; }
		}

		public string GetEnumDescription(Type enumType, int val)
        {
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }

		/// <summary>
		/// parameterless constructor
		/// </summary>
		public EventXResponseData() {
		}

		/// <summary>
		/// constructor from necessary parameters
		/// </summary>
		public EventXResponseData(KeyValueCollection eventData) : this() {
			// Stored without a cast or null check, so passing null makes EventData return null
			// rather than the default.
			properties["EventData"] = eventData;
		}

		#endregion

		/// <summary>
		/// static constructor for descriptors
		/// </summary>
		static EventXResponseData() {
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
			// EventData uses id "1002" and XkvData id "13"; both share the "attr_xkv_data" name
			// and AttrXKVDataCodec.
			CodecAttributeInfo<AttrXKVDataCodec> codec_attrDesc = new CodecAttributeInfo<AttrXKVDataCodec>(
			typeof (KeyValueCollection),
			"attr_xkv_data",
			"1002",
			false,
			false,
			true,
			false,
			"EventData",
			true,
			false,
			false
			);
			attrsInfo["1002"] = codec_attrDesc;
			codec_attrDesc = new CodecAttributeInfo<AttrXKVDataCodec>(
			typeof (KeyValueCollection),
			"attr_xkv_data",
			"1002",
			false,
			false,
			true,
			false,
			"EventData",
			false,
			false,
			false
			);
			attrsInfo["EventData"] = codec_attrDesc;
			codec_attrDesc = new CodecAttributeInfo<AttrXKVDataCodec>(
			typeof (KeyValueCollection),
			"attr_xkv_data",
			"13",
			true,
			false,
			false,
			false,
			"XkvData",
			true,
			false,
			false
			);
			attrsInfo["13"] = codec_attrDesc;
			codec_attrDesc = new CodecAttributeInfo<AttrXKVDataCodec>(
			typeof (KeyValueCollection),
			"attr_xkv_data",
			"13",
			true,
			false,
			false,
			false,
			"XkvData",
			false,
			false,
			false
			);
			attrsInfo["XkvData"] = codec_attrDesc;
		}

		#region Public properties

		/// <summary>
		/// refid
		/// </summary>
		public override int ReferenceId {
			get{ return properties.Contains("ReferenceId") ? (int) properties["ReferenceId"] : (int) NullValues.GetDefault(typeof (int)); }
			set{ properties["ReferenceId"] = value; }
		}

		/// <summary>
		/// eventdata
		/// Placeholder for Extended kv pairs
		/// </summary>
		public override KeyValueCollection EventData {
			// Parses "EventData" first if a parser exists, then falls back to the NullValues
			// default when the key is still absent.
			get{
				if (lazyParser != null)
					lazyParser.Parse("EventData");
				return properties.Contains("EventData") ? (KeyValueCollection) properties["EventData"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection)); }
			set{ properties["EventData"] = value; }
		}

		/// <summary>
		/// Protected override reading under "XkvData" with the same parse-then-lookup steps as
		/// EventData.
		/// </summary>
		protected override KeyValueCollection XkvData {
			get{
				if (lazyParser != null)
					lazyParser.Parse("XkvData");
				return properties.Contains("XkvData") ? (KeyValueCollection) properties["XkvData"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection)); }
			set{ properties["XkvData"] = value; }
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
			// The getter goes through the base property; the setter writes the base field
			// end_point directly.
			get { return base.Endpoint; }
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

		/// <summary>
		/// Returns null rather than a default when ReferenceId was never stored.
		/// </summary>
		public object RetrieveReference() {
			if(!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// Null is ignored; a non-int value throws InvalidCastException on unboxing.
		/// </summary>
		public void UpdateReference(object reference) {
			if(reference is null)
				return;
			ReferenceId = (int) reference;
		}

		#endregion

		#region set-get properties impl.

		/// <summary>
		/// extended indexer
		/// </summary>
		public override object this[string name] {
			// Lets the parser supply the name first; a name never stored yields null.
			get{
				if (lazyParser != null)
					lazyParser.Parse(name);
				return properties[name]; }
			set {
				// Only ReferenceId and EventData are accepted, each cast to its type; XkvData and
				// other names are ignored.
				if (String.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int) value;
				} else if (String.Compare(name, "EventData") == 0) {
					properties[name] = (KeyValueCollection) value;
				}
			}
		}

		/// <summary>
		/// extended method
		/// </summary>
		public override bool Contains(string name) {
			// True for stored values or ones the parser can supply, with no parse forced.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}

		#endregion
		#region Public methods

		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}


		#endregion
	}

	#endregion
}
