/*
 * Holds the attributes of a basic-chat record for a party that left, stored by name in a
 * per-instance HybridDictionary. A static attrsInfo table lists its seven attributes, including
 * AskerId and Reason. The constructors, typed properties and string indexer share that one
 * dictionary. Only the Visibility getter consults the CodecLazyParser, parsing a pending value on
 * first read. Every other getter returns the stored value, or the NullValues default for its type
 * when the key is absent.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class PartyLeftInfoData : PartyLeftInfo, IDataSupport
	{
		/// <summary>
		/// Built once by the static constructor and shared by all instances through AttrsInfo.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;

        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }
		public string GetEnumDescription(Type enumType, int val)
		{
			return BasicChatEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Keys match the attrsInfo keys; a null argument given to a constructor is kept as a
		/// present entry.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		public PartyLeftInfoData()
		{
			// Both constructors with arguments chain here, so lazyParser exists before they store
			// values.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Visibility is the one attribute registered with a codec, XmlEnumCodec, matching the one
		/// getter that parses lazily.
		/// </summary>
		static PartyLeftInfoData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["UserId"] = new AttributeInfo(typeof(string), "UserId", "userId", false, false, true, false);
			attrsInfo["TimeShift"] = new AttributeInfo(typeof(int), "TimeShift", "timeShift", false, false, true, false);
			attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Visibility), "Visibility", "visibility", false, false, true, false);
			attrsInfo["AskerId"] = new AttributeInfo(typeof(string), "AskerId", "askerId", false, false, true, false);
			attrsInfo["EventId"] = new AttributeInfo(typeof(int), "EventId", "eventId", false, false, true, false);
			attrsInfo["Reason"] = new AttributeInfo(typeof(Reason), "Reason", "reason", false, true);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText), "MessageText", "msgText", false, true);
		}

		/// <summary>
		/// Stores six of the seven keys; EventId is left absent, so its getter returns the
		/// NullValues default.
		/// </summary>
		public PartyLeftInfoData(string userId, int timeShift, Visibility visibility, string askerId, Reason reason, MessageText messageText) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["AskerId"] = askerId;
			properties["Reason"] = reason;
			properties["MessageText"] = messageText;
		}

		/// <summary>
		/// The six-argument set plus EventId, so every attrsInfo key is filled.
		/// </summary>
		public PartyLeftInfoData(string userId, int timeShift, Visibility visibility, string askerId, Reason reason, MessageText messageText, int eventId) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["AskerId"] = askerId;
			properties["Reason"] = reason;
			properties["MessageText"] = messageText;
			properties["EventId"] = eventId;
		}

		/// <summary>
		/// Identifier of the user involved in this transaction.
		/// </summary>
		public override string UserId
		{
			get
			{
				// Absent key: the NullValues default for string is returned rather than an
				// exception.
				return  (properties.Contains("UserId"))
					? (string) properties["UserId"]
					: (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["UserId"] = value;
			}
		}

		/// <summary>
		/// A time difference between the client and the server, in milliseconds.
		/// <code>&gt;0</code> if the client is ahead, and <code>&lt;0</code> if it is behind.
		/// </summary>
		public override int TimeShift
		{
			get
			{
				// Returned exactly as stored; for example 1500 stays 1500.
				return  (properties.Contains("TimeShift"))
					? (int) properties["TimeShift"]
					: (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TimeShift"] = value;
			}
		}

		public override Visibility Visibility
		{
			get
			{
				// Parse is called only when the attribute is pending and not yet stored; a
				// constructor-supplied Visibility is returned without parsing.
				if (lazyParser.HasAttribute("Visibility") && !properties.Contains("Visibility"))
				{
					lazyParser.Parse("Visibility");
				}

				return  (properties.Contains("Visibility"))
					? (Visibility) properties["Visibility"]
					: (Visibility) NullValues.GetDefault(typeof(Visibility));
			}
			set
			{
				properties["Visibility"] = value;
			}
		}

		/// <summary>
		/// Identifier of the agent who requested a consultation.
		/// </summary>
		public override string AskerId
		{
			get
			{
				// Reads the dictionary only, falling back to the NullValues default for string.
				return  (properties.Contains("AskerId"))
					? (string) properties["AskerId"]
					: (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AskerId"] = value;
			}
		}

		public override Reason Reason
		{
			get
			{
				// A Reason stored by a constructor or the setter is returned; otherwise the
				// NullValues default for Reason.
				return  (properties.Contains("Reason"))
					? (Reason) properties["Reason"]
					: (Reason) NullValues.GetDefault(typeof(Reason));
			}
			set
			{
				properties["Reason"] = value;
			}
		}

		/// <summary>
		/// Attribute presents if not empty
		/// </summary>
		public override MessageText MessageText
		{
			get
			{
				return  (properties.Contains("MessageText"))
					? (MessageText) properties["MessageText"]
					: (MessageText) NullValues.GetDefault(typeof(MessageText));
			}
			set
			{
				properties["MessageText"] = value;
			}
		}


		public override int EventId
		{
			get
			{
				// Left absent by the six-argument constructor, in which case the int default from
				// NullValues is returned.
				return  (properties.Contains("EventId"))
					? (int) properties["EventId"]
					: (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["EventId"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary; entries written through it bypass the indexer's casts.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		public override object this[string name]
		{
			get
			{
				// A stored value is returned before the parser is considered.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// The parser is asked only for a name it reports; the final lookup gives null
					// for a name that ends up unstored.
					lazyParser.Parse(name);
				}

				return properties[name];
			}

			set
			{
				// Stores only the five listed names, each cast to its declared type, so a value of
				// the wrong type makes the cast throw; any other name is not stored.
				if (string.Compare(name, "UserId") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "TimeShift") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "Visibility") == 0)
				{
					properties[name] = (Visibility)value;
				}
				else if (string.Compare(name, "AskerId") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "EventId") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True for a stored key or one still pending in the parser.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Delegates to ToStringHelper, passing the hide and truncate flags through.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
