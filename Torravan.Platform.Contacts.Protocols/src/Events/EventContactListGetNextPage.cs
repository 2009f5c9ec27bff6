using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Response to a next-page request. Id 103 pairs with request id 3.
    /// </summary>
    [Serializable]
    public class EventContactListGetNextPage : AbstractMessage
    {
        public const string MessageName = "EventContactListGetNextPage";
        public const Int32 MessageId = 103;

        public EventContactListGetNextPage()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Number of records in this page.
        /// </summary>
        [XmlSerializable]
        public NullableInt PageSize
        {
            // May be smaller than the requested maximum, for example on the last page.
            get { return this["PageSize"] as NullableInt; }
            set { this["PageSize"] = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        [XmlSerializable]
        public NullableBool HasNext
        {
            // Marked obsolete; judge the end of a listing from the returned data rather than this
            // flag.
            get { return this["HasNext"] as NullableBool; }
            set { this["HasNext"] = value; }
        }

        /// <summary>
        /// An ordered list of contacts with attributes
        /// </summary>
        [XmlSerializable]
        public ContactDataList ContactData
        {
            get { return this["ContactData"] as ContactDataList; }
            set { this["ContactData"] = value; }
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventContactListGetNextPage"/> class.
        /// </summary>
        public static EventContactListGetNextPage Create()
        {
            return new EventContactListGetNextPage();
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
