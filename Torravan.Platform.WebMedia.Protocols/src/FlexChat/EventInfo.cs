/*
 * Holds the fields of one chat transcript entry: party id, event and notice types, nickname, user
 * type, time offset, message type, text and an event id. Entries are kept in an EventInfoList
 * inside FlexTranscript. When EventInfoListCodec decodes a list, it creates a blank entry through
 * Create() for each item and then fills it. The static Create overloads are the way to get an
 * instance, and each returns an EventInfoData.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    public abstract class EventInfo :
        AbstractMessageBase,
        IComplexClass
    {
        public const string MessageName = "EventInfo";
        #region Properties
        public abstract int PartyId { get; set; }
        public abstract EventType EventType { get; set; }
        public abstract String UserNickname { get; set; }
        public abstract UserType UserType { get; set; }
        public abstract int TimeOffset { get; set; }
        public abstract String MessageType { get; set; }
        public abstract String Text { get; set; }
        public abstract NoticeType NoticeType { get; set; }
        public abstract int EventId { get; set; }
        #endregion Properties
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces
        #region Factory Methods
        /// <summary>
        /// Internal, so only types in this assembly, such as EventInfoData, can derive from it.
        /// </summary>
        internal EventInfo()
        {
        }

        /// <summary>
        /// EventInfoListCodec calls this to get an empty entry to fill while decoding. Every
        /// property keeps the data class's defaults until it is set.
        /// </summary>
        public static EventInfo Create()
        {
            return new EventInfoData();
        }

        /// <summary>
        /// Takes every field except EventId. Use the nine-argument overload below when the id is
        /// known at creation.
        /// </summary>
        public static EventInfo Create(
            int partyId,
                  EventType eventType,
                  String userNickname,
                  UserType userType,
                  int timeOffset,
                  String messageType,
                  String text,
                  NoticeType noticeType)
        {
            return new EventInfoData(
                partyId,
                        eventType,
                        userNickname,
                        userType,
                        timeOffset,
                        messageType,
                        text,
                        noticeType);
        }

        /// <summary>
        /// Same as the overload above, plus eventId. This is the only factory that sets EventId.
        /// </summary>
        public static EventInfo Create(
            int partyId,
                  EventType eventType,
                  String userNickname,
                  UserType userType,
                  int timeOffset,
                  String messageType,
                  String text,
                  NoticeType noticeType,
                  int eventId)
        {
            return new EventInfoData(
                partyId,
                        eventType,
                        userNickname,
                        userType,
                        timeOffset,
                        messageType,
                        text,
                        noticeType,
                        eventId);
        }

        #endregion
        #region IMessage Members
        public String Name
        {
            get { return MessageName; }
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
