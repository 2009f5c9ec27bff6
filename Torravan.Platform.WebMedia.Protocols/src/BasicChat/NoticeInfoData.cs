/*
 * Holds the attributes of a basic-chat notice record, with the same layout as the other record
 * types: values live in a per-instance HybridDictionary, and a static attrsInfo table lists the
 * eight attributes the type knows. The constructors, typed properties and indexer all share that
 * dictionary. Visibility, which uses an enum codec, and UserData, which uses a key-value codec
 * into a KeyValueCollection, are the two attributes whose getters can parse a pending value from
 * the CodecLazyParser on first read. Every other getter reads the dictionary only, returning the
 * NullValues default for a missing key.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class NoticeInfoData : NoticeInfo, IDataSupport
	{
		/// <summary>
		/// Filled once in the static constructor and returned unchanged by AttrsInfo to every
		/// instance.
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
		/// One entry per attribute name; constructors store null arguments as entries too, so
		/// Contains reports those keys as present.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		public NoticeInfoData()
		{
			// Every constructor reaches this one through this(), so the parser is ready before any
			// value is stored.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// UserData is registered with XmlKeyValueCodec and Visibility with XmlEnumCodec; these are
		/// the two attributes whose getters ask lazyParser to parse.
		/// </summary>
		static NoticeInfoData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["UserId"] = new AttributeInfo(typeof(string), "UserId", "userId", false, false, true, false);
			attrsInfo["TimeShift"] = new AttributeInfo(typeof(int), "TimeShift", "timeShift", false, false, true, false);
			attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Visibility), "Visibility", "visibility", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "UserData", "userData", false, false, true, false);
			attrsInfo["EventId"] = new AttributeInfo(typeof(int), "EventId", "eventId", false, false, true, false);
			attrsInfo["ReceiverId"] = new AttributeInfo(typeof(string), "ReceiverId", "receiverId", false, false, true, false);
			attrsInfo["NoticeText"] = new AttributeInfo(typeof(NoticeText), "NoticeText", "noticeText", false, true);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText), "MessageText", "msgText", false, true);
		}

		/// <summary>
		/// Sets six keys, NoticeText and UserData among them; EventId and ReceiverId are left
		/// absent.
		/// </summary>
		public NoticeInfoData(string userId, int timeShift, Visibility visibility, NoticeText noticeText, MessageText messageText, Torravan.Platform.Commons.Collections.KeyValueCollection userData) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["NoticeText"] = noticeText;
			properties["MessageText"] = messageText;
			properties["UserData"] = userData;
		}

		/// <summary>
		/// Adds EventId and ReceiverId to the six-argument set, so all eight attrsInfo keys get an
		/// entry.
		/// </summary>
		public NoticeInfoData(string userId, int timeShift, Visibility visibility, NoticeText noticeText, MessageText messageText, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int eventId, string receiverId) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["NoticeText"] = noticeText;
			properties["MessageText"] = messageText;
			properties["UserData"] = userData;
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
				// Missing key gives the NullValues default for string; a stored null comes back as
				// null.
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
				// The stored number is returned as is, with no unit conversion; for example a
				// stored -250 reads back as -250.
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
				// Skips parsing when a value is already stored, so an explicitly set Visibility
				// wins over the parser's copy.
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

		public override NoticeText NoticeText
		{
			get
			{
				// Reads the dictionary only; the parser is not consulted for NoticeText.
				return  (properties.Contains("NoticeText"))
					? (NoticeText) properties["NoticeText"]
					: (NoticeText) NullValues.GetDefault(typeof(NoticeText));
			}
			set
			{
				properties["NoticeText"] = value;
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

		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				// Same pattern as Visibility: a collection passed to a constructor is returned as
				// it was stored, and only a UserData still pending in the parser triggers
				// Parse("UserData").
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}

				// If nothing is stored after the optional parse, the NullValues default for
				// KeyValueCollection is returned.
				return  (properties.Contains("UserData"))
					? (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["UserData"]
					: (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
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
		/// The live dictionary, not a copy; changes made through it show up in every getter.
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
				// A stored value is returned without touching the parser.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// The parser is asked only for a name it reports holding; the lookup below
					// then yields null if nothing was stored under that name.
					lazyParser.Parse(name);
				}

				return properties[name];
			}

			set
			{
				// Each listed name is cast to its declared type, UserData to KeyValueCollection,
				// so a value of the wrong type makes the cast throw; a name not listed is not
				// stored.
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
				else if (string.Compare(name, "UserData") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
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
			// Counts a name as present while it is still only pending in lazyParser.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Hands this instance to ToStringHelper, passing hide and truncate through unchanged.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
