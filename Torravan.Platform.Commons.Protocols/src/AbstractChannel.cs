/*
 * Base class for protocol channels that holds the shared state and plumbing around a concrete
 * channel's open, close, send and receive logic: a private clone of the endpoint, a lock-guarded
 * channel state, the invokers that deliver events, and a per-channel context bag. Derived classes
 * call SetState as the connection changes and call FireOpened, FireClosed and FireError, which run
 * an overridable hook and then hand the public event to the current invoker. The Throw helpers let
 * derived operations reject calls made in the wrong state. Dispose waits for Closed handlers to
 * finish, caches the log text, drops the endpoint and invokers, and forces the Closed state.
 */
using System;
using System.Globalization;
using System.Threading;

using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;


namespace Torravan.Platform.Commons.Protocols
{
	/// <summary>
	/// Base class for debug enable Channel classes.
	/// </summary>
	public abstract class AbstractChannel : AbstractLogEnabled, IChannel, IAsyncChannel, IEndpointSupport,
        IConfigurationSupport, IAsyncInvokerSupport, IDisposable, IConnectionInvokerSupport
	{
        /// <summary>
        /// Shared name under which InvokerFactory creates and later releases the lazily built
        /// default invoker.
        /// </summary>
        internal const string DEFAULT_INVOKER_NAME = "AbstractChannelDefault";

		/// <summary>
		/// Always stored through AdjustTimeoutValue, so it holds whole milliseconds between -1 and
		/// int.MaxValue.
		/// </summary>
		private TimeSpan _timeout;
		/// <summary>
		/// Set once by Dispose; volatile so ThrowIfDisposed on any thread sees it without taking a
		/// lock.
		/// </summary>
		private volatile bool _disposing = false;
        /// <summary>
        /// Incremented under _stateGuard on every SetState call, so two equal readings mean no
        /// transition happened in between.
        /// </summary>
        private volatile int _channelChangeStateCounter = 0;
        /// <summary>
        /// Holds a clone of whatever the caller supplied; Dispose sets it back to null.
        /// </summary>
        private Endpoint _endpoint = null;
        private readonly ChannelContextImpl _context;
        private IAsyncInvoker _asyncInvoker = null;
        private IAsyncInvoker _defaultAsyncInvoker = null;
        private IAsyncInvoker _connectionInvoker = null;
        /// <summary>
        /// Created only by the obsolete Configuration getter while no endpoint exists, and merged
        /// into the endpoint's configuration by the Endpoint setter.
        /// </summary>
        private ManagedConnectionConfiguration _internalConfig = null;
        /// <summary>
        /// Signalled by SetCloseEventComplete after the Closed handlers run; null when no Closed
        /// handler was subscribed at close time.
        /// </summary>
        private ManualResetEvent _onCloseEventComplete = null;
        /// <summary>
        /// Filled by Dispose so LogObject and ThrowIfDisposed still have text after the endpoint is
        /// dropped.
        /// </summary>
        private string _cachedLogObject = null;
        private string _cachedEndpointInfo = null;
        /// <summary>
        /// Id of the thread running the Closed handlers, or 0 when none is running; lets Dispose
        /// skip waiting when it is called from that thread.
        /// </summary>
        private volatile int _closeHandlerThreadId = 0;

		protected AbstractChannel(TimeSpan timeout, Endpoint endpoint)
		{
			// Validation runs before anything else, so an out-of-range timeout throws before any
			// endpoint subscription is made.
			_timeout = AdjustTimeoutValue(timeout);
			if (endpoint != null)
			{
                // The channel works on a clone, and the configuration handlers below attach to the
                // clone's configuration, not to the caller's.
                _endpoint = (Endpoint)endpoint.Clone();

                ManagedConnectionConfiguration cnf = _endpoint.GetConfiguration() as ManagedConnectionConfiguration;
                if (cnf != null)
                {
                    // Only a ManagedConnectionConfiguration raises change events; with any other
                    // configuration type the Before/After hooks are never called.
                    cnf.OnChange.AfterPropertyChange += AfterPropertyChangeEventHandler;
                    cnf.OnChange.BeforePropertyChange += BeforePropertyChangeEventHandler;
                }
			}
            // Created last so the context is built from an already initialised channel.
            _context = new ChannelContextImpl(this);
		}

        /// <summary>
        /// Exposes the transition count for comparison across calls to SetState.
        /// </summary>
        internal int ChannelChangeStateCounter
        {
            get
            {
                return _channelChangeStateCounter;
            }
        }

        /// <summary>
        /// Starts Closed, which is the state the Endpoint setter requires.
        /// </summary>
        private ChannelState _state = ChannelState.Closed;
        /// <summary>
        /// Sync for _state
        /// </summary>
        private readonly object _stateGuard = new object();
        /// <summary>
        /// Sync for Invokers
        /// </summary>
        private readonly object _invokerGuard = new object(); 

#region Events

		public event EventHandler Opened = null;
		public event EventHandler Closed = null;
        public event EventHandler Error = null;

#endregion

        #region Channel configuration changed
        protected virtual void BeforePropertyChange(object sender, ChangeConfigurationPropertyArguments args)
        {
            // Implements in derived classes
        }

        protected virtual void AfterPropertyChange(object sender, ChangeConfigurationPropertyArguments args)
        {
            // Implements in derived classes
        }

        /// <summary>
        /// Private forwarders are what get subscribed, so derived classes only override the
        /// protected virtual hooks.
        /// </summary>
        private void BeforePropertyChangeEventHandler(object sender, ChangeConfigurationPropertyArguments args)
        {
            this.BeforePropertyChange(sender, args);
        }

        private void AfterPropertyChangeEventHandler(object sender, ChangeConfigurationPropertyArguments args)
        {
            this.AfterPropertyChange(sender, args);
        }
        #endregion

		#region IChannel Members

        /// <summary>
        /// Asynchronous counterpart of Open; implemented by the concrete protocol channel.
        /// </summary>
        public abstract void BeginOpen();

        public abstract void BeginClose();

        public abstract void Open();

        public abstract void Close();

        /// <summary>
        /// Open command with initialization. Use this method instead <code>Open()</code>
        /// to track initialization state. 
        /// </summary>
        /// <param name="timeout">Timeout to open connection</param>
        public abstract void Open(TimeSpan timeout);

        /// <summary>
        /// Close command with formal connection closing and releaseing of all recources
        /// </summary>
        /// <param name="timeout">Timeout to close connection</param>
        public abstract void Close(TimeSpan timeout);

        #endregion

        #region Context-related methods

        /// <summary>
        /// Returns Channel Context that can be used as a Property Bag
        /// where additional values can be stored and retrieved.
        /// </summary>
        public ConnectionContext ConnectionContext
        {
            get
            {
                return _context;
            }
        }

        /// <summary>
        /// Gets the server context
        /// </summary>
        /// <typeparam name="T">The type of class or interface that will be casted to.</typeparam>
        /// <returns>Some class/interface of server context or null if the channel has not established the connection yet</returns>
        public virtual T GetServerContext<T>() where T : class, ServerContext
        {
            // Returns null until a derived class calls SetServerContext.
            return _context.GetServerContext<T>();
        }

        /// <summary>
        /// Lets a derived channel publish the server context once the connection is established.
        /// </summary>
        protected void SetServerContext<T>(T serverContext) where T : class, ServerContext
        {
            _context.SetServerContext<T>(serverContext);
        }


		#endregion

        #region Invokers related methods

        public IAsyncInvoker Invoker
        {
            set
            {
                // The same lock guards the default invoker, so swapping the user invoker and
                // releasing the default are seen together by GetInvoker.
                lock (_invokerGuard)
                {
                    // Setting null makes GetInvoker fall back to a default invoker, which it
                    // creates again on demand.
                    _asyncInvoker = value;
                    AssignChildLogger(_asyncInvoker, "ChannelInvoker");
                    if (_asyncInvoker != null)
                    {
                        // Can't release default invoker directly because of possible deadlock
                        ReleaseDefaultAsyncInv();
                    }
                }
            }
        }

        /// <summary>
        /// Returns current <see cref="IAsyncInvoker"/> for this channel
        /// </summary>
        /// <remarks>
        /// If <see cref="Invoker"/> has(have been) been set then it's value is returned 
        /// otherwise default (named or simple) <see cref="IAsyncInvoker"/> is returned.
        /// </remarks>
        protected IAsyncInvoker GetInvoker()
        {
            lock (_invokerGuard)
            {
                // With no user invoker this creates the default one on first use.
                return _asyncInvoker ?? GetDefaultAsyncInv();
            }
        }

        /// <summary>
        /// Returns current <see cref="IAsyncInvoker"/> for this channel
        /// </summary>
        /// <remarks>
        /// If <see cref="Invoker"/> has(have been) been set then it's value is returned 
        /// otherwise default (named or simple) <see cref="IAsyncInvoker"/> is returned.
        /// </remarks>
        /// <param name="isDefault">Indicate weither returned invoker isn't specified for the channel</param>
        public IAsyncInvoker GetInvoker(out bool isDefault)
        {
            // Unlike GetInvoker(), this never creates the default invoker, so isDefault can be
            // true while the returned value is null.
            lock (_invokerGuard)
            {
                if (_asyncInvoker != null)
                {
                    isDefault = false;
                    return _asyncInvoker;
                }
                isDefault = true;
                return _defaultAsyncInvoker;
            }
        }

        /// <summary>
        /// Get default <see cref="IAsyncInvoker"/> for this channel
        /// </summary>
        /// <returns>Simple or named <see cref="IAsyncInvoker"/></returns>
        protected virtual IAsyncInvoker GetDefaultAsyncInv()
        {
            lock (_invokerGuard)
            {
                if (_defaultAsyncInvoker == null)
                {
                    // Built once under the lock and reused until ReleaseDefaultAsyncInv clears it.
                    _defaultAsyncInvoker = InvokerFactory.NamedInvoker(DEFAULT_INVOKER_NAME, Logger);
                    AssignChildLogger(_defaultAsyncInvoker, "DefChannelInvoker");
                }
                return _defaultAsyncInvoker;
            }
        }

        /// <summary>
        /// Releases default <see cref="IAsyncInvoker"/>.
        /// </summary>
        protected virtual void ReleaseDefaultAsyncInv()
        {
            lock (_invokerGuard)
            {
                if (_defaultAsyncInvoker == null)
                {
                    return;
                }
                IAsyncInvoker invoker = _defaultAsyncInvoker;
                // The field is cleared before the release is queued, so a later GetDefaultAsyncInv
                // builds a fresh invoker instead of reusing the one being released.
                _defaultAsyncInvoker = null;

                // The release of the named invoker is posted through that same invoker, so it runs
                // after the work already queued on it.
                invoker.Invoke(new EventHandler((x, y) =>
                                   {
                                       InvokerFactory.ReleaseInvoker(DEFAULT_INVOKER_NAME);
                                   }), this,
                               new EventArgs()
                    );
            }
        }


        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                // Rejected before the base class stores anything.
                throw new ArgumentNullException("logger");
            }

            base.OnEnableLogging(logger);

            // Re-attaches child loggers to both invokers so they log through the newly enabled
            // logger.
            lock (_invokerGuard)
            {
                AssignChildLogger(_defaultAsyncInvoker, "DefChannelInvoker");
                AssignChildLogger(_asyncInvoker, "ChannelInvoker");
            }
        }

        /// <summary>
        /// Provides <see cref="IAsyncInvoker"/> object that is used to provide callbacks or
        /// be used to invoke channel's event handlers.
        /// </summary>
        /// <remarks>
        /// If Invoker wasn't previously set via <see cref="Invoker"/> property then
        /// each protocol channel can provide its default <see cref="IAsyncInvoker"/> here.
        /// </remarks>
        /// <returns>The <see cref="IAsyncInvoker"/> object</returns>
        protected virtual IAsyncInvoker DefaultConnectionInvoker
        {
            get
            {
                // The base class supplies no connection invoker; protocol channels may override
                // this.
                return null;
            }
        }

        #endregion

        protected virtual void ReleaseDefaultConnInvoker() { /* Can't release shared invoker here. */ }

        public virtual void SetConnectionInvoker(IAsyncInvoker connectionInvoker)
        {
            // Stored without locking and without touching the channel invokers; read back through
            // ConnectionInvoker.
            _connectionInvoker = connectionInvoker;
        }

        /// <summary>
        /// Provides <see cref="IAsyncInvoker"/> object
        /// </summary>
        protected IAsyncInvoker ConnectionInvoker
        {
            get
            {
                return _connectionInvoker;
            }
        }

        public virtual ChannelState State
        {
            get
            {
                // Read under the same lock that SetState writes under.
                lock (_stateGuard)
                {
                    return _state;
                }
            }
        }

        public virtual TimeSpan Timeout
        {
            get { return _timeout; }
            // Validates and truncates; for example 2.9 ms is stored as 2 ms, and -5 ms throws.
            set { _timeout = AdjustTimeoutValue(value); }
        }

        // Virtual methods

        /// <summary>
        /// To change channel state
        /// </summary>
        /// <param name="state">The new state for this channel</param>
        protected internal virtual void SetState(ChannelState state)
        {
            // The logged old state is read before the lock, so it is the state seen at the moment
            // of logging.
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat(
                    "Channel state transition: {0}->{1} for {2}"
                    , _state, state, LogObject);
            }
            lock (_stateGuard)
            {
                _state = state;
                // Counted together with the state change inside one lock, so a reader never sees a
                // new state with an old count.
                _channelChangeStateCounter++;
            }
        }

        // Non-virtual methods

        protected void ThrowNull(object o, string name)
        {
            if (o == null)
            {
                throw new ArgumentNullException("Null pointer: '" + name);
            }
        }

        /// <summary>
        /// Checks only the volatile flag and the cached name, both of which stay valid after
        /// Dispose.
        /// </summary>
        internal void ThrowIfDisposed()
        {
            // Don't touch variable that aren't disposed on dispose
            if (_disposing)
            {
                throw new ObjectDisposedException(_cachedLogObject);
            }
        }

        protected void ThrowNullEndpoint()
        {
            // The null check must come first because ThrowEmptyEndpoint dereferences the endpoint.
            ThrowNull(_endpoint, "endpoint");
            ThrowEmptyEndpoint();
        }

        private void ThrowEmptyEndpoint()
        {
            if (_endpoint.IsUndefined)
            {
                throw new ArgumentException("Endpoint is undefined");
            }
        }

        protected void ThrowNotClosed()
        {
            // Used by the Endpoint setter, so the endpoint can only be replaced while the channel
            // is fully closed.
            if (State != ChannelState.Closed)
            {
                throw new ChannelNotClosedException("Operation is not allowed on non closed channel");
            }
        }

        protected void ThrowNotOpened()
        {
            // Negotiating counts as open, so operations are allowed during protocol negotiation
            // too.
            if (State != ChannelState.Opened
                && State != ChannelState.Negotiating)
            {
                throw new ProtocolException("Connection is not opened");
            }
        }

        protected void ThrowNotOpenedOnClose()
        {
            if (State != ChannelState.Opened
                && State != ChannelState.Negotiating)
            {
                throw new ChannelClosedOnCloseException("Connection is not opened");
            }
        }

        protected void ThrowNotOpenedOnSend()
        {
            if (State != ChannelState.Opened
                && State != ChannelState.Negotiating)
            {
                // Only this check logs the offending state before throwing.
                if ((Logger != null)
                    && Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("Try to send message when channel is in '{0}' state", State);
                }
                throw new ChannelClosedOnSendException("Connection is not opened");
            }
        }

        protected void ThrowNotOpenedOnReceive()
        {
            if (State != ChannelState.Opened
                && State != ChannelState.Negotiating)
            {
                throw new ChannelClosedOnReceiveException("Connection is not opened");
            }
        }

        /// <summary>
        /// Verify value of timeout
        /// </summary>
        /// <exception cref="System.ArgumentException">Argument Exception</exception>
        protected virtual void CheckTimeoutValue(TimeSpan timeout)
        {
            // The cast truncates toward zero, so -1.5 ms becomes -1 and passes, and -1 ms itself
            // is allowed.
            long time = (long)timeout.TotalMilliseconds;
            if (time < -1)
            {
                throw new ArgumentException("Timeout can not be negative");
            }
            // Values above int.MaxValue milliseconds (about 24.8 days) are rejected.
            if (time > int.MaxValue)
            {
                throw new ArgumentException("Invalid timeout value");
            }
        }

        /// <summary>
        /// Method verifies timeout and returns it rounded to whole milliseconds
        /// </summary>
        /// <param name="timeOut">Value of timeout to verify</param>
        /// <returns>New timeout</returns>
        internal TimeSpan AdjustTimeoutValue(TimeSpan timeOut)
        {
            CheckTimeoutValue(timeOut);

            // The result is always a whole number of milliseconds; for example 10.7 ms becomes 10
            // ms, and -0.4 ms becomes 0.
            return TimeSpan.FromMilliseconds((long)timeOut.TotalMilliseconds);
        }

        protected virtual void OnFireOpened(EventArgs args)
        {
            // Implements in derived classes
        }

        protected virtual void FireOpened()
        {
            // The debug message is written before the hook and the handlers run.
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat(
                    " {0} channel is firing 'Opened' event..."
                    , LogObject);
            }

            try
            {
                // One argument object, carrying a clone of the endpoint, is given both to the hook
                // and to the public handlers.
                var eventArg = CreateOpenedEventArgs();
                OnFireOpened(eventArg);

                // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
                // between the check and the call.
                var eventComplete = Opened;
                if (eventComplete != null)
                {
                    GetInvoker().Invoke(eventComplete, this, eventArg);
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the hook or the invoker are logged as warnings and swallowed, so
                // opening is not interrupted.
                if (Logger.IsWarnEnabled)
                {
                    Logger.WarnFormat(
                        "{0}: User Opened event handler has failed: {1}"
                        , LogObject, ex.Message);
                }
            }
        }

        protected virtual void OnFireClosed(EventArgs args)
        {
            // Implements in derived classes
        }

        protected virtual void FireClosed(ErrorArgs closedEventArgs)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat(
                    " {0} channel is firing 'Closed' event..."
                    , LogObject);
            }
            try
            {
                try
                {
                    // The hook runs before DisposeNotifier wraps the Closed handlers, so it is not
                    // covered by the completion signal.
                    OnFireClosed(closedEventArgs);

                    // Must run before Closed is read below, so the invoked delegate already
                    // carries the start and completion markers that Dispose waits on.
                    DisposeNotifier();

                    if (Closed != null)
                    {
                        GetInvoker().Invoke(Closed, this, closedEventArgs);
                    }
                }
                catch (Exception ex)
                {
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat(
                            "{0}: User Closed event handler has failed: {1}"
                            , LogObject, ex.Message);
                    }
                }
            }
            finally
            {
                // Runs even when the hook or a handler throws, so the default invoker is released
                // after every close notification; the release is queued behind the Closed handlers
                // on that invoker.
                ReleaseDefaultAsyncInv();
            }
        }

        protected virtual void FireError(Exception e)
        {
            // Wraps a bare exception into ErrorArgs and goes through the same path as an explicit
            // error.
            FireError(new ErrorArgs(e));
        }

        protected virtual void OnFireError(EventArgs args)
        {
            // Implements in derived classes
        }

        protected virtual void FireError(ErrorArgs args)
        {
            // Logs only when there is a cause to report; null args still reach the hook and
            // handlers.
            if ((Logger.IsErrorEnabled)
                && (args != null)
                && (args.Cause != null))
            {
                Logger.ErrorFormat(
                    "[DuplexChannel.FireError] Exception: {0}", args.Cause.Message);
            }

            try
            {
                OnFireError(args);

                var eventComplete = Error;
                if (eventComplete != null)
                {
                    GetInvoker().Invoke(eventComplete, this, args);
                }
            }
            catch (Exception ex)
            {
                // Failures in the hook or the handlers are logged and swallowed, so error
                // reporting never throws back into the channel.
                if (Logger.IsErrorEnabled)
                {
                    Logger.ErrorFormat(
                        "Exception occurred in user Error handler: {0}"
                        , ex.Message);
                }
            }
        }


        #region Obsolate properties and methods

        [Obsolete("Connection configuration is an Endpoint property now")]
        public virtual IConnectionConfiguration Configuration 
        { 
            get 
            {
                // With an endpoint set, its configuration is returned directly.
                if (_endpoint != null)
                {
                    return _endpoint.GetConfiguration();
                }

                if (_internalConfig == null)
                {
                    // Without an endpoint, settings go to an internal configuration that the
                    // Endpoint setter later merges and drops.
                    _internalConfig = new ManagedConnectionConfiguration();
                }
                return _internalConfig;
            } 
        }

        [Obsolete("Use Endpoint class to set connection configuration")]
        public virtual void Configure(IConnectionConfiguration connectionConfiguration)
        {
            // Does nothing while no endpoint is set.
            if (_endpoint != null)
            {
                _endpoint.SetConfiguration(connectionConfiguration);
            }
        }

#endregion

        // Virtual methods

        protected virtual void OnSetEndpoint(Endpoint value)
        {}

        public virtual Endpoint Endpoint
        {
            get
            {
                return _endpoint; 
            }
            set
            {
                // Throws ChannelNotClosedException unless the state is Closed.
                ThrowNotClosed();
                if (value == null)
                {
                    // Null is replaced by the shared empty endpoint, so after this setter the
                    // field is never null.
                    value = Torravan.Platform.Commons.Protocols.Endpoint.EmptyEndpoint;
                }

                // The hook receives the caller's object, before it is cloned.
                OnSetEndpoint(value);
                // The stored clone, not the caller's object, is what the configuration handlers
                // attach to below.
                _endpoint = (Endpoint)value.Clone();

                ManagedConnectionConfiguration cnf = _endpoint.GetConfiguration() as ManagedConnectionConfiguration;
                if (cnf != null)
                {
                    cnf.OnChange.AfterPropertyChange += AfterPropertyChangeEventHandler;
                    cnf.OnChange.BeforePropertyChange += BeforePropertyChangeEventHandler;

                    // Settings made through the obsolete Configuration getter before any endpoint
                    // existed are carried into the new endpoint's configuration; they are then
                    // dropped.
                    if (_internalConfig != null)
                    {
                        cnf.MergeConfiguration(_internalConfig, false);
                        _internalConfig = null;
                    }
                }
            }
        }

        internal virtual string GetRemotePortInfo(Endpoint e)
        {
            if (e == null)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(e.Host))
            {
                // Used when the host is empty; only the port is shown, after this prefix.
                return "[anlylocal]" + e.Port.ToString(CultureInfo.InvariantCulture);
            }
            return e.Host + ":" + e.Port.ToString(CultureInfo.InvariantCulture);
        }

        internal virtual string GetLocalPortInfo(Endpoint e)
        {
            // The base class has no local address to report, so EndpointInfo shows no "<" part
            // unless a derived channel overrides this.
            return string.Empty;
        }

        internal virtual string GetEndpointName(Endpoint e)
        {
            if (e == null || string.IsNullOrEmpty(e.Name))
            {
                return string.Empty;
            }
            return e.Name;
        }

        protected internal string EndpointInfo
        {
            get
            {
                string localInfo = GetLocalPortInfo(_endpoint);
                string remoteInfo = GetRemotePortInfo(_endpoint);
                string nameInfo = GetEndpointName(_endpoint);
                // For example name "srv", host "h" and port 7000 give "srv@h:7000"; a null
                // endpoint gives an empty string.
                return string.Format("{0}{1}{2}",
                                     string.IsNullOrEmpty(nameInfo) ? "" : nameInfo + "@",
                                     string.IsNullOrEmpty(remoteInfo) ? "" : remoteInfo, 
                                     string.IsNullOrEmpty(localInfo) ? "" : "<" + localInfo);
            }
        }

        internal virtual string LogObject
        {
            get
            {
                // Falls back to the text cached by Dispose, or to an empty string, when there is
                // no endpoint.
                Endpoint endpoint = Endpoint;
                return endpoint == null ? (_cachedLogObject ?? string.Empty) : endpoint.ToString();
            }
        }

        internal void InvokeAsyncRequestResult(IAsyncResult iaResult)
        {
            // Results of any other type are silently ignored.
            AsyncRequestResult result = iaResult as AsyncRequestResult;
            if (result != null)
            {
                // Runs the result with its own redirect callback.
                result.Execute(result.RedirectCallback);
            }
        }

        #region Dispose

        private void DisposeNotifier()
        {
            // With no subscribers there is nothing for Dispose to wait for, so the event is
            // cleared.
            if (Closed == null)
            {
                _onCloseEventComplete = null;
            }
            else
            {
                _onCloseEventComplete = new ManualResetEvent(false);

                // Removing first keeps the markers from being added twice when the channel is
                // closed more than once.
                Closed -= MarkCloseEventStarted;
                Closed -= SetCloseEventComplete;
                // The start marker is placed in front and the completion marker at the end, so the
                // thread id is recorded before any user handler and the event is set after all of
                // them.
                Closed = new EventHandler(MarkCloseEventStarted) + Closed;
                Closed += SetCloseEventComplete;
            }
        }

        private void MarkCloseEventStarted(object sender, EventArgs args)
        {
            // Recorded so WaitForCloseEventComplete can see that Dispose is being called from
            // inside a Closed handler.
            _closeHandlerThreadId = Thread.CurrentThread.ManagedThreadId;
            // Removes itself so the marker runs only for this close notification.
            Closed -= MarkCloseEventStarted;
        }

        private void SetCloseEventComplete(object sender, EventArgs args)
        {
            if (Logger != null && Logger.IsDebugEnabled)
            {
                Logger.Debug("Close event: execution is complete.");
            }
            // Cleared before signalling, so a waiter released by Set sees that no handler is
            // running.
            _closeHandlerThreadId = 0;
            if (_onCloseEventComplete != null)
            {
                _onCloseEventComplete.Set();
            }
            Closed -= SetCloseEventComplete;
        }

        private void WaitForCloseEventComplete()
        {
            // Skips the wait when called on the thread that runs the Closed handlers, because the
            // completion event would only be set after this call returns.
            if (_onCloseEventComplete != null
                && _closeHandlerThreadId != Thread.CurrentThread.ManagedThreadId)
            {
                // Waits at most the channel timeout; with -1 ms it waits without limit, and the
                // result of the wait is not checked.
                _onCloseEventComplete.WaitOne(Timeout);
                _onCloseEventComplete = null;
            }
        }

        public virtual void Dispose()
        {
            // Runs before the disposed check, so every Dispose call waits for pending Closed
            // handlers, except a call made from inside a Closed handler.
            WaitForCloseEventComplete();

            if (!_disposing)
            {
                // Captured while the endpoint still exists, because LogObject and EndpointInfo
                // read it and it is nulled just below.
                _cachedLogObject = LogObject;
                _cachedEndpointInfo = EndpointInfo;

                // Set before the endpoint and invokers are dropped, so ThrowIfDisposed fails from
                // this point on.
                _disposing = true;
                _endpoint = null;
                lock (_invokerGuard)
                {
                    _asyncInvoker = null;
                    // The lock is re-entrant, so taking _invokerGuard again inside
                    // ReleaseDefaultAsyncInv does not block.
                    ReleaseDefaultAsyncInv();
                }
                _state = ChannelState.Closed;
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region FireClosed related methods

        protected ClosedEventArgs EmptyClosedEventArgs()
        {
            // Previous state Closed and no exception.
            return CreateClosedEventArgs(ChannelState.Closed, null);
        }

        protected ClosedEventArgs CreateClosedEventArgs(ChannelState prevState)
        {
            return CreateClosedEventArgs(prevState, null);
        }

        protected ClosedEventArgs CreateClosedEventArgs(ChannelState prevState, Exception exception)
        {
            // Handlers get a clone of the endpoint; after Dispose has dropped it the endpoint in
            // the arguments is null.
            return new ClosedEventArgs(prevState, exception, Endpoint == null ? null : Endpoint.Clone() as Endpoint);
        }

        protected OpenedEventArgs CreateOpenedEventArgs()
        {
            // Same cloning rule as the closed arguments; the constructor argument is null and only
            // the endpoint is set.
            return new OpenedEventArgs(null) { Endpoint = Endpoint == null ? null : Endpoint.Clone() as Endpoint };
        }
        #endregion

        #region ChannelContextImpl class

        /// <summary>
        /// Provides implementations for properties and methods of <see cref="ConnectionContext"/>.
        /// </summary>
        private class ChannelContextImpl : AbstractContextImpl
        {
            /// <summary>
            /// Only one server context is kept; each SetServerContext call replaces the previous
            /// one.
            /// </summary>
            private ServerContext serverContext;

            public ChannelContextImpl(AbstractChannel channel) : base(channel)
            { }

            public override T GetServerContext<T>()
            {
                // A direct cast: a stored context of another type throws InvalidCastException, and
                // an unset context returns null.
                return (T)serverContext;
            }

            public void SetServerContext<T>(T newServerContext) where T : class, ServerContext
            {
                serverContext = newServerContext;
            }
        }
        #endregion
    }
}
