using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols
{
    /// <summary>
    /// Describes interface of full chat request login options
    /// </summary>
    public interface IFlexChatProtocolHandshakeOptions
    {
        /// <summary>
        /// Offset of time zone on client side.
        /// </summary>
        Int32 TimeZoneOffset
        {
            // Client time zone offset sent at login.
            get;
            set;
        }

        /// <summary>
        /// User data key-value pairs (client name, phone, email, etc).
        /// </summary>
        KeyValueCollection UserData
        {
            // Key-value pairs sent with the login.
            get;
            set;
        }

        /// <summary>
        /// Optional name of requested chat participant.
        /// </summary>
        String UserNickname
        {
            get;
            set;
        }

        /// <summary>
        /// Chat session alias.
        /// </summary>
        String SecureKey
        {
            // Identifies the chat session when joining.
            get;
            set;
        }

        /// <summary>
        /// Optional user id
        /// </summary>
        String UserId
        {
            get;
            set;
        }
        /// <summary>
        /// If autoRegister == true, chat server will register the session. Otherwise,
        /// chat server will not register the session in Stat Server.
        /// </summary>
        Boolean AutoRegister
        {
            // When false, the session is not registered in Stat Server.
            get;
            set;
        }
    }
}
