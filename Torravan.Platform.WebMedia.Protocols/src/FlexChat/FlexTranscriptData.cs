/*
 * Keeps a transcript's StartAt and SessionId strings, last and saved positions and its list of
 * events in a per-instance dictionary keyed by property name, with a static table giving each key
 * its type and wire name. Only EventInfoList is codec-backed: its getter asks the CodecLazyParser
 * to build the list on first read, while the string and int getters read the dictionary alone. The
 * indexer and Contains fall back to the parser for any absent key.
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
    sealed class FlexTranscriptData : FlexTranscript, IDataSupport
    {
        /// <summary>
        /// Static and filled once; instances share it and expose it through AttrsInfo.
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

        public FlexTranscriptData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        static FlexTranscriptData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["StartAt"] = new AttributeInfo(typeof(string),"StartAt","startAt",false,false,true,false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(string),"SessionId","sessionId",false,false,true,false);
            attrsInfo["LastPosition"] = new AttributeInfo(typeof(int),"LastPosition","lastPosition",false,false,true,false);
            // The wire name "event" is singular while the key is EventInfoList, and this entry
            // names EventInfoListCodec as its codec.
            attrsInfo["EventInfoList"] = new CodecAttributeInfo<EventInfoListCodec>(typeof(EventInfoList),"EventInfoList","event",false,false,true,false);
            attrsInfo["SavedPosition"] = new AttributeInfo(typeof(int),"SavedPosition","savedPosition",false,false,true,false);
        }

        /// <summary>
        /// Leaves SavedPosition absent, so its getter returns the NullValues default for int and
        /// Contains("SavedPosition") is false unless the parser holds it.
        /// </summary>
        public FlexTranscriptData(string startAt, string sessionId, int lastPosition, EventInfoList eventInfoList)
            : this()
        {
            properties["StartAt"] = startAt;
            properties["SessionId"] = sessionId;
            properties["LastPosition"] = lastPosition;
            properties["EventInfoList"] = eventInfoList;
        }

        /// <summary>
        /// Stores all five keys, including SavedPosition.
        /// </summary>
        public FlexTranscriptData(string startAt, string sessionId, int lastPosition, EventInfoList eventInfoList, int savedPosition)
            : this()
        {
            properties["StartAt"] = startAt;
            properties["SessionId"] = sessionId;
            properties["LastPosition"] = lastPosition;
            properties["EventInfoList"] = eventInfoList;
            properties["SavedPosition"] = savedPosition;
        }

        public override string StartAt
        {
            get
            {
                if (properties.Contains("StartAt"))
                {
                	return ((System.String)properties["StartAt"]);
                }
                // A stored null string is returned as null; only an absent key gives the
                // NullValues default.
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["StartAt"] = value; }
        }

        public override string SessionId
        {
            get
            {
                if (properties.Contains("SessionId"))
                {
                	return ((System.String)properties["SessionId"]);
                }
                return ((System.String)NullValues.GetDefault(typeof(string)));
            }
            set { properties["SessionId"] = value; }
        }

        public override int LastPosition
        {
            get
            {
                if (properties.Contains("LastPosition"))
                {
                	return ((System.Int32)properties["LastPosition"]);
                }
                return ((System.Int32)NullValues.GetDefault(typeof(int)));
            }
            set { properties["LastPosition"] = value; }
        }

        public override EventInfoList EventInfoList
        {
            get
            {
                // The list is parsed only when first requested and then kept in the dictionary, so
                // later reads return the stored value without parsing again.
                if (lazyParser.HasAttribute("EventInfoList") && !properties.Contains("EventInfoList"))
                {
                	lazyParser.Parse("EventInfoList");
                }
                if (properties.Contains("EventInfoList"))
                {
                	return ((EventInfoList)properties["EventInfoList"]);
                }
                // Reached when the key is absent and the parser did not supply it; a null stored
                // by a constructor is returned by the branch above instead.
                return ((EventInfoList)NullValues.GetDefault(typeof(EventInfoList)));
            }
            set { properties["EventInfoList"] = value; }
        }

        public override int SavedPosition
        {
            get
            {
                if (properties.Contains("SavedPosition"))
                {
                	return ((System.Int32)properties["SavedPosition"]);
                }
                return ((System.Int32)NullValues.GetDefault(typeof(int)));
            }
            set { properties["SavedPosition"] = value; }
        }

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
                // Only keys the parser reports are parsed; any other missing name falls through to
                // a lookup that returns null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Setting works only for the five keys, compared case-sensitively; any other name
                // is ignored without error.
                if (String.Compare(name, "StartAt") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "SessionId") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "LastPosition") == 0)
                {
                    // For example this["LastPosition"] = 12 stores a boxed 12, whereas the string
                    // "12" throws InvalidCastException because the cast does not convert.
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "EventInfoList") == 0)
                {
                    properties[name] = (EventInfoList) value;
                    return;
                }

                if (String.Compare(name, "SavedPosition") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
            }
        }

        public override bool Contains(string name)
        {
        	// If Parse later stores nothing for a pending name, the indexer still returns null
        	// even though Contains was true.
        	if (properties.Contains(name))
        	{
        		return true;
        	}
			return lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
#pragma warning restore 1591
