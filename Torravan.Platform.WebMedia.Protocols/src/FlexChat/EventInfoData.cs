/*
 * Stores the nine attributes of one event record (party and event ids, event, user and notice
 * types, nickname, time offset, message type and text) in a per-instance dictionary keyed by
 * property name. A static table maps each key to its type and wire name, and the three enum-typed
 * attributes use codec-based entries. Their getters ask the instance's CodecLazyParser to parse
 * the attribute on first read when it is not yet stored, whereas the int and string getters read
 * only the dictionary. The name indexer and Contains apply the same parser fallback to any key.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    sealed class EventInfoData : EventInfo, IDataSupport
    {
        /// <summary>
        /// Shared by all instances and filled once in the static constructor before the type is
        /// first used.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        public CodecLazyParser LazyParser { get { return lazyParser; } }
        public string GetEnumDescription(Type enumType, int val)
        {
            return FlexChatEnumDescription.GetDescription(enumType, val);
        }
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
        private readonly IDictionary properties = new HybridDictionary();

        public EventInfoData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        static EventInfoData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["PartyId"] = new AttributeInfo(typeof(int),"PartyId","partyId",false,false,true,false);
            // Codec entries match the attributes whose getters call the lazy parser: XmlEnumCodec
            // for EventType and UserType, NoticeTypeEnumCodec for NoticeType.
            attrsInfo["EventType"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(EventType),"EventType","eventType",false,false,true,false);
            // Wire names can differ from keys beyond casing, e.g. UserNickname is "userNick" and
            // MessageType is "msgType", so getters and the indexer must use the key, not the wire
            // name.
            attrsInfo["UserNickname"] = new AttributeInfo(typeof(string),"UserNickname","userNick",false,false,true,false);
            attrsInfo["UserType"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(UserType),"UserType","userType",false,false,true,false);
            attrsInfo["TimeOffset"] = new AttributeInfo(typeof(int),"TimeOffset","timeOffset",false,false,true,false);
            attrsInfo["MessageType"] = new AttributeInfo(typeof(string),"MessageType","msgType",false,false,true,false);
            attrsInfo["Text"] = new AttributeInfo(typeof(string),"Text","text",false,false,true,false);
            attrsInfo["NoticeType"] = new CodecAttributeInfo<NoticeTypeEnumCodec>(typeof(NoticeType),"NoticeType","noticeType",false,false,true,false);
            attrsInfo["EventId"] = new AttributeInfo(typeof(int),"EventId","eventId",false,false,true,false);
        }

        /// <summary>
        /// Leaves EventId absent, so EventId then returns the NullValues default for int and
        /// Contains("EventId") is false unless the lazy parser holds it.
        /// </summary>
        public EventInfoData(int partyId, EventType eventType, string userNickname, UserType userType, int timeOffset, string messageType, string text, NoticeType noticeType)
            : this()
        {
            properties["PartyId"] = partyId;
            properties["EventType"] = eventType;
            properties["UserNickname"] = userNickname;
            properties["UserType"] = userType;
            properties["TimeOffset"] = timeOffset;
            properties["MessageType"] = messageType;
            properties["Text"] = text;
            properties["NoticeType"] = noticeType;
        }

        /// <summary>
        /// Same as the eight-argument overload but also stores EventId, so all nine keys are
        /// present.
        /// </summary>
        public EventInfoData(int partyId, EventType eventType, string userNickname, UserType userType, int timeOffset, string messageType, string text, NoticeType noticeType, int eventId)
            : this()
        {
            properties["PartyId"] = partyId;
            properties["EventType"] = eventType;
            properties["UserNickname"] = userNickname;
            properties["UserType"] = userType;
            properties["TimeOffset"] = timeOffset;
            properties["MessageType"] = messageType;
            properties["Text"] = text;
            properties["NoticeType"] = noticeType;
            properties["EventId"] = eventId;
        }

        public override int PartyId
        {
            get
            {
                if (properties.Contains("PartyId"))
                {
                	// Unboxes directly; a value put into Properties as another boxed type, such as
                	// a long, throws InvalidCastException here.
                	return ((System.Int32)properties["PartyId"]);
                }
                return ((System.Int32)NullValues.GetDefault(typeof(int)));
            }
            set { properties["PartyId"] = value; }
        }

        public override EventType EventType
        {
            get
            {
                // Parses only on the first read: once Parse has stored the key, later reads skip
                // the parser because the dictionary already contains it.
                if (lazyParser.HasAttribute("EventType") && !properties.Contains("EventType"))
                {
                	lazyParser.Parse("EventType");
                }
                if (properties.Contains("EventType"))
                {
                	return ((EventType)properties["EventType"]);
                }
                // Reached when neither the dictionary nor the parser supplied a value.
                return ((EventType)NullValues.GetDefault(typeof(EventType)));
            }
            set { properties["EventType"] = value; }
        }

        public override string UserNickname
        {
            get
            {
                // Reads only the dictionary; the lazy parser is not consulted for this plain
                // string attribute, unlike EventType and UserType.
                if (properties.Contains("UserNickname"))
                {
                	return ((System.String)properties["UserNickname"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["UserNickname"] = value; }
        }

        public override UserType UserType
        {
            get
            {
                if (lazyParser.HasAttribute("UserType") && !properties.Contains("UserType"))
                {
                	lazyParser.Parse("UserType");
                }
                if (properties.Contains("UserType"))
                {
                	return ((UserType)properties["UserType"]);
                }
                return ((UserType)NullValues.GetDefault(typeof(UserType)));
            }
            set { properties["UserType"] = value; }
        }

        public override int TimeOffset
        {
            get
            {
                if (properties.Contains("TimeOffset"))
                {
                	return ((System.Int32)properties["TimeOffset"]);
                }
                return ((System.Int32)NullValues.GetDefault(typeof(int)));
            }
            set { properties["TimeOffset"] = value; }
        }

        public override string MessageType
        {
            get
            {
                if (properties.Contains("MessageType"))
                {
                	return ((System.String)properties["MessageType"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["MessageType"] = value; }
        }

        public override string Text
        {
            get
            {
                if (properties.Contains("Text"))
                {
                	return ((System.String)properties["Text"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["Text"] = value; }
        }

        public override NoticeType NoticeType
        {
            get
            {
                if (lazyParser.HasAttribute("NoticeType") && !properties.Contains("NoticeType"))
                {
                	lazyParser.Parse("NoticeType");
                }
                if (properties.Contains("NoticeType"))
                {
                	return ((NoticeType)properties["NoticeType"]);
                }
                return ((NoticeType)NullValues.GetDefault(typeof(NoticeType)));
            }
            set { properties["NoticeType"] = value; }
        }

        public override int EventId
        {
            get
            {
                if (properties.Contains("EventId"))
                {
                	return ((System.Int32)properties["EventId"]);
                }
                return ((System.Int32)NullValues.GetDefault(typeof(int)));
            }
            set { properties["EventId"] = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; writes through it skip the type casts the
        /// indexer applies.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        public IList CustomPackagers
        {
            get { return packagers; }
        }

        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                // Works for any key, including the int and string attributes whose typed getters
                // never call the parser.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // HybridDictionary returns null for a key it lacks, so an unknown name or an
                // attribute Parse did not store yields null rather than an exception.
                return properties[name];
            }
            set
            {
                // Each branch casts before storing: this["TimeOffset"] = 30 stores a boxed 30,
                // this["TimeOffset"] = 30L throws InvalidCastException because a boxed long cannot
                // be unboxed as Int32, and null for an int key throws NullReferenceException.
                // Names not listed, or written as wire names such as "timeOffset", are silently
                // ignored.
                if (String.Compare(name, "PartyId") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "EventType") == 0)
                {
                    properties[name] = (EventType) value;
                    return;
                }

                if (String.Compare(name, "UserNickname") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "UserType") == 0)
                {
                    properties[name] = (UserType) value;
                    return;
                }

                if (String.Compare(name, "TimeOffset") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "MessageType") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "Text") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "NoticeType") == 0)
                {
                    properties[name] = (NoticeType) value;
                    return;
                }

                if (String.Compare(name, "EventId") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
        	if (properties.Contains(name))
        	{
        		return true;
        	}
			// Reports pending lazy attributes as present even though Properties does not hold them
			// yet.
			return lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper, which receives the whole instance; hide
            // and truncate are passed through unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
#pragma warning restore 1591
