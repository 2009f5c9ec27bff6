/*
 * Holds the attributes of a client registration request in a dictionary keyed by attribute name,
 * beside a static table that describes each attribute's type, wire name and numeric identifier.
 * Every typed property, the string indexer and the reference methods read and write that one
 * dictionary. Extension and the indexer first ask the lazy parser for an attribute that is not yet
 * stored, then read the dictionary again. Typed getters return the NullValues default for their
 * type when an attribute is absent instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
    [Serializable]
    internal sealed class RequestRegisterClientData : RequestRegisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        #region IDataSupport implementation

        /// <summary>
        /// Shared by all instances and filled once by the static constructor, keyed by the same
        /// names used in the properties dictionary; exposed through AttrsInfo.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Created in the parameterless constructor, which both other constructors chain to, so
        /// every instance has a parser bound to itself.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser
        {
            get { return this.lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
        
        /// <summary>
        /// A key's presence means the attribute is set, even when its value is null: a null
        /// clientName passed to a constructor makes ClientName's getter return that null rather
        /// than the default.
        /// </summary>
        private readonly IDictionary properties =  new HybridDictionary();

        public RequestRegisterClientData()
        {
            this.lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Constructor with all mandatory parameters.
        /// </summary>
        public RequestRegisterClientData(int proxyClientId, string mediaType, KeyValueCollection extension, InteractionClient clientType, string clientName)
                : this()
        {
            // ReferenceId is not stored here, so RetrieveReference returns null until it is
            // assigned.
            this.properties["ProxyClientId"] = proxyClientId;
            this.properties["MediaType"] = mediaType;
            this.properties["Extension"] = extension;
            this.properties["ClientType"] = clientType;
            this.properties["ClientName"] = clientName;

        }

        static RequestRegisterClientData()
        {
            attrsInfo = new Hashtable();
            // Each entry gives the value type, the attribute's wire name and a numeric string
            // identifier, followed by four flags; Extension is the only entry built with a codec,
            // KeyValueCodec.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(string), "attr_media_type", "6", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
            attrsInfo["ClientType"] = new AttributeInfo(typeof(InteractionClient), "attr_client_type", "0", false, false, true, false);
            attrsInfo["ClientName"] = new AttributeInfo(typeof(string), "attr_client_name", "1", false, false, true, false);
        }

        /// <summary>
        /// Constructor with mandatory parameters except proxy`s client ID.
        /// </summary>
        public RequestRegisterClientData(InteractionClient clientType, string clientName)
                : this()
        {
            // ProxyClientId, MediaType and Extension stay absent, so their getters return the
            // NullValues defaults until set.
            this.properties["ClientType"] = clientType;
            this.properties["ClientName"] = clientName;
        }

        /// <summary>
        /// Attribute ReferenceId
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                // For example, with no stored ReferenceId the getter returns
                // NullValues.GetDefault(typeof(int)) cast to int.
                if (this.properties.Contains("ReferenceId"))
                    return (int)this.properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ReferenceId"] = value;
            }
        }
        
        /// <summary>
        /// Attribute ProxyClientId
        /// </summary>
        public override int ProxyClientId
        {
            get
            {
                if (this.properties.Contains("ProxyClientId"))
                    return (int)this.properties["ProxyClientId"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                this.properties["ProxyClientId"] = value;
            }
        }

        /// <summary>
        /// Attribute MediaType
        /// </summary>
        public override string MediaType
        {
            get
            {
                if (this.properties.Contains("MediaType"))
                    return (string)this.properties["MediaType"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["MediaType"] = value;
            }
        }

        /// <summary>
        /// Attribute Extension
        /// </summary>
        public override KeyValueCollection Extension
        {
            get
            {
                // Extension is the only typed getter that consults the lazy parser, and it parses
                // only when nothing is stored yet, so a value assigned through the setter is never
                // replaced by parsed data.
                if (this.lazyParser.HasAttribute("Extension") && !this.properties.Contains("Extension"))
                    this.lazyParser.Parse("Extension");
                if (this.properties.Contains("Extension"))
                    return (KeyValueCollection)this.properties["Extension"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                this.properties["Extension"] = value;
            }
        }

        /// <summary>
        /// Attribute ClientType
        /// </summary>
        public override InteractionClient ClientType
        {
            get
            {
                if (this.properties.Contains("ClientType"))
                    return (InteractionClient)this.properties["ClientType"];
                return (InteractionClient)NullValues.GetDefault(typeof(InteractionClient));
            }
            set
            {
                this.properties["ClientType"] = value;
            }
        }

        /// <summary>
        /// Attribute ClientName
        /// </summary>
        public override string ClientName
        {
            get
            {
                if (this.properties.Contains("ClientName"))
                    return (string)this.properties["ClientName"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                this.properties["ClientName"] = value;
            }
        }

        public IDictionary Properties
        {
            get { return this.properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }
        #endregion

        #region IEndpointSupport implementation
        /// <summary>
        /// The getter reads base.Endpoint while the setter writes the end_point field directly.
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
        #endregion

        #region IProtocolDescriptionSupport implementation
        /// <summary>
        /// Stores the description in the inherited protocolDescr field.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }
        #endregion

        #region IUpdatableProtocolId implementation
        /// <summary>
        /// Stores the identifier in the inherited protId field.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }
        #endregion
        #region Custom packagers
        private ArrayList packagers;
        public IList CustomPackagers
        {
            get
            {
                return this.packagers;
            }
        }
        #endregion

        #region IReferenceable implementation
        /// <summary>
        /// Returns null rather than 0 when ReferenceId was never stored, letting callers tell an
        /// unset reference from a zero one.
        /// </summary>
        public object RetrieveReference()
        {
            if (!this.properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }
        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceId unchanged; a non-null value must
            // unbox to int, or the cast throws InvalidCastException.
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }
        #endregion

        #region IFieldNameSupport implementation
        public override object this [string name]
        {
            get
            {
                // Stored values win; only a missing name is handed to the lazy parser, and a name
                // neither stored nor parseable returns null from the dictionary lookup.
                if (this.properties.Contains(name))
                {
                    return this.properties[name];
                }
                if (this.lazyParser.HasAttribute(name))
                {
                    this.lazyParser.Parse(name);
                }
                return this.properties[name];
            }
            set
            {
                // Each known name is cast to its declared type, so a value of the wrong type
                // throws InvalidCastException and a null for ReferenceId or ProxyClientId fails on
                // unboxing; names not listed here are ignored without error.
                if (string.Compare(name, "ReferenceId") == 0) { this.properties[name] = (int)value; }
                else if (string.Compare(name, "ProxyClientId") == 0) { this.properties[name] = (int)value; }
                else if (string.Compare(name, "MediaType") == 0) { this.properties[name] = (string)value; }
                else if (string.Compare(name, "Extension") == 0) { this.properties[name] = (KeyValueCollection)value; }
                else if (string.Compare(name, "ClientType") == 0) { this.properties[name] = (InteractionClient)value; }
                else if (string.Compare(name, "ClientName") == 0) { this.properties[name] = (string)value; }
            }
        }
        #endregion
        #region IFieldNameSupport contains
        public override bool Contains(string name)
        {
            // Reports an attribute that the parser could supply without parsing it, so Contains
            // can be true before the value is in the dictionary.
            return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
        }
        #endregion
        #region ToString
        public override string ToString(bool hide, bool truncate)
        {
            // Formatting, including the hide and truncate options, is left to ToStringHelper.
            return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
    }
}
