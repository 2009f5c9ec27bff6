/*
 * Holds three event message types as property bags, each keeping its field values in a
 * HybridDictionary keyed by property name. Typed properties and a string indexer read and write
 * that one dictionary. A static table per class describes every field by type, wire name and
 * identifier string, and is exposed through AttrsInfo. Fields not yet stored can be filled on
 * demand by a CodecLazyParser built around the instance, so readers parse first and then read the
 * dictionary. Missing fields read back as NullValues defaults rather than failing, and ReferenceId
 * stays absent until it is set directly or through UpdateReference.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events {
		/// <summary>
		/// Stores each event field as a boxed entry in properties. A field absent from that
		/// dictionary reads as its type's NullValues default, while CurrentTargetStateDelta may
		/// still be decoded on demand through lazyParser.
		/// </summary>
		[System.Serializable]
		sealed internal class EventCurrentTargetStateTargetUpdatedData : EventCurrentTargetStateTargetUpdated, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
			/// <summary>
			/// Built once by the static constructor and shared by every instance of this class;
			/// maps each property name to the type, wire name and identifier string that describe
			/// the field.
			/// </summary>
			private static readonly Hashtable attrsInfo;

			/// <summary>
			/// Created in the parameterless constructor, which every other constructor chains to,
			/// so it is set before any field is stored; it receives this instance.
			/// </summary>
			private readonly CodecLazyParser lazyParser;

			public CodecLazyParser LazyParser {
				get { return lazyParser; }
			}

			/// <summary>
			/// Left null until CustomPackagers is first read, then kept for the life of the
			/// instance.
			/// </summary>
			private ArrayList packagers = null;

			#region Enum description support
			public string GetEnumDescription(Type enumType, int val) {
				return StatServerEnumDescription.GetDescription(enumType, val);
			}
			#endregion

			/// <summary>
			/// Holds only fields that were set or parsed, so Contains on this dictionary is what
			/// separates an absent field from one holding a default value. HybridDictionary returns
			/// null for a missing key instead of throwing, which the indexer getter depends on.
			/// </summary>
			private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

			public EventCurrentTargetStateTargetUpdatedData() {
				lazyParser = new CodecLazyParser(this); 
			}

			/// <summary>
			/// Chains to the parameterless constructor first so lazyParser exists before any field
			/// is stored; ReferenceId is never set here. A null stringValue or
			/// currentTargetStateDelta is still stored as a key, so Contains reports it present.
			/// </summary>
			public EventCurrentTargetStateTargetUpdatedData(int tag, int timestamp, int intervalLength, int intValue, string stringValue, CurrentTargetStateDelta currentTargetStateDelta)
				: this() {
		properties["Tag"] = tag;properties["Timestamp"] = timestamp;properties["IntervalLength"] = intervalLength;properties["IntValue"] = intValue;properties["StringValue"] = stringValue;properties["CurrentTargetStateDelta"] = currentTargetStateDelta;}

			/// <summary>
			/// Runs once before the class is first used. VoidValueEx is the only entry whose third
			/// flag is false, and CurrentTargetStateDelta is the only one described by a
			/// CodecAttributeInfo tied to TargetStateCodec rather than a plain AttributeInfo.
			/// </summary>
			static EventCurrentTargetStateTargetUpdatedData() {
			attrsInfo = new System.Collections.Hashtable();attrsInfo["ReferenceId"] = new AttributeInfo(
					typeof(int)
					, "REQ_ID"
					, "2"
					
					, false
					, false
					, true
					, false
				);attrsInfo["Tag"] = new AttributeInfo(
					typeof(int)
					, "USER_REQ_ID"
					, "3"
					
					, false
					, false
					, true
					, false
				);attrsInfo["Timestamp"] = new AttributeInfo(
					typeof(int)
					, "TM_SERVER"
					, "24"
					
					, false
					, false
					, true
					, false
				);attrsInfo["IntervalLength"] = new AttributeInfo(
					typeof(int)
					, "TM_LENGTH"
					, "12"
					
					, false
					, false
					, true
					, false
				);attrsInfo["IntValue"] = new AttributeInfo(
					typeof(int)
					, "LONG_VALUE"
					, "25"
					
					, false
					, false
					, true
					, false
				);attrsInfo["StringValue"] = new AttributeInfo(
					typeof(string)
					, "STRING_VALUE"
					, "26"
					
					, false
					, false
					, true
					, false
				);attrsInfo["VoidValueEx"] = new AttributeInfo(
					typeof(byte[])
					, "XAB_VOID_VALUE_EX"
					, "65"
					
					, false
					, false
					, false
					, false
				);attrsInfo["CurrentTargetStateDelta"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.TargetStateCodec>(
					typeof(CurrentTargetStateDelta)
					, "CURRENT_TARGET_STATE_DELTA"
					, "62"
					
					, false
					, false
					, true
					, false
					);
				}

			/// <summary>
			/// Sets only Timestamp, IntervalLength and IntValue; after (100, 5, 7), for example,
			/// Tag and StringValue return their NullValues defaults and RetrieveReference returns
			/// null.
			/// </summary>
			public EventCurrentTargetStateTargetUpdatedData(int timestamp, int intervalLength, int intValue)
				: this() {
		properties["Timestamp"] = timestamp;properties["IntervalLength"] = intervalLength;properties["IntValue"] = intValue;}

			/// <summary>
			/// Returns the NullValues default for int when nothing was stored, so a caller cannot
			/// tell absent from stored here; RetrieveReference checks the dictionary directly for
			/// that.
			/// </summary>
			public override int ReferenceId {
				get {
				if (properties.Contains("ReferenceId")) {
					return (int)properties["ReferenceId"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["ReferenceId"] = value;
				}
			}

			public override int Tag {
				get {
				if (properties.Contains("Tag")) {
					return (int)properties["Tag"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["Tag"] = value;
				}
			}

			public override int Timestamp {
				get {
				if (properties.Contains("Timestamp")) {
					return (int)properties["Timestamp"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["Timestamp"] = value;
				}
			}

			public override int IntervalLength {
				get {
				if (properties.Contains("IntervalLength")) {
					return (int)properties["IntervalLength"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["IntervalLength"] = value;
				}
			}

			public override int IntValue {
				get {
				if (properties.Contains("IntValue")) {
					return (int)properties["IntValue"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["IntValue"] = value;
				}
			}

			/// <summary>
			/// Setting null stores a null entry, so Contains("StringValue") becomes true while this
			/// getter returns null.
			/// </summary>
			public override string StringValue {
				get {
				if (properties.Contains("StringValue")) {
					return (string)properties["StringValue"];
				} else {
					return (string)NullValues.GetDefault(typeof(string));
				}
				}
				set {
					properties["StringValue"] = value;
				}
			}

			/// <summary>
			/// Protected, so outside code reaches it only through the Properties dictionary; the
			/// indexer setter has no branch for this name, so it cannot be written by name.
			/// </summary>
			protected override byte[] VoidValueEx {
				get {
				if (properties.Contains("VoidValueEx")) {
					return (byte[])properties["VoidValueEx"];
				} else {
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
				}
				set {
					properties["VoidValueEx"] = value;
				}
			}

			/// <summary>
			/// Decodes the delta at most once per stored value: parsing runs only when the parser
			/// reports the attribute and nothing is stored yet, and the result is then read from
			/// properties, so later reads skip parsing. If Parse leaves the dictionary unchanged,
			/// the NullValues default comes back. A value assigned through the setter wins, because
			/// its stored key blocks parsing.
			/// </summary>
			public override CurrentTargetStateDelta CurrentTargetStateDelta {
				get {
					if (lazyParser.HasAttribute("CurrentTargetStateDelta") && !properties.Contains("CurrentTargetStateDelta")) {
						lazyParser.Parse("CurrentTargetStateDelta");
					}
					
				if (properties.Contains("CurrentTargetStateDelta")) {
					return (CurrentTargetStateDelta)properties["CurrentTargetStateDelta"];
				} else {
					return (CurrentTargetStateDelta)NullValues.GetDefault(typeof(CurrentTargetStateDelta));
				}
				}
				set {
					properties["CurrentTargetStateDelta"] = value;
				}
			}

			/// <summary>
			/// Exposes the live dictionary, not a copy; writes through it bypass the type casts
			/// that the indexer setter applies.
			/// </summary>
			public IDictionary Properties {
				get {
					return properties;
				}
			}

			/// <summary>
			/// Returns the static table, so every instance of this class hands back the same
			/// object.
			/// </summary>
			public IDictionary AttrsInfo {
				get {
				return attrsInfo;}
			}

			#region IEndpointSupport implementation

			/// <summary>
			/// The getter goes through the base Endpoint property, while the setter writes the base
			/// end_point field directly.
			/// </summary>
			Endpoint IEndpointSupport.Endpoint {
				get {
					return base.Endpoint;
				}
				set {
					base.end_point = value;
				}
			}

			#endregion

			#region IProtocolSupport implementation

			/// <summary>
			/// Stores the description in a base field as given; nothing here checks it.
			/// </summary>
			public void SetProtocolDescription(ProtocolDescription pd) {
				base.protocolDescr = pd;
			}

			public void SetProtocolId(int prot_id) {
				base.protId = prot_id;
			}

			#endregion

			/// <summary>
			/// Builds the list on first read holding one TargetStateCodec, the same codec type
			/// named for CurrentTargetStateDelta in attrsInfo; later reads return that same list,
			/// including anything callers added to it.
			/// </summary>
			public IList CustomPackagers {
				get {
				if (packagers == null) {
				packagers = new ArrayList();
					packagers.Add(new Torravan.Platform.Reporting.Protocols.Internal.TargetStateCodec());
				}
				return packagers;
				}
			}

			#region Implementation of IUpdatableProtocolId

			/// <summary>
			/// Returns null, not a default, when ReferenceId was never stored; otherwise returns
			/// the boxed int.
			/// </summary>
			public object RetrieveReference() {
				if (!properties.Contains("ReferenceId")) {
					return null;
				}
				return ReferenceId;
			}

			/// <summary>
			/// A null reference leaves the current value untouched; any other object must be a
			/// boxed int, or the unboxing cast throws InvalidCastException.
			/// </summary>
			public void UpdateReference(object reference) {
				if (reference == null) {
					return;
				}
				ReferenceId = (int) reference;
			}
			#endregion

			/// <summary>
			/// A stored value wins; otherwise the parser is asked to decode the name and the
			/// dictionary is read again. A name that is neither stored nor known to the parser
			/// yields null rather than an exception.
			/// </summary>
			public override object this[string name] {
				get {
					if (properties.Contains(name)) {
						return properties[name];
					}
					if (lazyParser.HasAttribute(name)) {
						lazyParser.Parse(name);
					}
					return properties[name];
				}
				// Matches names case-sensitively and casts value to the field's type, so
				// this["Tag"] = "42" throws InvalidCastException and null for an int field throws
				// NullReferenceException on unboxing. Names not listed, VoidValueEx included, are
				// ignored without error.
				set {
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Tag") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Timestamp") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "IntervalLength") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "IntValue") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "StringValue") == 0) {
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "CurrentTargetStateDelta") == 0) {
					properties[name] = (CurrentTargetStateDelta)value;
				}
				}
			}

			/// <summary>
			/// True for stored fields and for fields the parser can still supply; it never triggers
			/// a parse itself.
			/// </summary>
			public override bool Contains(string name) {
				return properties.Contains(name) || lazyParser.HasAttribute(name);
			}

			#region ToString implementation
			/// <summary>
			/// Formatting, including what hide and truncate change, is left entirely to
			/// ToStringHelper.
			/// </summary>
			public override string ToString(bool hide, bool truncate) {
				return ToStringHelper.ToString(this, hide, truncate);
			}
			#endregion
		}

		/// <summary>
		/// Same layout, field table and lazy delta handling as the updated-event class, differing
		/// only in its base type EventCurrentTargetStateTargetRemoved.
		/// </summary>
		[System.Serializable]
		sealed internal class EventCurrentTargetStateTargetRemovedData : EventCurrentTargetStateTargetRemoved, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
			private static readonly Hashtable attrsInfo;

			private readonly CodecLazyParser lazyParser;

			public CodecLazyParser LazyParser {
				get { return lazyParser; }
			}

			private ArrayList packagers = null;

			#region Enum description support
			public string GetEnumDescription(Type enumType, int val) {
				return StatServerEnumDescription.GetDescription(enumType, val);
			}
			#endregion

			private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

			public EventCurrentTargetStateTargetRemovedData() {
				lazyParser = new CodecLazyParser(this); 
			}

			public EventCurrentTargetStateTargetRemovedData(int tag, int timestamp, int intervalLength, int intValue, string stringValue, CurrentTargetStateDelta currentTargetStateDelta)
				: this() {
		properties["Tag"] = tag;properties["Timestamp"] = timestamp;properties["IntervalLength"] = intervalLength;properties["IntValue"] = intValue;properties["StringValue"] = stringValue;properties["CurrentTargetStateDelta"] = currentTargetStateDelta;}

			static EventCurrentTargetStateTargetRemovedData() {
			// Entry for entry, this table matches the updated-event class, so lookups by property
			// name resolve identically in both.
			attrsInfo = new System.Collections.Hashtable();attrsInfo["ReferenceId"] = new AttributeInfo(
					typeof(int)
					, "REQ_ID"
					, "2"
					
					, false
					, false
					, true
					, false
				);attrsInfo["Tag"] = new AttributeInfo(
					typeof(int)
					, "USER_REQ_ID"
					, "3"
					
					, false
					, false
					, true
					, false
				);attrsInfo["Timestamp"] = new AttributeInfo(
					typeof(int)
					, "TM_SERVER"
					, "24"
					
					, false
					, false
					, true
					, false
				);attrsInfo["IntervalLength"] = new AttributeInfo(
					typeof(int)
					, "TM_LENGTH"
					, "12"
					
					, false
					, false
					, true
					, false
				);attrsInfo["IntValue"] = new AttributeInfo(
					typeof(int)
					, "LONG_VALUE"
					, "25"
					
					, false
					, false
					, true
					, false
				);attrsInfo["StringValue"] = new AttributeInfo(
					typeof(string)
					, "STRING_VALUE"
					, "26"
					
					, false
					, false
					, true
					, false
				);attrsInfo["VoidValueEx"] = new AttributeInfo(
					typeof(byte[])
					, "XAB_VOID_VALUE_EX"
					, "65"
					
					, false
					, false
					, false
					, false
				);attrsInfo["CurrentTargetStateDelta"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.TargetStateCodec>(
					typeof(CurrentTargetStateDelta)
					, "CURRENT_TARGET_STATE_DELTA"
					, "62"
					
					, false
					, false
					, true
					, false
					);
				}

			/// <summary>
			/// Leaves Tag, StringValue, the delta and ReferenceId absent, so each reads back as its
			/// NullValues default.
			/// </summary>
			public EventCurrentTargetStateTargetRemovedData(int timestamp, int intervalLength, int intValue)
				: this() {
		properties["Timestamp"] = timestamp;properties["IntervalLength"] = intervalLength;properties["IntValue"] = intValue;}

			public override int ReferenceId {
				get {
				if (properties.Contains("ReferenceId")) {
					return (int)properties["ReferenceId"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["ReferenceId"] = value;
				}
			}

			public override int Tag {
				get {
				if (properties.Contains("Tag")) {
					return (int)properties["Tag"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["Tag"] = value;
				}
			}

			public override int Timestamp {
				get {
				if (properties.Contains("Timestamp")) {
					return (int)properties["Timestamp"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["Timestamp"] = value;
				}
			}

			public override int IntervalLength {
				get {
				if (properties.Contains("IntervalLength")) {
					return (int)properties["IntervalLength"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["IntervalLength"] = value;
				}
			}

			public override int IntValue {
				get {
				if (properties.Contains("IntValue")) {
					return (int)properties["IntValue"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["IntValue"] = value;
				}
			}

			public override string StringValue {
				get {
				if (properties.Contains("StringValue")) {
					return (string)properties["StringValue"];
				} else {
					return (string)NullValues.GetDefault(typeof(string));
				}
				}
				set {
					properties["StringValue"] = value;
				}
			}

			protected override byte[] VoidValueEx {
				get {
				if (properties.Contains("VoidValueEx")) {
					return (byte[])properties["VoidValueEx"];
				} else {
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
				}
				set {
					properties["VoidValueEx"] = value;
				}
			}

			/// <summary>
			/// Parsing is skipped once a value is stored, whether it came from the parser or the
			/// setter; storing null also blocks any later parse.
			/// </summary>
			public override CurrentTargetStateDelta CurrentTargetStateDelta {
				get {
					if (lazyParser.HasAttribute("CurrentTargetStateDelta") && !properties.Contains("CurrentTargetStateDelta")) {
						lazyParser.Parse("CurrentTargetStateDelta");
					}
					
				if (properties.Contains("CurrentTargetStateDelta")) {
					return (CurrentTargetStateDelta)properties["CurrentTargetStateDelta"];
				} else {
					return (CurrentTargetStateDelta)NullValues.GetDefault(typeof(CurrentTargetStateDelta));
				}
				}
				set {
					properties["CurrentTargetStateDelta"] = value;
				}
			}

			public IDictionary Properties {
				get {
					return properties;
				}
			}

			public IDictionary AttrsInfo {
				get {
				return attrsInfo;}
			}

			#region IEndpointSupport implementation

			Endpoint IEndpointSupport.Endpoint {
				get {
					return base.Endpoint;
				}
				set {
					base.end_point = value;
				}
			}

			#endregion

			#region IProtocolSupport implementation

			public void SetProtocolDescription(ProtocolDescription pd) {
				base.protocolDescr = pd;
			}

			public void SetProtocolId(int prot_id) {
				base.protId = prot_id;
			}

			#endregion

			/// <summary>
			/// Returns one list per instance, seeded with a single TargetStateCodec on first
			/// access.
			/// </summary>
			public IList CustomPackagers {
				get {
				if (packagers == null) {
				packagers = new ArrayList();
					packagers.Add(new Torravan.Platform.Reporting.Protocols.Internal.TargetStateCodec());
				}
				return packagers;
				}
			}

			#region Implementation of IUpdatableProtocolId

			public object RetrieveReference() {
				if (!properties.Contains("ReferenceId")) {
					return null;
				}
				return ReferenceId;
			}

			/// <summary>
			/// Only a boxed int or null is accepted; null is silently ignored rather than clearing
			/// the stored reference.
			/// </summary>
			public void UpdateReference(object reference) {
				if (reference == null) {
					return;
				}
				ReferenceId = (int) reference;
			}
			#endregion

			/// <summary>
			/// Reading a name the parser knows may add an entry to properties as a side effect, so
			/// Properties can grow after a read.
			/// </summary>
			public override object this[string name] {
				get {
					if (properties.Contains(name)) {
						return properties[name];
					}
					if (lazyParser.HasAttribute(name)) {
						lazyParser.Parse(name);
					}
					return properties[name];
				}
				// Each accepted name returns right after storing; an unknown name falls through
				// every branch and changes nothing.
				set {
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Tag") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Timestamp") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "IntervalLength") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "IntValue") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "StringValue") == 0) {
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "CurrentTargetStateDelta") == 0) {
					properties[name] = (CurrentTargetStateDelta)value;
				}
				}
			}

			/// <summary>
			/// Can be true for a lazily parsable field even when the later indexer read comes back
			/// null because parsing stored nothing.
			/// </summary>
			public override bool Contains(string name) {
				return properties.Contains(name) || lazyParser.HasAttribute(name);
			}

			#region ToString implementation
			public override string ToString(bool hide, bool truncate) {
				return ToStringHelper.ToString(this, hide, truncate);
			}
			#endregion
		}

		/// <summary>
		/// Has no CurrentTargetStateDelta: its table has no codec entry, its CustomPackagers list
		/// starts empty and its indexer setter ends at StringValue. The lazy parser is still
		/// created and is still consulted by the indexer and Contains.
		/// </summary>
		[System.Serializable]
		sealed internal class EventStatisticOpenedData : EventStatisticOpened, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
			private static readonly Hashtable attrsInfo;

			private readonly CodecLazyParser lazyParser;

			public CodecLazyParser LazyParser {
				get { return lazyParser; }
			}

			private ArrayList packagers = null;

			#region Enum description support
			public string GetEnumDescription(Type enumType, int val) {
				return StatServerEnumDescription.GetDescription(enumType, val);
			}
			#endregion

			private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

			public EventStatisticOpenedData() {
				lazyParser = new CodecLazyParser(this); 
			}

			/// <summary>
			/// Takes no delta argument; the five given fields are stored as keys, a null
			/// stringValue included.
			/// </summary>
			public EventStatisticOpenedData(int tag, int timestamp, int intervalLength, int intValue, string stringValue)
				: this() {
		properties["Tag"] = tag;properties["Timestamp"] = timestamp;properties["IntervalLength"] = intervalLength;properties["IntValue"] = intValue;properties["StringValue"] = stringValue;}

			/// <summary>
			/// Seven entries, all plain AttributeInfo; VoidValueEx again differs from the rest in
			/// its third flag.
			/// </summary>
			static EventStatisticOpenedData() {
			attrsInfo = new System.Collections.Hashtable();attrsInfo["ReferenceId"] = new AttributeInfo(
					typeof(int)
					, "REQ_ID"
					, "2"
					
					, false
					, false
					, true
					, false
				);attrsInfo["Tag"] = new AttributeInfo(
					typeof(int)
					, "USER_REQ_ID"
					, "3"
					
					, false
					, false
					, true
					, false
				);attrsInfo["Timestamp"] = new AttributeInfo(
					typeof(int)
					, "TM_SERVER"
					, "24"
					
					, false
					, false
					, true
					, false
				);attrsInfo["IntervalLength"] = new AttributeInfo(
					typeof(int)
					, "TM_LENGTH"
					, "12"
					
					, false
					, false
					, true
					, false
				);attrsInfo["IntValue"] = new AttributeInfo(
					typeof(int)
					, "LONG_VALUE"
					, "25"
					
					, false
					, false
					, true
					, false
				);attrsInfo["StringValue"] = new AttributeInfo(
					typeof(string)
					, "STRING_VALUE"
					, "26"
					
					, false
					, false
					, true
					, false
				);attrsInfo["VoidValueEx"] = new AttributeInfo(
					typeof(byte[])
					, "XAB_VOID_VALUE_EX"
					, "65"
					
					, false
					, false
					, false
					, false
				);
				}

			/// <summary>
			/// Stores three fields only; the rest, ReferenceId included, stay absent until set or
			/// parsed.
			/// </summary>
			public EventStatisticOpenedData(int timestamp, int intervalLength, int intValue)
				: this() {
		properties["Timestamp"] = timestamp;properties["IntervalLength"] = intervalLength;properties["IntValue"] = intValue;}

			public override int ReferenceId {
				get {
				if (properties.Contains("ReferenceId")) {
					return (int)properties["ReferenceId"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["ReferenceId"] = value;
				}
			}

			public override int Tag {
				get {
				if (properties.Contains("Tag")) {
					return (int)properties["Tag"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["Tag"] = value;
				}
			}

			public override int Timestamp {
				get {
				if (properties.Contains("Timestamp")) {
					return (int)properties["Timestamp"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["Timestamp"] = value;
				}
			}

			public override int IntervalLength {
				get {
				if (properties.Contains("IntervalLength")) {
					return (int)properties["IntervalLength"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["IntervalLength"] = value;
				}
			}

			public override int IntValue {
				get {
				if (properties.Contains("IntValue")) {
					return (int)properties["IntValue"];
				} else {
					return (int)NullValues.GetDefault(typeof(int));
				}
				}
				set {
					properties["IntValue"] = value;
				}
			}

			public override string StringValue {
				get {
				if (properties.Contains("StringValue")) {
					return (string)properties["StringValue"];
				} else {
					return (string)NullValues.GetDefault(typeof(string));
				}
				}
				set {
					properties["StringValue"] = value;
				}
			}

			/// <summary>
			/// Like the other classes, this field is readable here but cannot be assigned through
			/// the indexer.
			/// </summary>
			protected override byte[] VoidValueEx {
				get {
				if (properties.Contains("VoidValueEx")) {
					return (byte[])properties["VoidValueEx"];
				} else {
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
				}
				set {
					properties["VoidValueEx"] = value;
				}
			}

			public IDictionary Properties {
				get {
					return properties;
				}
			}

			public IDictionary AttrsInfo {
				get {
				return attrsInfo;}
			}

			#region IEndpointSupport implementation

			Endpoint IEndpointSupport.Endpoint {
				get {
					return base.Endpoint;
				}
				set {
					base.end_point = value;
				}
			}

			#endregion

			#region IProtocolSupport implementation

			public void SetProtocolDescription(ProtocolDescription pd) {
				base.protocolDescr = pd;
			}

			public void SetProtocolId(int prot_id) {
				base.protId = prot_id;
			}

			#endregion

			/// <summary>
			/// Creates an empty list on first read, since no field in this class is tied to a
			/// codec.
			/// </summary>
			public IList CustomPackagers {
				get {
				if (packagers == null) {
				packagers = new ArrayList();}
				return packagers;
				}
			}

			#region Implementation of IUpdatableProtocolId

			public object RetrieveReference() {
				if (!properties.Contains("ReferenceId")) {
					return null;
				}
				return ReferenceId;
			}

			public void UpdateReference(object reference) {
				if (reference == null) {
					return;
				}
				ReferenceId = (int) reference;
			}
			#endregion

			/// <summary>
			/// Same order as the other classes: stored value, then a parse attempt, then a second
			/// dictionary read that may return null.
			/// </summary>
			public override object this[string name] {
				get {
					if (properties.Contains(name)) {
						return properties[name];
					}
					if (lazyParser.HasAttribute(name)) {
						lazyParser.Parse(name);
					}
					return properties[name];
				}
				// The last branch has no return because nothing follows it; adding a field means
				// adding a branch with its own cast.
				set {
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Tag") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Timestamp") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "IntervalLength") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "IntValue") == 0) {
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "StringValue") == 0) {
					properties[name] = (string)value;
				}
				}
			}

			/// <summary>
			/// Checks both the dictionary and the parser without decoding anything.
			/// </summary>
			public override bool Contains(string name) {
				return properties.Contains(name) || lazyParser.HasAttribute(name);
			}

			#region ToString implementation
			/// <summary>
			/// Delegates all formatting to ToStringHelper, passing this instance.
			/// </summary>
			public override string ToString(bool hide, bool truncate) {
				return ToStringHelper.ToString(this, hide, truncate);
			}
			#endregion
		}

}
