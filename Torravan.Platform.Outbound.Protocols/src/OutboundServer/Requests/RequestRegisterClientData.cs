/*
 * Carries a client registration request for the outbound server: a library protocol name, optional
 * request properties and a reference id, all kept in one keyed dictionary. That dictionary backs
 * the typed properties, the string indexer and the IDataSupport view. RequestProperties is decoded
 * on demand by the CodecLazyParser while it is still pending. The interface setters write the
 * endpoint, protocol description and protocol id fields inherited from the base request, and the
 * IReferenceable pair reads and writes ReferenceId.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
#pragma warning disable 1591
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
    [Serializable]
    internal sealed class RequestRegisterClientData : RequestRegisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        //
        //METADATA
        //
        private static readonly Hashtable attrsInfo;
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return OutboundServerEnumDescription.GetDescription(enumType, val);
        }

        //
        //PROPERTIES
        //
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestRegisterClientData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Both value constructors chain to the parameterless one, so the lazy parser always
        /// exists. Neither sets ReferenceId, so RetrieveReference returns null until one is
        /// assigned.
        /// </summary>
        public RequestRegisterClientData(string libraryProtocol, KeyValueCollection requestProperties)
            : this()
        {
            properties["LibraryProtocol"] = libraryProtocol;
            properties["RequestProperties"] = requestProperties;
        }

        static RequestRegisterClientData()
        {
            attrsInfo = new Hashtable();
            // There is one entry per dictionary key. Only RequestProperties carries a codec,
            // matching the only getter that calls the lazy parser.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7", false, false, true, false);
            attrsInfo["LibraryProtocol"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1", false, false, true, false);
            attrsInfo["RequestProperties"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false);
        }

        /// <summary>
        /// Unlike the two-argument form, this leaves RequestProperties out of the dictionary. Its
        /// getter then returns the NullValues default, and Contains reports false unless the parser
        /// holds the attribute.
        /// </summary>
        public RequestRegisterClientData(string libraryProtocol)
            : this()
        {
            properties["LibraryProtocol"] = libraryProtocol;
        }

        public override int ReferenceId
        {
            get
            {
                if (properties.Contains("ReferenceId")) {
                    return (int)properties["ReferenceId"];
                } 
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }

        public override string LibraryProtocol
        {
            get
            {
                if (properties.Contains("LibraryProtocol")) {
                    return (string)properties["LibraryProtocol"];
                } 
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set
            {
                properties["LibraryProtocol"] = value;
            }
        }

        public override KeyValueCollection RequestProperties
        {
            get
            {
                // Decodes once, and only if nothing was assigned locally; after that the stored
                // value is returned directly.
                if (lazyParser.HasAttribute("RequestProperties") && !properties.Contains("RequestProperties")) {
                    lazyParser.Parse("RequestProperties");
                }
                if (properties.Contains("RequestProperties")) {
                    return (KeyValueCollection)properties["RequestProperties"];
                } 
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set
            {
                properties["RequestProperties"] = value;
            }
        }

        // IDataSupport
        public IDictionary Properties
        {
            get
            {
                return properties;
            }
        }

        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }

        // IEndpointSupport
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // Reads use the Endpoint property, while writes set the end_point field directly.
                // This explicit implementation is reachable only through an IEndpointSupport
                // reference.
                return Endpoint;
            }
            
            set
            {
                end_point = value;
            }
        }

        // IProtocolDescriptionSupport
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Replaces the protocol description this request reports, storing the value exactly as
            // given.
            protocolDescr = pd;
        }

        // IUpdatableProtocolId
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }
        
        private ArrayList packagers;
        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }

        // IReferenceable
        public object RetrieveReference()
        {
            // Null, not 0, signals that no reference was set.
            if (!properties.Contains("ReferenceId")) {
                return null;
            }
            return ReferenceId;
        }
        
        public void UpdateReference(object reference)
        {
            // Null leaves ReferenceId unchanged; any other value must be a boxed int, or the cast
            // throws.
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }
        public override object this[string name]
        {
            get
            {
              // A stored value wins; otherwise a pending attribute is parsed, and an unknown name
              // yields null from the dictionary rather than an exception.
              if (properties.Contains(name))
              {
                return properties[name];
              }

              if (lazyParser.HasAttribute(name))
              {
                  lazyParser.Parse(name);
              }
                return properties[name];
            }
            set
            {
                // Matches the three known keys case-sensitively and casts the value to each key's
                // type. Any other name is dropped without storing anything, and a null value
                // throws for ReferenceId.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                }
                else if (string.Compare(name, "LibraryProtocol") == 0)
                {
                    properties[name] = (string)value;
                }
                else if (string.Compare(name, "RequestProperties") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Returns true for a value still held by the lazy parser, without decoding it.
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formats through ToStringHelper as an IMessage, passing hide and truncate unchanged.
            return ToStringHelper.ToString((IMessage)this, hide, truncate);
        }
    }
}
