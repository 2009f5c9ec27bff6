/*
 * Keeps the fields of one request in a per-instance dictionary keyed by field name, filled through
 * the constructors, the typed properties or the string indexer. The two collection fields can also
 * arrive only in the raw message: the lazy parser, handed this instance at construction, looks the
 * field up in the shared static table, decodes it and writes the value back into the same
 * dictionary. After that, later reads find the stored key. Contains, the indexer and the typed
 * getters all check that dictionary first and the parser second. The interface setters at the end
 * write base-class fields for the protocol layer.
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

    /// <summary>
    /// The request to stop reporting for all places of the listed tenants. TenantList and Extension
    /// are decoded from the wire on first access.
    /// </summary>
    [System.Serializable]
    internal sealed class RequestStopPlaceAgentStateReportingAllData : RequestStopPlaceAgentStateReportingAll, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared field table. TenantList and Extension use the key-value codec and are the lazily
        /// parsed fields.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Created once per instance by the parameterless constructor, which every other
        /// constructor chains to, so it is never null when a getter runs.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser {
            get {
                return this.lazyParser;
            }
        }

        private ArrayList packagers = null;
        /// <summary>
        /// Delegates to the shared interaction-server lookup, so this request adds no enum text of
        /// its own.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Contains only fields that were set or already parsed. A missing key reads as the
        /// default.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        /// <summary>
        /// Passing this as IDataSupport lets the parser reach Properties and AttrsInfo, so parsed
        /// values land in the same dictionary the getters read.
        /// </summary>
        public RequestStopPlaceAgentStateReportingAllData()
        {
            lazyParser = new CodecLazyParser((IDataSupport)this);
        }

        /// <summary>
        /// Values are stored as given. A null collection still creates the key, so its getter
        /// returns null and never asks the parser for the wire value.
        /// </summary>
        public RequestStopPlaceAgentStateReportingAllData(int proxyClientId, KeyValueCollection tenantList, KeyValueCollection extension)
            : this()
        {
            properties["ProxyClientId"] = proxyClientId;
            properties["TenantList"] = tenantList;
            properties["Extension"] = extension;
        }
        /// <summary>
        /// Runs once per type before first use. ReferenceId is listed even though no constructor
        /// sets it, so it can still be found by name.
        /// </summary>
        static RequestStopPlaceAgentStateReportingAllData()
        {
            attrsInfo = new Hashtable();

            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
            attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
            attrsInfo["TenantList"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_tenant_list", "50", false, false, true, false);
            attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
        }

        /// <summary>
        /// Only TenantList is stored. ProxyClientId reads as 0, and Extension comes from the raw
        /// message or the default.
        /// </summary>
        public RequestStopPlaceAgentStateReportingAllData(KeyValueCollection tenantList)
            : this()
        {
            properties["TenantList"] = tenantList;
        }

        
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
        
        
        /// <summary>
        /// Unlike the collection getters, this never calls the parser. It returns only what is
        /// already stored, otherwise the int default.
        /// </summary>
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
        
        
        public override KeyValueCollection TenantList {
            get {
                // Parses once. A value already assigned through the setter wins over the raw
                // message, and that message is then never consulted for the field.
                if (lazyParser.HasAttribute("TenantList") && !properties.Contains("TenantList"))
                    lazyParser.Parse("TenantList");
                
                if(properties.Contains("TenantList"))
                    return (KeyValueCollection)properties["TenantList"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            // Overwrites any stored or parsed value. Once the key exists, the getter no longer
            // consults the raw message.
            set {
                properties["TenantList"] = value;
            }
        }
        
        
        /// <summary>
        /// Same once-only parse as TenantList. An Extension set beforehand takes precedence over
        /// the wire value.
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
        
        
        /// <summary>
        /// Returns the live dictionary rather than a copy, so writes through it bypass the
        /// indexer's name and type checks.
        /// </summary>
        public IDictionary Properties {
            get {
                return properties;
            }
        }
        
        
        /// <summary>
        /// The static table is shared by every instance, so a change made through it affects all of
        /// them.
        /// </summary>
        public IDictionary AttrsInfo {
            get {
                return attrsInfo;
            }
        }

        /// <summary>
        /// An explicit interface member, reachable only through a cast to IEndpointSupport.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint {
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Stores straight into the base field with no null check.
        /// </summary>
        public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        /// <summary>
        /// Overwrites the base protocol id.
        /// </summary>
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

        public object RetrieveReference()
        {
            // Null marks an unset reference, as distinct from a reference of 0.
            if (!properties.Contains("ReferenceId"))
                return null;
            // Boxes the int read through ReferenceId, so the result is never null once the key
            // exists.
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null argument is ignored rather than clearing the reference.
            if (reference == null)
                return;
            // The unboxing cast needs an exact boxed int. A boxed long, for example, throws
            // InvalidCastException.
            ReferenceId = (int)reference;
        }

        public override object this[string name]
        {
            get {
                if(properties.Contains(name))
                    return properties[name];

                // The parse stores into properties, so the read below sees the decoded value. A
                // name absent everywhere returns null.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                return properties[name];
            }
            
            set {
                // Ordinal, case-sensitive match. Other names are ignored, and a wrong value type
                // throws on the cast.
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
        /// A field explicitly stored as null still counts as contained, because only the key is
        /// checked.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Passes hide and truncate through unchanged to the shared helper.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }        
    }
}
