/*
 * Defines the login request, message id 0, which carries a nickname, a timezone offset and a
 * key-value collection of user data. It is the only request that FlexChatProtocol.Send sends
 * without checking or filling UserId and SecureKey. The channel's registration handler builds one
 * from the channel's UserNickname, TimeZoneOffset and UserData. A successful EventStatus reply
 * supplies the UserId and SecureKey that later requests use.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat.Requests
{
    [Serializable]
    public abstract class RequestLogin :
        AbstractMessageBase,
        IMessage,
      IProtocolDescriptionSupport

    {
        public const string MessageName = "RequestLogin";
        public const int MessageId = 0;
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
        public abstract String UserNickname { get; set; }
        public abstract int TimezoneOffset { get; set; }
        public abstract KeyValueCollection UserData { get; set; }
        /// <summary>
        /// Protected and not taken by Create, so callers cannot set it through this type.
        /// </summary>
        protected abstract string ClientVersion { get; set; }
        #endregion Properties
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces
        #region Factory Methods
        internal RequestLogin()
        {
        }

        public static RequestLogin Create()
        {
            return new RequestLoginData();
        }

        /// <summary>
        /// The only factory that sets values. ReferenceId and ClientVersion are not among its
        /// parameters. userData is passed through as given.
        /// </summary>
        public static RequestLogin Create(
            String userNickname,
                  int timezoneOffset,
                  KeyValueCollection userData)
        {
            return new RequestLoginData(
                userNickname,
                        timezoneOffset,
                        userData);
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
