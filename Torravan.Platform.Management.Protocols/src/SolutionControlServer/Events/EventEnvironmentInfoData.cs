/*
 * Holds the fields of a server-to-client event as entries in one dictionary keyed by property
 * name: a client id, a key-value collection of event data and a reference id. A static table
 * describes each attribute under both its numeric id string and its property name. Through
 * CodecAttributeInfo it ties the two key-value attributes, EventData and XkvData, to
 * AttrXKVDataCodec. A CodecLazyParser, created through LazyParser, can fill values on demand. The
 * EventData and XkvData getters and the indexer getter ask it to parse their name before reading,
 * and serialization forces every pending parse first.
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

	#region EventEnvironmentInfoData

	/// <summary>
	/// <br>Description</br>
	///	<ul>
	///	<li> <b>Direction: </b>Server to Client </li>
	///	<li> <b>Transport Protocol: </b>TCP/IP</li>
	///	</ul>
	/// </summary>
	[Serializable]
	internal sealed class EventEnvironmentInfoData : EventEnvironmentInfo, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable {
		/// <summary>
		/// Built once by the static constructor and shared by every instance; eight entries, two
		/// per attribute.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Not serialized and created only through LazyParser; volatile so the double-checked
		/// creation below publishes a fully constructed parser.
		/// </summary>
		[NonSerialized] private volatile CodecLazyParser lazyParser;
		[NonSerialized] private ArrayList packagers;
		/// <summary>
		/// Per-instance values keyed by property name; a missing key makes the typed getters fall
		/// back to NullValues defaults.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);
		#region Constructors

		/// <summary>
		/// serialization constructor
		/// </summary>
		protected EventEnvironmentInfoData(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

		/// <summary>
		/// getter
		/// </summary>
		public CodecLazyParser LazyParser
		{
		  // Double-checked creation under a lock on this, so concurrent first callers end up
		  // sharing one parser.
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
		/// Forces every pending parse before writing, because the parser itself is not serialized
		/// and anything it still held would be lost.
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
			// Uses the field, not LazyParser, so querying this never creates a parser.
			get { return lazyParser != null && lazyParser.HasActions; }
		}

		public string GetEnumDescription(Type enumType, int val)
        {
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }

		/// <summary>
		/// parameterless constructor
		/// </summary>
		public EventEnvironmentInfoData() {
		}

		/// <summary>
		/// constructor from necessary parameters
		/// </summary>
		public EventEnvironmentInfoData(int client, KeyValueCollection eventData) : this() {
			// A null eventData is stored as a present key, so EventData then returns null instead
			// of the NullValues default.
			properties["Client"] = client;
			properties["EventData"] = eventData;
		}

		#endregion

		/// <summary>
		/// static constructor for descriptors
		/// </summary>
		static EventEnvironmentInfoData() {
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
			// EventData and XkvData both use CodecAttributeInfo bound to AttrXKVDataCodec and the
			// same "attr_xkv_data" name, but with different ids, "1002" and "13", so each id leads
			// to its own property.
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
			// Besides the id, the XkvData descriptors differ from the EventData ones in two
			// arguments: the fourth is true and the sixth false.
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
		/// client
		/// Connected Client ID
		/// </summary>
		public override int Client {
			// Plain lookup with no lazy parse, unlike EventData and XkvData.
			get{ return properties.Contains("Client") ? (int) properties["Client"] : (int) NullValues.GetDefault(typeof (int)); }
			set{ properties["Client"] = value; }
		}

		/// <summary>
		/// eventdata
		/// Placeholder for Extended kv pairs
		/// </summary>
		public override KeyValueCollection EventData {
			get{
				// Parsing before the lookup lets a value the parser has not yet stored appear in
				// the dictionary; with no parser, the stored value or the NullValues default is
				// returned directly.
				if (lazyParser != null)
					lazyParser.Parse("EventData");
				return properties.Contains("EventData") ? (KeyValueCollection) properties["EventData"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection)); }
			set{ properties["EventData"] = value; }
		}

		protected override KeyValueCollection XkvData {
			// Protected, so reachable only from this class hierarchy; it parses under its own name
			// "XkvData" before reading.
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
			get { return base.Endpoint; }
			// The getter reads through the base property while the setter writes the base field
			// end_point.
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
			// Null signals that no reference id was stored, which ReferenceId alone cannot show
			// since it returns a default.
			if(!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		public void UpdateReference(object reference) {
			if(reference is null)
				return;
			// Null is ignored; anything else must unbox to int or InvalidCastException is thrown.
			ReferenceId = (int) reference;
		}

		#endregion

		#region set-get properties impl.

		/// <summary>
		/// extended indexer
		/// </summary>
		public override object this[string name] {
			get{
				// The parser, if one exists, gets a chance to supply the name first; an unknown
				// name returns null.
				if (lazyParser != null)
					lazyParser.Parse(name);
				return properties[name]; }
			set {
				// Only ReferenceId, Client and EventData are stored, each cast to its type;
				// XkvData and any other name are ignored here, so XkvData can only be set through
				// its property.
				if (String.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int) value;
				} else if (String.Compare(name, "Client") == 0) {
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
			// Checks both stored values and what the parser can supply, without forcing a parse.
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
