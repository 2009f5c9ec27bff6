using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// EventGetVersion message.
    /// </summary>
    /// <remarks>
    /// Direction: Server   ==>   Client
    /// </remarks>
    [Serializable]
    public class EventGetVersion : AbstractMessage
    {
        #region Constructors

        /// <summary>
        /// Creates an empty <c>EventGetVersion</c> instance.
        /// </summary>
        public EventGetVersion()
        {
            // Ties the reply to the same protocol description as its request.
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
        #region Factory

        /// <summary>
        /// Creates instance of <see cref="EventGetVersion"/> message.
        /// </summary>
        /// <returns>new instance.</returns>
        public static EventGetVersion Create()
        {
            return new EventGetVersion();
        }

        #endregion

        #region Fields and Properties

        /// <summary>
        /// Gets message name.
        /// </summary>
        public override string Name
        {
            get
            {
                return MessageName;
            }
        }

        /// <summary>
        /// The constant of the message.
        /// </summary>
        public const string MessageName = "EventGetVersion";

        /// <summary>
        /// Gets the message identifier.
        /// </summary>
        public override int Id
        {
            get
            {
                return MessageId;
            }
        }

        /// <summary>
        /// The message identifier.
        /// </summary>
        public const int MessageId = 101;

        /// <summary>
        /// Gets or sets the version of the contact library.
        /// </summary>
        [XmlSerializable]
        public string Version
        {
            // Returns null when the field is missing or does not hold a string.
            get { return this["Version"] as String; }
            set { this["Version"] = value; }
        }
        #endregion
    }

}
