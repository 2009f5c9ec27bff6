using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Confirms a delete. It carries no fields.
    /// </summary>
    [Serializable]
    public class EventDelete : AbstractMessage
    {
        public const string MessageName = "EventDelete";
        public const Int32 MessageId = 107;

        public EventDelete()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDelete"/> class.
        /// </summary>
        public static EventDelete Create()
        {
            return new EventDelete();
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
