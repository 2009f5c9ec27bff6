/*
 * Holds the data of a registration event as a HybridDictionary keyed by attribute name, with typed
 * properties that read and write entries in it. A CodecLazyParser bound to the instance can hold
 * attributes that are not yet decoded. Contains reports those attributes, and the indexer decodes
 * one on first read by calling Parse and then reading the dictionary again, so it relies on Parse
 * storing the value there. A static table, filled once per type, describes the four attributes and
 * is shared by every instance. Endpoint, protocol description and protocol id are written into
 * fields of the base class.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Events
{
    [Serializable]
    internal sealed class EventRegisteredData : EventRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Filled once by the static constructor and shared by all instances; AttrsInfo hands out
        /// this same table, so a change made through it is seen by every instance.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        /// <summary>
        /// Created by the parameterless constructor with this instance, which is why the other
        /// constructor chains to it before storing values.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Keys are the attribute names used in attrsInfo. A key that is present with a null value
        /// still counts as set, both for Contains and for the typed getters.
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

        public EventRegisteredData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores both arguments as given, nulls included; ReferenceId and ServerVersion stay unset
        /// and read back as type defaults.
        /// </summary>
        public EventRegisteredData(String occurredAt, String userId) : this()
        {
            this.properties["OccurredAt"] = occurredAt;
            this.properties["UserId"] = userId;
        }

        public override int ReferenceId
        {
            get
            {
                // A missing entry yields the NullValues default for int, cast to int; a stored
                // entry is unboxed directly.
                return this.properties.Contains("ReferenceId") ? (int)this.properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ReferenceId"] = value;
            }
        }
        public override string OccurredAt
        {
            get
            {
                // Unlike the indexer, this getter does not call the lazy parser, so it sees only
                // values already in the dictionary.
                return this.properties.Contains("OccurredAt") ? (string)this.properties["OccurredAt"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["OccurredAt"] = value;
            }
        }
        public override string UserId
        {
            get
            {
                return this.properties.Contains("UserId") ? (string)this.properties["UserId"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["UserId"] = value;
            }
        }
        protected override string ServerVersion
        {
            get
            {
                // Only this property sets the value, because the indexer setter ignores this name.
                return this.properties.Contains("ServerVersion") ? (string)this.properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["ServerVersion"] = value;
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
                return EventRegisteredData.attrsInfo;
            }
        }

        /// <summary>
        /// Implemented explicitly: reads go through the base Endpoint property, while writes set
        /// the base end_point field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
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
            // Returns the boxed int as stored, or null when ReferenceId was never set, so callers
            // can tell unset apart from zero.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return properties["ReferenceId"];
        }

        public void UpdateReference(object reference)
        {
            // A null reference is ignored and keeps any existing ReferenceId; any other value must
            // be a boxed int or the cast throws.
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
                // Once Parse has stored a value, later reads return it from here without going to
                // the parser again.
                if (this.properties.Contains(name))
                {
                    return this.properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // Reached after parsing or for unknown names; a key the dictionary still lacks
                // gives null from the HybridDictionary indexer.
                return this.properties[name];
            }
            set
            {
                // Only ReferenceId, OccurredAt and UserId are written; any other name,
                // ServerVersion included, falls through and nothing is stored. For example,
                // this["ReferenceId"] = "5" throws InvalidCastException.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    this.properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "OccurredAt") == 0)
                {
                    this.properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "UserId") == 0)
                {
                    this.properties[name] = (string)value;
                    return;
                }
            }
        }

        static EventRegisteredData()
        {
            // Each entry pairs the property name with a shorter name, such as refId, and its .NET
            // type; the ServerVersion entry differs from the others only in its sixth argument.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refId", false, false, true, false);
            attrsInfo["OccurredAt"] = new AttributeInfo(typeof(string), "OccurredAt", "occurAt", false, false, true, false);
            attrsInfo["UserId"] = new AttributeInfo(typeof(string), "UserId", "userId", false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "ServerVersion", "serverVersion", false, false, false, false);
        }

        public override bool Contains(string name)
        {
            // Also true for attributes the parser still holds undecoded, so a true result does not
            // mean the dictionary has the key yet.
            return this.properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
