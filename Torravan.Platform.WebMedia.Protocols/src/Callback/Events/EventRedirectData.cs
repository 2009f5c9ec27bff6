using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Events
{
    /// <summary>
    /// Implementation of EventRedirect with data.
    /// </summary>
    [Serializable]
    internal sealed class EventRedirectData : EventRedirect, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Attributes information.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        #region Fields

        /// <summary>
        /// Created in every constructor so encoded attributes can be decoded on demand; this class
        /// has no lazily read property of its own, but the indexer still consults it.
        /// </summary>
        readonly CodecLazyParser lazyParser;

        #endregion
        #region Properties
        /// <summary>
        /// Get the LazyParser.
        /// </summary>
        /// <value>Value of <see cref="CodecLazyParser"/>lazyParser.</value>
        public CodecLazyParser LazyParser => lazyParser;

        #endregion

        public string GetEnumDescription(Type enumType, int val)
        {
            return CallbackEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Backed data dictionary. It contains all attributes.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// EventRedirectData constructor.
        /// </summary>
        public EventRedirectData()
        {
            // The host and port constructor chains here, so the parser exists before the setters
            // run.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// EventRedirectData constructor.
        /// </summary>
        /// <param name="host">Specifies the new media server host.</param>
        /// <param name="port">Specifies the new media server port.</param>
        public EventRedirectData(String host, int port)
            : this()
        {
            this.Host = host;
            this.Port = port;
        }

        /// <summary>
        /// Runs once per type; maps each attribute to its type and wire name, shared by all
        /// instances. No attribute here has a codec.
        /// </summary>
        static EventRedirectData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
            attrsInfo["Host"] = new AttributeInfo(typeof(string), "Host", "host", false, false, true, false);
            attrsInfo["Port"] = new AttributeInfo(typeof(int), "Port", "port", false, false, true, false);
        } // EventRedirectData()
                
        /// <summary>
        /// Get value of ReferenceId.
        /// </summary>
        public override int ReferenceId 
        {
            get
            {
                if (properties.Contains("ReferenceId")) return (int)properties["ReferenceId"];
                // An unset Port or ReferenceId reads as the int default, so a stored zero and an
                // absent value look the same through these properties.
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["ReferenceId"] = value;
            }
        }
        /// <summary>
        /// Get value of Host.
        /// </summary>
        public override string Host 
        {
            get
            {
                if (properties.Contains("Host")) return (string)properties["Host"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["Host"] = value;
            }
        }
        /// <summary>
        /// Get value of Port.
        /// </summary>
        public override int Port 
        {
            get
            {
                if (properties.Contains("Port")) return (int)properties["Port"];
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["Port"] = value;
            }
        }
        /// <summary>
        /// Get values of the message's attributes.
        /// </summary>
        /// <value>Value of the message attributes.</value>
        public IDictionary Properties => properties;

        /// <summary>
        /// Get information about attrubutes.
        /// </summary>
        /// <value>Value of the message attributes information.</value>
        public IDictionary AttrsInfo => attrsInfo;

        /// <summary>
        /// Get/set reference to endpoint.
        /// </summary>
        /// <value>Value of implicit <see cref="Endpoint"/>.</value>
        Endpoint IEndpointSupport.Endpoint {
            get {
                // Reads come from the base class, writes go to its field directly.
                return base.Endpoint;
            }
            set {
                end_point = value;
            }
        }
        /// <summary>
        /// Set protocol description.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd) => protocolDescr = pd;        

        public void SetProtocolId(int prot_id) => protId = prot_id;

        #region Packaging

        /// <summary>
        /// Custom codec.
        /// </summary>
        private ArrayList packagers;

        /// <summary>
        /// Get the list of the custom codecs.
        /// </summary>
        /// <value>This list contains any additional codecs (for packager routines) that are applied to this object.
        /// To supply them, the application must create the codec (derived from FieldCodec), and put it into the end of this list.</value>
        public IList CustomPackagers => packagers;

        #endregion

        /// <summary>
        /// IReferenceable implementation.
        /// </summary>
        /// <returns>Implicit reference value</returns>
        public object RetrieveReference()
        {
            // Returns null when no ReferenceId was stored, so an unset reference differs from a
            // stored zero.
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// Updates reference.
        /// </summary>
        /// <param name="reference">Implicit reference value</param>
        public void UpdateReference(object reference)
        {
            // A null reference is ignored and leaves the stored value as it was.
            if (reference == null)
                return;

            ReferenceId = (int)reference;
        }


        /// <summary>
        /// Get or set attribute's value by name.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <returns>Attribute value</returns>
        public override object this[string name] 
        {
            get 
            {
                if (properties.Contains(name))
                    return properties[name];

                // Decodes an encoded attribute before the final lookup; unknown names read as
                // null.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                return properties[name];
            }

            set 
            {
                // Known names are cast to their declared type and throw on a mismatch; any other
                // name is ignored without storing.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "Host") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Port") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
            }
        }

        public override bool Contains(string name) 
        {
            // True for attributes still encoded, even before they appear in Properties.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
