/*
 * Holds session-info event data, which is a session status, a time string, a chat transcript and a
 * reference id, as entries in a HybridDictionary keyed by attribute name. Typed properties read
 * and write those entries, and a CodecLazyParser bound to the instance holds attributes not yet
 * decoded. The SessionStatus getter and the indexer call Parse for a pending attribute and then
 * read the dictionary again, relying on Parse to store the result there. A static table, built
 * once and shared by all instances, describes the five attributes and gives SessionStatus an XML
 * enum codec. Endpoint, protocol description and protocol id go into fields of the base class.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Events
{
    [Serializable]
    internal sealed class EventSessionInfoData : EventSessionInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Filled once by the static constructor; every instance returns this same table from
        /// AttrsInfo.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Keys match the attrsInfo keys; an entry stored as null still makes Contains and the
        /// typed getters treat the attribute as set.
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

        public EventSessionInfoData()
        {
            // Every other constructor chains here, so the parser exists before any value is
            // stored.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores all three values as given. Because SessionStatus then has a dictionary entry, its
        /// getter never asks the parser for it.
        /// </summary>
        public EventSessionInfoData(SessionStatus sessionStatus, String occurredAt, ChatTranscript chatTranscript) : this()
        {
            this.properties["SessionStatus"] = sessionStatus;
            this.properties["OccurredAt"] = occurredAt;
            this.properties["ChatTranscript"] = chatTranscript;
        }

        public override int ReferenceId
        {
            get
            {
                return this.properties.Contains("ReferenceId") ? (int)this.properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ReferenceId"] = value;
            }
        }
        public override SessionStatus SessionStatus
        {
            get
            {
                // Parses only when the parser holds SessionStatus and nothing is stored. For
                // example, with an empty dictionary and a pending SessionStatus, the first read
                // calls Parse once and the second read finds the stored value and skips the
                // parser.
                if (lazyParser.HasAttribute("SessionStatus") && !this.properties.Contains("SessionStatus"))
                {
                    lazyParser.Parse("SessionStatus");
                }
                // If Parse stored nothing, the NullValues default for the enum type is returned.
                return this.properties.Contains("SessionStatus") ? (SessionStatus)this.properties["SessionStatus"] : (SessionStatus)NullValues.GetDefault(typeof(SessionStatus));
            }
            set
            {
                this.properties["SessionStatus"] = value;
            }
        }
        public override string OccurredAt
        {
            get
            {
                // This getter does not consult the lazy parser; a pending OccurredAt is decoded
                // only through the indexer.
                return this.properties.Contains("OccurredAt") ? (string)this.properties["OccurredAt"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["OccurredAt"] = value;
            }
        }
        protected override string ServerVersion
        {
            get
            {
                return this.properties.Contains("ServerVersion") ? (string)this.properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["ServerVersion"] = value;
            }
        }
        public override ChatTranscript ChatTranscript
        {
            get
            {
                // Read straight from the dictionary. The indexer setter does not accept this name,
                // so only this property or the constructor sets it.
                return this.properties.Contains("ChatTranscript") ? (ChatTranscript)this.properties["ChatTranscript"] : (ChatTranscript)NullValues.GetDefault(typeof(ChatTranscript));
            }
            set
            {
                this.properties["ChatTranscript"] = value;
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
                return EventSessionInfoData.attrsInfo;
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
            // Returns null rather than zero when no ReferenceId is stored, which keeps unset
            // distinct from 0.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return properties["ReferenceId"];
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves ReferenceId unchanged; a non-int value makes the cast throw.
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
                // Decodes a pending attribute into the dictionary; names unknown to both the
                // dictionary and the parser return null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return this.properties[name];
            }
            set
            {
                // Accepts only ReferenceId, SessionStatus and OccurredAt; ServerVersion,
                // ChatTranscript and other names are ignored without error. A null value for
                // ReferenceId or SessionStatus throws, because those casts unbox to value types.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    this.properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "SessionStatus") == 0)
                {
                    this.properties[name] = (SessionStatus)value;
                    return;
                }
                if (String.Compare(name, "OccurredAt") == 0)
                {
                    this.properties[name] = (string)value;
                    return;
                }
            }
        }

        static EventSessionInfoData()
        {
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refId", false, false, true, false);
            // SessionStatus is the only entry here given a codec, matching the only typed getter
            // in this type that calls the lazy parser.
            attrsInfo["SessionStatus"] = new CodecAttributeInfo<XmlEnumCodec>(typeof(SessionStatus), "SessionStatus", "sessionStatus", false, false, true, false);
            attrsInfo["OccurredAt"] = new AttributeInfo(typeof(string), "OccurredAt", "occurAt", false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "ServerVersion", "serverVersion", false, false, false, false);
            // Uses the shorter AttributeInfo overload, with two boolean arguments instead of four.
            attrsInfo["ChatTranscript"] = new AttributeInfo(typeof(ChatTranscript), "ChatTranscript", "chatTranscript", false, true);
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
