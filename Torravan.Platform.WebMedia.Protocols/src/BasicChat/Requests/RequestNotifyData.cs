/*
 * Holds the data of a notify request, which is a session id, a visibility, notice text, message
 * text, user data and a reference id, as entries in a HybridDictionary keyed by attribute name.
 * Typed properties read and write those entries. A CodecLazyParser bound to the instance holds
 * attributes not yet decoded. The Visibility and UserData getters, as well as the indexer, call
 * Parse for a pending attribute and then read the dictionary again, relying on Parse to store the
 * result. A static table, built once and shared by all instances, describes the six attributes and
 * gives Visibility an enum codec and UserData a key-value codec.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Requests
{
    [Serializable]
    internal sealed class RequestNotifyData : RequestNotify, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Filled once by the static constructor and returned by AttrsInfo to every instance.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Keys match the attrsInfo keys. A key stored with null counts as present, so the getter
        /// returns that null rather than the NullValues default.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        // Optional custom packagers
        private ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

        public String GetEnumDescription(Type enumType, int val)
        {
            return BasicChatEnumDescription.GetDescription(enumType, val);
        }

        public RequestNotifyData()
        {
            // The other constructors chain here, so the parser exists before they store any value.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all five arguments as given, nulls included; a stored UserData entry means its
        /// getter never asks the parser for it.
        /// </summary>
        public RequestNotifyData(String sessionId, Visibility visibility, NoticeText noticeText, MessageText messageText, KeyValueCollection userData) : this()
        {
            this.properties["SessionId"] = sessionId;
            this.properties["Visibility"] = visibility;
            this.properties["NoticeText"] = noticeText;
            this.properties["MessageText"] = messageText;
            this.properties["UserData"] = userData;
        }

        /// <summary>
        /// Leaves NoticeText, MessageText and UserData unset; their getters return NullValues
        /// defaults until values are assigned or, for UserData, parsed.
        /// </summary>
        public RequestNotifyData(String sessionId, Visibility visibility) : this()
        {
            this.properties["SessionId"] = sessionId;
            this.properties["Visibility"] = visibility;
        }

        public override int ReferenceId
        {
            get
            {
                // A missing entry yields the NullValues default for int; a stored entry is unboxed
                // directly.
                return this.properties.Contains("ReferenceId") ? (int)this.properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ReferenceId"] = value;
            }
        }
        public override string SessionId
        {
            get
            {
                // Reads only stored values; a pending SessionId is decoded only through the
                // indexer.
                return this.properties.Contains("SessionId") ? (string)this.properties["SessionId"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["SessionId"] = value;
            }
        }
        public override Visibility Visibility
        {
            get
            {
                // Parses only when the parser holds Visibility and nothing is stored, so Parse
                // runs at most once per stored value.
                if (lazyParser.HasAttribute("Visibility") && !this.properties.Contains("Visibility"))
                {
                    lazyParser.Parse("Visibility");
                }
                return this.properties.Contains("Visibility") ? (Visibility)this.properties["Visibility"] : (Visibility)NullValues.GetDefault(typeof(Visibility));
            }
            set
            {
                this.properties["Visibility"] = value;
            }
        }
        public override NoticeText NoticeText
        {
            get
            {
                // Read straight from the dictionary; NoticeText has no codec entry, and the
                // indexer setter ignores this name.
                return this.properties.Contains("NoticeText") ? (NoticeText)this.properties["NoticeText"] : (NoticeText)NullValues.GetDefault(typeof(NoticeText));
            }
            set
            {
                this.properties["NoticeText"] = value;
            }
        }
        public override MessageText MessageText
        {
            get
            {
                return this.properties.Contains("MessageText") ? (MessageText)this.properties["MessageText"] : (MessageText)NullValues.GetDefault(typeof(MessageText));
            }
            set
            {
                this.properties["MessageText"] = value;
            }
        }
        public override KeyValueCollection UserData
        {
            get
            {
                // Same lazy path as Visibility. For example, with a pending UserData and an empty
                // dictionary, the first read calls Parse("UserData"), which decodes it with the
                // key-value codec from attrsInfo, and the next read returns the stored collection
                // directly.
                if (lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
                {
                    lazyParser.Parse("UserData");
                }
                // If nothing was stored, the NullValues default for KeyValueCollection is
                // returned.
                return this.properties.Contains("UserData") ? (KeyValueCollection)this.properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                this.properties["UserData"] = value;
            }
        }

        public IDictionary Properties
        {
            get
            {
                return this.properties;
            }
        }

        public IDictionary AttrsInfo
        {
            get
            {
                return RequestNotifyData.attrsInfo;
            }
        }

        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // Reads use the base Endpoint property, while writes set the base end_point field
                // directly.
                return base.Endpoint;
            }
            set
            {
                this.end_point = value;
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }

        public IList CustomPackagers
        {
            get
            {
                return this.packagers;
            }
        }

        public object RetrieveReference()
        {
            // Null, not zero, when ReferenceId was never stored, so callers can tell the two
            // apart.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return properties["ReferenceId"];
        }

        public void UpdateReference(object reference)
        {
            // A null reference keeps the current ReferenceId; a non-int value throws on the cast.
            if (reference == null)
            {
                return;
            }

            ReferenceId = (int)reference;
        }

        /// <summary>
        /// Returns the attribute value if the attribute exists otherwise null.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                if (this.properties.Contains(name))
                {
                    return this.properties[name];
                }
                // Decodes a pending attribute into the dictionary first; names known to neither
                // the dictionary nor the parser return null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return this.properties[name];
            }
            set
            {
                // Accepts only ReferenceId, SessionId, Visibility and UserData; NoticeText,
                // MessageText and other names are ignored without error. A null value for
                // ReferenceId or Visibility throws because those casts unbox, while a null
                // UserData is stored as null.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    this.properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "SessionId") == 0)
                {
                    this.properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Visibility") == 0)
                {
                    this.properties[name] = (Visibility)value;
                    return;
                }
                if (String.Compare(name, "UserData") == 0)
                {
                    this.properties[name] = (KeyValueCollection)value;
                    return;
                }
            }
        }

        static RequestNotifyData()
        {
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refId", false, false, true, false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(string), "SessionId", "sessionId", false, false, true, false);
            // Visibility and UserData are the two entries with codecs, matching the two typed
            // getters here that call the lazy parser.
            attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Visibility), "Visibility", "visibility", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "userData", false, false, true, false);
            // Both text attributes use the shorter AttributeInfo overload, with two boolean
            // arguments instead of four.
            attrsInfo["NoticeText"] = new AttributeInfo(typeof(NoticeText), "NoticeText", "noticeText", false, true);
            attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText), "MessageText", "msgText", false, true);
        }

        public override bool Contains(string name)
        {
            // True for stored values and for attributes the parser still holds undecoded.
            return this.properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
