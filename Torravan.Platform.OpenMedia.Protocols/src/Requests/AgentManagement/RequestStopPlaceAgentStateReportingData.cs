/*
 * Carries the fields of a request to stop agent-state reporting for a place: `ReferenceId`,
 * `ProxyClientId`, `PlaceId`, `TenantId` and `Extension`. They live in a per-instance dictionary
 * described by a static attribute table. Only `Extension` and the indexer fall back to the
 * `CodecLazyParser` for values not yet decoded. The scalar properties read the dictionary alone
 * and return `NullValues` defaults when a key is missing. The parameterless constructor must
 * create the parser, which is why the other two constructors chain to it.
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
    internal sealed class RequestStopPlaceAgentStateReportingData : RequestStopPlaceAgentStateReporting, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Filled once in the static constructor and shared by every instance; `AttrsInfo` returns
        /// this same table, so its keys must stay in step with the property keys used below.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Consulted only by `Extension`, `Contains` and the indexer getter; the other properties
        /// never trigger decoding.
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
        /// `HybridDictionary` keeps the few keys in a list and switches to a hashtable if they
        /// grow. A missing key means "unset", not zero or null.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        public RequestStopPlaceAgentStateReportingData()
        {
            // Passes this object as `IDataSupport`, so the parser can reach `Properties` and
            // `AttrsInfo` through it.
            lazyParser = new CodecLazyParser((IDataSupport)this);
        }

        public RequestStopPlaceAgentStateReportingData(int proxyClientId, string placeId, int tenantId, KeyValueCollection extension)
            : this()
        {
            // All four values are stored even when null or 0, so each later reads back as given
            // rather than as a `NullValues` default.
            properties["ProxyClientId"] = proxyClientId;
            properties["PlaceId"] = placeId;
            properties["TenantId"] = tenantId;
            properties["Extension"] = extension;
        }
        static RequestStopPlaceAgentStateReportingData()
        {
            attrsInfo = new Hashtable();

            // `PlaceId` is the only string-typed entry here; `TenantId`, `ProxyClientId` and
            // `ReferenceId` are Int32, and `Extension` uses `KeyValueCodec`.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["PlaceId"] = new AttributeInfo(typeof(String), "attr_place_id", "11", false, false, true, false);
            attrsInfo["TenantId"] = new AttributeInfo(typeof(Int32), "attr_tenant_id", "12", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
        }

        public RequestStopPlaceAgentStateReportingData(string placeId)
            : this()
        {
            // Leaves `ProxyClientId`, `TenantId` and `Extension` unset; `Extension` may still come
            // from the lazy parser later.
            properties["PlaceId"] = placeId;
        }

        
        /// <summary>
        /// Unlike `Extension`, this getter never asks the parser, so an id not yet in the
        /// dictionary reads as the int default.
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
        /// A stored null and a missing key both come back as null-like only if `NullValues` gives
        /// null for string; presence can be checked with `Contains`.
        /// </summary>
        public override string PlaceId {
            get {
                if(properties.Contains("PlaceId"))
                    return (string)properties["PlaceId"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set {
                properties["PlaceId"] = value;
            }
        }
        
        
        /// <summary>
        /// A missing key yields the `NullValues` int default, which cannot be told apart from a
        /// stored value equal to it.
        /// </summary>
        public override int TenantId {
            get {
                if(properties.Contains("TenantId"))
                    return (int)properties["TenantId"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set {
                properties["TenantId"] = value;
            }
        }
        
        
        /// <summary>
        /// Parses only when the parser has `Extension` and the dictionary lacks it; once stored,
        /// later reads skip the parser.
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
        /// Reads through `base.Endpoint` but sets the base field `end_point`, bypassing any setter
        /// the base might define.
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
        /// Gives null when no `ReferenceId` key exists, so an explicit 0 still counts as a
        /// reference.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;
            return ReferenceId;
        }

        /// <summary>
        /// A null argument leaves the request as it was, while a boxed non-int value throws on the
        /// cast.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
                return;
            ReferenceId = (int)reference;
        }

        /// <summary>
        /// A stored value is returned first. Otherwise a known encoded attribute is parsed, and an
        /// unknown name returns null from the dictionary.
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
            
            // Each known name is checked with an ordinal `string.Compare`, so "placeid" is not
            // matched and is dropped like any other unlisted name.
            set {
                if (string.Compare(name, "ReferenceId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "ProxyClientId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "PlaceId") == 0)
                    properties[name] = (String)value;
                else if (string.Compare(name, "TenantId") == 0)
                    properties[name] = (Int32)value;
                else if (string.Compare(name, "Extension") == 0)
                    properties[name] = (KeyValueCollection)value;
            }
        }        

        /// <summary>
        /// Counts an attribute as present while it is still encoded, so this can be true before any
        /// getter has parsed it.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Formatting is delegated to `ToStringHelper`, which receives this object and both flags
        /// unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }        
    }
}
