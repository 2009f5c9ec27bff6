using System;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Reads attributes of one contact. Id 10 pairs with the response id 110.
    /// </summary>
    [Serializable]
    public class RequestGetAttributes : AbstractMessage
    {
        public const string MessageName = "RequestGetAttributes";
        public const Int32 MessageId = 10;

        public RequestGetAttributes()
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
        /// List of attribute names.
        /// </summary>
        [XmlSerializable]
        public StringList AttributeList
        {
            // The response returns all attributes attached to the contact when the request names
            // none.
            get { return this["AttributeList"] as StringList; }
            set { this["AttributeList"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestGetAttributes"/> class.
        /// </summary>
        public static RequestGetAttributes Create()
        {
            return new RequestGetAttributes();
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
