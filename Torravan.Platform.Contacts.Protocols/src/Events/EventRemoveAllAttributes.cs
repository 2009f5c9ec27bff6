using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Confirms that all attributes were removed. It carries no fields.
    /// </summary>
    [Serializable]
    public class EventRemoveAllAttributes : AbstractMessage
    {
        public const string MessageName = "EventRemoveAllAttributes";
        public const Int32 MessageId = 108;

        public EventRemoveAllAttributes()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventRemoveAllAttributes"/> class.
        /// </summary>
        public static EventRemoveAllAttributes Create()
        {
            return new EventRemoveAllAttributes();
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
