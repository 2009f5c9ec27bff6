/*
 * A client channel for the FlexChat protocol that keeps the session identity between messages.
 * After a successful login, the registration handler stores the UserId and SecureKey from the
 * EventStatus reply. OnReceived refreshes them from any later EventStatus, and Send copies them
 * into every outgoing non-login request that lacks them. When AutoRegister is true,
 * CreateConnection installs that handler and gives it a RequestLogin built from UserNickname,
 * TimeZoneOffset and UserData. Those values are read when the connection is created, so set them
 * before it opens.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.WebMedia.Protocols.FlexChat;
using Torravan.Platform.WebMedia.Protocols.FlexChat.Events;
using Torravan.Platform.WebMedia.Protocols.FlexChat.Requests;
using System;

namespace Torravan.Platform.WebMedia.Protocols
{
    [ProtocolDescription("WebMedia", "FlexChat")]
    public sealed class FlexChatProtocol : WebmediaChannel, IFlexChatProtocolHandshakeOptions
    {

        /// <summary>
        /// Casts the builder's value to int. The constructor passes an IntReferenceBuilder to the
        /// base channel.
        /// </summary>
        public int CreateReference()
        {
            return (int)ReferenceBuilder.CreateReference();
        }
        #region Properties
        /// <summary>
        /// Read from the same factory field that every message class copies into its protocolDescr.
        /// </summary>
        public static readonly ProtocolDescription Description = FlexChatProtocolFactory.protocolDescription;

        public int TimeZoneOffset
        {
            get { return timeZoneOffset; }
            set { timeZoneOffset = value; }
        }

        /// <summary>
        /// The reference is kept as given and sent in the login message. Dispose sets it to null.
        /// </summary>
        public KeyValueCollection UserData
        {
            get { return userData; }
            set { userData = value; }
        }

        public string UserNickname
        {
            get { return userNickname; }
            set { userNickname = value; }
        }

        public string SecureKey
        {
            get { return secureKey; }
            set { secureKey = value; }
        }

        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// Read by CreateConnection, so a change takes effect only for the next connection created.
        /// </summary>
        public bool AutoRegister
        {
            get { return autoRegister; }
            set { autoRegister = value; }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// The timeout is applied through the Timeout property after the base channel is built. The
        /// one-argument overload passes DuplexChannel.DefaultTimeout.
        /// </summary>
        public FlexChatProtocol(Endpoint endpoint, TimeSpan timeout)
            : base(new FlexChatInternalProtocolFactory(), endpoint, new IntReferenceBuilder())
        {
            Timeout = timeout;
        }

        public FlexChatProtocol(Endpoint endpoint)
            : this(endpoint, DuplexChannel.DefaultTimeout)
        {
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Example: the channel holds UserId "u1", and a RequestLogout arrives with an empty
        /// UserId; the request goes out with "u1". Empty means null or zero length. If a value is
        /// empty on both the message and the channel, a ProtocolException is thrown and nothing is
        /// sent. RequestLogin is skipped because it is sent before the handler stores any identity.
        /// </summary>
        public override void Send(IMessage message)
        {
            if (!(message is FlexChat.Requests.RequestLogin))
            {
                String msgUserId = (String)message["UserId"];
                String msgSecureKey = (String)message["SecureKey"];

                if (msgUserId == null || msgUserId.Length == 0)
                {
                    msgUserId = userId;
                }
                if (msgSecureKey == null || msgSecureKey.Length == 0)
                {
                    msgSecureKey = secureKey;
                }
                if (msgUserId == null || msgUserId.Length == 0)
                {
                    throw new ProtocolException("UserId is required to be set in protocol or in request");
                }
                if (msgSecureKey == null || msgSecureKey.Length == 0)
                {
                    throw new ProtocolException("SecureKey is required to be set in protocol or in request");
                }

                // Written back even when unchanged, so the message always leaves with the values
                // that were just checked.
                message["UserId"] = msgUserId;
                message["SecureKey"] = msgSecureKey;
            }

            if (message is RequestRefresh)
            {
                RequestRefresh request = (RequestRefresh)message;
                // A None notice is dropped. A refresh whose only payload was that notice is then
                // sent without one.
                if ((request.NoticeText != null) && (request.NoticeText.NoticeType == NoticeType.None))
                {
                    request.NoticeText = null;
                }
            }
            base.Send(message);
        }

        /// <summary>
        /// The base handler runs first. An empty UserId or SecureKey in the event never clears the
        /// stored value.
        /// </summary>
        protected override void OnReceived(object message)
        {
            base.OnReceived(message);
            if (message is EventStatus)
            {
                EventStatus eventStatus = (EventStatus)message;
                if ((eventStatus.UserId != null) && (eventStatus.UserId.Length > 0))
                {
                    userId = eventStatus.UserId;
                }

                if ((eventStatus.SecureKey != null) && (eventStatus.SecureKey.Length > 0))
                {
                    secureKey = eventStatus.SecureKey;
                }
            }
        }
        #endregion
        #region Overriden Methods
        protected override IProtocolDialect GetDialect()
        {
            return new FlexChatDialect();
        }

        /// <summary>
        /// Sets or clears RegistrationHandler on every new connection. The handler's constructor
        /// builds the login message, so it uses the property values current at this call.
        /// </summary>
        protected override IConnection CreateConnection(Endpoint endpoint)
        {
            if (!autoRegister)
            {
                RegistrationHandler = null;
            }
            else
            {
                RegistrationHandler = new FlexChatRegistrationHandler(this);
            }
            return base.CreateConnection(endpoint);
        }

        #endregion Overriden Methods
        #region Private member

        private IMessage CreateRegistrationMessage()
        {
            // Leaves ReferenceId unset; only the three channel properties go into the request.
            return RequestLogin.Create(UserNickname, TimeZoneOffset, UserData);
        }
        #endregion
        #region Private Classes

        private class FlexChatRegistrationHandler :
            SimpleRegistrationHandler
        {
            private FlexChatProtocol outer;
            public FlexChatRegistrationHandler(FlexChatProtocol outer)
                : base(outer.CreateRegistrationMessage(), outer)
            {
                this.outer = outer;
            }

            /// <summary>
            /// A null or non-EventStatus reply is logged and rejected without throwing. A Success
            /// reply stores SecureKey and UserId, even when they are empty, unlike OnReceived. Any
            /// other result throws a RegistrationException: it carries the Description text when a
            /// Description is present, or a fixed message when Description is null.
            /// </summary>
            protected override bool IsResponseAccepted(IMessage response)
            {
                if ((response != null) && (response is EventStatus))
                {
                    EventStatus eventStatus = (EventStatus)response;
                    if (eventStatus.RequestResult.Equals(RequestResult.Success))
                    {
                        outer.SecureKey = eventStatus.SecureKey;
                        outer.userId = eventStatus.UserId;
                        return true;
                    }
                    else
                    {
                        Description description = eventStatus.Description;
                        if (description != null)
                        {
                            String descriptionText= description.Text;
                            // The text is used as given, so a Description with no Text yields an
                            // exception with that same value as its message.
                            throw new Torravan.Platform.Commons.Protocols.RegistrationException(descriptionText, response);
                        }
                        else
                        {
                            throw new Torravan.Platform.Commons.Protocols.RegistrationException("Registration failed. ", eventStatus);
                        }
                    }
                }
                else
                {
                    Logger.WarnFormat("Unexpected message registering client: {0}", response);
                    return false;
                }
            }
        }
        #endregion
        #region Overrides Methods
        /// <summary>
        /// Clears the user data only after the base channel has been disposed. The nickname, UserId
        /// and SecureKey are kept.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            userData = null;
        }
        #endregion
        #region Attributes
        private string userNickname;
        private int timeZoneOffset;
        private KeyValueCollection userData;
        private string secureKey;
        private string userId;
        /// <summary>
        /// Registration on connect is on unless AutoRegister is set to false before the connection
        /// is created.
        /// </summary>
        private bool autoRegister = true;
        #endregion Attributes
    }
}
