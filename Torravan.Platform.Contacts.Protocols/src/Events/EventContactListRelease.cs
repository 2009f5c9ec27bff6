using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Confirms a listing release. It has no fields, because its arrival alone is the reply.
    /// </summary>
    [Serializable]
    public class EventContactListRelease : AbstractMessage
    {
        public const string MessageName = "EventContactListRelease";
        public const Int32 MessageId = 104;

        public EventContactListRelease()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventContactListRelease"/> class.
        /// </summary>
        public static EventContactListRelease Create()
        {
            return new EventContactListRelease();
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
