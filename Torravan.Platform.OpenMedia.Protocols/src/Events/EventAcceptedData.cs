using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Collections;
using System.Collections.Specialized;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
    /// <summary>
    /// Message object for the accepted event. Attribute values live in the properties dictionary,
    /// keyed by the same names as attrsInfo, so a key missing from either side is never encoded or
    /// looked up consistently.
    /// </summary>
    [Serializable]
    internal sealed class EventAcceptedData : EventAccepted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by every instance and filled once in the static constructor. It maps each
        /// attribute name to its wire name and code, and must not be changed per message.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Created in the default constructor with this instance, so every other constructor has to
        /// chain through this() before touching LazyParser.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        /// <summary>
        /// Provides access to the codec lazy parser for this protocol's messages.
        /// </summary>
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Retrieves a description string for the specified enumeration value.
        /// Returns a name of enumeration value if the description was not specified in metadata.
        /// </summary>
        /// <param name="enumType">Enumeration type</param>
        /// <param name="val">Enumeration value</param>
        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// HybridDictionary stays a small list for the few keys these messages hold. A key is only
        /// present once a value has been set or parsed, which is how "absent" is told apart from a
        /// default value.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        /// <summary>
        /// Initializes a new instance of the <see cref="EventAcceptedData"/> class.
        /// </summary>
        public EventAcceptedData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventAcceptedData"/> class.
        /// </summary>
        /// <param name="proxyClientId">Sets the initial value of the <see cref="ProxyClientId"/> attribute.</param>
        /// <param name="extension">Sets the initial value of the <see cref="Extension"/> attribute.</param>
        public EventAcceptedData(int proxyClientId, KeyValueCollection extension)
            :this()
        {
            // Stored even when the argument is 0, so Contains("ProxyClientId") is true afterwards
            // and the attribute counts as present.
            properties["ProxyClientId"] = proxyClientId;
            // A null extension still adds the key, so the Extension getter will not fall back to
            // the lazy parser for this instance.
            properties["Extension"] = extension;
        }

        static EventAcceptedData()
        {
            attrsInfo = new Hashtable();
            // The dictionary key, the wire name and the code string are the three names for one
            // attribute. Renaming only the key breaks the lookups by name in the properties, the
            // getters and the indexer.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
            // Extension uses a codec-backed descriptor because its value is a key-value
            // collection. This is the only attribute here that the getter and indexer parse
            // lazily.
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
        }


        public override int ReferenceId
        {
            get
            {
                if(properties.Contains("ReferenceId")) 
                    return (int)properties["ReferenceId"];
                // When the attribute was never set, the reader gets the registered default for int
                // rather than an exception. Callers needing to know about presence must use
                // Contains.
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }

        }


        /// <summary>
        /// Unique identification assigned by the proxy server.
        /// This value must be set in all requests and echoed in corresponding responses or
        /// events. This identification can be used by Contact Center applications to distinguish
        /// between responses received from the same session.
        /// </summary>
        public override int ProxyClientId
        {
            get
            {
                if(properties.Contains("ProxyClientId")) 
                    return (int)properties["ProxyClientId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ProxyClientId"] = value;
            }

        }


        /// <summary>
        /// Extension attributes, if any, for this request, specified as name-value pairs.
        /// </summary>
        public override KeyValueCollection Extension
        {
            get
            {
                // Parses only when raw data for Extension exists and no value was stored yet, so a
                // value set locally is never overwritten by the raw one.
                if(LazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                    LazyParser.Parse("Extension");
                if(properties.Contains("Extension")) 
                    return (KeyValueCollection)properties["Extension"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extension"] = value;
            }

        }


        #region IDataSupport Members

        public IDictionary Properties { get { return properties; } }

        public IDictionary AttrsInfo { get { return attrsInfo; } }

        #endregion

        #region IEndpointSupport Members

        Endpoint IEndpointSupport.Endpoint { get { return Endpoint; } set { end_point = value; } }

        #endregion

        #region IProtocolDescriptionSupport Members

		/// <summary>
		/// Specifies the description of protocol to include with a newly created
		/// instance. Used internally.
		/// </summary>
		/// <param name="pd">The description of protocol. Used internally.</param>
        public void SetProtocolDescription(ProtocolDescription pd) { protocolDescr = pd; }

        #endregion

        #region IUpdatableProtocolId Members

        /// <summary>
        /// Used internally.
        /// </summary>
        /// <param name="prot_id"></param>
        public void SetProtocolId(Int32 prot_id) { protId = prot_id; }

        #endregion

        #region IUserPackagable Members
        private System.Collections.ArrayList packagers;

        /// <summary>
        /// Used internally. The list of user-defined packagers (attributes marked with
        /// WrapperAttbibute)
        /// </summary>
        public System.Collections.IList CustomPackagers { get { return packagers; } }

        #endregion

        #region Reference to user's data
        /// <summary>
        /// Retrieves reference object. Normally this returns data object.
        /// </summary>
        public object RetrieveReference()
        {
            // Returns null instead of the default int when no reference was set, so callers can
            // tell "unset" apart from a ReferenceId of 0.
            if(!properties.Contains("ReferenceId"))
                return null;
            return ReferenceId;
        }

        /// <summary>
        /// Updates reference object. Normally the object is data object.
        /// </summary>
        /// <param name="reference">New reference object.</param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceId untouched. A non-int, non-null
            // value throws InvalidCastException at the cast.
            if (reference == null)
                return;

            ReferenceId = (Int32)reference;
        }
        #endregion

        #region Indexer
        /// <summary>
        /// Gets or sets the value of the specified attribute.
        /// </summary>
        public override object this[string name]
        {
            get 
            { 
                // Values already stored win over raw data, which keeps the result of an earlier
                // parse or local set.
                if(properties.Contains(name)) 
                    return properties[name];

                if(LazyParser.HasAttribute(name))
                    LazyParser.Parse(name);

                // If the name is neither stored nor parsable, this returns null from the
                // dictionary instead of throwing.
                return properties[name];
            }
            set 
            { 
                // Only the names listed here are stored. A value for any other name is silently
                // dropped, and a value of the wrong type throws at the cast.
                if(String.Compare(name, "ReferenceId") == 0)
                    properties[name] = (System.Int32)value;
                else if(String.Compare(name, "ProxyClientId") == 0)
                    properties[name] = (Int32)value;
                else if(String.Compare(name, "Extension") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }

        /// <summary>
        /// Checks for presence of the specified attribute.
        /// </summary>
        /// <param name="name">Attribute to search for.</param>
        /// <returns><b>True</b> if the attribute is present, otherwise <b>false</b>.</returns>
        public override bool Contains(string name)
        {
            // True also for attributes still held only as unparsed raw data, so Contains can be
            // true before the indexer has stored anything.
            return properties.Contains(name) || LazyParser.HasAttribute(name);
        }
        #endregion

        #region ToString
		/// <summary>
		/// The string representation of the message.
		/// </summary>
        /// <param name="hide">When set to <b>true</b>, hides any sensitive attributes.</param>
		/// <param name="truncate">When set to <b>true</b>, enables truncating
		/// to the maximum length specified by the <see cref="Torravan.Platform.Commons.Logging.TSLibraryConstants.MaxLoggingOutputStringLength"/> constant.</param>
		/// <returns>The original string.</returns>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion
    }
}
