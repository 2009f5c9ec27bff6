/*
 * Five sealed classes each hold the data of one Configuration Server event, and all share the same
 * shape. Each instance keeps its values in its own HybridDictionary keyed by property name. A
 * static attrsInfo table, built once per class, maps each of those names to a type, an attribute
 * name string and an id string. Typed properties, the string indexer, Contains and
 * RetrieveReference/UpdateReference all read and write that one dictionary. When a name is not
 * stored yet, the indexer, Contains and the SchemaInfo getter turn to the CodecLazyParser made in
 * the parameterless constructor, and every other constructor chains to that constructor first.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Xml.Linq;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    
    /// <summary>
    /// Event data whose dictionary can hold ReferenceId plus three int values: OperationalMode,
    /// UnsolisitedEventNumber and Time.
    /// </summary>
    [Serializable]
    internal sealed class EventOperationalModeChangedData : EventOperationalModeChanged, IDataSupport,
                                               IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Static and shared by every instance of this class. AttrsInfo hands out this same table,
        /// so a change made through it is seen by all instances.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Readonly and assigned only in the parameterless constructor, which is why each other
        /// constructor calls this() before it stores any value.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Stays null until CustomPackagers is first read.
        /// </summary>
        private ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Hands the enum type and raw int value straight to
        /// ConfServerEnumDescription.GetDescription; nothing is cached here.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Holds only values that were set or lazily parsed, so a missing key means "unset".
        /// RetrieveReference relies on this to tell an unset ReferenceId from one set to the
        /// default.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        public EventOperationalModeChangedData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores the three given values but not ReferenceId, so RetrieveReference returns null
        /// until a ReferenceId is assigned or applied by UpdateReference.
        /// </summary>
        public EventOperationalModeChangedData(int operationalMode, int unsolisitedEventNumber, int time) : this()
        {
            properties["OperationalMode"] = operationalMode;
            properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
            properties["Time"] = time;
        }

        /// <summary>
        /// Runs once, before the class is first used, and fills the shared table. Its keys are the
        /// same strings the properties and the indexer use for the dictionary.
        /// </summary>
        static EventOperationalModeChangedData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = (new AttributeInfo( typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false));
            attrsInfo["OperationalMode"] = (new AttributeInfo( typeof(int), "IATRCFG_OPERATIONALMODE", "23", false, false, true, false));
            attrsInfo["UnsolisitedEventNumber"] = (new AttributeInfo( typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false));
            attrsInfo["Time"] = (new AttributeInfo( typeof(int), "IATRCFG_TIMESTAMP", "26", false, false, true, false));
        }
        /// <summary>
        /// Sets only OperationalMode. UnsolisitedEventNumber and Time stay absent, so their getters
        /// return the int default, and Contains reports them only if the lazy parser has them.
        /// </summary>
        public EventOperationalModeChangedData(int operationalMode) : this()
        {
            properties["OperationalMode"] = operationalMode;
        }
        /// <summary>
        /// The getter reads only the dictionary and never the lazy parser. A value the parser still
        /// holds reads as the NullValues default for int until the indexer parses and stores it.
        /// </summary>
        public override int ReferenceId { 
            get { 
                if (properties.Contains("ReferenceId")) {
                    return ((int)properties["ReferenceId"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["ReferenceId"] = value;
            }
        }

        public override int OperationalMode { 
            get { 
                if (properties.Contains("OperationalMode")) {
                    return ((int)properties["OperationalMode"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["OperationalMode"] = value;
            }
        }

        public override int UnsolisitedEventNumber { 
            get { 
                if (properties.Contains("UnsolisitedEventNumber")) {
                    return ((int)properties["UnsolisitedEventNumber"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["UnsolisitedEventNumber"] = value;
            }
        }

        /// <summary>
        /// Follows the same pattern as the other int properties. For example, after Time = 5 the
        /// getter unboxes 5; before any set or parse it returns the NullValues default for int.
        /// </summary>
        public override int Time { 
            get { 
                if (properties.Contains("Time")) {
                    return ((int)properties["Time"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["Time"] = value;
            }
        }

        /// <summary>
        /// Exposes the live dictionary, not a copy, so entries added or removed through it change
        /// what every property and the indexer return.
        /// </summary>
        public IDictionary Properties {
            get { 
                return properties; 
            }
        }

        public IDictionary AttrsInfo {
            get { 
                return attrsInfo; 
            }
        }

        /// <summary>
        /// An explicit implementation, so it is reachable only through an IEndpointSupport
        /// reference. Reads go through base.Endpoint, while writes set the inherited end_point
        /// field directly.
        /// </summary>
        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint {
            get { 
                return base.Endpoint; 
            }
            set { 
                end_point = value; 
            }
        }

        /// <summary>
        /// Stores the description in the inherited protocolDescr field as given, null included.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }

        /// <summary>
        /// Created empty on first read and then kept, so every later call returns the same list.
        /// </summary>
        public IList CustomPackagers { 
            get { 
                if (packagers == null) {
                    packagers = new ArrayList();
                }
                return packagers; 
            }
        }

        /// <summary>
        /// Returns the boxed ReferenceId only when its key is present, and null otherwise, so a
        /// caller can tell "never set" from "set to the default".
        /// </summary>
        public object RetrieveReference() {
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// A null reference is ignored and keeps any existing ReferenceId. Any other object is
        /// unboxed as int, so a boxed long, for example, throws InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference) {
            if (reference == null) {
                return;
            }
            ReferenceId = (int) reference;
        }

        /// <summary>
        /// A stored value is returned at once. Otherwise, if the lazy parser knows the name, it
        /// parses it first and then reads the dictionary again. A name that is neither stored nor
        /// known to the parser yields null, because the non-generic dictionary indexer returns null
        /// for a missing key.
        /// </summary>
        public override object this[string name] { 
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Accepts only the four names this class defines, matched with the case-sensitive
            // string.Compare; any other name, null included, is dropped without error. Each value
            // is unboxed as int, so this["Time"] = 5 stores 5, while this["Time"] = 5L throws
            // InvalidCastException and null throws on unboxing.
            set {
                if (0 == string.Compare(name,"ReferenceId"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                if (0 == string.Compare(name,"OperationalMode"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                if (0 == string.Compare(name,"UnsolisitedEventNumber"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                if (0 == string.Compare(name,"Time"))
                {
                    properties[name] = ((int)value);
                    return;
                }
             
            }
        }

        /// <summary>
        /// True if the value is already stored or the parser can still supply it. It does not run a
        /// parse, so a true result does not yet put anything in Properties.
        /// </summary>
        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Formatting is left to ToStringHelper, with both flags passed through unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Xml.Linq;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    
    /// <summary>
    /// Event data with only ReferenceId and OperationalMode, stored and lazily parsed the same way
    /// as in EventOperationalModeChangedData.
    /// </summary>
    [Serializable]
    internal sealed class EventOperationalModeReadData : EventOperationalModeRead, IDataSupport,
                                               IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        private readonly IDictionary properties = new HybridDictionary();

        public EventOperationalModeReadData() {
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// Chains to this() so the lazy parser exists, then stores OperationalMode. ReferenceId
        /// stays unset, so RetrieveReference returns null.
        /// </summary>
        public EventOperationalModeReadData(int operationalMode) : this()
        {
            properties["OperationalMode"] = operationalMode;
        }

        /// <summary>
        /// Both entries carry the same arguments as the matching entries of
        /// EventOperationalModeChangedData, so the two classes describe these values identically.
        /// </summary>
        static EventOperationalModeReadData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = (new AttributeInfo( typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false));
            attrsInfo["OperationalMode"] = (new AttributeInfo( typeof(int), "IATRCFG_OPERATIONALMODE", "23", false, false, true, false));
        }
      
        public override int ReferenceId { 
            get { 
                if (properties.Contains("ReferenceId")) {
                    return ((int)properties["ReferenceId"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Reads only the dictionary. After construction with a mode value, that value is returned;
        /// after the parameterless constructor, the NullValues default for int is returned until
        /// the value is set or the indexer parses it.
        /// </summary>
        public override int OperationalMode { 
            get { 
                if (properties.Contains("OperationalMode")) {
                    return ((int)properties["OperationalMode"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["OperationalMode"] = value;
            }
        }

        public IDictionary Properties {
            get { 
                return properties; 
            }
        }

        public IDictionary AttrsInfo {
            get { 
                return attrsInfo; 
            }
        }

        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint {
            get { 
                return base.Endpoint; 
            }
            set { 
                end_point = value; 
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }

        /// <summary>
        /// Starts empty, like every class here except EventSchemaInfoReadData.
        /// </summary>
        public IList CustomPackagers { 
            get { 
                if (packagers == null) {
                    packagers = new ArrayList();
                }
                return packagers; 
            }
        }

        public object RetrieveReference() {
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference) {
            if (reference == null) {
                return;
            }
            ReferenceId = (int) reference;
        }

        /// <summary>
        /// Parses at most the one requested name, and only when the name is not already stored.
        /// </summary>
        public override object this[string name] { 
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Only ReferenceId and OperationalMode are written. A name from the sibling class,
            // such as Time, is silently dropped here.
            set {
                if (0 == string.Compare(name,"ReferenceId"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                if (0 == string.Compare(name,"OperationalMode"))
                {
                    properties[name] = ((int)value);
                    return;
                }
             
            }
        }

        /// <summary>
        /// Counts an attribute still held by the parser as present, even though the typed getter
        /// would not yet return it.
        /// </summary>
        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Xml.Linq;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    
    /// <summary>
    /// Event data carrying ReferenceId and an int UnsolisitedEventNumber.
    /// </summary>
    [Serializable]
    internal sealed class EventHistoryLogSentData : EventHistoryLogSent, IDataSupport,
                                               IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        private readonly IDictionary properties = new HybridDictionary();

        public EventHistoryLogSentData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores the event number after this() has created the lazy parser; ReferenceId is left
        /// unset.
        /// </summary>
        public EventHistoryLogSentData(int unsolisitedEventNumber) : this()
        {
            properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
        }

        /// <summary>
        /// Two entries whose arguments match the ReferenceId and UnsolisitedEventNumber entries of
        /// EventOperationalModeChangedData.
        /// </summary>
        static EventHistoryLogSentData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = (new AttributeInfo( typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false));
            attrsInfo["UnsolisitedEventNumber"] = (new AttributeInfo( typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false));
        }
       
        public override int ReferenceId { 
            get { 
                if (properties.Contains("ReferenceId")) {
                    return ((int)properties["ReferenceId"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Returns the stored number, or the NullValues default for int when it was never set or is
        /// still held only by the lazy parser.
        /// </summary>
        public override int UnsolisitedEventNumber { 
            get { 
                if (properties.Contains("UnsolisitedEventNumber")) {
                    return ((int)properties["UnsolisitedEventNumber"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["UnsolisitedEventNumber"] = value;
            }
        }

        public IDictionary Properties {
            get { 
                return properties; 
            }
        }

        public IDictionary AttrsInfo {
            get { 
                return attrsInfo; 
            }
        }

        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint {
            get { 
                return base.Endpoint; 
            }
            set { 
                end_point = value; 
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }

        public IList CustomPackagers { 
            get { 
                if (packagers == null) {
                    packagers = new ArrayList();
                }
                return packagers; 
            }
        }

        public object RetrieveReference() {
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// Ignores null so that passing no reference leaves the current ReferenceId unchanged; a
        /// non-int object throws on unboxing.
        /// </summary>
        public void UpdateReference(object reference) {
            if (reference == null) {
                return;
            }
            ReferenceId = (int) reference;
        }

        public override object this[string name] { 
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            // Writes only ReferenceId and UnsolisitedEventNumber; a value that is not a boxed int
            // throws before anything is stored.
            set {
                if (0 == string.Compare(name,"ReferenceId"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                if (0 == string.Compare(name,"UnsolisitedEventNumber"))
                {
                    properties[name] = ((int)value);
                    return;
                }
             
            }
        }

        /// <summary>
        /// Does not run a parse; it only asks whether the parser could supply the name.
        /// </summary>
        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Xml.Linq;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
    
    /// <summary>
    /// Event data carrying ReferenceId, a string OldProtocolVersion and an XDocument SchemaInfo.
    /// SchemaInfo is the one value here tied to a dedicated codec, and the only one whose typed
    /// getter parses on demand.
    /// </summary>
    [Serializable]
    internal sealed class EventSchemaInfoReadData : EventSchemaInfoRead, IDataSupport,
                                               IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        private readonly IDictionary properties = new HybridDictionary();

        public EventSchemaInfoReadData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores both given values as they are, nulls included. A key stored with a null value
        /// still counts as present for Contains and the getters.
        /// </summary>
        public EventSchemaInfoReadData(string oldProtocolVersion, XDocument schemaInfo) : this()
        {
            properties["OldProtocolVersion"] = oldProtocolVersion;
            properties["SchemaInfo"] = schemaInfo;
        }

        static EventSchemaInfoReadData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = (new AttributeInfo( typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false));
            attrsInfo["OldProtocolVersion"] = (new AttributeInfo( typeof(string), "SATRCFG_PROTOCOL", "1", false, false, true, false));
            // Unlike the other entries, this one uses CodecAttributeInfo bound to
            // XDocumentCodecV6, the same codec type that CustomPackagers supplies.
            attrsInfo["SchemaInfo"] = (new CodecAttributeInfo<XDocumentCodecV6>( typeof(XDocument), "SATRCFG_SCHEMAINFO", "27", false, false, true, false));
        }
        public override int ReferenceId { 
            get { 
                if (properties.Contains("ReferenceId")) {
                    return ((int)properties["ReferenceId"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Returns the NullValues default for string when unset; a null stored explicitly comes
        /// back as null.
        /// </summary>
        public override string OldProtocolVersion { 
            get { 
                if (properties.Contains("OldProtocolVersion")) {
                    return ((string)properties["OldProtocolVersion"]);
                }
                return ((string)NullValues.GetDefault(typeof(string)));
            }
            set { 
                properties["OldProtocolVersion"] = value;
            }
        }

        public override XDocument SchemaInfo { 
            get 
            { 
                // Parses only when the parser knows the attribute and nothing is stored yet. A
                // value set in code is therefore never replaced by parsing, and once a parse
                // stores the document, later reads skip the parser.
                if(lazyParser.HasAttribute("SchemaInfo") && !properties.Contains("SchemaInfo"))
                {
                    lazyParser.Parse("SchemaInfo");
                }
                // Checked again after the parse, since the parse may or may not have stored a
                // value. If nothing is stored, the NullValues default for XDocument is returned.
                if (properties.Contains("SchemaInfo")) {
                    return ((XDocument)properties["SchemaInfo"]);
                }
                return ((XDocument)NullValues.GetDefault(typeof(XDocument)));
            }
            set { 
                properties["SchemaInfo"] = value;
            }
        }

        public IDictionary Properties {
            get { 
                return properties; 
            }
        }

        public IDictionary AttrsInfo {
            get { 
                return attrsInfo; 
            }
        }

        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint {
            get { 
                return base.Endpoint; 
            }
            set { 
                end_point = value; 
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }

        public IList CustomPackagers { 
            get { 
                if (packagers == null) {
                    packagers = new ArrayList();
                    // Seeds the list with one XDocumentCodecV6, matching the codec given for
                    // SchemaInfo in attrsInfo. Later reads return this same list, so the codec is
                    // added only once.
                    packagers.Add(new XDocumentCodecV6());
                }
                return packagers; 
            }
        }

        public object RetrieveReference() {
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference) {
            if (reference == null) {
                return;
            }
            ReferenceId = (int) reference;
        }

        public override object this[string name] { 
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set {
                if (0 == string.Compare(name,"ReferenceId"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                if (0 == string.Compare(name,"OldProtocolVersion"))
                {
                    // A string cast accepts null, so this["OldProtocolVersion"] = null stores a
                    // null entry, whereas the ReferenceId branch rejects null on unboxing.
                    properties[name] = ((string)value);
                    return;
                }
                if (0 == string.Compare(name,"SchemaInfo"))
                {
                    // The value must be an XDocument or null; any other type throws
                    // InvalidCastException and nothing is stored.
                    properties[name] = ((XDocument)value);
                    return;
                }
             
            }
        }

        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Xml.Linq;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    
    /// <summary>
    /// Event data carrying ReferenceId and an int Permissions value.
    /// </summary>
    [Serializable]
    internal sealed class EventObjectPermissionsReadData : EventObjectPermissionsRead, IDataSupport,
                                               IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        private readonly IDictionary properties = new HybridDictionary();

        public EventObjectPermissionsReadData() {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores Permissions after this() has created the lazy parser; ReferenceId stays unset
        /// until assigned.
        /// </summary>
        public EventObjectPermissionsReadData(int permissions) : this()
        {
            properties["Permissions"] = permissions;
        }

        /// <summary>
        /// Only ReferenceId is shared with the other tables here; the Permissions entry is defined
        /// only in this class.
        /// </summary>
        static EventObjectPermissionsReadData() {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = (new AttributeInfo( typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false));
            attrsInfo["Permissions"] = (new AttributeInfo( typeof(int), "IATRCFG_OBJPERMISSIONS", "29", false, false, true, false));
        }
       
        public override int ReferenceId { 
            get { 
                if (properties.Contains("ReferenceId")) {
                    return ((int)properties["ReferenceId"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Like the other int getters, this one reads only the dictionary. A Permissions value
        /// known only to the parser reads as the NullValues default until this["Permissions"]
        /// parses and stores it.
        /// </summary>
        public override int Permissions { 
            get { 
                if (properties.Contains("Permissions")) {
                    return ((int)properties["Permissions"]);
                }
                return ((int)NullValues.GetDefault(typeof(int)));
            }
            set { 
                properties["Permissions"] = value;
            }
        }

        public IDictionary Properties {
            get { 
                return properties; 
            }
        }

        public IDictionary AttrsInfo {
            get { 
                return attrsInfo; 
            }
        }

        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint {
            get { 
                return base.Endpoint; 
            }
            set { 
                end_point = value; 
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }

        public IList CustomPackagers { 
            get { 
                if (packagers == null) {
                    packagers = new ArrayList();
                }
                return packagers; 
            }
        }

        public object RetrieveReference() {
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// Same rule as the other classes: a null reference keeps the current ReferenceId, and any
        /// non-int object throws when unboxed.
        /// </summary>
        public void UpdateReference(object reference) {
            if (reference == null) {
                return;
            }
            ReferenceId = (int) reference;
        }

        public override object this[string name] { 
            get {
                if (properties.Contains(name)) {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set {
                if (0 == string.Compare(name,"ReferenceId"))
                {
                    properties[name] = ((int)value);
                    return;
                }
                // The name match is case-sensitive, so "permissions" is ignored rather than
                // stored.
                if (0 == string.Compare(name,"Permissions"))
                {
                    properties[name] = ((int)value);
                    return;
                }
             
            }
        }

        public override bool Contains(string name) {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Both flags go unchanged to ToStringHelper, which formats this instance.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

#pragma warning restore 1591
