/*
 * Defines four internal request messages for Stat Server, each storing its fields in a
 * per-instance HybridDictionary keyed by property name. Typed properties, the string indexer, the
 * constructors and the Properties view all read and write that one dictionary. A CodecLazyParser,
 * built in every constructor chain, lets named attributes be decoded only when they are first
 * requested. A static per-class table maps each property name to an AttributeInfo and is exposed
 * through AttrsInfo. RetrieveReference and UpdateReference pass the request id in and out and
 * treat a missing ReferenceId as null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
#region RequestOpenStatisticEx

    /// <summary>
    /// Every field lives in the properties dictionary rather than in typed fields, so the typed
    /// properties, the indexer and the Properties view always agree. Endpoint, end_point,
    /// protocolDescr and protId are used unqualified and are not declared here, so they come from
    /// the base class.
    /// </summary>
    [Serializable]
    internal sealed class RequestOpenStatisticExData : RequestOpenStatisticEx, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Holds only keys that have been assigned or decoded. A missing key is what makes getters
        /// fall back to defaults and makes RetrieveReference return null.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        /// <summary>
        /// Every other constructor chains to the parameterless one through this(), so the parser is
        /// always created and is bound to this instance.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Left null until CustomPackagers is first read.
        /// </summary>
        private ArrayList packagers;

        public RequestOpenStatisticExData()
        {
            lazyParser = new CodecLazyParser(this);
        }

    /// <summary>
    /// Fills every property except ReferenceId, which stays absent until it is set directly or
    /// through UpdateReference. The int tag is boxed into the dictionary and unboxed again by the
    /// Tag getter.
    /// </summary>
    public RequestOpenStatisticExData(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx, Notification notification, System.String statisticExtension, System.String statisticExtensionSubcategory, KeyValueCollection extensions, System.Int32 tag) : this()
        {
            properties["StatisticObject"] = statisticObject;
            properties["StatisticMetricEx"] = statisticMetricEx;
            properties["Notification"] = notification;
            properties["StatisticExtension"] = statisticExtension;
            properties["StatisticExtensionSubcategory"] = statisticExtensionSubcategory;
            properties["Extensions"] = extensions;
            properties["Tag"] = tag;
        }

        /// <summary>
        /// Shared by all instances and filled once by the static constructor, before the type is
        /// first used.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        static RequestOpenStatisticExData()
        {
            attrsInfo = new Hashtable();
            // The scalar entries use the seven-argument AttributeInfo overload. The string codes
            // and boolean flags are passed through as given and are not interpreted in this class.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["StatisticExtension"] = new AttributeInfo(typeof(string), "XAS_EXTENSION_NAME", "45", false, false, true, false);
            attrsInfo["StatisticExtensionSubcategory"] = new AttributeInfo(typeof(string), "XAS_JAVA_SUBCATEGORY", "46", false, false, true, false);
            // Extensions is the only entry described with CodecAttributeInfo, bound to
            // StatKeyValueCodec. It is also the only typed property in this class whose getter
            // consults the lazy parser.
            attrsInfo["Extensions"] = new CodecAttributeInfo<StatKeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "VOID_VALUE", "27", false, false, true, false);
            attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
            // The three structured values use the five-argument overload with an empty third
            // string, unlike the scalar entries above.
            attrsInfo["StatisticObject"] = new AttributeInfo(typeof(StatisticObject), "StatisticObject", "", false, true);
            attrsInfo["StatisticMetricEx"] = new AttributeInfo(typeof(StatisticMetricEx), "StatisticMetricEx", "", false, true);
            attrsInfo["Notification"] = new AttributeInfo(typeof(Notification), "Notification", "", false, true);
        }

    /// <summary>
    /// Sets only the three structured values. StatisticExtension, its subcategory, Extensions, Tag
    /// and ReferenceId stay absent, so their getters return the NullValues defaults.
    /// </summary>
    public RequestOpenStatisticExData(StatisticObject statisticObject, StatisticMetricEx statisticMetricEx, Notification notification) : this()
        {
            properties["StatisticObject"] = statisticObject;
            properties["StatisticMetricEx"] = statisticMetricEx;
            properties["Notification"] = notification;
        }

        #region Data

        /// <summary>
        /// Identifies a client request.
        /// </summary>
        public override System.Int32 ReferenceId
        {
            get
            {

                // Unboxing a missing entry as int would throw NullReferenceException, so an absent
                // key yields NullValues.GetDefault for the type instead. Every typed getter in
                // this document uses the same Contains-then-default pattern.
                return properties.Contains("ReferenceId")?(System.Int32)properties["ReferenceId"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Identifies a Stat Server object.
        /// </summary>
        public override Torravan.Platform.Reporting.Protocols.StatServer.StatisticObject StatisticObject
        {
            get
            {

                // Reads the dictionary only and never the lazy parser, so a value that has not
                // been stored yet comes back as the StatisticObject default.
                return properties.Contains("StatisticObject")?(StatisticObject)properties["StatisticObject"]:(StatisticObject)NullValues.GetDefault(typeof(StatisticObject));
            }
            set
            {
                properties["StatisticObject"] = value;
            }
        }

        /// <summary>
        /// Extended statistic.
        /// </summary>
        public override Torravan.Platform.Reporting.Protocols.StatServer.StatisticMetricEx StatisticMetricEx
        {
            get
            {

                return properties.Contains("StatisticMetricEx")?(StatisticMetricEx)properties["StatisticMetricEx"]:(StatisticMetricEx)NullValues.GetDefault(typeof(StatisticMetricEx));
            }
            set
            {
                properties["StatisticMetricEx"] = value;
            }
        }

        /// <summary>
        /// Specifies the notifications mode for this statistic.
        /// </summary>
        public override Torravan.Platform.Reporting.Protocols.StatServer.Notification Notification
        {
            get
            {

                return properties.Contains("Notification")?(Notification)properties["Notification"]:(Notification)NullValues.GetDefault(typeof(Notification));
            }
            set
            {
                properties["Notification"] = value;
            }
        }

        /// <summary>
        /// Defines the extended statistic type.
        /// </summary>
        public override System.String StatisticExtension
        {
            get
            {

                return properties.Contains("StatisticExtension")?(string)properties["StatisticExtension"]:(string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["StatisticExtension"] = value;
            }
        }

        /// <summary>
        /// Defines the extended statistic subcategory, that is, client-specific information.
        /// </summary>
        public override System.String StatisticExtensionSubcategory
        {
            get
            {

                return properties.Contains("StatisticExtensionSubcategory")?(string)properties["StatisticExtensionSubcategory"]:(string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["StatisticExtensionSubcategory"] = value;
            }
        }

        /// <summary>
        /// Contains a list of key-value pairs to support non-standard or new features.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
        {
            get
            {
                // Decodes on first read only. The parser is called only when it still reports the
                // attribute and no value is stored, so a value assigned through the setter is
                // never replaced by a later parse.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }
                // Checks the dictionary again after the possible Parse call. If Parse stored
                // nothing, the default is returned.
                return properties.Contains("Extensions")?(KeyValueCollection)properties["Extensions"]:(KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extensions"] = value;
            }
        }

        /// <summary>
        /// Used to distinguish between Control and Monitoring requests.
        /// </summary>
        public override System.Int32 Tag
        {
            get
            {

                // An unset Tag and one explicitly set to the default value look the same through
                // this getter. Contains("Tag") tells them apart.
                return properties.Contains("Tag")?(System.Int32)properties["Tag"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["Tag"] = value;
            }
        }
        #endregion

        #region AttrsInfo

        /// <summary>
        /// Returns the live dictionary, not a copy, so entries added or removed through it change
        /// what every getter and the indexer see.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Returns the shared static table itself, so a change made through it would be seen by
        /// every instance of this class.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        /// <summary>
        /// Explicit interface implementation. Reading goes through the base Endpoint property,
        /// while writing assigns the inherited end_point field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
         
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Stores the argument in the inherited protocolDescr field without any check.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        /// <summary>
        /// Overwrites the inherited protId without any range check.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get
            {
                // Allocated on first read, so instances that never use custom packagers carry no
                // list. Later reads return the same list, and callers add packagers to it.
                if (packagers == null)
                    packagers = new ArrayList();

                return packagers;
            }
        }
        #endregion

        public object RetrieveReference()
        {
            // Returns null, rather than the int default, when ReferenceId was never stored, so an
            // unassigned request can be told apart from one whose id equals the default. Otherwise
            // the id comes back boxed; for example, a stored 42 is returned as a boxed 42.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null argument leaves any existing ReferenceId unchanged. A boxed value that is not
            // an int throws InvalidCastException when unboxed.
            if (reference == null) return;
            ReferenceId = (int)reference;
        }
        
        #region this[String name]

        public override object this[string name]
        {
            get
            {
                // Returns a stored value first. Otherwise it asks the lazy parser to decode the
                // name, then reads the dictionary again. HybridDictionary returns null for a
                // missing key, so any name that is neither stored nor produced by Parse yields
                // null.
                if (properties.Contains(name))
                    return properties[name];
                else if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            }
            set
            {
                // Names are matched with a case-sensitive string.Compare, so "tag" matches
                // nothing. A null value for an int field throws NullReferenceException on
                // unboxing, and a value of the wrong type throws InvalidCastException.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (System.Int32)value;
                    return;
                }
                if (string.Compare(name, "StatisticExtension") == 0)
                {
                    properties[name] = (System.String)value;
                    return;
                }
                if (string.Compare(name, "StatisticExtensionSubcategory") == 0)
                {
                    properties[name] = (System.String)value;
                    return;
                }
                if (string.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
                }
                // Tag is the last branch. Any other name, including StatisticObject,
                // StatisticMetricEx and Notification, falls through without storing anything.
                // Those three can be set only through their typed properties, the constructors or
                // the Properties dictionary.
                if (string.Compare(name, "Tag") == 0)
                {
                    properties[name] = (System.Int32)value;
                }

            }
        }

        #endregion

        /// <summary>
        /// Returns true for values already stored and for attributes the parser still holds
        /// undecoded. A true result therefore does not mean the dictionary has the key yet.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Delegates to StatServerEnumDescription with the given enum type and raw integer value.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return StatServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Passes this message, cast to IMessage, to ToStringHelper together with the hide and
        /// truncate flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
        }
        #region lazy decoding

        /// <summary>
        /// Returns the parser created in the constructor, the same instance that the Extensions
        /// getter and the indexer use.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        #endregion
    }
#endregion

#region RequestPeekStatistic

    /// <summary>
    /// Carries only ReferenceId and StatisticId and uses the same dictionary, lazy-parser,
    /// reference and indexer scheme as RequestOpenStatisticExData. Neither typed getter consults
    /// the lazy parser; only the indexer does.
    /// </summary>
    [Serializable]
    internal sealed class RequestPeekStatisticData : RequestPeekStatistic, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private readonly IDictionary properties = new HybridDictionary();
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public RequestPeekStatisticData()
        {
            lazyParser = new CodecLazyParser(this);
        }

    /// <summary>
    /// Leaves ReferenceId absent, so RetrieveReference returns null until an id is assigned.
    /// </summary>
    public RequestPeekStatisticData(System.Int32 statisticId) : this()
        {
            properties["StatisticId"] = statisticId;
        }

        private static readonly Hashtable attrsInfo;

        static RequestPeekStatisticData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            // StatisticId is described with exactly the same AttributeInfo arguments as in
            // RequestCloseStatisticData.
            attrsInfo["StatisticId"] = new AttributeInfo(typeof(int), "ASSOC_REQ_ID", "23", false, false, true, false);
        }

        #region Data

        /// <summary>
        /// Identifies a client request.
        /// </summary>
        public override System.Int32 ReferenceId
        {
            get
            {

                return properties.Contains("ReferenceId")?(System.Int32)properties["ReferenceId"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Specifies the id of the statistic that is returned by <see cref="EventStatisticOpened"/>.
        /// </summary>
        public override System.Int32 StatisticId
        {
            get
            {

                // A missing StatisticId returns the int default from NullValues, which callers
                // cannot tell apart from a stored value that equals it.
                return properties.Contains("StatisticId")?(System.Int32)properties["StatisticId"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["StatisticId"] = value;
            }
        }
        #endregion

        #region AttrsInfo

        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        Endpoint IEndpointSupport.Endpoint
        {
         
            get { return base.Endpoint; }
            // As in the other classes, the setter bypasses the base property and writes the
            // inherited field.
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get
            {
                // Created lazily, exactly as in RequestOpenStatisticExData.
                if (packagers == null)
                    packagers = new ArrayList();

                return packagers;
            }
        }
        #endregion

        public object RetrieveReference()
        {
            // Same contract as the open request: null means no ReferenceId has been stored.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null) return;
            ReferenceId = (int)reference;
        }
        
        #region this[String name]

        public override object this[string name]
        {
            get
            {
                // A StatisticId held undecoded by the parser is decoded here on first access, even
                // though the typed StatisticId getter would report the default.
                if (properties.Contains(name))
                    return properties[name];
                else if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            }
            set
            {
                // Only ReferenceId and StatisticId are accepted, each unboxed as int. Any other
                // name is ignored without error.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (System.Int32)value;
                    return;
                }
                if (string.Compare(name, "StatisticId") == 0)
                {
                    properties[name] = (System.Int32)value;
                }

            }
        }

        #endregion

        public override bool Contains(string name)
        {
            // True before decoding whenever the parser still reports the attribute.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return StatServerEnumDescription.GetDescription(enumType, val);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
        }
        #region lazy decoding

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        #endregion
    }
#endregion

#region RequestCloseStatistic

    /// <summary>
    /// Same shape as RequestPeekStatisticData, with an identical attribute table, so the two differ
    /// only in the base request type they derive from.
    /// </summary>
    [Serializable]
    internal sealed class RequestCloseStatisticData : RequestCloseStatistic, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private readonly IDictionary properties = new HybridDictionary();
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public RequestCloseStatisticData()
        {
            lazyParser = new CodecLazyParser(this);
        }

    /// <summary>
    /// Like the peek request, it sets only StatisticId and leaves ReferenceId to be assigned later.
    /// </summary>
    public RequestCloseStatisticData(System.Int32 statisticId) : this()
        {
            properties["StatisticId"] = statisticId;
        }

        private static readonly Hashtable attrsInfo;

        static RequestCloseStatisticData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            // StatisticId uses the same AttributeInfo arguments as in RequestPeekStatisticData.
            attrsInfo["StatisticId"] = new AttributeInfo(typeof(int), "ASSOC_REQ_ID", "23", false, false, true, false);
        }

        #region Data

        /// <summary>
        /// Identifies a client request.
        /// </summary>
        public override System.Int32 ReferenceId
        {
            get
            {

                return properties.Contains("ReferenceId")?(System.Int32)properties["ReferenceId"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Unique identifier of the statistic, as returned by <see cref="EventStatisticOpened"/>.
        /// </summary>
        public override System.Int32 StatisticId
        {
            get
            {

                // Reads straight from the dictionary. A StatisticId not yet decoded by the parser
                // shows as the default here but not through the indexer.
                return properties.Contains("StatisticId")?(System.Int32)properties["StatisticId"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["StatisticId"] = value;
            }
        }
        #endregion

        #region AttrsInfo

        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        Endpoint IEndpointSupport.Endpoint
        {
         
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get
            {
                if (packagers == null)
                    packagers = new ArrayList();

                return packagers;
            }
        }
        #endregion

        public object RetrieveReference()
        {
            // Returns null while no ReferenceId is stored; otherwise returns the boxed id.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null) return;
            // The argument must be a boxed int, or the unboxing throws.
            ReferenceId = (int)reference;
        }
        
        #region this[String name]

        public override object this[string name]
        {
            get
            {
                // Decodes through the lazy parser only when the dictionary lacks the name; an
                // unknown name yields null.
                if (properties.Contains(name))
                    return properties[name];
                else if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            }
            set
            {
                // Case-sensitive matching; names other than ReferenceId and StatisticId are
                // silently dropped.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (System.Int32)value;
                    return;
                }
                if (string.Compare(name, "StatisticId") == 0)
                {
                    properties[name] = (System.Int32)value;
                }

            }
        }

        #endregion

        public override bool Contains(string name)
        {
            // Combines stored keys with the parser's pending attributes.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return StatServerEnumDescription.GetDescription(enumType, val);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
        }
        #region lazy decoding

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        #endregion
    }
#endregion

#region RequestGetStatisticProfile

    /// <summary>
    /// Holds a StatisticProfile together with ReferenceId and Tag. The static constructor sits
    /// between the two instance constructors in the source, but it runs once per type and
    /// independently of them.
    /// </summary>
    [Serializable]
    internal sealed class RequestGetStatisticProfileData : RequestGetStatisticProfile, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        private readonly IDictionary properties = new HybridDictionary();
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;

        public RequestGetStatisticProfileData()
        {
            lazyParser = new CodecLazyParser(this);
        }

    /// <summary>
    /// Sets the profile and tag but not ReferenceId.
    /// </summary>
    public RequestGetStatisticProfileData(StatisticProfile statisticProfile, System.Int32 tag) : this()
        {
            properties["StatisticProfile"] = statisticProfile;
            properties["Tag"] = tag;
        }

        private static readonly Hashtable attrsInfo;

        static RequestGetStatisticProfileData()
        {
            attrsInfo = new Hashtable();
            // StatisticProfile is described with the seven-argument AttributeInfo overload like
            // the int fields, whereas the structured values of the open request use the
            // five-argument one.
            attrsInfo["StatisticProfile"] = new AttributeInfo(typeof(Torravan.Platform.Reporting.Protocols.StatServer.StatisticProfile), "LONG_VALUE", "25", false, false, true, false);
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
        }

    /// <summary>
    /// Overload without a tag, so Tag stays absent and reads as the int default.
    /// </summary>
    public RequestGetStatisticProfileData(StatisticProfile statisticProfile) : this()
        {
            properties["StatisticProfile"] = statisticProfile;
        }

        #region Data

        /// <summary>
        /// Identifies the Stat Server object and statistic.
        /// </summary>
        public override Torravan.Platform.Reporting.Protocols.StatServer.StatisticProfile StatisticProfile
        {
            get
            {

                // No lazy parse here; the profile is read straight from the dictionary, falling
                // back to NullValues.GetDefault for StatisticProfile.
                return properties.Contains("StatisticProfile")?(StatisticProfile)properties["StatisticProfile"]:(StatisticProfile)NullValues.GetDefault(typeof(StatisticProfile));
            }
            set
            {
                properties["StatisticProfile"] = value;
            }
        }

        /// <summary>
        /// Identifies a client request.
        /// </summary>
        public override System.Int32 ReferenceId
        {
            get
            {

                return properties.Contains("ReferenceId")?(System.Int32)properties["ReferenceId"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        /// <summary>
        /// Used to distinguish between Control and Monitoring requests.
        /// </summary>
        public override System.Int32 Tag
        {
            get
            {

                // Tag defaults exactly like the Tag of the open request.
                return properties.Contains("Tag")?(System.Int32)properties["Tag"]:(System.Int32)NullValues.GetDefault(typeof(System.Int32));
            }
            set
            {
                properties["Tag"] = value;
            }
        }
        #endregion

        #region AttrsInfo

        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        Endpoint IEndpointSupport.Endpoint
        {
         
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get
            {
                if (packagers == null)
                    packagers = new ArrayList();

                return packagers;
            }
        }
        #endregion

        public object RetrieveReference()
        {
            // Null signals that no ReferenceId has been stored on this request.
            if (!properties.Contains("ReferenceId")) return null;
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null) return;
            // Ignored for null; otherwise the argument must unbox to int.
            ReferenceId = (int)reference;
        }
        
        #region this[String name]

        public override object this[string name]
        {
            get
            {
                // The only path in this class that triggers lazy decoding.
                if (properties.Contains(name))
                    return properties[name];
                else if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                return properties[name];
            }
            set
            {
                // Accepts three names, checked in the order StatisticProfile, ReferenceId, Tag. A
                // value that does not convert to the target type throws, and unknown names are
                // ignored.
                if (string.Compare(name, "StatisticProfile") == 0)
                {
                    properties[name] = (Torravan.Platform.Reporting.Protocols.StatServer.StatisticProfile)value;
                    return;
                }
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (System.Int32)value;
                    return;
                }
                if (string.Compare(name, "Tag") == 0)
                {
                    properties[name] = (System.Int32)value;
                }

            }
        }

        #endregion

        public override bool Contains(string name)
        {
            // True for stored values and for attributes the parser has not yet decoded.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            // Uses the same enum description lookup as the other three request classes.
            return StatServerEnumDescription.GetDescription(enumType, val);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated entirely to ToStringHelper, with hide and truncate passed
            // through unchanged.
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
        }
        #region lazy decoding

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        #endregion
    }
#endregion
}
