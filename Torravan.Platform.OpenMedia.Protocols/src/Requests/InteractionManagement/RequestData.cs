/*
 * Holds the field values of three interaction-server requests: taking a snapshot, reading
 * interactions from a snapshot, and locking an interaction. Each instance keeps them in a
 * HybridDictionary keyed by property name. A static table per class maps the same keys to
 * AttributeInfo entries, which callers reach through AttrsInfo. The typed property overrides, the
 * string indexer and Properties all read and write that one dictionary. Extension can arrive
 * undecoded: CodecLazyParser reports it through HasAttribute and is asked to Parse it on first
 * read. ReferenceId moves in and out through RetrieveReference and UpdateReference, and endpoint,
 * protocol description and protocol id go into base-class fields.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	#region Inner classes

	/// <summary>
	/// Backs RequestTakeSnapshot with dictionary storage. A key is present only once a constructor,
	/// setter, indexer or lazy parse has written it, and each typed getter falls back to
	/// NullValues.GetDefault for an absent key.
	/// </summary>
	[Serializable]
	internal sealed class RequestTakeSnapshotData : RequestTakeSnapshot, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Its keys must match
		/// the strings used in properties, because both are looked up by the same name.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created by the parameterless constructor, which the other constructors chain to, so it
		/// is set after construction. A new constructor that skipped :this() would leave it null,
		/// and the Extension getter, the indexer and Contains would then throw
		/// NullReferenceException.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// HybridDictionary returns null for a missing key rather than throwing, and the indexer
		/// getter relies on that for names nothing has stored.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();

		public RequestTakeSnapshotData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Every argument is stored, null ones included. For example, passing extension as null
		/// still adds the "Extension" key, so a later Extension read finds the key, skips the lazy
		/// parse and returns null.
		/// </summary>
		public RequestTakeSnapshotData(int proxyClientId, KeyValueCollection extension, string viewId, string condition, string order, bool lock1, bool checkInteractionsState, int snapshotId, int snapshotMaxInteractions)
				:this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["ViewId"] = viewId;
			properties["Condition"] = condition;
			properties["Order"] = order;
			properties["Lock"] = lock1;
			properties["CheckInteractionsState"] = checkInteractionsState;
			properties["SnapshotId"] = snapshotId;
			properties["SnapshotMaxInteractions"] = snapshotMaxInteractions;
		}

		/// <summary>
		/// ReferenceId has an entry here although no constructor sets it; it gets a value later
		/// through its setter, the indexer or UpdateReference.
		/// </summary>
		static RequestTakeSnapshotData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true);
			attrsInfo["ViewId"] = new AttributeInfo(typeof(string), "attr_view_id", "26", false, false, true);
			attrsInfo["Condition"] = new AttributeInfo(typeof(string), "attr_condition", "64", false, false, true);
			attrsInfo["Order"] = new AttributeInfo(typeof(string), "attr_order", "66", false, false, true);
			attrsInfo["Lock"] = new AttributeInfo(typeof(bool), "attr_lock", "65", false, false, true);
			attrsInfo["CheckInteractionsState"] = new AttributeInfo(typeof(bool), "attr_check_interactions_state", "96", false, false, true);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(int), "attr_snapshot_id", "67", false, false, true);
			attrsInfo["SnapshotMaxInteractions"] = new AttributeInfo(typeof(int), "attr_snapshot_max_interactions", "134", false, false, true);
		}

		/// <summary>
		/// Only "Lock" is stored. Contains reports false for every other field unless the lazy
		/// parser holds it, and their getters return the NullValues default.
		/// </summary>
		public RequestTakeSnapshotData(bool lock1)
				:this()
		{
			properties["Lock"] = lock1;
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return ((int)properties["ReferenceId"]);
				}

				// Reached only when the key was never written; a stored value, even 0, takes
				// precedence over the default.
				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["ReferenceId"] = value; }
		}


		public override int ProxyClientId
		{
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return ((int)properties["ProxyClientId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["ProxyClientId"] = value; }
		}


		public override KeyValueCollection Extension
		{
			get
			{
				// Parses only while the raw attribute is pending and nothing is stored yet, so a
				// value set by a constructor or setter is not replaced by a later parse. The check
				// that follows reads whatever the parse stored.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
						lazyParser.Parse("Extension");
						
				}
				// After a successful parse this finds the decoded collection; with no stored value
				// and no pending attribute it falls through to the default.
				if(properties.Contains("Extension"))
				{
					return ((KeyValueCollection)properties["Extension"]);
				}

				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set { properties["Extension"] = value; }
		}


		public override string ViewId
		{
			// Reads only the dictionary. The lazy parser is consulted by the Extension getter and
			// the indexer, not by this getter.
			get
			{
				if(properties.Contains("ViewId"))
				{
					return ((string)properties["ViewId"]);
				}

				return ((string)NullValues.GetDefault(typeof(string)));
			}
			set { properties["ViewId"] = value; }
		}


		public override string Condition
		{
			get
			{
				if(properties.Contains("Condition"))
				{
					return ((string)properties["Condition"]);
				}

				return ((string)NullValues.GetDefault(typeof(string)));
			}
			set { properties["Condition"] = value; }
		}


		public override string Order
		{
			get
			{
				if(properties.Contains("Order"))
				{
					return ((string)properties["Order"]);
				}

				return ((string)NullValues.GetDefault(typeof(string)));
			}
			set { properties["Order"] = value; }
		}


		public override bool Lock
		{
			get
			{
				if(properties.Contains("Lock"))
				{
					return ((bool)properties["Lock"]);
				}

				return ((bool)NullValues.GetDefault(typeof(bool)));
			}
			set { properties["Lock"] = value; }
		}


		public override bool CheckInteractionsState
		{
			get
			{
				if(properties.Contains("CheckInteractionsState"))
				{
					return ((bool)properties["CheckInteractionsState"]);
				}

				return ((bool)NullValues.GetDefault(typeof(bool)));
			}
			set { properties["CheckInteractionsState"] = value; }
		}


		public override int SnapshotId
		{
			get
			{
				if(properties.Contains("SnapshotId"))
				{
					return ((int)properties["SnapshotId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["SnapshotId"] = value; }
		}


		public override int SnapshotMaxInteractions
		{
			get
			{
				if(properties.Contains("SnapshotMaxInteractions"))
				{
					return ((int)properties["SnapshotMaxInteractions"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["SnapshotMaxInteractions"] = value; }
		}


		/// <summary>
		/// Exposes the live dictionary itself, so writes through it skip the type casts that the
		/// indexer setter applies.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Returns the static table, the same object for every instance of this class.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			// Reads go through the base Endpoint property, while writes go straight to the base
			// end_point field.
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Returns null when no reference id has been stored, which tells "unset" apart from a
		/// stored 0; otherwise the int is returned boxed.
		/// </summary>
		public Object RetrieveReference()
		{
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}

			return ReferenceId;
		}

		/// <summary>
		/// A null reference leaves the current id untouched. Any non-null value must be a boxed
		/// int, or the unboxing cast throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference != null)
			{
				ReferenceId = (int)reference;
			}
		}
		
		public override object this[string name]
		{
			get
			{
				// A stored value wins, whether it came from a constructor, a setter or an earlier
				// parse.
				if(properties.Contains(name))
				{
					return properties[name];
				}

				// Parsing happens only for a name the parser knows. For any other name nothing is
				// parsed, and the lookup below returns null through HybridDictionary.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				return properties[name];
			}
			set
			{
				// Each known name is cast to its declared type before storing, so a value of the
				// wrong type throws InvalidCastException instead of entering the dictionary. A
				// name that matches no branch leaves the dictionary unchanged, and because
				// string.Compare here is case-sensitive, "lock" matches nothing.
				if(string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "ViewId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(string.Compare(name, "Condition") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(string.Compare(name, "Order") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(string.Compare(name, "Lock") == 0)
				{
					properties[name] = (bool)value;
					return;
				}
				if(string.Compare(name, "CheckInteractionsState") == 0)
				{
					properties[name] = (bool)value;
					return;
				}
				if(string.Compare(name, "SnapshotId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "SnapshotMaxInteractions") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Answers without parsing. A field counts as present when it is stored or when the
			// parser holds the raw attribute, so an undecoded Extension makes this true while
			// Properties still lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper with the caller's hide and truncate flags
			// passed through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// Uses the same storage scheme as the snapshot-taking request, here for
	/// RequestGetSnapshotInteractions. It carries a snapshot id, a StartFrom and
	/// NumberOfInteractions pair, and a GetIdentifierOnly flag.
	/// </summary>
	[Serializable]
	internal sealed class RequestGetSnapshotInteractionsData : RequestGetSnapshotInteractions, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		readonly IDictionary properties = new HybridDictionary();

		public RequestGetSnapshotInteractionsData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all six arguments, so each of these keys exists afterwards even when extension is
		/// null.
		/// </summary>
		public RequestGetSnapshotInteractionsData(int proxyClientId, KeyValueCollection extension, int snapshotId, int startFrom, int numberOfInteractions, bool getIdentifierOnly)
				:this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["SnapshotId"] = snapshotId;
			properties["StartFrom"] = startFrom;
			properties["NumberOfInteractions"] = numberOfInteractions;
			properties["GetIdentifierOnly"] = getIdentifierOnly;
		}

		/// <summary>
		/// The key list here, the constructors and the indexer setter all name the same seven
		/// fields.
		/// </summary>
		static RequestGetSnapshotInteractionsData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(int), "attr_snapshot_id", "67", false, false, true);
			attrsInfo["StartFrom"] = new AttributeInfo(typeof(int), "attr_start_from", "69", false, false, true);
			attrsInfo["NumberOfInteractions"] = new AttributeInfo(typeof(int), "attr_number_of_interactions", "68", false, false, true);
			attrsInfo["GetIdentifierOnly"] = new AttributeInfo(typeof(bool), "attr_snapshot_get_ids_only", "108", false, false, true);
		}

		/// <summary>
		/// Leaves ProxyClientId, Extension and GetIdentifierOnly unstored. Reading
		/// GetIdentifierOnly afterwards yields the NullValues default for bool, and Extension is
		/// parsed only if the parser holds it.
		/// </summary>
		public RequestGetSnapshotInteractionsData(int snapshotId, int startFrom, int numberOfInteractions)
				:this()
		{
			properties["SnapshotId"] = snapshotId;
			properties["StartFrom"] = startFrom;
			properties["NumberOfInteractions"] = numberOfInteractions;
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return ((int)properties["ReferenceId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["ReferenceId"] = value; }
		}


		public override int ProxyClientId
		{
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return ((int)properties["ProxyClientId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["ProxyClientId"] = value; }
		}


		public override KeyValueCollection Extension
		{
			get
			{
				// The same guarded lazy parse as in the snapshot-taking request. Once the parse
				// has stored Extension, later reads take the dictionary branch and do not parse
				// again.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
						lazyParser.Parse("Extension");
						
				}
				if(properties.Contains("Extension"))
				{
					return ((KeyValueCollection)properties["Extension"]);
				}

				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set { properties["Extension"] = value; }
		}


		public override int SnapshotId
		{
			get
			{
				if(properties.Contains("SnapshotId"))
				{
					return ((int)properties["SnapshotId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["SnapshotId"] = value; }
		}


		public override int StartFrom
		{
			get
			{
				if(properties.Contains("StartFrom"))
				{
					return ((int)properties["StartFrom"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["StartFrom"] = value; }
		}


		public override int NumberOfInteractions
		{
			get
			{
				if(properties.Contains("NumberOfInteractions"))
				{
					return ((int)properties["NumberOfInteractions"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["NumberOfInteractions"] = value; }
		}


		public override bool GetIdentifierOnly
		{
			get
			{
				if(properties.Contains("GetIdentifierOnly"))
				{
					return ((bool)properties["GetIdentifierOnly"]);
				}

				return ((bool)NullValues.GetDefault(typeof(bool)));
			}
			set { properties["GetIdentifierOnly"] = value; }
		}


		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			// Stores the id into the base protId field without checking its value.
			protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		public Object RetrieveReference()
		{
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}

			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			if(reference != null)
			{
				ReferenceId = (int)reference;
			}
		}
		
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}

				// The lookup order is stored value first, then a parse for a name the parser
				// knows, then HybridDictionary's null for any other name.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				return properties[name];
			}
			set
			{
				// Names are tested in declaration order, and each matched branch returns at once.
				// The last branch needs no return because nothing follows it.
				if(string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "SnapshotId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "StartFrom") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "NumberOfInteractions") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "GetIdentifierOnly") == 0)
				{
					properties[name] = (bool)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// Backs RequestLockInteraction with the same dictionary scheme. It names an interaction by
	/// InteractionId and carries a snapshot id and a ReasonInfo.
	/// </summary>
	[Serializable]
	internal sealed class RequestLockInteractionData : RequestLockInteraction, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo;
		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		readonly IDictionary properties = new HybridDictionary();

		public RequestLockInteractionData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public RequestLockInteractionData(int proxyClientId, KeyValueCollection extension, string interactionId, int snapshotId, ReasonInfo reason)
				:this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["InteractionId"] = interactionId;
			properties["SnapshotId"] = snapshotId;
			properties["Reason"] = reason;
		}

		static RequestLockInteractionData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(int), "attr_snapshot_id", "67", false, false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		/// <summary>
		/// Sets only the three request-specific fields. ProxyClientId and Extension stay absent
		/// until they are set or, for Extension, parsed.
		/// </summary>
		public RequestLockInteractionData(string interactionId, int snapshotId, ReasonInfo reason)
				:this()
		{
			properties["InteractionId"] = interactionId;
			properties["SnapshotId"] = snapshotId;
			properties["Reason"] = reason;
		}

		public override int ReferenceId
		{
			get
			{
				if(properties.Contains("ReferenceId"))
				{
					return ((int)properties["ReferenceId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["ReferenceId"] = value; }
		}


		public override int ProxyClientId
		{
			get
			{
				if(properties.Contains("ProxyClientId"))
				{
					return ((int)properties["ProxyClientId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["ProxyClientId"] = value; }
		}


		public override KeyValueCollection Extension
		{
			get
			{
				// The same guard as the other two Extension getters: a stored value, including a
				// null one from a constructor, prevents the parse.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
						lazyParser.Parse("Extension");
						
				}
				if(properties.Contains("Extension"))
				{
					return ((KeyValueCollection)properties["Extension"]);
				}

				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set { properties["Extension"] = value; }
		}


		public override string InteractionId
		{
			get
			{
				if(properties.Contains("InteractionId"))
				{
					return ((string)properties["InteractionId"]);
				}

				return ((string)NullValues.GetDefault(typeof(string)));
			}
			set { properties["InteractionId"] = value; }
		}


		public override int SnapshotId
		{
			get
			{
				if(properties.Contains("SnapshotId"))
				{
					return ((int)properties["SnapshotId"]);
				}

				return ((int)NullValues.GetDefault(typeof(int)));
			}
			set { properties["SnapshotId"] = value; }
		}


		public override ReasonInfo Reason
		{
			get
			{
				if(properties.Contains("Reason"))
				{
					return ((ReasonInfo)properties["Reason"]);
				}

				return ((ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo)));
			}
			set { properties["Reason"] = value; }
		}


		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		public Object RetrieveReference()
		{
			// As in the other classes, null here means the reference id was never stored, not that
			// it is 0.
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}

			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			if(reference != null)
			{
				ReferenceId = (int)reference;
			}
		}
		
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}

				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				return properties[name];
			}
			set
			{
				if(string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(string.Compare(name, "InteractionId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if(string.Compare(name, "SnapshotId") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Reports a field without decoding it. For example, a pending Extension makes this
			// true before any Extension read has run the parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	#endregion
}
