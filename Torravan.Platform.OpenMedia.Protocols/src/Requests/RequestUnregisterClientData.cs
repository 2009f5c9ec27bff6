/*
 * Represents a request to unregister a client, holding only `ReferenceId`, `ProxyClientId` and
 * `Extension` in a per-instance dictionary. A static attribute table gives each key its type, name
 * and id string. Values set through constructors, properties or the indexer go straight into the
 * dictionary. `Extension` and the indexer decode not-yet-parsed attributes through the
 * `CodecLazyParser`.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests
{
	using Events = Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

    [System.Serializable]
    internal sealed class RequestUnregisterClientData : RequestUnregisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Holds three entries, each written once in the static constructor; the indexer setter
        /// accepts exactly these three names.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Created per instance over this object; `Contains` and the `Extension` getter depend on
        /// it being non-null.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser {
            get {
                return this.lazyParser;
            }
        }

        private ArrayList packagers = null;
        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// The dictionary is the single store for all attribute values; `Properties` exposes it
        /// directly, so writes through that property skip the type casts in the indexer.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        public RequestUnregisterClientData()
        {
            // The second constructor chains here, so both paths create the parser before the
            // dictionary is touched.
            lazyParser = new CodecLazyParser((IDataSupport)this);
        }

        public RequestUnregisterClientData(int proxyClientId, KeyValueCollection extension)
            : this()
        {
            // With `proxyClientId` 0 and `extension` null, both keys are still stored and
            // `Contains` reports them as present.
            properties["ProxyClientId"] = proxyClientId;
            properties["Extension"] = extension;
        }
        static RequestUnregisterClientData()
        {
            attrsInfo = new Hashtable();

            // All three entries carry the same flag values; only type, name and id string differ.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
        }

        
        /// <summary>
        /// Reads only the dictionary; `UpdateReference` and the indexer setter both write the same
        /// key.
        /// </summary>
        public override int ReferenceId {
            get {
                if(properties.Contains("ReferenceId"))
                    return (int)properties["ReferenceId"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set {
                properties["ReferenceId"] = value;
            }
        }
        
        
        public override int ProxyClientId {
            get {
                if(properties.Contains("ProxyClientId"))
                    return (int)properties["ProxyClientId"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set {
                properties["ProxyClientId"] = value;
            }
        }
        
        
        /// <summary>
        /// If the parser holds `Extension` but `Parse` does not store it, the getter falls through
        /// to the `NullValues` default.
        /// </summary>
        public override KeyValueCollection Extension {
            get {
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                    lazyParser.Parse("Extension");
                
                if(properties.Contains("Extension"))
                    return (KeyValueCollection)properties["Extension"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set {
                properties["Extension"] = value;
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

        /// <summary>
        /// The getter and setter work on base members: `base.Endpoint` on read and the `end_point`
        /// field on write.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint {
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }
        
        public IList CustomPackagers
        {
            get {
                return packagers;
            }
        }        

        /// <summary>
        /// Null signals "no reference yet"; otherwise the stored int is boxed and returned.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;
            return ReferenceId;
        }

        /// <summary>
        /// Ignores null so an empty reference leaves any stored id in place.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
                return;
            ReferenceId = (int)reference;
        }

        /// <summary>
        /// Unknown names are neither in the dictionary nor in the parser, so the final lookup
        /// returns null.
        /// </summary>
        public override object this[string name]
        {
            get {
                if(properties.Contains(name))
                    return properties[name];

                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                return properties[name];
            }
            
            // Assigning null to `ReferenceId` or `ProxyClientId` throws when unboxing, while null
            // for `Extension` is stored as a present key.
            set {
                if (string.Compare(name, "ReferenceId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "ProxyClientId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "Extension") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }        

        /// <summary>
        /// Does not parse, so it stays cheap even for encoded attributes.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }        
    }
}
