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
    /// Deletion event; it carries only ReferenceId and ErrorCode, and the same name-keyed storage
    /// and lazy-parse rules apply.
    /// </summary>
    [Serializable]
    internal
        sealed
            class EventDeletedData : EventDeleted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId,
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
            EventDeletedData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the  class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        public
            EventDeletedData(ErrorCode
                                 errorCode) : this()
        {
            // ReferenceId is left unset, so RetrieveReference returns null until the id is
            // assigned.
            properties["ErrorCode"] = errorCode;
        }

        /// <summary>
        /// Initializes the <see cref="EventDeletedData"/> class.
        /// </summary>
        static
            EventDeletedData()
        {
            attrsInfo = new Hashtable();
            // These two keys are the only names the indexer setter stores; the wire names and
            // numbers match the shared entries in the other event types.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "C_refID", "1", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(ErrorCode), "C_ErrorCode", "3", false, false, true, false);
        }

        /// <summary>
        /// Unique invoke identifier. (REQUIRED)
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                // When the key is absent, this falls back to the default for int instead of
                // throwing.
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
                // Writes the backing field directly, without going through the public Endpoint
                // property.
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
                // Null unless some other code assigns packagers.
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
            // Null signals "no reference"; it is distinct from a stored zero.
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
            // A null reference is ignored; a non-int value throws on the cast.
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
                // The stored value wins over parser data.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                // The parser fills the dictionary; if the name is unknown, the final read returns
                // null.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Any name other than ReferenceId or ErrorCode is ignored without error.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (ErrorCode)value;
                    return;
                }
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
            // Counts attributes that have not been parsed yet as present.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
