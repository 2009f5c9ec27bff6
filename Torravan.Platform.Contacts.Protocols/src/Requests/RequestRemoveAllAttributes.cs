using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Clears every attribute of one contact. Id 8 pairs with the response id 108.
    /// </summary>
    [Serializable]
    public class RequestRemoveAllAttributes : AbstractMessage
    {
        public const string MessageName = "RequestRemoveAllAttributes";
        public const Int32 MessageId = 8;

        public RequestRemoveAllAttributes()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// A unique contact identifier.
        /// </summary>
        [XmlSerializable]
        public String ContactId
        {
            // Identifies the contact whose attributes are cleared; the tenant and subscriber
            // fields scope the request.
            get { return this["ContactId"] as String; }
            set { this["ContactId"] = value; }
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
        /// Initializes a new instance of the <see cref="RequestRemoveAllAttributes"/> class.
        /// </summary>
        public static RequestRemoveAllAttributes Create()
        {
            return new RequestRemoveAllAttributes();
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
