/*
 * Holds the fields of a permissions-read event, ReferenceId and an XDocument of permissions, in a
 * per-instance dictionary keyed by property name. A static table shared by all instances describes
 * both fields to the protocol layer, and ConfPermissions is tied to the XDocumentCodecV6 codec.
 * The ConfPermissions getter and the string indexer parse the XML lazily through the
 * CodecLazyParser on first read. CustomPackagers is seeded with that same codec type on first use.
 * The interface setters let protocol infrastructure attach the endpoint, description and protocol
 * id.
 */
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Xml;
    using System.Xml.Linq;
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
    internal sealed class EventPermissionsReadData : EventPermissionsRead, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
    {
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
        
        /// <summary>
        /// A missing key means the field was never set. The ConfPermissions getter uses this to
        /// decide whether it still needs to parse.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// Initializes a new instance of the <see cref="EventPermissionsReadData"/> class.
        /// </summary>
        public EventPermissionsReadData()
        {
            this.lazyParser = new CodecLazyParser(this);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EventPermissionsReadData"/> class.
        /// </summary>
        public EventPermissionsReadData(System.Xml.Linq.XDocument confPermissions) : this()
        {
            // Only ConfPermissions is stored, so ReferenceId reads as the int default and
            // RetrieveReference returns null.
            this.properties["ConfPermissions"] = confPermissions;
        }

        static EventPermissionsReadData()
        {
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
            // The codec type given here matches the one added to CustomPackagers, and
            // ConfPermissions is the only field read lazily.
            attrsInfo["ConfPermissions"] = new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_ACL", "24", false, false, true, false);
        }
        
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
        
        public override System.Xml.Linq.XDocument ConfPermissions
        {
            get
            {
                // Parses only when the parser holds the attribute and no value is stored yet, so a
                // document set through the setter or the constructor is never replaced.
                if (this.lazyParser.HasAttribute("ConfPermissions") && (!this.properties.Contains("ConfPermissions"))) this.lazyParser.Parse("ConfPermissions");
                // The dictionary is checked again after Parse, so the document is returned only if
                // Parse stored one; otherwise the default is returned.
                if (this.properties.Contains("ConfPermissions")) return (System.Xml.Linq.XDocument)this.properties["ConfPermissions"];
                return (System.Xml.Linq.XDocument)NullValues.GetDefault(typeof(System.Xml.Linq.XDocument));
            }
            set
            {
                this.properties["ConfPermissions"] = value;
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

        public IList CustomPackagers
        {
            get {
                if (packagers == null)
                {
                    packagers = new ArrayList();
                    // Unlike the other event data classes, the list starts with one
                    // XDocumentCodecV6 instance. It is added only once, when the list is first
                    // created.
                    this.packagers.Add(new XDocumentCodecV6());
                }
                return this.packagers;
            }
        }

        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// A null reference leaves ReferenceId unchanged; a value that is not a boxed int throws.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }
        
        public override object this[string name]
        {
            get {
                if (this.properties.Contains(name)) return this.properties[name];
                // A name that is not stored is parsed when the parser holds it. If nothing is
                // stored afterwards, the lookup returns null.
                if (this.lazyParser.HasAttribute(name)) this.lazyParser.Parse(name);
                return this.properties[name];
            }
            set {
                if (string.Compare(name, "ReferenceId") == 0) { this.properties[name] = (int)value; return; }
                // Any object that is not an XDocument throws on the cast, while null is stored
                // as-is. Names other than these two are ignored.
                if (string.Compare(name, "ConfPermissions") == 0) { this.properties[name] = (System.Xml.Linq.XDocument)value; return; }
            }
        }
        public override bool Contains(string name)
        {
            // Returns true while ConfPermissions is still unparsed, before Properties holds the
            // key.
            return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
        }
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
