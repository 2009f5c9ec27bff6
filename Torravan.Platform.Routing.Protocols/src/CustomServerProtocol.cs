/*
 * Client and server channels for the CustomServer protocol. The client uses the internal factory,
 * which knows request id 1, and registers by sending RequestRegisterClient without waiting for a
 * reply: SubmitRegistrationMessage returns null and the handler accepts null as success. The
 * listener uses a factory that looks up requests before events, so on the server side an id
 * present in both tables resolves to the request.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Routing.Protocols.CustomServer;
using Torravan.Platform.Routing.Protocols.CustomServer.Events;
using Torravan.Platform.Routing.Protocols.CustomServer.Requests;

namespace Torravan.Platform.Routing.Protocols
{
    [ProtocolDescription("Routing", "CustomServer")]
    public sealed class UrsCustomProtocol : ClientChannel
    {
        public static readonly ProtocolDescription Description =
            new ProtocolDescription("Routing", "CustomServer");

        /// <summary>
        /// One static factory serves every client instance.
        /// </summary>
        static readonly CustomServerInternalProtocolFactory protocolFactory = new CustomServerInternalProtocolFactory();

        public UrsCustomProtocol(Endpoint endpoint) :
            base(protocolFactory, endpoint, new IntReferenceBuilder())
        {
        }

        protected override void OnOpened()
        {
            RegistrationHandler = new CustomServerRegistrationHandler();
            base.OnOpened();
        }

        /// <summary>
        /// Sends without awaiting a reply. The null it returns is what HandleResponse accepts, so
        /// registration counts as done as soon as the send call returns.
        /// </summary>
        protected override IMessage SubmitRegistrationMessage(IMessage regMessage)
        {
            DoSend(regMessage);
            return null;
        }

        private class CustomServerRegistrationHandler : IRegistrationHandler
        {
            public IMessage GetRegistrationMessage()
            {
                return RequestRegisterClient.Create();
            }

            public bool HandleResponse(IMessage response)
            {
                // Succeeds only for null, which matches the null returned by
                // SubmitRegistrationMessage.
                return response == null;
            }

            public bool IsRegistrationComplete
            {
                get { return true; }
            }
        }
    }

    public sealed class UrsCustomProtocolListener : ServerChannel
    {
        public UrsCustomProtocolListener(Endpoint settings)
            : base(settings, protocolFactory)
        {
        }

        static readonly UrsCustomServerFactory protocolFactory = new UrsCustomServerFactory();

        /// <summary>
        /// Re-lists the interfaces so that its own GetMessageName and CreateMessage(int), which
        /// hide the base methods, become the interface implementations. CreateMessage(int, string)
        /// is inherited unchanged, and its fallback still calls the base event-first lookup.
        /// </summary>
        internal class UrsCustomServerFactory : CustomServerInternalProtocolFactory, IMessageFactory, IProtocolDescriptionSupport
        {
            #region IMessageFactory Members

            /// <summary>
            /// Request names come first: id 2 gives "RequestUnregisterClient", and id 5, found only
            /// among events, gives "EventOpenOk".
            /// </summary>
            public string GetMessageName(int id)
            {
                string msgName = GetRequestMessageName(id);
                if (msgName != string.Empty)
                    return msgName;
                string evtName = GetEventMessageName(id);
                if (evtName == null || evtName == string.Empty)
                    throw new ArgumentException("Protocol doesn't support message #" + id.ToString());
                else
                    return evtName;
            }

            /// <summary>
            /// Id 1 gives RequestRegisterClient, id 3 gives RequestExecuteProcedure, and id 4
            /// throws ArgumentException.
            /// </summary>
            public IMessage CreateMessage(int id)
            {
                IMessage req = CreateRequest(id);
                if (req != null)
                    return req;
                IMessage evt = CreateEvent(id);
                if (evt != null)
                    return evt;
                throw new ArgumentException("Protocol doesn't support message #" + id.ToString());
            }

            #endregion
        }
    }
}
