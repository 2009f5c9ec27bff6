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
    /// Event reporting a successful open; it carries ReferenceId, ClientNumber and ErrorCode with
    /// the same lazy, dictionary-backed access.
    /// </summary>
    [Serializable]
    internal
        sealed
            class EventOpenOkData : EventOpenOk, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId,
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
            EventOpenOkData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the  class.
        /// </summary>
        /// <param name="clientNumber">The client number.</param>
        /// <param name="errorCode">The error code.</param>
        public
            EventOpenOkData(int
                                clientNumber,
                            ErrorCode
                                errorCode) : this()
        {
            // ReferenceId is not set here, so RetrieveReference stays null until an id is
            // assigned.
            properties["ClientNumber"] = clientNumber;
            properties["ErrorCode"] = errorCode;
        }

        /// <summary>
        /// Initializes the <see cref="EventOpenOkData"/> class.
        /// </summary>
        static
            EventOpenOkData()
        {
            attrsInfo = new Hashtable();
            // The keys here must match the literals used by the properties and the indexer, or
            // values are stored under names the codec never reads.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "C_refID", "1", false, false, true, false);
            attrsInfo["ClientNumber"] = new AttributeInfo(typeof(int), "C_client_number", "6", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(ErrorCode), "C_ErrorCode", "3", false, false, true, false);
        }

        /// <summary>
        /// Unique invoke identifier. (REQUIRED)
        /// </summary>
        public override int ReferenceId
        {
            get
            {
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
                // A missing ClientNumber reads as the int default, the same as a real default
                // value; use Contains to tell them apart.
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
                return this.Endpoint;
            }
            set
            {
                // The setter bypasses the public Endpoint property and writes the field directly.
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
                // Returns null unless packagers is assigned outside this class.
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
            // Tests for the stored key, not the property value, so an unset id returns null
            // instead of the default.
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
            // A null reference leaves the current id as it is.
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
                // The parser is consulted only when there is no stored value.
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
                // Each branch casts to the field's declared type, so a value of the wrong type
                // throws instead of being stored.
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
                if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (ErrorCode)value;
                    return;
                }
                // Names that are not known are silently ignored.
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
            // Also true for attributes the parser has not yet turned into values.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
