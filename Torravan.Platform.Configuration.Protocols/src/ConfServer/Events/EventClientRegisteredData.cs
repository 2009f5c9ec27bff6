/*
 * Holds the fields of a client-registered event in a per-instance dictionary keyed by property
 * name, and describes each field to the protocol layer through a static table shared by all
 * instances and keyed by the same names. The typed properties read that dictionary and fall back
 * to a NullValues default when a key is absent. The Parameters2 getter and the string indexer
 * first ask the CodecLazyParser to parse an attribute that is not yet stored. Protocol
 * infrastructure reaches the data through Properties and AttrsInfo, and supplies the endpoint,
 * protocol description and protocol id through the interface members. ReferenceId is exchanged as
 * a nullable object through RetrieveReference and UpdateReference.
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
    internal sealed class EventClientRegisteredData : EventClientRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
    {
        /// <summary>
        /// Filled once by the static constructor and never changed afterwards, so every instance
        /// shares one set of entries. Each key must match the dictionary key that the property of
        /// the same name uses.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        /// <summary>
        /// Created in the parameterless constructor and bound to this instance, so it is present
        /// before any other constructor body runs.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Stays null until CustomPackagers is first read.
        /// </summary>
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
        /// A missing key means the field was never set, which is not the same as a stored default
        /// value. The getters, Contains and RetrieveReference all depend on this difference.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        /// <summary>
        /// Initializes a new instance of the <see cref="EventClientRegisteredData"/> class.
        /// </summary>
        public EventClientRegisteredData()
        {
            // Every other constructor chains here through this(), so the lazy parser exists before
            // any property is stored.
            this.lazyParser = new CodecLazyParser(this);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EventClientRegisteredData"/> class.
        /// </summary>
        public EventClientRegisteredData(int sessionId, string oldProtocolVersion, int externalAuthentication, string description, string protocolVersion, int serverDbid, int backupServerDbid, int unsolisitedEventNumber, int cryptedPassword, string schemaVersion, KeyValueCollection parameters2, int serverEncoding, string localeVersion) : this()
        {
            // Stores every field except ReferenceId, which is set later through the property or
            // UpdateReference. Values are stored even when null or zero, so Contains reports each
            // of these names as present.
            this.properties["SessionId"] = sessionId;
            this.properties["OldProtocolVersion"] = oldProtocolVersion;
            this.properties["ExternalAuthentication"] = externalAuthentication;
            this.properties["Description"] = description;
            this.properties["ProtocolVersion"] = protocolVersion;
            this.properties["ServerDbid"] = serverDbid;
            this.properties["BackupServerDbid"] = backupServerDbid;
            this.properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
            this.properties["CryptedPassword"] = cryptedPassword;
            this.properties["SchemaVersion"] = schemaVersion;
            this.properties["Parameters2"] = parameters2;
            this.properties["ServerEncoding"] = serverEncoding;
            this.properties["LocaleVersion"] = localeVersion;
        }

        /// <summary>
        /// Runs once, before the type is first used. Each entry gives the CLR type, a wire
        /// attribute name and an id string, and all entries pass the same four flags.
        /// </summary>
        static EventClientRegisteredData()
        {
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
            attrsInfo["SessionId"] = new AttributeInfo(typeof(int), "IATRCFG_SESSIONNUMBER", "22", false, false, true, false);
            attrsInfo["OldProtocolVersion"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1", false, false, true, false);
            attrsInfo["ExternalAuthentication"] = new AttributeInfo(typeof(int), "IATRCFG_EXTERNALAUTH", "36", false, false, true, false);
            attrsInfo["Description"] = new AttributeInfo(typeof(string), "SATRCFG_DESCRIPTION", "45", false, false, true, false);
            attrsInfo["ProtocolVersion"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41", false, false, true, false);
            attrsInfo["ServerDbid"] = new AttributeInfo(typeof(int), "IATRCFG_CFGSERVERDBID", "34", false, false, true, false);
            attrsInfo["BackupServerDbid"] = new AttributeInfo(typeof(int), "IATRCFG_BACKUPCFGSERVERDBID", "35", false, false, true, false);
            attrsInfo["UnsolisitedEventNumber"] = new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
            attrsInfo["CryptedPassword"] = new AttributeInfo(typeof(int), "IATRCFG_CRYPTPASSW", "48", false, false, true, false);
            attrsInfo["SchemaVersion"] = new AttributeInfo(typeof(string), "SATRCFG_SCHEMAVERSION", "39", false, false, true, false);
            // This is the only entry that names a codec type. It matches the Parameters2 getter,
            // which is the only typed getter that consults the lazy parser.
            attrsInfo["Parameters2"] = new CodecAttributeInfo<KeyValueCodec2>(typeof(KeyValueCollection), "SATRCFG_PARAMETERS", "67", false, false, true, false);
            attrsInfo["ServerEncoding"] = new AttributeInfo(typeof(int), "IATRCFG_SERVERENCODING", "71", false, false, true, false);
            attrsInfo["LocaleVersion"] = new AttributeInfo(typeof(string), "SATRCFG_LOCALEVERSION", "70", false, false, true, false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventClientRegisteredData"/> class.
        /// </summary>
        public EventClientRegisteredData(int sessionId, string oldProtocolVersion, string protocolVersion) : this()
        {
            // Sets only three fields. For example, new EventClientRegisteredData(5, "a", "b")
            // gives SessionId 5, but ServerDbid has no key, so its getter returns the NullValues
            // default for int.
            this.properties["SessionId"] = sessionId;
            this.properties["OldProtocolVersion"] = oldProtocolVersion;
            this.properties["ProtocolVersion"] = protocolVersion;
        }
        
        /// <summary>
        /// Like every typed getter except Parameters2, it returns the stored value or the default
        /// and never asks the lazy parser. The cast unboxes, so an object of another type written
        /// straight into Properties under this key throws InvalidCastException here.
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
        
        public override int SessionId
        {
            get
            {
                if (this.properties.Contains("SessionId")) return (int)this.properties["SessionId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["SessionId"] = value;
            }
        }
        
        public override string OldProtocolVersion
        {
            get
            {
                if (this.properties.Contains("OldProtocolVersion")) return (string)this.properties["OldProtocolVersion"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["OldProtocolVersion"] = value;
            }
        }
        
        public override int ExternalAuthentication
        {
            get
            {
                if (this.properties.Contains("ExternalAuthentication")) return (int)this.properties["ExternalAuthentication"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ExternalAuthentication"] = value;
            }
        }
        
        public override string Description
        {
            get
            {
                if (this.properties.Contains("Description")) return (string)this.properties["Description"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["Description"] = value;
            }
        }
        
        public override string ProtocolVersion
        {
            get
            {
                if (this.properties.Contains("ProtocolVersion")) return (string)this.properties["ProtocolVersion"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["ProtocolVersion"] = value;
            }
        }
        
        public override int ServerDbid
        {
            get
            {
                if (this.properties.Contains("ServerDbid")) return (int)this.properties["ServerDbid"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ServerDbid"] = value;
            }
        }
        
        public override int BackupServerDbid
        {
            get
            {
                if (this.properties.Contains("BackupServerDbid")) return (int)this.properties["BackupServerDbid"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["BackupServerDbid"] = value;
            }
        }
        
        public override int UnsolisitedEventNumber
        {
            get
            {
                if (this.properties.Contains("UnsolisitedEventNumber")) return (int)this.properties["UnsolisitedEventNumber"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["UnsolisitedEventNumber"] = value;
            }
        }
        
        public override int CryptedPassword
        {
            get
            {
                if (this.properties.Contains("CryptedPassword")) return (int)this.properties["CryptedPassword"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["CryptedPassword"] = value;
            }
        }
        
        public override string SchemaVersion
        {
            get
            {
                if (this.properties.Contains("SchemaVersion")) return (string)this.properties["SchemaVersion"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["SchemaVersion"] = value;
            }
        }
        
        public override KeyValueCollection Parameters2
        {
            get
            {
                // Parsing is triggered only when the parser holds the attribute and nothing is
                // stored yet. A value set through the setter is therefore never overwritten by the
                // parsed data.
                if (this.lazyParser.HasAttribute("Parameters2") && (!this.properties.Contains("Parameters2"))) this.lazyParser.Parse("Parameters2");
                // The dictionary is checked again after Parse, so a value is returned only if
                // Parse stored one under "Parameters2"; otherwise the default is returned.
                if (this.properties.Contains("Parameters2")) return (KeyValueCollection)this.properties["Parameters2"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                this.properties["Parameters2"] = value;
            }
        }
        
        public override int ServerEncoding
        {
            get
            {
                if (this.properties.Contains("ServerEncoding")) return (int)this.properties["ServerEncoding"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ServerEncoding"] = value;
            }
        }
        
        public override string LocaleVersion
        {
            get
            {
                if (this.properties.Contains("LocaleVersion")) return (string)this.properties["LocaleVersion"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["LocaleVersion"] = value;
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

        /// <summary>
        /// The setter writes the base field end_point directly, and the getter reads it back
        /// through the base Endpoint property.
        /// </summary>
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

        /// <summary>
        /// This and SetProtocolId only assign fields of the base class and do no checking.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }

        /// <summary>
        /// Created empty on the first read. Later reads return the same list, so items added by
        /// callers are kept.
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
        /// Returns null when ReferenceId was never stored, instead of the int default that the
        /// property getter would give. Otherwise it returns the boxed int.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// A null reference is ignored and the current ReferenceId is kept. Any object that is not
        /// a boxed int throws on the unboxing cast.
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
                // A stored value wins. Otherwise, for any name the parser holds, Parse is run, and
                // then the dictionary lookup returns the parsed value or null when the key is
                // still missing.
                if (this.properties.Contains(name)) return this.properties[name];
                if (this.lazyParser.HasAttribute(name)) this.lazyParser.Parse(name);
                return this.properties[name];
            }
            set {
                // Names are matched case-sensitively against the fourteen known fields, and each
                // value is cast to that field's type. A name that matches none of them is silently
                // ignored. Passing null for an int field throws, while null is stored as-is for
                // string and collection fields.
                if (string.Compare(name, "ReferenceId") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "SessionId") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "OldProtocolVersion") == 0) { this.properties[name] = (string)value; return; }
                if (string.Compare(name, "ExternalAuthentication") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "Description") == 0) { this.properties[name] = (string)value; return; }
                if (string.Compare(name, "ProtocolVersion") == 0) { this.properties[name] = (string)value; return; }
                if (string.Compare(name, "ServerDbid") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "BackupServerDbid") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "UnsolisitedEventNumber") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "CryptedPassword") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "SchemaVersion") == 0) { this.properties[name] = (string)value; return; }
                if (string.Compare(name, "Parameters2") == 0) { this.properties[name] = (KeyValueCollection)value; return; }
                if (string.Compare(name, "ServerEncoding") == 0) { this.properties[name] = (int)value; return; }
                if (string.Compare(name, "LocaleVersion") == 0) { this.properties[name] = (string)value; return; }
            }
        }
        /// <summary>
        /// Returns true for a field that is still pending in the parser, so true does not guarantee
        /// that Properties already has the key.
        /// </summary>
        public override bool Contains(string name)
        {
            return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
        }
        /// <summary>
        /// Formatting is handed to ToStringHelper together with the hide and truncate flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
