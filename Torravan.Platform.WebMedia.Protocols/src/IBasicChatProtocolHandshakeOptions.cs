using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols
{
    /// <summary>
    /// Describes interface of basic chat request login options
    /// </summary>
    public interface IBasicChatProtocolHandshakeOptions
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
            // Key-value pairs sent with the login, such as name, phone or e-mail.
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
        /// Type of session login user.
        /// </summary>
        BasicChat.UserType UserType
        {
            // Uses the BasicChat UserType, not the FlexChat one with the same members.
            get;
            set;
        }

        /// <summary>
        /// Unique id of the chat participant
        /// </summary>
        String PersonId
        {
            // Identifies the chat participant uniquely.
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
