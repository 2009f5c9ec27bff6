/*
 * Holds the attributes of a basic-chat re-entry record in a per-instance HybridDictionary keyed by
 * name. A static attrsInfo table lists its seven attributes. Visibility, Agents and Clients are
 * registered with XmlEnumCodec, and their getters parse a pending value from the CodecLazyParser
 * the first time one is read and none is stored. The constructors, typed properties and indexer
 * all write the same dictionary. Getters fall back to the NullValues default of their type when a
 * key is missing.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	[Serializable]
	internal sealed class ReenterInfoData : ReenterInfo, IDataSupport
	{
		/// <summary>
		/// Created once by the static constructor; AttrsInfo returns this same table for every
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
		/// Holds values set by constructors, setters or the indexer; a null argument is kept as a
		/// present key.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;
		public ReenterInfoData()
		{
			// Chained to by both constructors with arguments, so the parser exists before any
			// value is stored.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Agents and Clients share the UserStatus type and XmlEnumCodec with Visibility, so all
		/// three getters parse lazily.
		/// </summary>
		static ReenterInfoData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["UserId"] = new AttributeInfo(typeof(string), "UserId", "userId", false, false, true, false);
			attrsInfo["TimeShift"] = new AttributeInfo(typeof(int), "TimeShift", "timeShift", false, false, true, false);
			attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Visibility), "Visibility", "visibility", false, false, true, false);
			attrsInfo["Agents"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(UserStatus), "Agents", "agents", false, false, true, false);
			attrsInfo["Clients"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(UserStatus), "Clients", "clients", false, false, true, false);
			attrsInfo["EventId"] = new AttributeInfo(typeof(int), "EventId", "eventId", false, false, true, false);
			attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText), "MessageText", "msgText", false, true);
		}

		/// <summary>
		/// Stores six keys including both UserStatus values; EventId stays absent until set.
		/// </summary>
		public ReenterInfoData(string userId, int timeShift, Visibility visibility, UserStatus agents, UserStatus clients, MessageText messageText) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["Agents"] = agents;
			properties["Clients"] = clients;
			properties["MessageText"] = messageText;
		}

		/// <summary>
		/// Adds EventId to the six-argument set, filling every attrsInfo key.
		/// </summary>
		public ReenterInfoData(string userId, int timeShift, Visibility visibility, UserStatus agents, UserStatus clients, MessageText messageText, int eventId) : this()
		{
			properties["UserId"] = userId;
			properties["TimeShift"] = timeShift;
			properties["Visibility"] = visibility;
			properties["Agents"] = agents;
			properties["Clients"] = clients;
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
				// A missing key returns the NullValues default for string.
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
				// The stored int comes back unchanged; for example -40 reads as -40.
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
				// A stored value takes priority: parsing runs only while Visibility is pending and
				// absent from properties.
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

		public override UserStatus Agents
		{
			get
			{
				// On an instance built with an agents argument the key is already stored, so this
				// branch is skipped and the parser is never asked.
				if (lazyParser.HasAttribute("Agents") && !properties.Contains("Agents"))
				{
					lazyParser.Parse("Agents");
				}

				// If nothing is stored after the optional parse, the NullValues default for
				// UserStatus is returned.
				return  (properties.Contains("Agents"))
					? (UserStatus) properties["Agents"]
					: (UserStatus) NullValues.GetDefault(typeof(UserStatus));
			}
			set
			{
				properties["Agents"] = value;
			}
		}

		public override UserStatus Clients
		{
			get
			{
				// Same check as Agents, but keyed by Clients, so parsing one does not depend on
				// the other having been read.
				if (lazyParser.HasAttribute("Clients") && !properties.Contains("Clients"))
				{
					lazyParser.Parse("Clients");
				}

				return  (properties.Contains("Clients"))
					? (UserStatus) properties["Clients"]
					: (UserStatus) NullValues.GetDefault(typeof(UserStatus));
			}
			set
			{
				properties["Clients"] = value;
			}
		}

		/// <summary>
		/// Attribute presents if not empty
		/// </summary>
		public override MessageText MessageText
		{
			get
			{
				// Reads the dictionary only; MessageText is never parsed lazily here.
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

		/// <summary>
		/// The live dictionary itself; writes through it skip the indexer's casts.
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
				// A stored value is returned without involving the parser.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// Only names the parser reports are parsed; the lookup below then gives null
					// for a name still not stored.
					lazyParser.Parse(name);
				}

				return properties[name];
			}

			set
			{
				// Six names are accepted, Agents and Clients cast to UserStatus; a value of the
				// wrong type makes the cast throw, and any other name is not stored.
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
				else if (string.Compare(name, "Agents") == 0)
				{
					properties[name] = (UserStatus)value;
				}
				else if (string.Compare(name, "Clients") == 0)
				{
					properties[name] = (UserStatus)value;
				}
				else if (string.Compare(name, "EventId") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Also true for a name still pending in lazyParser, so Contains can be true before any
			// getter has run.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Passes this instance and both flags to ToStringHelper.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
