/*
 * Provides the client channel for the basic chat protocol: it holds the registration options,
 * builds a RequestRegister from them, and, when AutoRegister is set, installs a registration
 * handler each time a connection is created. The handler accepts EventRegistered, storing the
 * server version in a server context and the assigned user id back on the channel, so a later
 * registration message carries that id. Send adjusts notify requests before passing every message
 * to the base channel, and BasicChatDialect supplies the XML header used by the transport.
 */
using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;

namespace Torravan.Platform.WebMedia.Protocols {
    [ProtocolDescription("WebMedia", "BasicChat")]
	public sealed class BasicChatProtocol : WebmediaChannel, IBasicChatProtocolHandshakeOptions {

        public static readonly ProtocolDescription Description = BasicChatProtocolFactory.protocolDescription;

        class BasicChatRegistrationHandler : SimpleRegistrationHandler
        {
            BasicChatProtocol clientChannel;
            ILogger log;
            public BasicChatRegistrationHandler(BasicChatProtocol channel)
                : base(channel.CreateRegistrationMessage(), channel)
            {
                clientChannel = channel;
                log = clientChannel.Logger;
            }

            /// <summary>
            /// A null or other non-error response is logged as a warning and returns false; an
            /// EventError throws RegistrationException with its description text, or with a generic
            /// text when it has no description.
            /// </summary>
            protected override bool IsResponseAccepted(IMessage response)
            {
                if ((response != null) && (response is EventRegistered))
                {
                    EventRegistered theresponse = (EventRegistered)response;
                    BasicChatServerContext serverContext = new BasicChatServerContext();
                    // The cast requires the ServerVersion value to be a string or null; any other
                    // type throws InvalidCastException.
                    serverContext.ServerVersion = (string)response["ServerVersion"];
                    clientChannel.SetServerContext(serverContext);

                    // Storing the id here makes CreateRegistrationMessage include it in every
                    // later registration.
                    clientChannel.userId = theresponse.UserId;
                    clientChannel.Logger.Info("!!!! Successfull registration" + response);

                    return true;
                }
                else
                {
                    if (response is EventError)
                    {
                        Description desc = ((EventError)response).Description;
                        if (desc != null)
                            throw new RegistrationException(desc.Text, response);
                        else
                            throw new RegistrationException("Registration failed. ", response);
                    }
                }
                log.WarnFormat("Unexpected message registering client: {0}", response);
                return false;
            }

            /// <summary>
            /// Clears the channel and logger references so the handler no longer holds the channel.
            /// </summary>
            public override void Dispose()
            {
                clientChannel = null;
                log = null;
            }
        }

		public BasicChatProtocol(Endpoint endpoint, TimeSpan timeout)
            : base(new BasicChatInternalProtocolFactory(), endpoint, new IntReferenceBuilder()) {
            Timeout = timeout;
            log = Logger;
		}

		public BasicChatProtocol(Endpoint endpoint)
            : this(endpoint, DuplexChannel.DefaultTimeout) {
		}

		/// <summary>
		/// The builder was created as an IntReferenceBuilder in the constructor, and its result is
		/// cast to int.
		/// </summary>
		public int CreateReference() {
		    return (int)ReferenceBuilder.CreateReference();
		}

        /// <summary>
        /// Returns the context of the current connection.
        /// </summary>
        /// <returns></returns>
        public BasicChatServerContext GetServerContext()
        {
            return GetServerContext<BasicChatServerContext>();
        }

        //------------------------------------------------------------
        /// <summary>
        /// Register options
        /// </summary>
        //------------------------------------------------------------
        public int TimeZoneOffset 
        {
            get{ return timeZoneOffset;}
            set{ timeZoneOffset=value;}
        }
		public KeyValueCollection UserData
        {
            get{ return userData;}
            set{ userData=value;}
 		}
        public string UserNickname 
        {
            get{ return userNickname;}
            set{ userNickname=value;}
        }

        public UserType UserType
        {
            get{ return userType;}
            set{ userType=value;}
        }

        public string PersonId
        {
            get { return personId; }
            set { personId = value; }
        }

        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// Read only in CreateConnection, so a change takes effect on the next connection, not the
        /// current one.
        /// </summary>
        public bool AutoRegister
        {
            get { return autoRegister; }
            set { autoRegister = value; }
        }

        protected override IConnection CreateConnection(Endpoint endpoint)
        {
            // The handler is chosen before the base builds the connection; turning AutoRegister
            // off clears any handler left from an earlier connection.
            if(!autoRegister)
            {
                RegistrationHandler = null;
            }
            else
            {
                RegistrationHandler = new BasicChatRegistrationHandler(this);
            }

            return base.CreateConnection(endpoint);
        }

        protected override IProtocolDialect GetDialect()
        {
            return new BasicChatDialect();
        }

        /// <summary>
        /// Nickname, user data and user id are copied only when not null, leaving the request's own
        /// defaults; user type, person id and time zone offset are always copied, so person id goes
        /// out as an empty string unless set.
        /// </summary>
        internal IMessage CreateRegistrationMessage()
        {
            RequestRegister message = RequestRegister.Create();
            if (userNickname != null)
            {
                message.UserNickname = userNickname;
            }
            message.UserType = userType;
            message.PersonId = personId;
            message.TimeZoneOffset = timeZoneOffset;
            if (userData != null)
            {
                message.UserData = userData;
            }
            if(userId != null)
            {
                message.UserId = userId;
            }

            return message;
        }

        /// <summary>
        /// Before sending a notify request, a notice of type None is changed. If it has text it goes out
        /// as Custom. If its text is null or empty the notice is removed. Any other request is sent
        /// unchanged.
        /// </summary>
        public override void Send(IMessage message)
        {
            // The change is made on the caller's own message object, so after Send its NoticeText
            // may read Custom or null.
            if (message is RequestNotify)
            {
                RequestNotify theMes = (RequestNotify)message;
                if (theMes.NoticeText != null 
                    && theMes.NoticeText.NoticeType == NoticeType.None)
                {
                    if (!string.IsNullOrEmpty(theMes.NoticeText.Text))
                        theMes.NoticeText.NoticeType = NoticeType.Custom;
                    else
                        theMes.NoticeText = null;
                }
            }
            base.Send(message);
        }

        /// <summary>
        /// The base channel is disposed first, before the cached logger and user data are cleared.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            log = null;
            userData = null;
        }

        private int timeZoneOffset
                        ;
        private KeyValueCollection userData;
        private string userNickname;
        private UserType userType;
        private ILogger log;
        internal string userId;
        private string personId = "";
        /// <summary>
        /// Registration is on by default, so a new channel registers on connect unless AutoRegister
        /// is set to false.
        /// </summary>
        private bool autoRegister = true;

	}

    /// <summary>
    /// Outside this assembly it cannot be constructed; the registration handler creates one on each
    /// accepted registration.
    /// </summary>
    public class BasicChatServerContext : ServerContext
    {
        private string serverVersion;

        internal BasicChatServerContext()
        {
        }

        public string ServerVersion
        {
            get { return serverVersion; }
            set { serverVersion = value; }
        }
    }
}
