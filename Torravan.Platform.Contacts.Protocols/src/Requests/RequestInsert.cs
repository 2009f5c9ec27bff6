using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Creates a contact. Id 6 pairs with the response id 106.
    /// </summary>
    [Serializable]
    public class RequestInsert : AbstractMessage
    {
        public const string MessageName = "RequestInsert";
        public const Int32 MessageId = 6;

        public RequestInsert()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Specify a tenant's DBID.
        /// </summary>
        [XmlSerializable]
        public NullableInt TenantId
        {
            get { return this["TenantId"] as NullableInt; }
            set { this["TenantId"] = value; }
        }

        /// <summary>
        /// Unique identifier for the subscriber.
        /// </summary>
        [XmlSerializable]
        public String SubscriberId
        {
            get { return this["SubscriberId"] as String; }
            set { this["SubscriberId"] = value; }
        }

        /// <summary>
        /// List of attributes that are associated with the contact.
        /// </summary>
        [XmlSerializable]
        public AttributesList Attributes
        {
            // Attribute values for the new contact; the id is assigned by the server and comes
            // back in the insert response.
            get { return this["Attributes"] as AttributesList; }
            set { this["Attributes"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestInsert"/> class.
        /// </summary>
        public static RequestInsert Create()
        {
            return new RequestInsert();
        }

        /// <summary>
        /// Gets a message name.
        /// </summary>
        public override string Name
        {
          get { return MessageName; }
        }

        /// <summary>
        /// Gets a message type ID.
        /// </summary>
        public override Int32 Id
        {
          get { return MessageId; }
        }
    }
}
