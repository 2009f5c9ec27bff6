using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Requests
{
    /// <summary>
    /// Implementation of RequestGetStatistics with data.
    /// </summary>
    [Serializable]
    internal sealed class RequestGetStatisticsData : RequestGetStatistics, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Attributes information.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        #region Fields

        /// <summary>
        /// Created in every constructor and handed this instance, so attributes still held in
        /// encoded form can be decoded later into the properties dictionary on first read.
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

        /// <summary>
        /// Resolves enum values through the callback protocol's own description table, so text
        /// output names values as this protocol defines them.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return CallbackEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Backed data dictionary. It contains all attributes.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// RequestGetStatisticsData constructor.
        /// </summary>
        public RequestGetStatisticsData()
        {
            // The other constructor chains here through this(), so the parser exists before any
            // property setter runs.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// RequestGetStatisticsData constructor.
        /// </summary>
        /// <param name="requestId">Specifies the ID of the request to be updated or cleared. Typically, one of the special ID values:
        /// All ("All"), IR ("IR"), or NoIR ("NoIR").</param>
        /// <param name="contact">Specifies to which it is necessary to return statistics.</param>
        /// <param name="userData">Specifies the KVList. For statistics that have not been done yet (for example, EWT), the media server will calculate the value and return it with the statistics.</param>
        public RequestGetStatisticsData(String requestId, string contact, KeyValueCollection userData)
            : this()
        {
            this.RequestId = requestId;
            this.Contact = contact;
            this.UserData = userData;
        }

        /// <summary>
        /// Runs once per type, before first use; the table maps each attribute name to its type,
        /// wire name and codec, and is shared by every instance.
        /// </summary>
        static RequestGetStatisticsData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
            attrsInfo["RequestId"] = new AttributeInfo(typeof(string), "RequestId", "reqid", false, false, true, false);
            attrsInfo["Contact"] = new AttributeInfo(typeof(string), "Contact", "contact", false, false, true, false);
            // UserData alone carries a codec here, and it is the only attribute this class decodes
            // lazily.
            attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "kvlist", false, false, true, false);
        } // RequestGetStatisticsData()

        /// <summary>
        /// Get value of ReferenceId.
        /// ID of the invoked method that was previously delivered with TGetStatistics; sent in TStatisticsResult.
        /// </summary>
        public override int ReferenceId 
        {
            get
            {
                // An attribute that was never set reads as the type's null default, not as an
                // error; use Contains to tell unset from a stored default.
                if (properties.Contains("ReferenceId")) return (int)properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["ReferenceId"] = value;
            }
        }
        /// <summary>
        /// Get value of RequestId.
        /// </summary>
        public override string RequestId 
        {
            get
            {
                if (properties.Contains("RequestId")) return (string)properties["RequestId"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["RequestId"] = value;
            }
        }
        /// <summary>
        /// Get value of Contact.
        /// </summary>
        public override string Contact 
        {
            get
            {
                if (properties.Contains("Contact")) return (string)properties["Contact"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["Contact"] = value;
            }
        }
        /// <summary>
        /// Get value of UserData.
        /// </summary>
        public override KeyValueCollection UserData 
        {
            get
            {
                // Decodes only once: after Parse stores the value, the Contains check skips the
                // parser on later reads, and a value set directly is never overwritten by the
                // encoded form.
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) lazyParser.Parse("UserData");
                if (properties.Contains("UserData")) return (KeyValueCollection)properties["UserData"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }

            set
            {
                properties["UserData"] = value;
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
                // Reads go to the base class while writes assign its field directly, so the setter
                // is reachable only through the interface.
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
            // Returns null rather than the int default so that an unset reference differs from a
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
            // A null reference leaves the current ReferenceId unchanged; a non-int value throws on
            // the cast.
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

                // Decodes a still-encoded attribute before the final lookup; an unknown name falls
                // through and reads as null from the dictionary.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                return properties[name];
            }

            set 
            {
                // Each known name is cast to its declared type, so a wrong value type throws
                // InvalidCastException; a name not listed here is silently ignored and nothing is
                // stored.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "RequestId") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Contact") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
            }
        }

        public override bool Contains(string name) 
        {
            // Counts an attribute that is still encoded as present, so this can be true while
            // Properties lacks the key.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
