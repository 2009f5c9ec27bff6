/*
 * Contact server event that reports a contact list. The fields it carries are a page size, a
 * HasNext flag, a ScrollId, a total count and the contact data. Properties are not stored in
 * fields but through the AbstractMessage string-keyed indexer. Each instance is tied to
 * UniversalContactServerProtocol.Description, and it reports the fixed name and id declared here.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    [Serializable]
    public class EventContactListGet : AbstractMessage
    {
        public const string MessageName = "EventContactListGet";
        /// <summary>
        /// The Id property returns this constant, 102.
        /// </summary>
        public const Int32 MessageId = 102;

        public EventContactListGet()
        {
            // Instances made through Create also pass through here, so every instance carries the
            // protocol description.
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        [XmlSerializable]
        public NullableBool HasNext
        {
            // The "as" cast yields null both when the key is unset and when the stored value has a
            // different type.
            get { return this["HasNext"] as NullableBool; }
            set { this["HasNext"] = value; }
        }

        [XmlSerializable]
        public NullableInt PageSize
        {
            get { return this["PageSize"] as NullableInt; }
            set { this["PageSize"] = value; }
        }

        [XmlSerializable]
        public String ScrollId
        {
            // The next-page and release requests use the same "ScrollId" key.
            get { return this["ScrollId"] as String; }
            set { this["ScrollId"] = value; }
        }

        [XmlSerializable]
        public NullableInt TotalCount
        {
            get { return this["TotalCount"] as NullableInt; }
            set { this["TotalCount"] = value; }
        }

        [XmlSerializable]
        public ContactDataList ContactData
        {
            get { return this["ContactData"] as ContactDataList; }
            set { this["ContactData"] = value; }
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventContactListGet"/> class.
        /// </summary>
        public static EventContactListGet Create()
        {
            return new EventContactListGet();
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
