/*
 * Defines the server's status event, message id 4. It reports a request's outcome (RequestResult
 * and Description) together with the session identity and an optional FlexTranscript.
 * FlexChatProtocol reads it in two places. OnReceived copies a non-empty UserId and SecureKey into
 * the channel. The registration handler accepts the connection only when RequestResult is Success.
 * Instances come from the Create overloads, which return an EventStatusData.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Events
{
    [Serializable]
    public abstract class EventStatus :
        AbstractMessageBase,
        IMessage,
      IProtocolDescriptionSupport

    {
        public const string MessageName = "EventStatus";
        /// <summary>
        /// Distinct from the ids 0 to 3 used by the request classes. FlexChatDialect maps ids to
        /// tag names and back through FlexChatProtocolFactory.
        /// </summary>
        public const int MessageId = 4;
        #region Endpoint&Protocol
        /// <summary>
        /// end_point and protId are never assigned in this class. Endpoint is therefore null and
        /// ProtocolId is 0 unless a subclass sets them.
        /// </summary>
        protected Endpoint end_point;
        protected int protId;
        /// <summary>
        /// Read from the factory when each instance is constructed, so every message of this
        /// protocol reports the same description object.
        /// </summary>
        protected ProtocolDescription protocolDescr =
            FlexChatProtocolFactory.protocolDescription;

        public virtual Endpoint Endpoint => end_point;

        public ProtocolDescription ProtocolDescription => protocolDescr;

        public int ProtocolId => protId;

        #endregion
        #region Properties
        public abstract int ReferenceId { get; set; }
        public abstract String UserId { get; set; }
        public abstract String SecureKey { get; set; }
        public abstract String OccurredAt { get; set; }
        public abstract int PartyId { get; set; }
        public abstract RequestResult RequestResult { get; set; }
        /// <summary>
        /// Protected and absent from Create, so callers cannot set it through this type.
        /// </summary>
        protected abstract String ServerVersion { get; set; }
        public abstract FlexTranscript FlexTranscript { get; set; }
        public abstract Description Description { get; set; }
        #endregion Properties
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces

        #region Factory Methods
        internal EventStatus()
        {
        }

        public static EventStatus Create()
        {
            return new EventStatusData();
        }

        /// <summary>
        /// Takes no ReferenceId; it stays at the data class's default unless set through the
        /// property.
        /// </summary>
        public static EventStatus Create(
            String userId,
                  String secureKey,
                  String occurredAt,
                  int partyId,
                  RequestResult requestResult,
                  FlexTranscript flexTranscript,
                  Description description)
        {
            return new EventStatusData(
                userId,
                        secureKey,
                        occurredAt,
                        partyId,
                        requestResult,
                        flexTranscript,
                        description);
        }

        #endregion

        #region IMessage Members
        public String Name
        {
            get { return MessageName; }
        }

        public int Id
        {
            get { return MessageId; }
        }

        /// <summary>
        /// Passes true for both hide and truncate to the abstract formatter.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
