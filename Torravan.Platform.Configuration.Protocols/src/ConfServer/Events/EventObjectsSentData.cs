/*
 * Holds the fields of an objects-sent event, ReferenceId and ObjectType, in a per-instance
 * dictionary keyed by property name. A static table shared by all instances describes those fields
 * to the protocol layer. Getters return the stored value or a NullValues default. The string
 * indexer asks the CodecLazyParser to parse a name that is not yet stored. Protocol infrastructure
 * uses Properties, AttrsInfo and the interface setters to fill and route the object.
 */
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Collections;
    using System.Xml.Schema;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

    /// <summary>
    /// Provides internal representation for corresponding message
    /// </summary>
    /// <exclude/>
    [Serializable]
    internal sealed class EventObjectsSentData : EventObjectsSent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
    {
        /// <summary>
        /// Has only two entries, and neither uses a codec type, so no typed getter in this class
        /// consults the lazy parser.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        
        /// <exclude/>
        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }
        
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// Initializes a new instance of the <see cref="EventObjectsSentData"/> class.
        /// </summary>
        public EventObjectsSentData()
        {
            this.lazyParser = new CodecLazyParser(this);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EventObjectsSentData"/> class.
        /// </summary>
        public EventObjectsSentData(int objectType) : this()
        {
            // Stores only ObjectType. ReferenceId stays absent, so RetrieveReference returns null
            // until a reference is set.
            this.properties["ObjectType"] = objectType;
        }

        static EventObjectsSentData()
        {
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
            attrsInfo["ObjectType"] = new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
        }
        
        /// <summary>
        /// Returns the stored value or the int default. An object of another type placed in
        /// Properties under this key fails the unboxing cast.
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                if (this.properties.Contains("ReferenceId")) return (int)this.properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ReferenceId"] = value;
            }
        }
        
        public override int ObjectType
        {
            get
            {
                if (this.properties.Contains("ObjectType")) return (int)this.properties["ObjectType"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ObjectType"] = value;
            }
        }

        /// <exclude/>
        public IDictionary Properties
        {
            get
            {
                return this.properties;
            }
        }

        /// <exclude/>
        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }

        Endpoint IEndpointSupport.Endpoint
        {
            set
            {
                this.end_point = value;
            }
            get
            {
                return base.Endpoint;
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

        /// <summary>
        /// Created empty on the first read and reused afterwards.
        /// </summary>
        public IList CustomPackagers
        {
            get {
                if (packagers == null)
                {
                    packagers = new ArrayList();
                }
                return this.packagers;
            }
        }

        /// <summary>
        /// Gives null when ReferenceId was never stored, rather than the int default that the
        /// property returns.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }
            // A null reference is ignored; anything other than a boxed int throws on the cast.
            ReferenceId = (int)reference;
        }
        
        public override object this[string name]
        {
            get {
                if (this.properties.Contains(name)) return this.properties[name];
                // Parse runs only for names the parser holds. A name that is neither stored nor
                // parsed yields null from the dictionary lookup.
                if (this.lazyParser.HasAttribute(name)) this.lazyParser.Parse(name);
                return this.properties[name];
            }
            set {
                // Only these two names are accepted, both as int. Other names are ignored, and a
                // null value throws when it is unboxed.
                if (string.Compare(name, "ReferenceId") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "ObjectType") == 0) { this.properties[name] = (int)value; return; }
            }
        }
        public override bool Contains(string name)
        {
            // Also true for a field that the parser holds but has not yet parsed.
            return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
        }
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
