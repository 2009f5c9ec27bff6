using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// Response to a get-attributes request. Id 110 pairs with request id 10.
    /// </summary>
    [Serializable]
    public class EventGetAttributes : AbstractMessage
    {
        public const string MessageName = "EventGetAttributes";
        public const Int32 MessageId = 110;

        public EventGetAttributes()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        /// <summary>
        /// List of attributes requested or all attributes attached to the contact.
        /// </summary>
        [XmlSerializable]
        public AttributesList Attributes
        {
            get { return this["Attributes"] as AttributesList; }
            set { this["Attributes"] = value; }
        }


    
        /// <summary>
        /// Initializes a new instance of the <see cref="EventGetAttributes"/> class.
        /// </summary>
        public static EventGetAttributes Create()
        {
            return new EventGetAttributes();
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
