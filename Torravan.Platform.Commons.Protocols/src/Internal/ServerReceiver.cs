/*
 * Serves the message receiver interface in server mode. Each incoming message is wrapped in a
 * RequestContext that carries the output channel, the server channel, the protocol description and
 * the client-context table, and then goes to the request receiver. Every context built here gets
 * that same table. Pulling messages with Receive is refused, and the queue-management members do
 * nothing.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// Server side receiver.
    /// </summary>
    internal class ServerReceiver : IMessageReceiverSupport
    {
        /// <summary>
        /// One table per receiver, passed by reference into every RequestContext, so a value stored
        /// through one request is seen by later requests on this receiver.
        /// </summary>
        private Hashtable clientContext = new Hashtable();
        private IOutputChannel channel;
        private ServerChannel serverChannel;
        private IMessageFactory factory;
        IRequestReceiverSupport receiver;

        public ServerReceiver(IRequestReceiverSupport receiver, IOutputChannel channel, ServerChannel serverChannel, IMessageFactory factory)
        {
            this.receiver = receiver;
            this.channel = channel;
            this.serverChannel = serverChannel;
            this.factory = factory;
        }

        public IMessage Receive()
        {
            throw new NotImplementedException("receive() is not supported in server mode");
        }

        public IMessage Receive(TimeSpan timeout)
        {
            throw new NotImplementedException("receive() is not supported in server mode");
        }

        /// <summary>
        /// Wraps the message into a request context and passes it to the request receiver.
        /// </summary>
        /// 
        public void ProcessMessage(IMessage message)
        {
            RequestContext serverRequestContext = new RequestContext(channel, message, clientContext, serverChannel);
            // The cast requires the output channel to be an AbstractChannel; any other
            // implementation throws InvalidCastException here.
            serverRequestContext.Endpoint = ((AbstractChannel)channel).Endpoint;
            serverRequestContext.SetProtocolDescription(factory.ProtocolDescription);

            receiver.ProcessRequest(serverRequestContext);
        }

        public void ReleaseReceivers()
        {
        }

        public void ClearInput()
        {
        }

        public Int32 InputSize
        {
            // The size is read from the wrapped request receiver, and the setter discards any
            // value.
            get { return receiver.InputSize; }

            set {}
        }

        public void OnChannelClose()
        {
        }

        public void Dispose()
        {
            // The flag makes repeated calls do nothing; once disposed, the fields are null and
            // ProcessMessage cannot run again.
            if (!disposing) {
                disposing = true;
                channel = null;
                serverChannel = null;
                factory = null;
                receiver = null;
                clientContext.Clear();
                clientContext = null;
                GC.SuppressFinalize(this);
            }
        }

        private Boolean disposing;
    }
}
