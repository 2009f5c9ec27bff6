/*
 * Defines the logout request, message id 3, which carries UserId, SecureKey and a FromPosition.
 * FlexChatProtocol.Send fills an empty UserId or SecureKey from the channel's stored values. It
 * throws a ProtocolException if either one is still empty, so after login the factory's identity
 * arguments may be null. Instances come from Create overloads that return a RequestLogoutData.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Requests
{
    [Serializable]
    public abstract class RequestLogout :
        AbstractMessageBase,
        IMessage,
      IProtocolDescriptionSupport

    {
        public const string MessageName = "RequestLogout";
        public const int MessageId = 3;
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
        /// <summary>
        /// Set by the three-argument Create overload or through this property.
        /// </summary>
        public abstract int FromPosition { get; set; }
        #endregion Properties
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces
        #region Factory Methods
        internal RequestLogout()
        {
        }

        public static RequestLogout Create()
        {
            return new RequestLogoutData();
        }

        /// <summary>
        /// Takes every settable value except ReferenceId.
        /// </summary>
        public static RequestLogout Create(
            String userId,
                  String secureKey,
                  int fromPosition)
        {
            return new RequestLogoutData(
                userId,
                        secureKey,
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

        public override String ToString()
        {
            // Passes true for both hide and truncate to the abstract formatter.
            return ToString(true, true);
        }
        #endregion IMessage Members
    }
}
