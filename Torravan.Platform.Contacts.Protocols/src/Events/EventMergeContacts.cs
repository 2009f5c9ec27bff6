using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Merge response. Id 109 pairs with request id 9.
    /// </summary>
    [Serializable]
    public class EventMergeContacts : AbstractMessage
    {
        public const string MessageName = "EventMergeContacts";
        public const Int32 MessageId = 109;

        public EventMergeContacts()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// Specifies the identifier of the merge contact XML document created by iWD Data Mart. It is empty when publish mode is enabled.
        /// </summary>
        [XmlSerializable]
        public String MergeId
        {
            // Empty when publish mode is enabled, so an empty value does not by itself mean
            // failure.
            get { return this["MergeId"] as String; }
            set { this["MergeId"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventMergeContacts"/> class.
        /// </summary>
        public static EventMergeContacts Create()
        {
            return new EventMergeContacts();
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
