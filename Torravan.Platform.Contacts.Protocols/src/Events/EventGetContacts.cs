using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Search response. Id 105 pairs with request id 5.
    /// </summary>
    [Serializable]
    public class EventGetContacts : AbstractMessage
    {
        public const string MessageName = "EventGetContacts";
        public const Int32 MessageId = 105;

        public EventGetContacts()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// List of contacts with attributes requested.
        /// </summary>
        [XmlSerializable]
        public ContactDataList ContactData
        {
            get { return this["ContactData"] as ContactDataList; }
            set { this["ContactData"] = value; }
        }

        /// <summary>
        /// Number of matches reported in this message that satisfy the request
        /// </summary>
        [XmlSerializable]
        public NullableInt CurrentCount
        {
            // At most the request's MaxCount, and less than TotalCount when the results were
            // capped.
            get { return this["CurrentCount"] as NullableInt; }
            set { this["CurrentCount"] = value; }
        }

        /// <summary>
        /// Total number of matches
        /// </summary>
        [XmlSerializable]
        public NullableInt TotalCount
        {
            // May be null when the request did not ask for a contact count.
            get { return this["TotalCount"] as NullableInt; }
            set { this["TotalCount"] = value; }
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventGetContacts"/> class.
        /// </summary>
        public static EventGetContacts Create()
        {
            return new EventGetContacts();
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
