/*
 * Holds the fields of an agent-state reporting request in a per-instance dictionary, keyed by the
 * same names as the static `attrsInfo` table. That table gives each attribute a type, a name and
 * an id string. The constructors write values straight into the dictionary. Values still held by
 * the `CodecLazyParser` are decoded on first read. `TenantList`, `Extension` and the indexer call
 * `Parse` only when the parser has the attribute and the dictionary does not. `ReferenceId` is
 * exposed through `RetrieveReference` and `UpdateReference` for reference tracking.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	using Events = Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

    [System.Serializable]
    internal sealed class RequestStartPlaceAgentStateReportingAllData : RequestStartPlaceAgentStateReportingAll, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; its keys must match
        /// the strings used in the properties dictionary and the indexer setter, and `AttrsInfo`
        /// hands it out as is.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Built over this object in the parameterless constructor; the getters read the dictionary
        /// again after calling `Parse`, so a decoded value is only seen if it ends up in
        /// `properties`.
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
        /// A key is present only once it is set or parsed, so presence is what separates "unset"
        /// from a stored 0 or null.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        public RequestStartPlaceAgentStateReportingAllData()
        {
            // Every other constructor chains here with `: this()`, so the parser exists before any
            // getter can call `HasAttribute` or `Parse`.
            lazyParser = new CodecLazyParser((IDataSupport)this);
        }

        public RequestStartPlaceAgentStateReportingAllData(int proxyClientId, KeyValueCollection tenantList, KeyValueCollection extension)
            : this()
        {
            // Passing a null `tenantList` still stores the key, so `Contains("TenantList")` is
            // true and the getter returns null without parsing.
            properties["ProxyClientId"] = proxyClientId;
            properties["TenantList"] = tenantList;
            properties["Extension"] = extension;
        }
        static RequestStartPlaceAgentStateReportingAllData()
        {
            attrsInfo = new Hashtable();

            // Runs once, before the first instance or static member is used; each entry pairs a
            // value type with an attribute name and an id string.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["TenantList"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_tenant_list", "50", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
        }

        public RequestStartPlaceAgentStateReportingAllData(KeyValueCollection tenantList)
            : this()
        {
            // Only `TenantList` is stored here, so `ProxyClientId` reads back as the `NullValues`
            // default until set.
            properties["TenantList"] = tenantList;
        }

        
        /// <summary>
        /// Reads the dictionary only and never consults the lazy parser, unlike the collection
        /// properties below.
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
        /// Decodes at most once: after `Parse` stores the value, the `Contains` check skips parsing
        /// on later reads.
        /// </summary>
        public override KeyValueCollection TenantList {
            get {
                if (lazyParser.HasAttribute("TenantList") && !properties.Contains("TenantList"))
                    lazyParser.Parse("TenantList");
                
                if(properties.Contains("TenantList"))
                    return (KeyValueCollection)properties["TenantList"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set {
                properties["TenantList"] = value;
            }
        }
        
        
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
        /// Implemented explicitly: the getter goes through `base.Endpoint`, while the setter writes
        /// the base field `end_point` directly.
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
        /// Returns null rather than the default int when no id is stored, so callers can tell
        /// "unset" from an id of 0.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;
            return ReferenceId;
        }

        /// <summary>
        /// A null reference leaves the stored id untouched; a boxed value that is not an int throws
        /// `InvalidCastException` on unboxing.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
                return;
            ReferenceId = (int)reference;
        }

        /// <summary>
        /// Order matters: a stored value wins, then a still-encoded attribute is parsed, and a name
        /// known to neither returns null from the dictionary.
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
            
            // The casts reject mismatched types, for example a boxed long for `ProxyClientId`
            // throws, and null there throws on unboxing. Names not listed are silently ignored.
            set {
                if (string.Compare(name, "ReferenceId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "ProxyClientId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "TenantList") == 0)
                    properties[name] = (KeyValueCollection)value;
                else if (string.Compare(name, "Extension") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }        

        /// <summary>
        /// True for attributes that are stored or still encoded, without decoding anything.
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
