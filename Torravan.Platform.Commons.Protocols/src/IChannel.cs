using System;
using System.Collections;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// State of a channel. A channel negotiating with its server already counts as open for
    /// sending; Pending and Initialized are states protocol channels may report on their own.
    /// </summary>
    public enum ChannelState
    {
        Closed,
        Opening,
        Opened,
        Closing,
        Negotiating,
        Pending,
        Initialized
    }

    /// <summary>
    /// A channel opened and closed synchronously.
    /// </summary>
    public interface IChannel
    {
        ChannelState State { get; }
        void Open();
        void Open(TimeSpan timeout);
        void Close();
        void Close(TimeSpan timeout);
    }

    /// <summary>
    /// A channel that also opens and closes in the background and reports it through events.
    /// </summary>
    public interface IAsyncChannel : IChannel
    {
        event EventHandler Opened;
        event EventHandler Closed;
        event EventHandler Error;
        void BeginOpen();
        void BeginClose();
    }

    /// <summary>
    /// Open and close as asynchronous operations with a callback.
    /// </summary>
    public interface IAsyncChannelOperations
    {
        IAsyncResult BeginOpen(AsyncCallback callback, object state);
        IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state);
        void EndOpen(IAsyncResult iAsyncResult);
        IAsyncResult BeginClose(AsyncCallback callback, object state);
        IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state);
        void EndClose(IAsyncResult iAsyncResult);
    }

    /// <summary>
    /// A channel whose events are raised through the invoker set here.
    /// </summary>
    public interface IAsyncInvokerSupport
    {
        IAsyncInvoker Invoker { set; }
    }

    /// <summary>
    /// A channel whose connection processes received data through the invoker set here.
    /// </summary>
    public interface IConnectionInvokerSupport
    {
        void SetConnectionInvoker(IAsyncInvoker connectionInvoker);
    }

    /// <summary>
    /// Gives the messages received, when polled.
    /// </summary>
    public interface IMessageReceiver
    {
        IMessage Receive();
        IMessage Receive(TimeSpan timeout);
    }

    /// <summary>
    /// A channel that receives messages: through the Received event, or by polling while nobody
    /// is subscribed.
    /// </summary>
    public interface IInputChannel : IChannel, IMessageReceiver
    {
        event EventHandler Received;
    }

    /// <summary>
    /// A channel that sends messages.
    /// </summary>
    public interface IOutputChannel
    {
        ChannelState State { get; }
        void Send(IMessage message);
    }

    /// <summary>
    /// The server side: receives requests, each with the channel to answer on.
    /// </summary>
    public interface IResponseChannel
    {
        IRequestContext ReceiveRequest();
        IRequestContext ReceiveRequest(TimeSpan timeout);
    }

    /// <summary>
    /// Sends a request and waits for the reply that carries its reference.
    /// </summary>
    public interface IRequestChannel
    {
        IMessage Request(IMessage message);
        IMessage Request(IMessage message, TimeSpan timeout);
    }

    /// <summary>
    /// A client protocol channel, as applications use it.
    /// </summary>
    public interface IProtocol : IAsyncChannel, IInputChannel, IOutputChannel, IRequestChannel,
        IEndpointSupport, IProtocolDescriptionSupport, IConfigurationSupport, IAsyncInvokerSupport, IConnectionInvokerSupport
    {
        new ChannelState State { get; }
        TimeSpan Timeout { get; set; }
        IReferenceBuilder ReferenceBuilder { get; }
        IAsyncResult BeginRequest(IMessage message, AsyncCallback asyncCallback, object state);
        IMessage EndRequest(IAsyncResult asyncResult);
    }

    /// <summary>
    /// A protocol whose asynchronous requests take their own timeout.
    /// </summary>
    public interface IRequestChannelEx : IProtocol
    {
        IAsyncResult BeginRequest(IMessage message, AsyncCallback asyncCallback, object state, TimeSpan timeout);
    }

    /// <summary>
    /// A queue of received items: its size, clearing it and releasing those waiting on it.
    /// </summary>
    public interface IReceiver
    {
        int InputSize { get; set; }
        void ClearInput();
        void ReleaseReceivers();
    }

    /// <summary>
    /// Keeps the messages a channel receives until they are polled.
    /// </summary>
    public interface IMessageReceiverSupport : IReceiver
    {
        void ProcessMessage(IMessage message);
        IMessage Receive();
        IMessage Receive(TimeSpan timeout);
    }

    /// <summary>
    /// Keeps the requests a server channel receives until they are polled.
    /// </summary>
    public interface IRequestReceiverSupport : IReceiver
    {
        void ProcessRequest(IRequestContext request);
        IRequestContext ReceiveRequest();
        IRequestContext ReceiveRequest(TimeSpan timeout);
    }

    /// <summary>
    /// A channel whose message receiver can be replaced while it is closed.
    /// </summary>
    public interface IMessageReceiverManagement
    {
        void SetReceiver(IMessageReceiverSupport receiver);
        void ResetReceiver();
    }

    /// <summary>
    /// A server channel whose request receiver can be replaced while it is closed.
    /// </summary>
    public interface IRequestReceiverManagement
    {
        void SetReceiver(IRequestReceiverSupport receiver);
        void ResetReceiver();
    }

    /// <summary>
    /// A request received by a server channel, with the means to answer it.
    /// </summary>
    public interface IRequestContext
    {
        IMessage RequestMessage { get; }
        IOutputChannel ClientChannel { get; }
        Hashtable ClientContext { get; }
        Endpoint Endpoint { get; }
        ProtocolDescription ProtocolDescription { get; }
        void Respond(IMessage message);
        void Transmit(IMessage message);
    }

    /// <summary>
    /// Makes the references of requests and reads them from messages.
    /// </summary>
    public interface IReferenceBuilder
    {
        object CreateReference();
        object RetrieveReference(IMessage message);
        void UpdateReference(IMessage message, object reference);
        object UpdateReference(IMessage message);
    }

    /// <summary>
    /// Drives a registration exchange: gives the next message to send and judges each reply.
    /// </summary>
    public interface IRegistrationHandler
    {
        IMessage GetRegistrationMessage();
        bool HandleResponse(IMessage response);
        bool IsRegistrationComplete { get; }
    }

    /// <summary>
    /// A channel whose opening handshake can be replaced.
    /// </summary>
    public interface ICustomHandshakeSupport
    {
        void SetCustomHandshake(ClientChannel.ICustomHandshakeInitializer customHandshakeInitializer);
    }

    /// <summary>
    /// A transport outside the channel's own connection: it connects, sends messages and raises
    /// events for what it receives and for its connection state.
    /// </summary>
    public interface IExternalTransport
    {
        event EventHandler ReceivedMessage;
        event EventHandler Connected;
        event EventHandler Disconnected;
        void Connect(Endpoint endpoint);
        void Disconnect();
        void SendMessage(IMessage message);
    }
}
