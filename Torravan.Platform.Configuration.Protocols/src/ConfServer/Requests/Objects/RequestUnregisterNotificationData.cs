/*
 * Carries an unregister-notification request as a dictionary of attribute values keyed by name,
 * described by a static table of attribute metadata shared by all instances. The subscription is a
 * KeyValueCollection registered with a codec. Its typed getter, like the indexer, asks the
 * CodecLazyParser to parse the entry into the dictionary before reading it. The reference id is a
 * plain int kept in the same dictionary and exposed through IReferenceable. Endpoint and protocol
 * setters write fields owned by the base request.
 */
using System;
using System.Collections;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Platform.Configuration.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

 
 
namespace  Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
    using System;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Configuration.Protocols.ConfServer;
    using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
    [Serializable]

    sealed class RequestUnregisterNotificationData : RequestUnregisterNotification, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Built once in the static constructor. Its keys must match the strings used by the
        /// property accessors and the indexer.
        /// </summary>
        static readonly Hashtable attrsInfo;

        readonly CodecLazyParser lazyParser;

        /// <summary>
        /// Created on first read of CustomPackagers.
        /// </summary>
        ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Single store for every attribute value. Missing keys mean unset, and getters then fall
        /// back to NullValues defaults.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestUnregisterNotificationData()
        {
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// Runs the parameterless constructor first, so lazyParser is ready before Subscription is
        /// stored.
        /// </summary>
        public RequestUnregisterNotificationData(Torravan.Platform.Commons.Collections.KeyValueCollection subscription)
            : this()
        {
            properties["Subscription"] = subscription;
        }

        static RequestUnregisterNotificationData()
        {
            // Subscription is registered through CodecAttributeInfo with KeyValueCodec, while
            // ReferenceId uses a plain AttributeInfo.
            attrsInfo = new Hashtable();     attrsInfo["ReferenceId"] =  new  AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);     attrsInfo["Subscription"] =  new  CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "BATRCFG_SUBSCRIPTION", "43", false, false, true, false);

        }

        public sealed override int ReferenceId
        {
            get
            {
                // Does not consult the lazy parser. An absent key yields the NullValues default
                // for int.
                if (properties.Contains("ReferenceId"))
                    return (int) properties["ReferenceId"];

                return (int) NullValues.GetDefault(typeof (int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        public sealed override Torravan.Platform.Commons.Collections.KeyValueCollection Subscription
        {
            get
            {
                // Both checks are needed: a value already in the dictionary, whether set directly
                // or parsed earlier, is never reparsed or overwritten. If parsing stores nothing,
                // the code falls through to the default.
                if (lazyParser.HasAttribute("Subscription") && !properties.Contains("Subscription"))
                {
                    lazyParser.Parse("Subscription");
                }

                if (properties.Contains("Subscription"))
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Subscription"];

                return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
            set
            {
                properties["Subscription"] = value;
            }
        }

        public IDictionary  Properties
        {
            get { return properties; }
        }
        public IDictionary  AttrsInfo
        {
            get { return attrsInfo; }
        }

        /// <summary>
        /// The getter reads the base Endpoint property, while the setter writes the base field
        /// end_point directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        public new void  SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        /// <summary>
        /// Declared new, so this hides the base method and assigns the base protId field.
        /// </summary>
        public new void  SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList  CustomPackagers
        {
            get
            {
                if (packagers == null)
                    packagers = new System.Collections.ArrayList();

                return packagers;
            }
        }

        /// <summary>
        /// Yields null when the id was never stored, and the boxed int otherwise.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// Null is ignored. Any boxed non-int value throws at the cast.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
                return;

            ReferenceId = (int)reference;
        }

        public sealed override object  this[string name]
        {
            get
            {
                // Lazily parses a name the dictionary lacks but the parser holds. A name unknown
                // to both returns null.
                if (properties.Contains(name))
                    return properties[name];

                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                return properties[name];
            }
            set
            {
                // Unknown names are dropped without error. A value of the wrong type for either
                // known name throws at its cast.
                if (string.Compare(name, "ReferenceId") == 0) {
                    properties[name] = (int) value;
                }
                else                                             if (string.Compare(name, "Subscription") == 0) {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                }
                
            }
        }

        public sealed override bool Contains(string name)
        {
            // Counts pending lazy attributes as present even before they are parsed.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public sealed override string ToString(bool hide, bool truncate)
        {
            // Formatting is left to ToStringHelper, which receives the hide and truncate flags
            // unchanged.
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
