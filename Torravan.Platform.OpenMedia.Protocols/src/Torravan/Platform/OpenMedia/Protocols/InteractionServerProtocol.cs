/*
 * Opens an OpenMedia client channel to Interaction Server and registers the client whenever the
 * channel opens. OnOpened installs a nested handler that builds a RequestRegisterClient from the
 * configured type, name, extensions and either the proxy id or the media type. An EventAck reply
 * becomes the channel's ServerContext, an EventError throws RegistrationException, and anything
 * else is logged and rejected. Client settings therefore have to be set before opening.
 */
using System;
using System.Diagnostics;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols
{
    [ProtocolDescription("OpenMedia", "InteractionServer")]
    public sealed class InteractionServerProtocol : ClientChannel, IDisposable,
                                                    IInteractionServerProtocolHandshakeOptions
    {
        class InteractionServerRegistrationHandler : SimpleRegistrationHandler, IDisposable
        {
            /// <summary>
            /// Builds the registration message now, from the channel's current settings, and hands
            /// it to the base handler together with the channel.
            /// </summary>
            public InteractionServerRegistrationHandler(InteractionServerProtocol channel)
                : base(channel.createRegistrationMessage(), channel)
            {
                interactionChannel = channel;
                log = interactionChannel.Logger;
            }

            protected override bool IsResponseAccepted(IMessage response)
            {
                // EventAck is the only reply that returns true; its ProxyClientId and Extension
                // become a new InteractionServerContext on the channel, replacing any earlier one.
                if (response is InteractionServer.Events.EventAck)
                {
                    Debug.Assert(interactionChannel != null);

                    var ack = response as InteractionServer.Events.EventAck;
                    int proxyId = ack.ProxyClientId;
                    KeyValueCollection ex = ack.Extension;
                    interactionChannel.serverContext = new InteractionServerContext(proxyId, ex);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Channel {0} is registered, proxy id = {1}", interactionChannel.Endpoint,
                                        interactionChannel.proxyId);
                    }
                    return true;
                }

                // An EventError reply aborts registration by throwing, with the server's error
                // code and description in the exception text.
                if (response is InteractionServer.Events.EventError)
                {
                    var error = response as InteractionServer.Events.EventError;
                    throw new RegistrationException("Error registering. Code: " + error.ErrorCode + "; " +
                                                    error.ErrorDescription);
                }

                // A null response means no reply arrived; both it and an unexpected message type
                // only log a warning and then return false.
                if (response != null)
                {
                    if (log.IsWarnEnabled)
                    {
                        log.Warn("Unexpected message registering client: " + response);
                    }
                }
                else
                {
                    if (log.IsWarnEnabled)
                    {
                        log.Warn("There is no response on registration request.");
                    }
                }
                return false;
            }

            public override void Dispose()
            {
                // The disposing flag makes repeated calls a no-op, so base.Dispose runs once
                // before the channel and logger references are dropped.
                if (!disposing)
                {
                    disposing = true;
                    base.Dispose();

                    log = null;
                    interactionChannel = null;
                    GC.SuppressFinalize(this);
                }
            }

            private InteractionServerProtocol interactionChannel;
            private ILogger log;
            private bool disposing;
        }

        /// <summary>
        /// Created once and shared by every InteractionServerProtocol instance as its protocol
        /// factory.
        /// </summary>
        private static readonly InteractionServerInternalProtocolFactory interactionProtocolFactory = new InteractionServerInternalProtocolFactory();
        /// <summary>
        /// Protocol description. Describes what current channel is responsible for.
        /// </summary>
        public static readonly ProtocolDescription Description = InteractionServer.InteractionServerProtocolFactory.protocolDescription;


        /// <summary>
        /// Starts with client type Unknown, an empty client name and no registration extensions;
        /// references come from an IntReferenceBuilder.
        /// </summary>
        public InteractionServerProtocol(Endpoint endpoint)
            : base(interactionProtocolFactory, endpoint, new IntReferenceBuilder())
        {

            clientType = InteractionClient.Unknown;
            clientName = string.Empty;
            registrationExtensions = null;
        }

        public KeyValueCollection RegistrationExtensions
        {
            get { return registrationExtensions; }
            set { registrationExtensions = value; }
        }

        /// <summary>
        /// Configured client name
        /// </summary>
        public string ClientName
        {
            get { return clientName; }
            set { clientName = value; }
        }

        /// <summary>
        /// Configured client type
        /// </summary>
        public InteractionClient ClientType
        {
            get { return clientType; }
            set { clientType = value; }
        }

        /// <summary>
        /// Configured client proxy client id.
        /// </summary>
        public int ProxyId
        {
            get { return proxyId; }
            set { proxyId = value; }
        }


        /// <summary>
        /// Sent only when the client type is MediaServer; defaults to an empty string.
        /// </summary>
        private string mediaType = "";

        /// <summary>
        /// Configured client media type
        /// </summary>
        public string MediaType
        {
            get { return mediaType; }
            set { mediaType = value; }
        }

        /// <summary>
        /// Casts the reference builder's next value to int.
        /// </summary>
        public int CreateReference()
        {
            return (int) ReferenceBuilder.CreateReference();
        }

        //----------------- Private part  
        protected override void OnOpened()
        {
            // A new handler is built on each open, so the registration message captures the
            // settings as they stand at this call; later changes reach the server only when a
            // later open builds another handler.
            RegistrationHandler = new InteractionServerRegistrationHandler(this);
            base.OnOpened();
        }

        private InteractionClient clientType;
        private string clientName;
        private int proxyId;

        private KeyValueCollection registrationExtensions;


        /// <summary>
        /// Extensions are attached only when non-null, and the client type picks one extra field:
        /// type Proxy with ProxyId 7 sets ProxyClientId to 7 and leaves MediaType unset,
        /// MediaServer copies MediaType instead, and any other type sends neither.
        /// </summary>
        private IMessage createRegistrationMessage()
        {
            InteractionServer.Requests.RequestRegisterClient requestRegisterClient = null;

            requestRegisterClient = InteractionServer.Requests.RequestRegisterClient.Create(ClientType, ClientName);
            if (registrationExtensions != null)
            {
                requestRegisterClient.Extension = registrationExtensions;
            }
            if (clientType == InteractionClient.Proxy)
            {
                requestRegisterClient.ProxyClientId = proxyId;
            }
            else if (clientType == InteractionClient.MediaServer)
            {
                requestRegisterClient.MediaType = mediaType;
            }
            return requestRegisterClient;
        }

        /// <summary>
        /// Null until an EventAck has been accepted during registration.
        /// </summary>
        private InteractionServerContext serverContext;

        public InteractionServerContext ServerContext
        {
            get { return serverContext; }
        }

        #region IDisposable Members

        private bool disposing;

        /// <summary>
        /// Guarded like the handler's Dispose so a second call does nothing; base.Dispose runs
        /// before the extensions are released.
        /// </summary>
        public override void Dispose()
        {
            if (!disposing)
            {
                disposing = true;
                base.Dispose();
                registrationExtensions = null;
                GC.SuppressFinalize(this);
            }
        }

        #endregion

    }
}
