/*
 * Holds the data of a message request, which is a session id, a visibility, message text and a
 * reference id, as entries in a HybridDictionary keyed by attribute name. Typed properties read
 * and write those entries. A CodecLazyParser bound to the instance holds attributes not yet
 * decoded, and the Visibility getter and the indexer decode them on first read by calling Parse
 * and then rereading the dictionary. A static table, built once and shared by all instances,
 * describes the four attributes and gives Visibility an XML enum codec. Endpoint, protocol
 * description and protocol id are set on fields of the base class.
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
    internal sealed class RequestMessageData : RequestMessage, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; AttrsInfo returns
        /// this same table.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Keys match the attrsInfo keys; a key stored with null still counts as present for
        /// Contains and the typed getters.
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

        public RequestMessageData()
        {
            // The other constructors chain here, so the parser exists before they store values.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all three arguments as given, nulls included.
        /// </summary>
        public RequestMessageData(String sessionId, Visibility visibility, MessageText messageText) : this()
        {
            this.properties["SessionId"] = sessionId;
            this.properties["Visibility"] = visibility;
            this.properties["MessageText"] = messageText;
        }

        /// <summary>
        /// Leaves MessageText unset, so its getter returns the NullValues default for MessageText
        /// until it is assigned.
        /// </summary>
        public RequestMessageData(String sessionId, Visibility visibility) : this()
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
                // Reads only stored values; a SessionId still held by the parser is decoded only
                // through the indexer.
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
                // Parses only when the parser holds Visibility and no value is stored yet. For
                // example, for a decoded request with a pending Visibility, the first read calls
                // Parse and stores the value, and later reads skip the parser.
                if (lazyParser.HasAttribute("Visibility") && !this.properties.Contains("Visibility"))
                {
                    lazyParser.Parse("Visibility");
                }
                // If Parse stored nothing, the NullValues default for Visibility is returned.
                return this.properties.Contains("Visibility") ? (Visibility)this.properties["Visibility"] : (Visibility)NullValues.GetDefault(typeof(Visibility));
            }
            set
            {
                this.properties["Visibility"] = value;
            }
        }
        public override MessageText MessageText
        {
            get
            {
                // The indexer setter does not accept MessageText, so it is set only here or
                // through a constructor.
                return this.properties.Contains("MessageText") ? (MessageText)this.properties["MessageText"] : (MessageText)NullValues.GetDefault(typeof(MessageText));
            }
            set
            {
                this.properties["MessageText"] = value;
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
                return RequestMessageData.attrsInfo;
            }
        }

        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // Reads use the base Endpoint property, while writes assign the base end_point
                // field directly.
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
            // Returns null when ReferenceId was never stored, so unset is distinct from zero.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return properties["ReferenceId"];
        }

        public void UpdateReference(object reference)
        {
            // Null leaves the current ReferenceId in place; any non-int value throws on the cast.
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
                // Decodes a pending attribute into the dictionary before the lookup below; a name
                // known to neither returns null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return this.properties[name];
            }
            set
            {
                // Only ReferenceId, SessionId and Visibility are written; MessageText and any
                // other name are ignored without error. A null value for ReferenceId or Visibility
                // throws, since those casts unbox.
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
            }
        }

        static RequestMessageData()
        {
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refId", false, false, true, false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(string), "SessionId", "sessionId", false, false, true, false);
            // Visibility is the only entry with a codec, matching the only typed getter here that
            // calls the lazy parser.
            attrsInfo["Visibility"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(Visibility), "Visibility", "visibility", false, false, true, false);
            // Uses the shorter AttributeInfo overload, with two boolean arguments instead of four.
            attrsInfo["MessageText"] = new AttributeInfo(typeof(MessageText), "MessageText", "msgText", false, true);
        }

        public override bool Contains(string name)
        {
            // Also true for attributes the parser holds but has not yet decoded into the
            // dictionary.
            return this.properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
