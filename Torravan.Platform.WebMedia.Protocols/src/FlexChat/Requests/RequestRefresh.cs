/*
 * Defines the refresh request, message id 2. Alongside the caller's UserId, SecureKey and
 * FromPosition, it can carry an outgoing chat message (MessageText), a notice (NoticeText), user
 * data and a session id. Its seven Create overloads each return a RequestRefreshData holding one
 * fixed combination of those optional parts. Before sending, FlexChatProtocol.Send fills an empty
 * UserId or SecureKey from the channel. It also sets NoticeText to null when the notice's
 * NoticeType is None.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Requests
{
    [Serializable]
    public abstract class RequestRefresh :
        AbstractMessageBase,
        IMessage,
      IProtocolDescriptionSupport

    {
        public const string MessageName = "RequestRefresh";
        public const int MessageId = 2;
        #region Endpoint&Protocol
        /// <summary>
        /// Never assigned in this class; Endpoint stays null and ProtocolId stays 0 unless a
        /// subclass sets them.
        /// </summary>
        protected Endpoint end_point;
        protected int protId;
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
        public abstract int FromPosition { get; set; }
        /// <summary>
        /// FlexChatProtocol.Send clears this when its NoticeType is None, so such a notice never
        /// leaves with the request.
        /// </summary>
        public abstract NoticeText NoticeText { get; set; }
        public abstract MessageText MessageText { get; set; }
        public abstract KeyValueCollection UserData { get; set; }
        public abstract String SessionId { get; set; }
        #endregion Properties
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces
        #region Factory Methods
        internal RequestRefresh()
        {
        }

        /// <summary>
        /// Returns a request with nothing set. Send still requires UserId and SecureKey, either
        /// here or on the channel.
        /// </summary>
        public static RequestRefresh Create()
        {
            return new RequestRefreshData();
        }

        /// <summary>
        /// The only overload that takes both a notice and a message. Neither argument is checked
        /// for null here.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition,
                  NoticeText noticeText,
                  MessageText messageText)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition,
                        noticeText,
                        messageText);
        }

        /// <summary>
        /// Identity and position only; no message, notice, user data or session id.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition);
        }

        /// <summary>
        /// A bare null as the fourth argument cannot choose between this overload and the
        /// NoticeText one below. The compiler reports such a call as ambiguous unless the null is
        /// cast to MessageText or NoticeText.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition,
                  MessageText messageText)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition,
                        messageText);
        }

        /// <summary>
        /// Same shape as the MessageText overload above, so the same null ambiguity applies.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition,
                  NoticeText noticeText)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition,
                        noticeText);
        }

        /// <summary>
        /// No overload combines MessageText with UserData. To send both, create the request and
        /// then set the missing property.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition,
                  NoticeText noticeText,
                  KeyValueCollection userData)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition,
                        noticeText,
                        userData);
        }

        /// <summary>
        /// The only overload that pairs a notice with both user data and a session id.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition,
                  NoticeText noticeText,
                  KeyValueCollection userData,
                  String sessionId)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition,
                        noticeText,
                        userData,
                        sessionId);
        }

        /// <summary>
        /// Same as the four-argument MessageText overload, plus SessionId.
        /// </summary>
        public static RequestRefresh Create(
            String userId,
                  String secureKey,
                  int fromPosition,
                  MessageText messageText,
                  String sessionId)
        {
            return new RequestRefreshData(
                userId,
                        secureKey,
                        fromPosition,
                        messageText,
                        sessionId);
        }

        #endregion Factory Methods
        #region IMessage Members
        public String Name
        {
            get { return MessageName; }
        }

        public int Id
        {
            get { return MessageId; }
        }

        public override String ToString()
        {
            // Passes true for both hide and truncate to the abstract formatter.
            return ToString(true, true);
        }
        #endregion IMessage Members

    }
}
