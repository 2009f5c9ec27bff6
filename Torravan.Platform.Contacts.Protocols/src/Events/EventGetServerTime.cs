using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event confirms the sending of current Contact Server time.
    /// This event is sent by the Contact Server in response to an RequestGetServerTime.
    /// </summary>
    [Serializable]
    public class EventGetServerTime : AbstractMessage
    {
        #region Constants
        /// <summary>
        /// The reply to RequestGetServerTime (59).
        /// </summary>
        public const string MessageName = "EventGetServerTime";
        public const int MessageId = 159;
        #endregion

        #region Constructor

        public EventGetServerTime()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Observed time in UTC of the Universal Contact Server.
        /// </summary>
        [XmlSerializable]
        public NullableDateTime Time
        {
            // The time is in UTC, so convert it before showing local time; it is null if the
            // server omits it.
            get { return this["Time"] as NullableDateTime; }
            set { this["Time"] = value; }
        }
        #endregion

        #region Methods
        public static EventGetServerTime Create()
        {
            return new EventGetServerTime();
        }

        public override string Name
        {
            get { return MessageName; }
        }

        public override int Id
        {
            get { return MessageId; }
        }
        #endregion
    }
}
