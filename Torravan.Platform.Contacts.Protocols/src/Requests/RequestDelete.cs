using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Deletes one contact. Id 7 pairs with the response id 107.
    /// </summary>
    [Serializable]
    public class RequestDelete : AbstractMessage
    {
        public const string MessageName = "RequestDelete";
        public const Int32 MessageId = 7;

        public RequestDelete()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// A unique contact identifier.
        /// </summary>
        [XmlSerializable]
        public String ContactId
        {
            get { return this["ContactId"] as String; }
            set { this["ContactId"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestDelete"/> class.
        /// </summary>
        public static RequestDelete Create()
        {
            return new RequestDelete();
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
