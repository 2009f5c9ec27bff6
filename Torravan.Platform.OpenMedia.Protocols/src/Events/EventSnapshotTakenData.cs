/*
 * Holds the fields of a snapshot-taken event in a name-keyed HybridDictionary: the snapshot id, an
 * interaction count and a more-interactions flag, alongside the proxy client id and extension.
 * Constructors and typed setters write the dictionary directly, and typed getters read it, falling
 * back to a NullValues default. The indexer offers the same data by string name. Only Extension is
 * read through the CodecLazyParser, parsed on first access when no value has been stored. The
 * static attrsInfo table describes every attribute by type, attribute name and id.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// This class is an implementation portion of the EventSnapshotTaken event class.
	/// </summary>
	[Serializable]
	internal sealed class EventSnapshotTakenData : EventSnapshotTaken, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// One table for all instances, built in the static constructor; its keys mirror the names
		/// used as dictionary keys.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// A key that was never written reads as the NullValues default in the typed getters and as
		/// null through the indexer.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Constructs empty data object.
		/// </summary>
		
		public EventSnapshotTakenData()
		{
			// Created before any property is stored, since every other constructor chains to this
			// one.
			lazyParser = new CodecLazyParser(this);
		}

		
		public EventSnapshotTakenData(
			int proxyClientId,
			KeyValueCollection extension,
			int snapshotId,
			int numberOfInteractions,
			bool haveMoreInteractions) : this()
		{
			// All five keys are stored, and a null extension then hides any lazily parsed
			// Extension.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["SnapshotId"] = snapshotId;
			properties["NumberOfInteractions"] = numberOfInteractions;
			properties["HaveMoreInteractions"] = haveMoreInteractions;
		}

		static EventSnapshotTakenData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", @"2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", @"51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", @"89", false, false, true, false);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(Int32), "attr_snapshot_id", @"67", false, false, true, false);
			attrsInfo["NumberOfInteractions"] = new AttributeInfo(typeof(Int32), "attr_number_of_interactions", @"68", false, false, true, false);
			// HaveMoreInteractions is the only Boolean attribute; Extension is the only
			// codec-backed one and the only one whose getter parses lazily.
			attrsInfo["HaveMoreInteractions"] = new AttributeInfo(typeof(Boolean), "attr_have_more_interactions", @"97", false, false, true, false);

		}

		public EventSnapshotTakenData(int snapshotId, int numberOfInteractions) : this()
		{
			// Only these two keys are stored; HaveMoreInteractions, ProxyClientId, Extension and
			// ReferenceId read as defaults until set.
			properties["SnapshotId"] = snapshotId;
			properties["NumberOfInteractions"] = numberOfInteractions;
		}
		public override Int32 ReferenceId
		{
			get 
			{
				if (properties.Contains("ReferenceId")) {
					return ((Int32)properties["ReferenceId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["ReferenceId"] = value;
			}
		}
		public override Int32 ProxyClientId
		{
			get 
			{
				if (properties.Contains("ProxyClientId")) {
					return ((Int32)properties["ProxyClientId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["ProxyClientId"] = value;
			}
		}
		public override KeyValueCollection Extension
		{
			get 
			{
				// Parsing runs only when the parser has the attribute and the dictionary lacks it;
				// a stored value, null included, is returned as is.
				if ((lazyParser.HasAttribute("Extension") && (!properties.Contains("Extension")))) {
					lazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension")) {
					return ((KeyValueCollection)properties["Extension"]);
				} else {
					return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
				}
			}
			set 
			{
				properties["Extension"] = value;
			}
		}
		public override Int32 SnapshotId
		{
			get 
			{
				if (properties.Contains("SnapshotId")) {
					return ((Int32)properties["SnapshotId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["SnapshotId"] = value;
			}
		}
		public override Int32 NumberOfInteractions
		{
			get 
			{
				// This getter reads only the dictionary and does not consult the parser, so the
				// count stays at the default unless stored.
				if (properties.Contains("NumberOfInteractions")) {
					return ((Int32)properties["NumberOfInteractions"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["NumberOfInteractions"] = value;
			}
		}
		public override Boolean HaveMoreInteractions
		{
			get 
			{
				if (properties.Contains("HaveMoreInteractions")) {
					// An absent flag reads as the NullValues default for Boolean, so the unboxing
					// cast never sees a missing key.
					return ((Boolean)properties["HaveMoreInteractions"]);
				} else {
					return ((Boolean)NullValues.GetDefault(typeof(Boolean)));
				}
			}
			set 
			{
				properties["HaveMoreInteractions"] = value;
			}
		}
		public IDictionary Properties { get { return properties; } }

		public IDictionary AttrsInfo { get { return attrsInfo; } }

		/// <summary>
		/// Field endpoint
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { this.end_point = value; } }

		/// <summary>
		/// Sets a description of the protocol.
		/// </summary>
		/// <param name="pd">Protocol description</param>
		public void SetProtocolDescription(ProtocolDescription pd) { this.protocolDescr = pd; }

		/// <summary>
		/// Sets the identifier of the protocol used to build the request/event message.
		/// </summary>
		/// <param name="prot_id">Protocol identifier</param>
		public void SetProtocolId(int prot_id) { this.protId = prot_id; }

		/// <summary>
		/// Specifies additional packagers to be used for packaging/unpackaging
		/// the message in addition to the standard ones.
		/// </summary>
		public IList CustomPackagers { get { return this.packagers; } }

		public object RetrieveReference()
		{
			// A missing ReferenceId yields null, letting callers tell an unset reference from a
			// stored value.
			if (!properties.Contains("ReferenceId")) {
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Null is ignored, leaving the stored ReferenceId unchanged; any other value must be a
			// boxed Int32.
			if (reference == null) {
				return;
			}
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Any name the parser holds is parsed here, including names whose typed getters
				// never call the parser; an unknown name returns null.
				if (this.properties.Contains(name)) {
					return this.properties[name];
				} else {
					if (this.lazyParser.HasAttribute(name)) {
						this.lazyParser.Parse(name);
					}
					return this.properties[name];
				}
			}
			set
			{
				// Names match case-sensitively. A mismatched type throws on the cast, and a null
				// for the Int32 or Boolean names throws NullReferenceException. Other names are
				// dropped.
				if (String.Compare(name, @"ReferenceId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"ProxyClientId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"Extension") == 0) {
					this.properties[name] = (KeyValueCollection)value;
				} else if (String.Compare(name, @"SnapshotId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"NumberOfInteractions") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"HaveMoreInteractions") == 0) {
					this.properties[name] = (Boolean)value;
				}
			}
		}
		/// <summary>
		/// True when stored or when the parser reports the attribute, so it can be true before the
		/// indexer has parsed it.
		/// </summary>
		public override bool Contains(string name) { return (this.properties.Contains(name) || this.lazyParser.HasAttribute(name)); }
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting with the hide and truncate flags is done by ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
