/*
 * Defines the join request, message id 1. It names a session, a queue key and a subject, alongside
 * the caller's UserId and SecureKey, and can ask for events starting at a FromPosition.
 * FlexChatProtocol.Send fills an empty UserId or SecureKey from the values stored after login. It
 * throws if neither the request nor the channel has them, so callers may pass null for both once
 * logged in. Instances come from Create overloads that return a RequestJoinData.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Requests
{
    [Serializable]
    public abstract class RequestJoin :
        AbstractMessageBase,
        IMessage,
      IProtocolDescriptionSupport

    {
        public const string MessageName = "RequestJoin";
        public const int MessageId = 1;
        #region Endpoint&Protocol
        /// <summary>
        /// Never assigned in this class; Endpoint stays null and ProtocolId stays 0 unless a
        /// subclass sets them.
        /// </summary>
        protected Endpoint end_point;
        protected int protId;
        /// <summary>
        /// Read from the factory when each instance is built, so it is the same description
        /// FlexChatProtocol exposes.
        /// </summary>
        protected ProtocolDescription protocolDescr =
            FlexChatProtocolFactory.protocolDescription;

        public virtual Endpoint Endpoint => end_point;

        public ProtocolDescription ProtocolDescription => protocolDescr;

        public int ProtocolId => protId;

        #endregion
        #region Properties
        /// <summary>
        /// Not set by any Create overload; assign it through the property when a reference is
        /// needed.
        /// </summary>
        public abstract int ReferenceId { get; set; }
        public abstract String UserId { get; set; }
        public abstract String SecureKey { get; set; }
        public abstract String SessionId { get; set; }
        public abstract String QueueKey { get; set; }
        public abstract String Subject { get; set; }
        public abstract int FromPosition { get; set; }
        #endregion Properties
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces
        #region Factory Methods
        internal RequestJoin()
        {
        }

        public static RequestJoin Create()
        {
            return new RequestJoinData();
        }

        /// <summary>
        /// Leaves FromPosition unset; use the six-argument overload to ask for a start position.
        /// </summary>
        public static RequestJoin Create(
            String userId,
                  String secureKey,
                  String sessionId,
                  String queueKey,
                  String subject)
        {
            return new RequestJoinData(
                userId,
                        secureKey,
                        sessionId,
                        queueKey,
                        subject);
        }

        /// <summary>
        /// Same as the overload above, plus fromPosition.
        /// </summary>
        public static RequestJoin Create(
            String userId,
                  String secureKey,
                  String sessionId,
                  String queueKey,
                  String subject,
                  int fromPosition)
        {
            return new RequestJoinData(
                userId,
                        secureKey,
                        sessionId,
                        queueKey,
                        subject,
                        fromPosition);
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

        /// <summary>
        /// Passes true for both hide and truncate to the abstract formatter.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion IMessage Members
    }
}
