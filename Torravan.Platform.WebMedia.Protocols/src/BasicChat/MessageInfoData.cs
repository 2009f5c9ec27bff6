/*
 * Holds the attributes of a basic-chat message record in a per-instance HybridDictionary keyed by
 * attribute name. A static attrsInfo table describes every attribute the type knows. The typed
 * properties, the string indexer and the constructors all read and write that same dictionary, so
 * a value set one way is seen by the others. Visibility, the only attribute registered with a
 * codec, can stay pending in a CodecLazyParser and be parsed on first read. Text output and enum
 * descriptions are handed to ToStringHelper and BasicChatEnumDescription.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class MessageInfoData : MessageInfo, IDataSupport
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor; its keys are the
		/// same strings used as keys in properties.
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
		/// Attribute values by name; a key stored with a null value still counts as present for
		/// Contains.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		public MessageInfoData()
		{
			// The other constructors chain here, so lazyParser exists before their bodies store
			// any value.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Runs once, before the type is first used; Visibility gets a CodecAttributeInfo, and its
		/// getter is also the only one here that consults lazyParser.
		/// </summary>
		static MessageInfoData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["UserId"] = new AttributeInfo(typeof(string), "UserId", "userId", false, false, true, false);
			attrsInfo["TimeShift"] = new AttributeInfo(typeof(int), "TimeShift", "timeShift", false, false, true, false);
			attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Visibility), "Visibility", "visibility", false, false, true, false);
			attrsInfo["EventId"] = new AttributeInfo(typeof(int), "EventId", "eventId", false, false, true, false);
			attrsInfo["ReceiverId"] = new AttributeInfo(typeof(string), "ReceiverId", "receiverId", false, false, true, false);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText), "MessageText", "msgText", false, true);
		}

		/// <summary>
		/// Stores the four arguments, nulls included; EventId and ReceiverId stay absent, so their
		/// getters fall back to the NullValues default.
		/// </summary>
		public MessageInfoData(string userId, int timeShift, Visibility visibility, MessageText messageText) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["MessageText"] = messageText;
		}

		public MessageInfoData(string userId, int timeShift, Visibility visibility, MessageText messageText, int eventId, string receiverId) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["MessageText"] = messageText;
			properties["EventId"] = eventId;
			properties["ReceiverId"] = receiverId;
		}

		/// <summary>
		/// Identifier of the user involved in this transaction.
		/// </summary>
		public override string UserId
		{
			get
			{
				// An absent key yields the NullValues default for string instead of throwing.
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
				// Parsing happens only if the parser reports the attribute and nothing is stored
				// yet, so a value set through the setter or a constructor is never replaced by a
				// parsed one.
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
				return  (properties.Contains("EventId"))
					? (int) properties["EventId"]
					: (int) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["EventId"] = value;
			}
		}

		public override string ReceiverId
		{
			get
			{
				return  (properties.Contains("ReceiverId"))
					? (string) properties["ReceiverId"]
					: (string) NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ReceiverId"] = value;
			}
		}

		/// <summary>
		/// The live dictionary is returned, so writes through it skip the indexer's casts.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the static table itself, the same object for every instance.
		/// </summary>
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
				// A stored value is returned at once; otherwise the parser is asked for the name
				// first, and the final lookup gives null for a name that is neither stored nor
				// parsed.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				return properties[name];
			}

			set
			{
				// Each listed name is cast to its declared type before storing, so a value of the
				// wrong type makes the cast throw; a name not listed here is not stored.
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
				else if (string.Compare(name, "EventId") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "ReceiverId") == 0)
				{
					properties[name] = (string)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True for a stored key and also for an attribute still pending in lazyParser, before
			// any getter has parsed it.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
