using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Routing.Protocols.CustomServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Torravan.Platform.Routing.Protocols.CustomServer.Events
{
    /// <summary>
    /// Message type that keeps its fields in a name-keyed dictionary and fills missing ones on
    /// demand from the lazy parser. The keys used here must match the keys of the static attribute
    /// table, or reads and writes miss each other.
    /// </summary>
    [Serializable]
    internal
        sealed
            class EventInfoData : EventInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId,
                                  IReferenceable
    {
        /// <summary>
        /// The static attribute info table
        /// </summary>
        private
            readonly
        static
            Hashtable
            attrsInfo;

        /// <summary>
        /// The lazy parser
        /// </summary>
        private
            readonly
            CodecLazyParser
            lazyParser;

        /// <summary>
        /// Contains the custom packagers
        /// </summary>
        private
            ArrayList packagers;

        /// <summary>
        /// Gets the lazy parser.
        /// </summary>
        /// <value>The lazy parser.</value>
        public
            CodecLazyParser
            LazyParser
        {
            // Exposed so codec code can reach the parser bound to this instance.
            get
            {
                return lazyParser;
            }
        }

        /// <summary>
        /// Returns a description of the given value of the enumeration
        /// </summary>
        public string GetEnumDescription(System.Type enumType, int val)
        {
            // Delegates to the shared description table; for the enums it knows, that table
            // returns an empty string for every value.
            return CustomServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Container contains all properties for the current message
        /// </summary>
        private
            readonly
            IDictionary
            properties =
                new
                    HybridDictionary();

        /// <summary>
        /// Initializes a new instance of the  class.
        /// </summary>
        public
            EventInfoData()
        {
            // The parser is bound to this instance, so each message parses only its own
            // attributes.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the  class.
        /// </summary>
        /// <param name="clientNumber">The client number.</param>
        /// <param name="message">The message.</param>
        /// <param name="errorCode">The error code.</param>
        public
            EventInfoData(int
                              clientNumber,
                          string
                              message,
                          ErrorCode
                              errorCode) : this()
        {
            // Only the fields passed in are stored; ReferenceId stays absent until set, so
            // RetrieveReference returns null for a message built this way.
            properties["ClientNumber"] = clientNumber;
            properties["Message"] = message;
            properties["ErrorCode"] = errorCode;
        }

        /// <summary>
        /// Initializes the <see cref="EventInfoData"/> class.
        /// </summary>
        static
            EventInfoData()
        {
            attrsInfo = new Hashtable();
            // Each entry maps a property key to its value type and wire name; the four keys here
            // are the only names the indexer setter accepts.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "C_refID", "1", false, false, true, false);
            attrsInfo["ClientNumber"] = new AttributeInfo(typeof(int), "C_client_number", "6", false, false, true, false);
            attrsInfo["Message"] = new AttributeInfo(typeof(string), "C_Message", "5", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(ErrorCode), "C_ErrorCode", "3", false, false, true, false);
        }

        /// <summary>
        /// Unique invoke identifier. (REQUIRED)
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                // An absent key yields the registered default rather than throwing, so a read
                // cannot tell "missing" from "default"; use Contains for that.
                return
                    (properties.Contains("ReferenceId")) ?
                        (int)
                            properties["ReferenceId"]
                        :
                            (int)
                                NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        /// <summary>
        /// The client number (REQUIRED)
        /// </summary>
        public override int ClientNumber
        {
            get
            {
                return
                    (properties.Contains("ClientNumber")) ?
                        (int)
                            properties["ClientNumber"]
                        :
                            (int)
                                NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientNumber"] = value;
            }
        }
        /// <summary>
        /// This field may be used to encode a text string to be displayed by the T-Server administrator. (REQUIRED)
        /// </summary>
        public override string Message
        {
            get
            {
                // For a string field, the fallback is whatever NullValues gives for string.
                return
                    (properties.Contains("Message")) ?
                        (string)
                            properties["Message"]
                        :
                            (string)
                                NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Message"] = value;
            }
        }
        /// <summary>
        /// Error Code. (REQUIRED)
        /// </summary>
        public override ErrorCode ErrorCode
        {
            get
            {
                return
                    (properties.Contains("ErrorCode")) ?
                        (ErrorCode)
                            properties["ErrorCode"]
                        :
                            (ErrorCode)
                                NullValues.GetDefault(typeof(ErrorCode));
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <value>The properties.</value>
        public
            IDictionary
            Properties
        {
            get
            {
                return properties;
            }
        }
        /// <summary>
        /// Gets the info about attributes of current message.
        /// </summary>
        /// <value>The attrs info.</value>
        public
            IDictionary
            AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }

        #region IEndpointSupport implementation
        /// <summary>
        /// Gets or sets the endpoint.
        /// </summary>
        /// <value>The endpoint.</value>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // The getter reads the public Endpoint, but the setter writes the backing field
                // directly.
                return this.Endpoint;
            }
            set
            {
                this.end_point = value;
            }
        }
        #endregion

        #region IProtocolDescriptionSupport impklementation
        /// <summary>
        /// Sets the protocol description.
        /// </summary>
        /// <param name="pd">The pd.</param>
        public

        void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }
        #endregion

        #region IUpdatableProtocolId implementation
        /// <summary>
        /// Sets the protocol id.
        /// </summary>
        /// <param name="prot_id">The prot_id.</param>
        public

        void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }
        #endregion

        /// <summary>
        /// The list of packagers, implicitly denends from context.
        /// Note that if there is no any custom encoders was written,
        /// this property returns null.
        /// </summary>
        public
            IList
            CustomPackagers
        {
            get
            {
                // Nothing in this class assigns packagers, so this returns null unless it is set
                // elsewhere.
                return packagers;
            }
        }

        #region IReferenceable implementation

        /// <summary>
        /// Retrieves the reference. See <see cref="ReferenceId"/> property
        /// </summary>
        /// <returns>value of ReferenceId property</returns>
        public object
            RetrieveReference()
        {
            // Returns null for a missing id instead of the int default, so callers can tell an
            // unset reference apart from a real value.
            if (!properties.Contains("ReferenceId"))
            {
                return
                    null;
            }

            return
                ReferenceId;
        }

        /// <summary>
        /// Updates the reference. See <see cref="ReferenceId"/> property
        /// </summary>
        /// <param name="reference">The new value to be assigned to ReferenceId property</param>
        public void UpdateReference(object reference)
        {
            // A null reference is ignored, leaving any existing id unchanged; a non-int object
            // throws InvalidCastException on the unboxing cast.
            if (reference == null)
            {
                return;
            }

            ReferenceId = (int)reference;
        }

        #endregion

        /// <summary>
        /// Gets or sets the <see cref="System.Object"/> with the specified name.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Values already stored take precedence, so a later parse never overwrites a value
                // set through a property.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                // The parser is asked for the value only when the name is in its pending
                // attributes; the final read returns null for an unknown name.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Ordinal comparison against each known key; each cast throws on a value of the
                // wrong type, so the dictionary only ever holds correctly typed values.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "ClientNumber") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Message") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (ErrorCode)value;
                    return;
                }
                // Unknown names are dropped without error.
                return;
            }
        }

        /// <summary>
        /// Determines whether the specified property is present.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if contains the specified name; otherwise, <c>false</c>.
        /// </returns>
        public override bool Contains(string name)
        {
            // True when the value is stored or still waiting in the parser, so Contains can be
            // true before the value has been parsed.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
