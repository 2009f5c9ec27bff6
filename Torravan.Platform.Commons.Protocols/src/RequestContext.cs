using System;
using System.Collections;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// Request contextual information.
    /// </summary>
    [Serializable]
    internal sealed class RequestContext : IRequestContext
    {
        private readonly IOutputChannel outputChannel;
        private readonly IMessage requestMessage;
        private Hashtable clientContext;
        private ServerChannel serverChannel;
        private Endpoint endpoint;
        private ProtocolDescription protocolDescription;

        /// <summary>
        /// The shared sentinel, built with the private constructor so every field is null; Respond
        /// and Transmit on it do nothing.
        /// </summary>
        public static RequestContext FakeContext = new RequestContext();

        private RequestContext()
        {
        }

        public RequestContext(IOutputChannel outputChannel, IMessage requestMessage, Hashtable clientContext, ServerChannel serverChannel)
        {
            this.outputChannel = outputChannel;
            this.requestMessage = requestMessage;
            this.clientContext = clientContext;
            this.serverChannel = serverChannel;
        }

        /// <summary>
        /// Gets request message.
        /// </summary>
        public IMessage RequestMessage { get { return requestMessage; } }

        /// <summary>
        /// Responds with some message by sending a message into a client channel.
        /// </summary>
        /// <param name="message">Connection IMessage instance to send into the client channel. </param>
        public void Respond(IMessage message)
        {
            if (message == null)
            {
                // A null message is rejected even when there is no channel to send it on.
                throw new ArgumentNullException(@"message", "message is null.");
            }
            if (outputChannel == null)
            {
                // With no client channel, Respond silently drops the message.
                return;
            }
            outputChannel.Send(message);

        }

        /// <summary>
        /// Sends a message to a server.
        /// </summary>
        /// <param name="message">Connection IMessage instance to send into a client channel.</param> 
        public void Transmit(IMessage message)
        {
            if (serverChannel == null)
            {
                return;
            }
            // Relays to every other channel of the server, skipping the one the request came from.
            serverChannel.SendToChannelsExcept(message, outputChannel);
        }

        /// <summary>
        /// Gets client channel.
        /// </summary>
        public IOutputChannel ClientChannel { get { return outputChannel; } }

        /// <summary>
        /// Gets client context.
        /// </summary>
        public Hashtable ClientContext { get { return clientContext; } }

        public Endpoint Endpoint { get { return endpoint; } set { endpoint = value; } }


        public ProtocolDescription ProtocolDescription { get { return protocolDescription; } }


        public void SetProtocolDescription(ProtocolDescription description){
            protocolDescription = description;
        }

        public void Dispose()
        {
            if (!disposing) {
                disposing = true;
                // The output channel and the request message are readonly and stay set, so Respond
                // may still send after Dispose.
                clientContext = null;
                serverChannel = null;
                endpoint = null;
                protocolDescription = null;
                GC.SuppressFinalize(this);
            }
        }

        private Boolean disposing;
    }
}
