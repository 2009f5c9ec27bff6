using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols
{

	/// <summary>
	/// This class represents a server channel.
	/// </summary>
	public class ServerChannel : AbstractChannel, IOutputChannel, IResponseChannel, IProtocolDescriptionSupport, IRequestReceiverManagement
    {
	    /// <summary>
	    /// Maps each accepted client channel to its per-client context table; handlers lock this
	    /// dictionary before adding, removing or iterating.
	    /// </summary>
	    private readonly Dictionary<IOutputChannel, Hashtable> channels = new Dictionary<IOutputChannel, Hashtable>();
	    private const int DefaultInputSize = 128;

        #region Privates
        /// <summary>
        /// The _on received event handler.
        /// </summary>
        private event EventHandler _onReceivedEventHandler;
        private ConnectionAcceptor acceptor;
        private IMessageFactory protocolFactory;

        /// <summary>
        /// Either the built-in queue receiver or one set through SetReceiver; externalReceiver
        /// tells which, and only the built-in one is disposed here.
        /// </summary>
        private IRequestReceiverSupport receiver;
        private bool externalReceiver;
        private bool disposing;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when new messages are received.
        /// </summary>
        public event EventHandler Received
        {
            add
            {
                // Subscribing is only allowed before the channel is opened, so the choice between
                // event delivery and queue delivery is fixed for the channel's lifetime.
                ThrowNotClosed();
                _onReceivedEventHandler += value;
            }
            remove
            {
                ThrowNotClosed();
                _onReceivedEventHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when a new channel opens.
        /// </summary>
        public event EventHandler ClientChannelOpened;
        /// <summary>
        /// Occurs when a channel closes.
        /// </summary>
        public event EventHandler ClientChannelClosed;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ServerChannel class.
        /// </summary>
        /// <param name="endpoint">
        /// The endpoint to accept on.
        /// </param>
        /// <param name="protocolFactory">
        /// The message factory to be used for messages and protocol instantiation.
        /// </param>
        public ServerChannel(Endpoint endpoint, IMessageFactory protocolFactory)
            : this(endpoint, DuplexChannel.DefaultTimeout, protocolFactory)
        {
        }


        /// <summary>
        /// Initializes a new instance of the ServerChannel class.
        /// </summary>
        /// <param name="endpoint">
        /// The endpoint to accept on.
        /// </param>
        /// <param name="timeout">
        /// Timeout to be used in blocking operations.
        /// </param>
        /// <param name="protocolFactory">
        /// The message factory to be used for messages and protocol instantiation.
        /// </param>
        public ServerChannel(Endpoint endpoint, TimeSpan timeout, IMessageFactory protocolFactory)
            : base(timeout, endpoint)
        {
            this.protocolFactory = protocolFactory;
            ResetReceiver();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the local endpoint for a connected channel or null otherwise.
        /// </summary>
        public EndPoint LocalEndPoint
        {
            get
            {
                // Returns null in every state except Opened, even while an acceptor object still
                // exists.
                if (State != ChannelState.Opened)
                {
                    return null;
                }
                ConnectionAcceptor acc = acceptor;
                return acc == null ? null : acc.LocalEndPoint;
            }
        }

        /// <summary>
        /// Gets a protocol description.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolFactory == null ? null : protocolFactory.ProtocolDescription; }
        }

        public TlsServerSupport TlsProperties
        {
            get
            {
                // Once an acceptor exists its TLS settings win; before that, settings are kept in
                // the connection context under "tls-server-settings" so that CreateAcceptor
                // receives them.
                if (acceptor != null)
                {
                    return acceptor.TlsProperties;
                }
                TlsServerSupport props = ConnectionContext.GetAttribute("tls-server-settings") as TlsServerSupport;
                if (props != null)
                {
                    return props;
                }
                else
                {
                    // Created lazily and stored, so repeated reads before Open return the same
                    // instance and changes to it are kept.
                    TlsServerSupport tlsSettings = new TlsServerSupport();
                    ConnectionContext.SetAttribute("tls-server-settings", tlsSettings);
                    return tlsSettings;
                }
            }
        }

        #endregion // Properties

        /// <summary>
        /// Opens channel without blocking.
        /// Process opening in the background and raises the "Opened" event.
        /// </summary>
        public override void Open()
        {
            // Open is valid only from the Closed state.
            ThrowNotClosed();
            SetState(ChannelState.Opening);

            try
            {
                acceptor = CreateAcceptor(Endpoint);

                try
                {
                    // Configuration is applied after the acceptor is created but before
                    // StartAccepting, so the listening socket already uses the configured TLS and
                    // options.
                    ConfigureByConfig();
                }
                catch (ConnectionSSLException ex)
                {
                    throw new ProtocolSecurityException("TLS initialization error", ex);
                }
                try
                {
                    acceptor.StartAccepting();
                }
                catch (Exception ex)
                {
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.Error("[ServerChannel.Open] Exception: ", ex);
                    }
                    throw new ProtocolIOException(string.Format("[{0}] Failed to start acceptor", EndpointInfo), ex);
                }
                SetState(ChannelState.Opened);
                FireOpened();
            }
            catch (Exception ex)
            {
                // On any failure the acceptor, client channels and receivers are torn down, and
                // Closed is raised carrying the cause before the exception is rethrown.
                Close(ex);
                throw;
            }
        }

        /// <summary>
        /// Stops listening thread and closes listening socket
        /// </summary>
        public void CloseListener()
        {
            // Repeat calls are ignored. This closes only the listening socket; already accepted
            // client channels stay in the dictionary and stay open.
            if (State == ChannelState.Closing || State == ChannelState.Closed)
            {
                return;
            }
            SetState(ChannelState.Closing);

            if (acceptor != null)
            {
                acceptor.Close();
            }

            SetState(ChannelState.Closed);
            FireClosed(CreateClosedEventArgs(State));
        }

        /// <summary>
        /// Closes channel without blocking.
        /// Raises the "Closed" event.
        /// The DuplexChannels accepted are closed last.
        /// </summary>
        public override void Close()
        {
            if (State == ChannelState.Closing || State == ChannelState.Closed)
            {
                return;
            }
            SetState(ChannelState.Closing);

            if (acceptor != null)
            {
                acceptor.Close();
            }

            // The acceptor is closed first, so no new client is added while existing clients are
            // being closed.
            CloseClientChannels();
            if (receiver != null)
            {
                // Releases callers blocked in ReceiveRequest, since no more requests can arrive.
                receiver.ReleaseReceivers();
            }

            SetState(ChannelState.Closed);
            FireClosed(CreateClosedEventArgs(State));
        }

        /// <summary>
        /// Closes channel without blocking.
        /// Raises the "Closed" event.
        /// The DuplexChannels accepted are closed last.
        /// </summary>
        private void Close(Exception exception)
        {
            // Unlike Close, this has no guard on the current state, because it runs from inside a
            // failing Open, where the state is Opening.
            SetState(ChannelState.Closing);

            if (acceptor != null)
            {
                acceptor.Close();
            }

            CloseClientChannels();
            if (receiver != null)
            {
                receiver.ReleaseReceivers();
            }

            SetState(ChannelState.Closed, exception);
        }

        /// <summary>
        /// Internal method to set unique channel state.
        /// Only for common use.
        /// </summary>
        /// <param name="state">New state.</param>
        /// <param name="exception">Closed event reason.</param>
        protected internal void SetState(ChannelState state, Exception exception)
        {
            // The state is captured before the change so the Closed event reports the state the
            // channel was leaving, for example Opening after a failed Open.
            ChannelState prevState = State;
            SetState(state);
            if (state == ChannelState.Closed)
            {
                FireClosed(CreateClosedEventArgs(prevState, exception));
            }
        }

		/// <summary>
		/// Opens channel without blocking.
		/// Raises the "Opened" event.
		/// </summary>
		/// <param name="timeout">Not used.</param>
		public override void Open(TimeSpan timeout)
		{
			Open();
		}

		/// <summary>
		/// Closes channel without blocking.
		/// Raises the "Closed" event.
		/// The DuplexChannels accepted are closed last.
		/// </summary>
		/// <param name="timeout">Not used.</param>
		public override void Close(TimeSpan timeout)
		{
			Close();
		}

        /// <summary>
        /// Close all accepted client channels.
        /// </summary>
        public void CloseClientChannels()
        {
            // Client closes may raise Closed synchronously; client_channel_Closed takes the same
            // lock on the same thread, so the keys are copied first and the dictionary is cleared at the end.
            lock (channels)
            {
                foreach (IOutputChannel channel in new List<IOutputChannel>(channels.Keys))
                {
                    try
                    {
                        // Only Opening or Opened clients are closed. Failures on one client are
                        // logged and reported, and the loop carries on with the rest.
                        if (channel.State == ChannelState.Opened || channel.State == ChannelState.Opening)
                        {
                            ((IChannel)channel).Close();
                        }
                    }
                    catch (ProtocolException pe)
                    {
                        if (Logger.IsWarnEnabled)
                        {
                            Logger.Warn("Problems closing " + channel, pe);
                        }
                        FireError(pe);
                    }
                }
                channels.Clear();
            }
        }

        /// <summary>
        /// Send a message through all accepted client channels.
        /// </summary>
        /// <param name="message">
        /// The message to be sent.
        /// </param>
        public void Send(IMessage message)
        {
            // Broadcast runs under the lock, so a slow client delays the others and blocks new
            // connections from being registered.
            SendToChannelsExcept(message, null);
        }

        /// <summary>
        /// Send a message through all accepted client channels but one.
        /// </summary>
        /// <param name="message">
        /// The message to be forwarded.
        /// </param>
        /// <param name="except">
        /// The channel to skip.
        /// </param>
        public void SendToChannelsExcept(IMessage message, IOutputChannel except)
        {
            lock (channels)
            {
                foreach (IOutputChannel channel in channels.Keys)
                {
                    if (channel == except)
                    {
                        continue;
                    }
                    // A failure on one client is logged and reported, and the loop
                    // carries on with the rest.
                    try
                    {
                        channel.Send(message);
                    }
                    catch (ProtocolException pe)
                    {
                        if (Logger.IsWarnEnabled)
                        {
                            Logger.Warn("Problems sending to " + channel, pe);
                        }
                        FireError(pe);
                    }
                }
            }
        }

        /// <summary>
        /// Initiates an asynchronous open operation.
        /// </summary>
        public override void BeginOpen()
        {
            Open();
        }

        /// <summary>
        /// Shuts down all client DuplexChannels and Stops listening thread closing listening socket and then initiates an asynchronous close operation.
        /// </summary>
        public override void BeginClose()
        {
            try
            {
                // Exceptions are reported through the Error event instead of reaching the caller.
                Close();
            }
            catch (ProtocolException pe)
            {
                Logger.Warn("Failed to close", pe);
                FireError(pe);
            }
            catch (Exception ex)
            {
                Logger.Warn("Interrupted in ServerSocket open()", ex);
                FireError(ex);
            }
        }

		/// <summary>
		/// This method is used to receive messages in the following modes:
		/// Polling -- a separate thread to receive messages within a specified timeout and return a message. The method will be blocked until timeout passes or message is received.
		/// Notification --  (class user need to subscribe and provide a handler for the particular messages should be get notification about) do not give a user particular context.
		/// </summary>
		/// <returns>
		/// Message received or null if timeout expired.
		/// </returns>
		public IRequestContext ReceiveRequest()
        {
            return ReceiveRequest(Timeout);
        }

        /// <summary>
        /// This method is used to receive messages in the following modes:
        /// Blocking -- the method will be blocked until message is received
        /// Polling -- the method will occupy a separate thread within specified timeout and return specific message (depending on implementation)
        /// Notification --  (class user need to subscribe and provide a handler for the particular messages should be get notification about) do not give a user particular context.
        /// </summary>
        ///<param name="timeout">
        /// Timeout used if operation is blocking.
        /// </param>
        /// <returns>
        /// Message received or null if timeout expired.
        /// </returns>
        public IRequestContext ReceiveRequest(TimeSpan timeout)
        {
            ThrowNotOpenedOnReceive();
            // Requests go either to Received subscribers or to the receiver queue, never both, so
            // polling while subscribed would never return a request.
            if (_onReceivedEventHandler != null)
            {
                throw new ProtocolException("You cannot use 'ReceiveRequest' method while subscribed to 'Received' event");
            }
            return receiver.ReceiveRequest(timeout);
        }

        public ICollection Channels
        {
            // Returns the live key collection without a lock. It changes as clients connect and
            // disconnect, so enumerating it can fail.
            get { return channels.Keys; }
        }

	    protected IMessageFactory ProtocolFactory
	    {
	        get { return protocolFactory; }
	    }

        protected void ModifyNewChannel(DuplexChannel channel)
        {
            channel.Received += channel_Received;
            // If no configuration is set, each client gets a fresh empty one. Otherwise the
            // server's own configuration object is modified and shared with the client.
            IConnectionConfiguration config = Configuration;
            if (config == null)
            {
                config = new ManagedConnectionConfiguration(null);
            }

            var actualConfig = config;
            if (actualConfig.GetOption("protocol") == null)
            {
                // By default, channel uses ADDP protocol based on own configuration
                actualConfig.SetOption("protocol", "addp");
            }

            // The client is always configured with x-addp-active set to false, whatever the server
            // configuration says.
            actualConfig.SetOption("x-addp-active", "false");
            channel.Configure(actualConfig);
        }

        /// <summary>
        /// Returns null for a null or unknown channel. The returned table is the same instance
        /// stored for that client, so changes to it persist between requests.
        /// </summary>
        public Hashtable GetClientContext(IOutputChannel channel)
        {
            if (channel == null)
            {
                return null;
            }
            lock (channels)
            {
                Hashtable context;
                return channels.TryGetValue(channel, out context) ? context : null;
            }
        }

        /// <summary>
        /// This method is overriden and should be called instead:
        /// 
        /// protected override bool OnMessageReceived(IChannel channel, IMessage message){
        ///     [message specific code]
        ///     base.OnMessageReceived(channel, message); // this will trigger 'Received' event and, thus, give general handler a chance to handle message
        /// }
        /// 
        /// This method is called on 'DataAvailable' event of connection.
        /// 
        /// </summary>
        /// <returns>true -- if 'Received' event was triggered</returns>
        protected virtual bool FireNewMessage(object sender, EventArgs e)
        {
            // The handler is copied to a local first, so a concurrent unsubscribe cannot null it
            // between the check and the call.
            EventHandler receivedHandler = _onReceivedEventHandler;
            if (receivedHandler == null)
            {
                /* This is uncommon situation, normally the server's
                 * subscriber is connected
                 * */
                return false;
            }

            DuplexChannel duplex = sender as DuplexChannel;
            if (duplex == null)
            {
                return false;
            }

            MessageEventArgs args = e as MessageEventArgs;
            if (args == null)
            {
                return false;
            }

            try
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("[ServerChannel.FireNewMesage] Firing 'Received' event");
                }

                // Exceptions from the user handler are only logged at debug level. The method
                // still returns true, so the message does not also go to the receiver.
                GetInvoker().Invoke(receivedHandler, duplex, args);

            }
            catch (Exception exc)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("[ServerChannel.FireNewMesage] User's handler caused an exception: {0}", exc);
                }
            }
            return true;
        }

        private void channel_Received(object sender, EventArgs e)
        {
            // Messages go to the receiver only when no Received subscriber handled them.
            if (FireNewMessage(sender, e))
            {
                return;
            }

            MessageEventArgs messageEventArgs = e as MessageEventArgs;
            IOutputChannel client = sender as IOutputChannel;

            if (client != null && messageEventArgs != null)
            {
                RequestContext ctx = new RequestContext(client, messageEventArgs.Message, GetClientContext(client), this);
                ctx.Endpoint = ((AbstractChannel)client).Endpoint;
                // The factory's protocol description takes precedence; the client channel's own
                // description is used only when the factory has none.
                ProtocolDescription protocolDescription = protocolFactory != null ? ProtocolFactory.ProtocolDescription : null;
                if (protocolDescription == null)
                {
                    DuplexChannel duplexClient = client as DuplexChannel;
                    if (duplexClient != null)
                    {
                        protocolDescription = duplexClient.ProtocolDescription;
                    }
                }
                if (protocolDescription != null)
                {
                    ctx.SetProtocolDescription(protocolDescription);
                }

                receiver.ProcessRequest(ctx);
            }                
        }

        /// <summary>
        /// Creates ConnectionAcceptor object and initializes it with endpoint optional properties.
        /// </summary>
        private ConnectionAcceptor CreateAcceptor(Endpoint endpoint)
        {            
            ThrowNull(endpoint, "endpoint");
            // Reading TlsProperties here is what consumes the settings prepared before Open,
            // because acceptor is still null at this point.
            ConnectionAcceptor newAcceptor = new ConnectionAcceptor(TlsProperties);
            newAcceptor.EnableLogging(Logger.CreateChildLogger("ConnectionAcceptor"));
            newAcceptor.SetUri(endpoint.Host, endpoint.Port);
            newAcceptor.NewConnection += handleNewConnection;
            newAcceptor.Error += HandleError;
            return newAcceptor;            
        }

        private void HandleError(object sender, EventArgs e)
        {
            // Other event argument types are ignored, so only connection errors are forwarded.
            if (e is ConnectionEventArgs)
            {
                FireError(new ErrorArgs(((ConnectionEventArgs)e).Cause));
            }
        }

	    private void FireNewChannel(DuplexChannel channel, CommonConnection connection)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Firing 'ClientChannelOpened' event");
            }

            try
            {
                GetInvoker().Invoke(new EventHandler(OnChannelOpened), this, new NewChannelEventArgsEx(channel, connection));
            }
            catch (Exception exc)
            {
                Logger.Warn("User code caused exception", exc);
            }
        }

        private void OnChannelOpened(object sender, EventArgs eventArgs)
        {
            NewChannelEventArgsEx args = eventArgs as NewChannelEventArgsEx;

            if (args == null)
            {
                return;
            }

            // The connection is activated before the ClientChannelOpened subscribers are called.
            if (args.Connection != null)
            {
                // Only on server side
                args.Connection.Activate();
            }

            if (ClientChannelOpened != null)
            {
                try
                {
                    ClientChannelOpened(sender, new NewChannelEventArgs(args.Channel));
                }
                catch (Exception exc)
                {
                    Logger.Warn("User code caused exception", exc);
                }
            }
            else
            {
                Logger.Warn("There are no subscribers on 'ClientChannelOpened'");
            }
        }

        /// <summary>
        /// Internal class
        /// </summary>
        internal class NewChannelEventArgsEx : NewChannelEventArgs
        {
            public CommonConnection Connection
            {
                get;
                private set;
            }
            
            public NewChannelEventArgsEx(DuplexChannel ch, CommonConnection conn)
                : base(ch)
            {
                Connection = conn;
            }
        }

        /// <summary>
		/// This method is used to receive messages.
		/// It waits for short time (using default timeout) to receive a message and return it. 
		/// </summary>
		/// <returns>
		/// Message received or null if timeout expired.
		/// </returns>
	    public IMessage Receive()
	    {
            return Receive(Timeout);
	    }

        /// <summary>
        /// This method is used to receive messages within the specified timeout.
        /// It waits for the specified amount of time to receive a message and return it. 
        /// </summary>
        ///<param name="timeout">
        /// Timeout used if operation is blocking.
        /// </param>
        /// <returns>
        /// Message received or null if timeout expired.
        /// </returns>
        public IMessage Receive(TimeSpan timeout)
	    {
	        IRequestContext ctx = ReceiveRequest(timeout);
	        return ctx == null ? null : ctx.RequestMessage;
	    }

        public void ClearInput()
        {
            receiver.ClearInput();
        }

        public int InputSize
        {
            get
            {
                return receiver.InputSize;
            }
            set
            {
                // Setting the size goes through InternalReceiver, so it throws while an external
                // receiver is in use, whereas reading the size does not.
                InternalReceiver.InputSize = value;
            }
        }

        private IRequestReceiverSupport InternalReceiver
        {
            get
            {
                if (externalReceiver)
                {
                    throw new ProtocolException("External receiver is set, use its methods instead");
                }
                return receiver;
            }
        }

        public void ReleaseReceivers()
        {
            InternalReceiver.ReleaseReceivers();
        }

	    public override void Configure(IConnectionConfiguration connectionConfiguration)
        {
            if (connectionConfiguration == null)
            {
                // A null configuration is replaced with an empty one so the protocol defaults
                // below can still be applied.
                connectionConfiguration = new KeyValueConfiguration(new KeyValueCollection());
            }

            var actualConfig = connectionConfiguration;
            if (actualConfig.GetOption("protocol") == null)
            {
                // By default, channel uses ADDP protocol based on own configuration
                actualConfig.SetOption("protocol", "addp");
            }

            actualConfig.SetOption("x-addp-active", "false");

            base.Configure(connectionConfiguration);
            if (acceptor != null)
            {
                // Passes the configuration on to an acceptor that is already running; before Open,
                // ConfigureByConfig applies it instead.
                acceptor.Configure(connectionConfiguration);
            }
        }

        private void ConfigureByConfig()
        {
            if (Configuration != null)
            {
                acceptor.Configure(Configuration);
            }
        }


        #region IRequestReceiverManagement

        public void SetReceiver(IRequestReceiverSupport pReceiver)
        {
            // The receiver can be replaced only while the channel is closed.
            ThrowNotClosed();
            externalReceiver = true;
            DoSetReceiver(pReceiver);
        }

        public void ResetReceiver()
        {
            ThrowNotClosed();
            externalReceiver = false;
            // The default receiver is a queue of DefaultInputSize, which is 128 entries.
            IRequestReceiverSupport pReceiver = new QueueRequestReceiver(DefaultInputSize);
            DoSetReceiver(pReceiver);
        }

        private void DoSetReceiver(IRequestReceiverSupport pReceiver)
        {
            receiver = pReceiver;
            if (pReceiver is ILogEnabled)
            {
                ((ILogEnabled)pReceiver).EnableLogging(Logger.CreateChildLogger("ServerChannel.Receiver"));
            }
        }

        #endregion // IRequestReceiverManagement
        
        #region Virtual Methods

        /// <summary>
        /// Creates a duplex channel for a newly accepted connection.
        /// </summary>
        /// <param name="args">The new connection arguments.</param>
        /// <returns>The client channel.</returns>
        protected virtual DuplexChannel CreateClientChannel(NewConnectionArgs args)
        {
            return new DuplexChannel(args.Connection, protocolFactory, Timeout);
        }

        /// <summary>
        /// Called after the client is registered and configured, and before ClientChannelOpened is
        /// raised.
        /// </summary>
        protected internal virtual void InitServerSide(DuplexChannel channel)
        {
            // by default do nothing
        }

        #endregion // Virtual Methods

        #region Event Handlers

        private void handleNewConnection(object sender, EventArgs e)
        {
            NewConnectionArgs args = e as NewConnectionArgs;            
            if (args == null)
            {
                return;                
            }

            CommonConnection connection = args.Connection;
            DuplexChannel clientChannel = CreateClientChannel(args);
            clientChannel.EnableLogging(Logger.CreateChildLogger((clientChannel).ToString()));
            lock (channels)
            {
                // The client is registered before its Received handler is attached, so
                // GetClientContext already finds its context table for the first message.
                channels[clientChannel] = new Hashtable();
            }
            ModifyNewChannel(clientChannel);
            // The client is marked Opened only if the connection is already connected. Both states
            // are set in order so the normal transition sequence is followed.
            if (args.Connection.State == ConnectionState.Connected)
            {
                clientChannel.SetState(ChannelState.Opening);
                clientChannel.SetState(ChannelState.Opened);
            }
            // Closed is subscribed after registration, so a close at this point still removes the
            // entry from the dictionary.
            clientChannel.Closed += client_channel_Closed;

            InitServerSide(clientChannel);

            FireNewChannel(clientChannel, connection);
        }

        #endregion // Event Handlers

        public override void Dispose()
        {
	        if (disposing)
	        {
		        return;
	        }

            disposing = true;

	        base.Dispose();
            if (acceptor != null)
            {
                ((IDisposable)acceptor).Dispose();
            }
	        acceptor = null;
	        protocolFactory = null;

            // A copy is enumerated: disposing an open client closes it, and its Closed handler
            // removes it from the dictionary. The copy is taken under the lock that handler uses.
            List<KeyValuePair<IOutputChannel, Hashtable>> clients;
            lock (channels)
            {
                clients = new List<KeyValuePair<IOutputChannel, Hashtable>>(channels);
            }
            foreach (KeyValuePair<IOutputChannel, Hashtable> entry in clients)
            {
                if (entry.Key is IDisposable)
                {
                    ((IDisposable)entry.Key).Dispose();
                }
                entry.Value.Clear();
            }
            lock (channels)
            {
                channels.Clear();
            }

            // An external receiver belongs to the caller and is not disposed here.
            if (!externalReceiver && receiver is IDisposable)
            {
                ((IDisposable) receiver).Dispose();
            }
	        receiver = null;

            GC.SuppressFinalize(this);
        }

        private void client_channel_Closed(object sender, EventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Firing 'ClientChannelClosed' event");
            }
            lock (channels)
            {
                // Removal happens before subscribers run, so handlers of ClientChannelClosed no
                // longer find the channel in Channels.
                if (channels.ContainsKey((IOutputChannel)sender))
                {
                    channels.Remove((IOutputChannel)sender);
                }
            }
            if (ClientChannelClosed != null)
            {
                try
                {
                    ClientChannelClosed(sender, args);
                }
                catch (Exception exc)
                {
                    Logger.Warn("User code caused exception", exc);
                }
            }
            else
            {
                Logger.Warn("There are no subscribers on 'ClientChannelClosed'");
            }
        }

        protected override void OnEnableLogging(ILogger logger)
        {
            if ((receiver != null) && (receiver is ILogEnabled))
            {
                (receiver as ILogEnabled).EnableLogging(logger.CreateChildLogger("Receiver"));
            }

            base.OnEnableLogging(logger);            
        }
	}
}
