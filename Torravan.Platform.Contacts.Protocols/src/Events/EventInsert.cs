using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Insert response. Id 106 pairs with request id 6.
    /// </summary>
    [Serializable]
    public class EventInsert : AbstractMessage
    {
        public const string MessageName = "EventInsert";
        public const Int32 MessageId = 106;

        public EventInsert()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Specifies the contact's unique identifier assigned by Universal ContactServer. The contact ID is assigned when the contact is first inserted into the contact database. This field contains an empty string in case of failure.
        /// </summary>
        [XmlSerializable]
        public String ContactId
        {
            // An empty string signals failure, so check for empty as well as null before using the
            // id.
            get { return this["ContactId"] as String; }
            set { this["ContactId"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventInsert"/> class.
        /// </summary>
        public static EventInsert Create()
        {
            return new EventInsert();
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
