/*
 * Keeps the fields of a log-message request in an ordered dictionary keyed by property name, and
 * exposes them through typed properties, a string indexer and a static attribute table. The table
 * registers each attribute under both its wire code ("4", "inner.N", "virtual1" and the aliases
 * "7" to "11") and its property name. Time and Attributes are described with the codec types
 * UnixTimeCodec and AttributeListCodec, the same two codecs CustomPackagers returns. Constructors
 * start from a fixed set of defaults and then overwrite the fields they receive. A lazily created
 * parser can supply values on demand: the indexer, Contains, Time and Attributes consult it, and
 * serialization runs it to completion first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer.Internal;
using Torravan.Platform.Management.Protocols.MessageServer.Events;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests
{
	/// <summary>
	/// Typed getters return the stored value, or NullValues.GetDefault for the property type when
	/// the key is absent; setters store unconditionally.
	/// </summary>
	[Serializable()]
	internal sealed class RequestLogMessageData : RequestLogMessage, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
	{
		/// <summary>
		/// Filled once by the static constructor and shared by all instances; AttrsInfo hands out
		/// this same table.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		[NonSerialized]
		private ArrayList packagers;
		/// <summary>
		/// Holds the attribute values keyed by property name, with an initial capacity of 7.
		/// </summary>
		private readonly IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);

		protected RequestLogMessageData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
		{
		}
		/// <summary>
		/// Volatile so the unlocked check in LazyParser sees a parser another thread has published;
		/// NonSerialized, so a deserialized instance starts without one.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;
		/// <summary>
		/// Double-checked creation: readers that find a parser return it without locking, and the
		/// re-check under lock(this) keeps concurrent first callers from creating two parsers.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
				{
					return lazyParser;
				}
				lock (this)
				{
					return lazyParser == null ? lazyParser = new CodecLazyParser(this) : lazyParser;
				}
			}
		}
		/// <summary>
		/// Because the parser is not serialized, ParseAll runs first so that attributes it has not
		/// yet decoded are parsed before the object is written.
		/// </summary>
		[OnSerializing()]
		private void OnSerializing(StreamingContext context)
		{
			var lp = lazyParser;
			if (lp != null) lp.ParseAll();
		}
		/// <summary>
		/// Does not create a parser, so it reports false until LazyParser has been requested.
		/// </summary>
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return MessageServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Builds an instance with default values.
		/// </summary>
		public RequestLogMessageData() {
			// Every public constructor chains here, so these six entries exist before any argument
			// is applied. For example, passing a level to the three-argument overload replaces
			// LogLevel.Unknown, while EntryCategory keeps LogCategory.Default.
			properties["MessageType"] = MessageTypes.RequestLogMessage;
			// LogMessageLength, EntryOrigin and TimeWritten have no constructor parameter and are
			// not writable through the indexer, so neither the public constructors nor the indexer
			// setter change these defaults.
			properties["LogMessageLength"] = 11268;
			properties["Level"] = LogLevel.Unknown;
			properties["EntryCategory"] = LogCategory.Default;
			properties["EntryOrigin"] = 0;
			properties["TimeWritten"] = 0;
		}

		/// <summary>
		/// Every attribute is stored as a pair of entries sharing type, name and code. The entry
		/// under the code key has true as its ninth argument, and the one under the property name
		/// has false.
		/// </summary>
		static RequestLogMessageData()
		{
			attrsInfo = new Hashtable();

            AttributeInfo attr;
            attr = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", true, true, false);
            attrsInfo["4"] = attr;
            attr = new AttributeInfo(typeof(MessageTypes), "attr_message_type", "4", false, false, false, false, "MessageType", false, true, false);
            attrsInfo["MessageType"] = attr;
            // Inner log fields use codes of the form "inner.N". For example, both "inner.0" and
            // "LogMessageLength" lead to an entry describing x_log_msg_length, so either form can
            // be used to look it up.
            attr = new AttributeInfo(typeof(int), "x_log_msg_length", "inner.0", false, false, false, false, "LogMessageLength", true, true, false);
            attrsInfo["inner.0"] = attr;
            attr = new AttributeInfo(typeof(int), "x_log_msg_length", "inner.0", false, false, false, false, "LogMessageLength", false, true, false);
            attrsInfo["LogMessageLength"] = attr;
            attr = new AttributeInfo(typeof(int), "x_log_entry_id", "inner.5", false, false, true, false, "EntryId", true, false, false);
            attrsInfo["inner.5"] = attr;
            attr = new AttributeInfo(typeof(int), "x_log_entry_id", "inner.5", false, false, true, false, "EntryId", false, false, false);
            attrsInfo["EntryId"] = attr;
            attr = new AttributeInfo(typeof(string), "x_entry_text", "inner.9", false, false, true, false, "EntryText", true, false, false);
            attrsInfo["inner.9"] = attr;
            attr = new AttributeInfo(typeof(string), "x_entry_text", "inner.9", false, false, true, false, "EntryText", false, false, false);
            attrsInfo["EntryText"] = attr;
            attr = new AttributeInfo(typeof(LogLevel), "x_log_priority", "inner.3", false, false, true, false, "Level", true, true, false);
            attrsInfo["inner.3"] = attr;
            attr = new AttributeInfo(typeof(LogLevel), "x_log_priority", "inner.3", false, false, true, false, "Level", false, true, false);
            attrsInfo["Level"] = attr;
            attr = new AttributeInfo(typeof(LogCategory), "x_log_category", "inner.6", false, false, true, false, "EntryCategory", true, true, false);
            attrsInfo["inner.6"] = attr;
            attr = new AttributeInfo(typeof(LogCategory), "x_log_category", "inner.6", false, false, true, false, "EntryCategory", false, true, false);
            attrsInfo["EntryCategory"] = attr;
            attr = new AttributeInfo(typeof(int), "x_log_origin", "inner.4", false, false, false, false, "EntryOrigin", true, true, false);
            attrsInfo["inner.4"] = attr;
            attr = new AttributeInfo(typeof(int), "x_log_origin", "inner.4", false, false, false, false, "EntryOrigin", false, true, false);
            attrsInfo["EntryOrigin"] = attr;
            // Time is described by CodecAttributeInfo<UnixTimeCodec> with type DateTime, so its
            // conversion is tied to that codec. Its property-name key is "Time", while its wire
            // name is x_log_time_generated.
            CodecAttributeInfo<UnixTimeCodec> cdcAttr = new CodecAttributeInfo<UnixTimeCodec>(typeof(DateTime), "x_log_time_generated", "inner.1", false, false, true, false, "Time", true, false, false);
            attrsInfo["inner.1"] = cdcAttr;
            cdcAttr = new CodecAttributeInfo<UnixTimeCodec>(typeof(DateTime), "x_log_time_generated", "inner.1", false, false, true, false, "Time", false, false, false);
            attrsInfo["Time"] = cdcAttr;
            attr = new AttributeInfo(typeof(int), "x_log_time_written", "inner.2", false, false, false, false, "TimeWritten", true, true, false);
            attrsInfo["inner.2"] = attr;
            attr = new AttributeInfo(typeof(int), "x_log_time_written", "inner.2", false, false, false, false, "TimeWritten", false, true, false);
            attrsInfo["TimeWritten"] = attr;
            attr = new AttributeInfo(typeof(string), "x_log_hostname", "inner.7", false, false, true, false, "ClientHost", true, false, false);
            attrsInfo["inner.7"] = attr;
            attr = new AttributeInfo(typeof(string), "x_log_hostname", "inner.7", false, false, true, false, "ClientHost", false, false, false);
            attrsInfo["ClientHost"] = attr;
            // Attributes has no "inner" code; it is keyed as "virtual1" and tied to
            // AttributeListCodec.
            CodecAttributeInfo<AttributeListCodec> listAttr = new CodecAttributeInfo<AttributeListCodec>(typeof(AttributeList), "AttributeList", "virtual1", false, false, true, false, "Attributes", true, false, false);
            attrsInfo["virtual1"] = listAttr;
            listAttr = new CodecAttributeInfo<AttributeListCodec>(typeof(AttributeList), "AttributeList", "virtual1", false, false, true, false, "Attributes", false, false, false);
            attrsInfo["Attributes"] = listAttr;
			// None of "7" to "11" is registered above, so all five are added. They share the one
			// MessageKey entry built on the first loop pass, with an empty code string and its
			// eleventh argument true.
			List<string> aliases = new List<string>();
            if (!attrsInfo.Contains("7")) aliases.Add("7");
			if (!attrsInfo.Contains("8")) aliases.Add("8");
			if (!attrsInfo.Contains("9")) aliases.Add("9");
			if (!attrsInfo.Contains("10")) aliases.Add("10");
			if (!attrsInfo.Contains("11")) aliases.Add("11");
			if (aliases.Count > 0)
			{
				AttributeInfo attrN = null;
				foreach (string s in aliases)
				{
					if (attrN == null)
					{
						attrN = new AttributeInfo(typeof(MessageKey), "MessageKey", "", false, true, false, false, "MessageKey", true, false, true);
					}

					attrsInfo[s] = attrN;
				}
			}
			{
				// The property-name entry for MessageKey is a distinct instance with false as its
				// ninth argument, matching the pairing used for the other attributes.
				AttributeInfo attrN = new AttributeInfo(typeof(MessageKey), "MessageKey", "", false, true, false, false, "MessageKey", false, false, true);
				attrsInfo["MessageKey"] = attrN;
			}
		}

		/// <summary>
		/// Builds an instance setting all the necessary parameters.
		/// </summary>
		public RequestLogMessageData(int entryId, string entryText, LogLevel level, LogCategory entryCategory, DateTime time, string clientHost)
			: this()
		{
			// Arguments are stored after the parameterless defaults, so level and entryCategory
			// overwrite LogLevel.Unknown and LogCategory.Default.
			properties["EntryId"] = entryId;
			properties["EntryText"] = entryText;
			properties["Level"] = level;
			properties["EntryCategory"] = entryCategory;
			properties["Time"] = time;
			properties["ClientHost"] = clientHost;
		}

		/// <summary>
		/// Builds an instance setting the entry id, text and level.
		/// </summary>
		public RequestLogMessageData(int entryId, string entryText, LogLevel level)
			: this()
		{
			// Time, ClientHost and Attributes stay absent, so their getters fall back to
			// NullValues.GetDefault; EntryCategory keeps LogCategory.Default.
			properties["EntryId"] = entryId;
			properties["EntryText"] = entryText;
			properties["Level"] = level;
		}

		/// <summary>
		/// Builds an instance setting all the necessary parameters and the attributes.
		/// </summary>
		public RequestLogMessageData(int entryId, string entryText, LogLevel level, LogCategory entryCategory, DateTime time, string clientHost, AttributeList attributes)
			: this()
		{
			properties["EntryId"] = entryId;
			properties["EntryText"] = entryText;
			properties["Level"] = level;
			properties["EntryCategory"] = entryCategory;
			properties["Time"] = time;
			properties["ClientHost"] = clientHost;
			// Only this overload stores Attributes; the other constructors leave that key out of
			// the dictionary.
			properties["Attributes"] = attributes;
		}

		#region Properties

		protected override Torravan.Platform.Management.Protocols.MessageServer.MessageTypes MessageType
		{
			get
			{
				return properties.Contains("MessageType") ? (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)properties["MessageType"] : (Torravan.Platform.Management.Protocols.MessageServer.MessageTypes)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageTypes));
			}
			set { properties["MessageType"] = value; }
		}

		protected override int LogMessageLength
		{
			get
			{
				// An absent key falls back to NullValues.GetDefault(typeof(int)) rather than
				// throwing; the parameterless constructor always stores a value here, though.
				return properties.Contains("LogMessageLength") ? (int)properties["LogMessageLength"] : (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["LogMessageLength"] = value; }
		}

		public override int EntryId
		{
			get
			{
				return properties.Contains("EntryId") ? (int)properties["EntryId"] : (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["EntryId"] = value; }
		}

		public override string EntryText
		{
			get
			{
				return properties.Contains("EntryText") ? (string)properties["EntryText"] : (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["EntryText"] = value; }
		}

		public override LogLevel Level
		{
			get
			{
				return properties.Contains("Level") ? (LogLevel)properties["Level"] : (LogLevel)NullValues.GetDefault(typeof(LogLevel));
			}
			set { properties["Level"] = value; }
		}

		public override LogCategory EntryCategory
		{
			get
			{
				return properties.Contains("EntryCategory") ? (LogCategory)properties["EntryCategory"] : (LogCategory)NullValues.GetDefault(typeof(LogCategory));
			}
			set { properties["EntryCategory"] = value; }
		}

		protected override int EntryOrigin
		{
			get
			{
				return properties.Contains("EntryOrigin") ? (int)properties["EntryOrigin"] : (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["EntryOrigin"] = value; }
		}

		public override DateTime Time
		{
			get
			{
				// Time and Attributes are the only typed getters that ask the parser first, so a
				// value not yet decoded can be parsed before the lookup. The other typed getters
				// read the dictionary only.
				if (lazyParser != null) lazyParser.Parse("Time");
				return properties.Contains("Time") ? (DateTime)properties["Time"] : (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set { properties["Time"] = value; }
		}

		protected override int TimeWritten
		{
			get
			{
				return properties.Contains("TimeWritten") ? (int)properties["TimeWritten"] : (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TimeWritten"] = value; }
		}

		public override string ClientHost
		{
			get
			{
				return properties.Contains("ClientHost") ? (string)properties["ClientHost"] : (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ClientHost"] = value; }
		}

		public override AttributeList Attributes
		{
			get
			{
				// Same on-demand parse as Time, so a list still held by the parser is decoded
				// before it is returned.
				if (lazyParser != null) lazyParser.Parse("Attributes");
				return properties.Contains("Attributes") ? (AttributeList)properties["Attributes"] : (AttributeList)NullValues.GetDefault(typeof(AttributeList));
			}
			set { properties["Attributes"] = value; }
		}

		protected override Torravan.Platform.Management.Protocols.MessageServer.MessageKey MessageKey
		{
			get
			{
				return properties.Contains("MessageKey") ? (Torravan.Platform.Management.Protocols.MessageServer.MessageKey)properties["MessageKey"] : (Torravan.Platform.Management.Protocols.MessageServer.MessageKey)NullValues.GetDefault(typeof(Torravan.Platform.Management.Protocols.MessageServer.MessageKey));
			}
			set { properties["MessageKey"] = value; }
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
			get { return base.Endpoint; }
			// The setter writes the inherited end_point field, while the getter reads
			// base.Endpoint.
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

		/// <summary>
		/// Gets a list of customly packaged attributes.
		/// </summary>
		public IList CustomPackagers
		{
			// Created on first access with the two codecs named by the Time and Attributes entries
			// of attrsInfo. Being NonSerialized, it is rebuilt after deserialization.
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

		#endregion

		/// <summary>
		/// An overloaded Item property.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// Any name is parsed on demand before the lookup, including names with no typed
				// getter.
				if (lazyParser != null) lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// Only seven names are writable, matched case-sensitively. MessageType,
				// LogMessageLength, EntryOrigin, TimeWritten, MessageKey and any unknown name fall
				// through every branch and are silently ignored. Each branch casts first, so a
				// value of the wrong type throws InvalidCastException before anything is stored.
				if (string.Compare(name, "EntryId") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "EntryText") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "Level") == 0)
				{
					properties[name] = (LogLevel)value;
				}
				else if (string.Compare(name, "EntryCategory") == 0)
				{
					properties[name] = (LogCategory)value;
				}
				else if (string.Compare(name, "Time") == 0)
				{
					// Stored as a DateTime; the attribute table ties Time to UnixTimeCodec for
					// conversion.
					properties[name] = (DateTime)value;
				}
				else if (string.Compare(name, "ClientHost") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "Attributes") == 0)
				{
					properties[name] = (AttributeList)value;
				}
			}
		}

		/// <summary>
		/// Determines if attribute with given name is present in current instance of RequestLogMessageData.
		/// </summary>
		public override bool Contains(string name)
		{
			// True if the value is already stored or the parser can still supply it; no parser is
			// created by this check.
			return properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Gets a string representation of the message.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
