/*
 * Holds the fields of a request that starts a subscription: a request id and a key-value
 * subscription collection, kept in a per-instance dictionary keyed by field name. A static table,
 * filled once in the static constructor, maps each field name to its type and wire attribute. Each
 * constructor chains to the parameterless one, which builds a lazy parser bound to this instance.
 * The Subscription getter and the indexer ask that parser to decode a received attribute into the
 * dictionary the first time a missing field is read. Contains and ToString work from the same
 * dictionary and parser.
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
    /// <summary>
    /// Request to start a subscription; it has the same fields and wire attributes as the
    /// unregister request and differs only in its base type.
    /// </summary>
    [Serializable]

    sealed class RequestRegisterNotificationData : RequestRegisterNotification, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by every instance and exposed through AttrsInfo; it has exactly two entries,
        /// ReferenceId and Subscription.
        /// </summary>
        static readonly Hashtable attrsInfo;

        readonly CodecLazyParser lazyParser;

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
        /// A field counts as set when its key is present, whatever the value, so storing null still
        /// marks it as set.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestRegisterNotificationData()
        {
            // Because the other constructor chains here through this(), lazyParser is assigned
            // before any field can be read.
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// The collection is kept by reference, not copied.
        /// </summary>
        public RequestRegisterNotificationData(Torravan.Platform.Commons.Collections.KeyValueCollection subscription)
            : this()
        {
            properties["Subscription"] = subscription;
        }

        static RequestRegisterNotificationData()
        {
            // The subscription is carried as a key-value collection attribute using KeyValueCodec.
            attrsInfo = new Hashtable();     attrsInfo["ReferenceId"] =  new  AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);     attrsInfo["Subscription"] =  new  CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "BATRCFG_SUBSCRIPTION", "43", false, false, true, false);

        }

        /// <summary>
        /// Unlike Subscription, this getter never consults the parser and reads only the
        /// dictionary.
        /// </summary>
        public sealed override int ReferenceId
        {
            get
            {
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
                // A local assignment takes priority; the wire value is decoded only when nothing
                // is stored.
                if (lazyParser.HasAttribute("Subscription") && !properties.Contains("Subscription"))
                {
                    lazyParser.Parse("Subscription");
                }

                // After a parse, the key is present only if the parser wrote it; otherwise the
                // default below is returned.
                if (properties.Contains("Subscription"))
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Subscription"];

                // Returns the null default when the subscription is neither stored nor received.
                return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
            set
            {
                // Assigning null stores the key, so later reads return null and the received wire
                // value is no longer decoded.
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

        Endpoint IEndpointSupport.Endpoint
        {
            // The getter reads the inherited Endpoint property, while the setter writes the
            // inherited end_point field directly.
            get { return Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Because of new, this method hides the inherited member, so the version that runs depends
        /// on the static type used for the call.
        /// </summary>
        public new void  SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        public new void  SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList  CustomPackagers
        {
            get
            {
                // The list is created on the first read and the same instance is returned
                // afterwards.
                if (packagers == null)
                    packagers = new System.Collections.ArrayList();

                return packagers;
            }
        }

        /// <summary>
        /// Null means the request id was never set.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// A null argument leaves the stored id unchanged; a boxed int, such as one returned by
        /// RetrieveReference, is stored as is. Any other type throws on the unboxing cast.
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
                // Decoding happens once per name, and its result stays in the dictionary for later
                // reads.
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
                // Only the two known names are stored; a cast failure throws instead of storing a
                // wrongly typed value.
                if (string.Compare(name, "ReferenceId") == 0) {
                    properties[name] = (int) value;
                }
                else                                             if (string.Compare(name, "Subscription") == 0) {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                }
                
            }
        }

        /// <summary>
        /// This is true for an attribute that was received but not yet decoded, so a field can
        /// count as present before anything has been stored for it.
        /// </summary>
        public sealed override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Formatting is delegated to the shared helper, which receives this object along with both
        /// flags unchanged.
        /// </summary>
        public sealed override string ToString(bool hide, bool truncate)
        {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
