/*
 * Holds one event-log message as a property bag: every typed property reads and writes a table
 * keyed by property name, and a missing key falls back to NullValues.GetDefault for the declared
 * type. A static table describes each attribute twice, once under a short key and once under the
 * property name, and other code reaches both tables through AttrsInfo and Properties. Decoding can
 * be deferred: once a CodecLazyParser exists, the Time and Attributes getters, the indexer getter
 * and Contains ask it about a name before the table is read. Serialization makes it parse
 * everything first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer.Events
{
	[Serializable]
	internal sealed class EventLogMessageData : EventLogMessage, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		/// <summary>
		/// Created on first use of LazyParser through double-checked locking; volatile, so a thread
		/// that sees it non-null sees a fully built parser. It is not serialized, so a deserialized
		/// instance starts without one.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		/// <summary>
		/// Built on first read of CustomPackagers and, being non-serialized, built again on the
		/// first read after deserialization.
		/// </summary>
		[NonSerialized]
		private ArrayList packagers;
		/// <summary>
		/// Backing store for every property, keyed by property name (for example "Level"), not by
		/// the short keys used in attrsInfo.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);

		/// <summary>
		/// Deserialization constructor. The field initializer still runs, so properties starts as a
		/// new empty table, and unlike the public constructor no default values are seeded here.
		/// </summary>
		private EventLogMessageData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Only this getter creates the parser; the property getters, the indexer and Contains read
		/// the field directly and skip parsing while it is null.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser == null)
				{
					// Locks on the instance itself; the second null check stops two threads that
					// both passed the first check from creating two parsers.
					lock (this)
					{
						if (lazyParser == null)
						{
							lazyParser = new CodecLazyParser(this);
						}
					}
				}
				return lazyParser;
			}
		}

		/// <summary>
		/// Runs before the object is serialized. Because the parser field is not serialized, any
		/// attribute it still holds undecoded is parsed now, before serialization proceeds.
		/// </summary>
		[System.Runtime.Serialization.OnSerializing()]
		private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Read once into a local so the null check and the call use the same instance.
			CodecLazyParser p = lazyParser;
			if (p != null)
			{
				p.ParseAll();
			}
		}

		/// <summary>
		/// False when no parser has been created, so an instance built by a constructor reports no
		/// pending actions until LazyParser is read.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}


		/// <summary>
		/// Delegates to the shared lookup in MessageServerEnumDescription; val is the integer value
		/// of a member of enumType.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}


		//----------------------------------------
		// constructors
		//----------------------------------------

		public EventLogMessageData()
			: base()
		{
			// Seeds the four attributes whose two attrsInfo entries both pass true as the tenth
			// constructor argument. TimeWritten and EntryOrigin are stored as boxed int 0, which
			// matches the int unboxing in their getters.
			properties["Level"] = LogLevel.Unknown;
			properties["TimeWritten"] = 0;
			properties["EntryCategory"] = LogCategory.Default;
			properties["EntryOrigin"] = 0;
		}

		/// <summary>
		/// Runs the default constructor first, so TimeWritten and EntryOrigin keep their seeded 0
		/// while Level and EntryCategory are overwritten. EntryDataFormat, ClientType, the
		/// MessageGuid values and the two length attributes stay unset and read back through
		/// NullValues.GetDefault.
		/// </summary>
		public EventLogMessageData(LogLevel level, DateTime time, int usec, string messageHeader, int entryId, string entryText, byte[] entryData, LogCategory entryCategory, string clientHost, int clientId, string clientName, AttributeList attributes)
			: this()
		{
			properties["Level"] = level;
			properties["Time"] = time;
			properties["Usec"] = usec;
			properties["MessageHeader"] = messageHeader;
			properties["EntryId"] = entryId;
			properties["EntryText"] = entryText;
			properties["EntryData"] = entryData;
			properties["EntryCategory"] = entryCategory;
			properties["ClientHost"] = clientHost;
			properties["ClientId"] = clientId;
			properties["ClientName"] = clientName;
			properties["Attributes"] = attributes;
		}

		//----------------------------------------
		// static fields
		//----------------------------------------
		private static readonly Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Fills attrsInfo once for the type. Each attribute gets two info objects with the same
		/// type, x_ name, short key and property name; they differ only in the ninth argument,
		/// which is true for the entry stored under the short key and false for the one stored
		/// under the property name. For Level, "inner.3" and "Level" both describe a LogLevel named
		/// x_log_priority.
		/// </summary>
		static EventLogMessageData()
		{
			AttributeInfo attrInfo;
			attrInfo = new AttributeInfo(typeof(LogLevel), "x_log_priority", "inner.3", false, false, true, false, "Level", true, true, false);
			attrsInfo["inner.3"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(LogLevel), "x_log_priority", "inner.3", false, false, true, false, "Level", false, true, false);
			attrsInfo["Level"] = attrInfo;
			// Time here and Attributes further down use CodecAttributeInfo with a codec type.
			// These are the two codecs CustomPackagers supplies and the two properties whose
			// getters trigger lazy parsing.
			CodecAttributeInfo<UnixTimeCodec> cAttrInfoUnixTimeCodec;
			cAttrInfoUnixTimeCodec = new CodecAttributeInfo<UnixTimeCodec>(typeof(DateTime), "x_log_time_generated", "inner.1", false, false, true, false, "Time", true, false, false);
			attrsInfo["inner.1"] = cAttrInfoUnixTimeCodec;
			cAttrInfoUnixTimeCodec = new CodecAttributeInfo<UnixTimeCodec>(typeof(DateTime), "x_log_time_generated", "inner.1", false, false, true, false, "Time", false, false, false);
			attrsInfo["Time"] = cAttrInfoUnixTimeCodec;
			attrInfo = new AttributeInfo(typeof(int), "x_log_usec", "inner.16", false, false, true, false, "Usec", true, false, false);
			attrsInfo["inner.16"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_usec", "inner.16", false, false, true, false, "Usec", false, false, false);
			attrsInfo["Usec"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_time_written", "inner.2", false, false, false, false, "TimeWritten", true, true, false);
			attrsInfo["inner.2"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_time_written", "inner.2", false, false, false, false, "TimeWritten", false, true, false);
			attrsInfo["TimeWritten"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_log_message_header", "inner.13", false, false, true, false, "MessageHeader", true, false, false);
			attrsInfo["inner.13"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_log_message_header", "inner.13", false, false, true, false, "MessageHeader", false, false, false);
			attrsInfo["MessageHeader"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_entry_id", "inner.5", false, false, true, false, "EntryId", true, false, false);
			attrsInfo["inner.5"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_entry_id", "inner.5", false, false, true, false, "EntryId", false, false, false);
			attrsInfo["EntryId"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_entry_text", "inner.9", false, false, true, false, "EntryText", true, false, false);
			attrsInfo["inner.9"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_entry_text", "inner.9", false, false, true, false, "EntryText", false, false, false);
			attrsInfo["EntryText"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(byte[]), "x_log_data", "inner.12", false, false, true, false, "EntryData", true, false, false);
			attrsInfo["inner.12"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(byte[]), "x_log_data", "inner.12", false, false, true, false, "EntryData", false, false, false);
			attrsInfo["EntryData"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(LogDataFormat), "x_log_data_format", "inner.17", false, false, false, false, "EntryDataFormat", true, false, false);
			attrsInfo["inner.17"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(LogDataFormat), "x_log_data_format", "inner.17", false, false, false, false, "EntryDataFormat", false, false, false);
			attrsInfo["EntryDataFormat"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(LogCategory), "x_log_category", "inner.6", false, false, true, false, "EntryCategory", true, true, false);
			attrsInfo["inner.6"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(LogCategory), "x_log_category", "inner.6", false, false, true, false, "EntryCategory", false, true, false);
			attrsInfo["EntryCategory"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_origin", "inner.4", false, false, false, false, "EntryOrigin", true, true, false);
			attrsInfo["inner.4"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_origin", "inner.4", false, false, false, false, "EntryOrigin", false, true, false);
			attrsInfo["EntryOrigin"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_log_hostname", "inner.7", false, false, true, false, "ClientHost", true, false, false);
			attrsInfo["inner.7"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_log_hostname", "inner.7", false, false, true, false, "ClientHost", false, false, false);
			attrsInfo["ClientHost"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_app_type", "inner.15", false, false, false, false, "ClientType", true, false, false);
			attrsInfo["inner.15"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_app_type", "inner.15", false, false, false, false, "ClientType", false, false, false);
			attrsInfo["ClientType"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_app_id", "inner.14", false, false, true, false, "ClientId", true, false, false);
			attrsInfo["inner.14"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_app_id", "inner.14", false, false, true, false, "ClientId", false, false, false);
			attrsInfo["ClientId"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_log_application_name", "inner.8", false, false, true, false, "ClientName", true, false, false);
			attrsInfo["inner.8"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(string), "x_log_application_name", "inner.8", false, false, true, false, "ClientName", false, false, false);
			attrsInfo["ClientName"] = attrInfo;
			CodecAttributeInfo<AttributeListCodec> cAttrInfoAttributeListCodec;
			// Attributes is registered under "virtual1" instead of an "inner." key, with
			// "AttributeList" in the place where other entries have an x_ name.
			cAttrInfoAttributeListCodec = new CodecAttributeInfo<AttributeListCodec>(typeof(AttributeList), "AttributeList", "virtual1", false, false, true, false, "Attributes", true, false, false);
			attrsInfo["virtual1"] = cAttrInfoAttributeListCodec;
			cAttrInfoAttributeListCodec = new CodecAttributeInfo<AttributeListCodec>(typeof(AttributeList), "AttributeList", "virtual1", false, false, true, false, "Attributes", false, false, false);
			attrsInfo["Attributes"] = cAttrInfoAttributeListCodec;
			// The MessageGuid entries use bare numeric short keys "0" to "3" instead of the
			// "inner." prefix. MessageGuid4 is a byte array, while the first three are ints.
			attrInfo = new AttributeInfo(typeof(int), "attr_guid1", "0", false, false, false, false, "MessageGuid1", true, false, false);
			attrsInfo["0"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "attr_guid1", "0", false, false, false, false, "MessageGuid1", false, false, false);
			attrsInfo["MessageGuid1"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "attr_guid2", "1", false, false, false, false, "MessageGuid2", true, false, false);
			attrsInfo["1"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "attr_guid2", "1", false, false, false, false, "MessageGuid2", false, false, false);
			attrsInfo["MessageGuid2"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "attr_guid3", "2", false, false, false, false, "MessageGuid3", true, false, false);
			attrsInfo["2"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "attr_guid3", "2", false, false, false, false, "MessageGuid3", false, false, false);
			attrsInfo["MessageGuid3"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", true, false, false);
			attrsInfo["3"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(byte[]), "attr_guid4", "3", false, false, false, false, "MessageGuid4", false, false, false);
			attrsInfo["MessageGuid4"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_msg_length", "inner.0", false, false, false, false, "LogMessageLength", true, false, false);
			attrsInfo["inner.0"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_msg_length", "inner.0", false, false, false, false, "LogMessageLength", false, false, false);
			attrsInfo["LogMessageLength"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_data_len", "inner.10", false, false, false, false, "EntryDataLength", true, false, false);
			attrsInfo["inner.10"] = attrInfo;
			attrInfo = new AttributeInfo(typeof(int), "x_log_data_len", "inner.10", false, false, false, false, "EntryDataLength", false, false, false);
			attrsInfo["EntryDataLength"] = attrInfo;
		}


		//----------------------------------------
		// properties
		//----------------------------------------
		public override LogLevel Level
		{
			get
			{
				// Unboxing needs the exact stored type, so a value put into Properties under this
				// key with another type makes the getter throw InvalidCastException; the same
				// holds for every typed getter below.
				return properties.Contains("Level") ? (LogLevel)properties["Level"] : (LogLevel)(NullValues.GetDefault(typeof(LogLevel)));
			}
			set
			{
				properties["Level"] = value;
			}
		}
		public override DateTime Time
		{
			get
			{
				// Asks an existing parser to decode Time before the table is read; without a
				// parser the stored value, or the default, is returned as is.
				if (lazyParser != null) { lazyParser.Parse("Time"); };
				return properties.Contains("Time") ? (DateTime)properties["Time"] : (DateTime)(NullValues.GetDefault(typeof(DateTime)));
			}
			set
			{
				properties["Time"] = value;
			}
		}
		public override int Usec
		{
			get
			{
				return properties.Contains("Usec") ? (int)properties["Usec"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["Usec"] = value;
			}
		}
		/// <summary>
		/// TimeWritten has no case in the indexer setter, and neither do EntryDataFormat,
		/// EntryOrigin, ClientType, the MessageGuid values or the two lengths, so these can only be
		/// changed through their properties or through Properties.
		/// </summary>
		protected override int TimeWritten
		{
			get
			{
				return properties.Contains("TimeWritten") ? (int)properties["TimeWritten"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["TimeWritten"] = value;
			}
		}
		public override string MessageHeader
		{
			get
			{
				return properties.Contains("MessageHeader") ? (string)properties["MessageHeader"] : (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["MessageHeader"] = value;
			}
		}
		public override int EntryId
		{
			get
			{
				return properties.Contains("EntryId") ? (int)properties["EntryId"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["EntryId"] = value;
			}
		}
		public override string EntryText
		{
			get
			{
				return properties.Contains("EntryText") ? (string)properties["EntryText"] : (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["EntryText"] = value;
			}
		}
		public override byte[] EntryData
		{
			get
			{
				return properties.Contains("EntryData") ? (byte[])properties["EntryData"] : (byte[])(NullValues.GetDefault(typeof(byte[])));
			}
			set
			{
				properties["EntryData"] = value;
			}
		}
		protected override LogDataFormat EntryDataFormat
		{
			get
			{
				return properties.Contains("EntryDataFormat") ? (LogDataFormat)properties["EntryDataFormat"] : (LogDataFormat)(NullValues.GetDefault(typeof(LogDataFormat)));
			}
			set
			{
				properties["EntryDataFormat"] = value;
			}
		}
		public override LogCategory EntryCategory
		{
			get
			{
				return properties.Contains("EntryCategory") ? (LogCategory)properties["EntryCategory"] : (LogCategory)(NullValues.GetDefault(typeof(LogCategory)));
			}
			set
			{
				properties["EntryCategory"] = value;
			}
		}
		protected override int EntryOrigin
		{
			get
			{
				return properties.Contains("EntryOrigin") ? (int)properties["EntryOrigin"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["EntryOrigin"] = value;
			}
		}
		public override string ClientHost
		{
			get
			{
				return properties.Contains("ClientHost") ? (string)properties["ClientHost"] : (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ClientHost"] = value;
			}
		}
		protected override int ClientType
		{
			get
			{
				return properties.Contains("ClientType") ? (int)properties["ClientType"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ClientType"] = value;
			}
		}
		public override int ClientId
		{
			get
			{
				return properties.Contains("ClientId") ? (int)properties["ClientId"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ClientId"] = value;
			}
		}
		public override string ClientName
		{
			get
			{
				return properties.Contains("ClientName") ? (string)properties["ClientName"] : (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ClientName"] = value;
			}
		}
		public override AttributeList Attributes
		{
			get
			{
				// Same lazy step as Time: the attribute list is decoded on read only when a parser
				// exists.
				if (lazyParser != null) { lazyParser.Parse("Attributes"); };
				return properties.Contains("Attributes") ? (AttributeList)properties["Attributes"] : (AttributeList)(NullValues.GetDefault(typeof(AttributeList)));
			}
			set
			{
				properties["Attributes"] = value;
			}
		}
		protected override int MessageGuid1
		{
			get
			{
				return properties.Contains("MessageGuid1") ? (int)properties["MessageGuid1"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["MessageGuid1"] = value;
			}
		}
		protected override int MessageGuid2
		{
			get
			{
				return properties.Contains("MessageGuid2") ? (int)properties["MessageGuid2"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["MessageGuid2"] = value;
			}
		}
		protected override int MessageGuid3
		{
			get
			{
				return properties.Contains("MessageGuid3") ? (int)properties["MessageGuid3"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["MessageGuid3"] = value;
			}
		}
		protected override byte[] MessageGuid4
		{
			get
			{
				return properties.Contains("MessageGuid4") ? (byte[])properties["MessageGuid4"] : (byte[])(NullValues.GetDefault(typeof(byte[])));
			}
			set
			{
				properties["MessageGuid4"] = value;
			}
		}
		protected override int LogMessageLength
		{
			get
			{
				return properties.Contains("LogMessageLength") ? (int)properties["LogMessageLength"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["LogMessageLength"] = value;
			}
		}
		protected override int EntryDataLength
		{
			get
			{
				return properties.Contains("EntryDataLength") ? (int)properties["EntryDataLength"] : (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["EntryDataLength"] = value;
			}
		}



		/// <summary>
		/// Returns the live table, not a copy, so callers that write here bypass the type casts of
		/// the indexer setter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		/// <summary>
		/// The static table is shared by every instance, so writing to it changes the descriptions
		/// for all of them.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		/// <summary>
		/// Reads through the base Endpoint property but writes the base end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>
		/// The list holds one instance of each codec type named in the CodecAttributeInfo entries
		/// of attrsInfo. Unlike LazyParser, it is built without a lock.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
					packagers.Add(new UnixTimeCodec());
					packagers.Add(new AttributeListCodec());
				}
				return packagers;
			}
		}

		/// <summary>
		/// Pairs with UpdateReference. It returns the boxed MessageGuid1 only when that key is
		/// present and otherwise null, rather than the default the getter would give.
		/// </summary>
		public object RetrieveReference()
		{
			return properties.Contains("MessageGuid1") ? (object)MessageGuid1 : null;
		}

		/// <summary>
		/// A null reference leaves MessageGuid1 untouched; any other value must be a boxed int, or
		/// the unboxing throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			MessageGuid1 = (int)reference;
		}

		//----------------------------------------
		// indexer
		//----------------------------------------
		public override object this[string name]
		{
			get
			{
				// Parses the named attribute first when a parser exists, then returns the raw
				// table entry. Unlike the typed getters, it applies no NullValues default for a
				// missing name.
				if (lazyParser != null) { lazyParser.Parse(name); };
				return properties[name];
			}
			set
			{
				// Each known name casts value to its declared type, so a wrongly typed value
				// throws InvalidCastException, and a null for a value type throws
				// NullReferenceException, before anything is stored. Matching uses string.Compare
				// with its default culture-sensitive, case-sensitive rules, and a name with no
				// case falls through and stores nothing.
				if (string.Compare(name, "Level") == 0)
				{
					properties[name] = (LogLevel)value;
					return;
				}
				else
				if (string.Compare(name, "Time") == 0)
				{
					properties[name] = (System.DateTime)value;
					return;
				}
				else
				if (string.Compare(name, "Usec") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				else
				if (string.Compare(name, "MessageHeader") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				else
				if (string.Compare(name, "EntryId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				else
				if (string.Compare(name, "EntryText") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				else
				if (string.Compare(name, "EntryData") == 0)
				{
					properties[name] = (byte[])value;
					return;
				}
				else
				if (string.Compare(name, "EntryCategory") == 0)
				{
					properties[name] = (LogCategory)value;
					return;
				}
				else
				if (string.Compare(name, "ClientHost") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				else
				if (string.Compare(name, "ClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				else
				if (string.Compare(name, "ClientName") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				else
				if (string.Compare(name, "Attributes") == 0)
				{
					properties[name] = (AttributeList)value;
					return;
				}
			}
		}

		/// <summary>
		/// True when the value is already stored or the parser still holds the attribute undecoded,
		/// so Contains can be true while Properties lacks the key.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
		}


		/// <summary>
		/// Formatting is delegated to ToStringHelper, with hide and truncate passed through
		/// unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
