namespace Torravan.Platform.Commons.Connection
{
  using System;
  using System.Diagnostics;
  using System.Net;
  using System.Text;
  using System.Threading;
  using Torravan.Platform.Commons.Connection.Configuration;
  using Torravan.Platform.Commons.Logging;
  using Torravan.Platform.Commons.Threading;

	public abstract class AbstractConnection : AbstractLogEnabled, IConnection, IManagedConnectionConfigurationSupport, IConnectionEx
	{
		protected string sHost;
		protected int iPort;
    protected readonly object syncRoot;
    /// <summary>
		/// Specifies whether to receive server is also connection socket type.
		/// </summary>
		public bool IsServerConnection
		{
			get; internal set;
		}

		/// <summary>
		/// Set connection state.
		/// </summary>    
    private volatile ConnectionState _state; 
		/// <summary>
		/// Cached Connection Context.      
		/// </summary>
		private ConnectionContext _ctx;

    /// <summary>
    /// Determines whether closing.
    /// </summary>
    internal volatile bool closing;
    /// <summary>
    /// Determines whether force closing.
    /// </summary>
    internal volatile bool forceClosing;

    private System.Threading.Thread _closingThread;

    /// <summary>
    /// Protocol client encoding
    /// </summary>
    protected Encoding encoding = Encoding.Default;


    protected bool disposing;

    private readonly object closeSync = new object();

    /// <summary>
    /// Each instance takes the next value of a process-wide counter with Interlocked, so ids stay
    /// unique across threads; the first connection gets 1.
    /// </summary>
    private readonly int _connectionId = Interlocked.Increment(ref _globalConnectionId);

    private readonly object _stateGuard = new object();

    #region Events

    /// <summary>
    /// Occurs when connection is opened.
    /// </summary>
    public event EventHandler Opened;

    /// <summary>
    /// Occurs when connection is closed.
    /// </summary>
    public event EventHandler Closed;

    #endregion

    /// <summary>
    /// Gets the invocation target.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    private object GetInvocationTarget(Type type)
    {
      // A null type finds nothing.
      if (type == null)
      {
        return null;
      }
      // Opened listeners are searched before Closed listeners, and the first target of the
      // requested type is returned; static handlers have no target and are skipped.
      if (Opened != null)
      {
        foreach (Delegate d1 in Opened.GetInvocationList())
        {
          if (d1.Target != null &&  type.IsInstanceOfType(d1.Target))
          {
            return d1.Target;
          }
        }
      }
      if (Closed != null)
      {
        foreach (Delegate d1 in Closed.GetInvocationList())
        {
          if (d1.Target != null && type.IsInstanceOfType(d1.Target))
          {
            return d1.Target;
          }
        }
      }
      return null;
    }



    /// <summary>
		/// Initializes a new instance of the <see cref="AbstractConnection"/> class.
		/// </summary>
    protected AbstractConnection(string host, int port, ConnectionContext ctx)
      : this(host, port)
    {
      // The context may also be replaced later through SetContext.
      _ctx = ctx;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractConnection"/> class.
    /// </summary>
    protected AbstractConnection(string host, int port)
      : this()
    {
      // The host and port are checked before being stored, so an invalid argument leaves them
      // unset.
      ThrowWrongSettings(host, port);
      sHost = host;
      iPort = port;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractConnection"/> class.
    /// </summary>
    protected AbstractConnection()
    {
      syncRoot = new object();
      // A new connection starts in the Closed state.
      _state = ConnectionState.Closed;
      IsServerConnection = false;
    }

		/// <summary>
		/// Get the connection context.
		/// </summary>
		public ConnectionContext Context { get { return _ctx; } }

    /// <summary>
    ///  Set connection context
    /// </summary>
    public void SetContext(ConnectionContext ctx)
    {
      _ctx = ctx;
    }

    /// <summary>
    /// Get the uri of connection.
    /// </summary>
    public string Uri
    {
      get { return "tcp://" + Host + ":" + Port; }
    }

    /// <summary>
    /// Get connection id of this connection.
    /// </summary>
    protected internal virtual string ConnectionId
    {
      get { return string.Format("[ConnId ={0}]", _connectionId); }
    }

    /// <summary>
    /// Get log prefix of this connection.
    /// </summary>
    protected internal virtual string LogObject
    {
      get { return string.Format("{0} {1}", ConnectionId, Uri); }
    }

    #region IConnection Members

    /// <summary>
    /// Get the host name of connection.
    /// </summary>
    public string Host
    {
      get { return sHost; }
    }

    /// <summary>
    /// Get the port number of connection.
    /// </summary>
    public int Port
    {
      get { return iPort; }
    }

    /// <summary>
    /// Gets the state of the connection.
    /// </summary>
    /// <value>The state.</value>
    public virtual ConnectionState State
    {
      get { return _state; }
      set
      {
        // The lock keeps the comparison and the assignment together, so each real change is logged
        // once and the old value in the log is accurate.
        lock (_stateGuard)
        {
          // Setting the same state again is a no-op and writes no log entry.
          if (_state != value)
          {
            if (Logger != null && Logger.IsDebugEnabled)
            {
              Logger.DebugFormat("Connection {0} is changing state from {1} to {2}", LogObject, _state, value);
            }
            _state = value;
          }
        }
      }
    }


    /// <summary>
    /// Gets the encoding.
    /// </summary>
    /// <returns></returns>
    public Encoding GetEncoding()
    {
      return encoding;
    }

    internal virtual void SetEncoding(Encoding enc)
    {
      encoding = enc;
    }

    /// <summary>
    /// Opens this connection.
    /// </summary>
    public virtual void Open()
    {
      // The flags are reset under the same lock that Close and ForceClose use to test them, so a
      // reopened connection can close again.
      lock (closeSync)
      {
        closing = false;
        forceClosing = false;
      }
      _closingThread = null;
    }


    /// <summary>
    /// Closes this connection explicitly with error cause.
    /// </summary>
    /// <param name="e">The error can cause close connection.</param>
    public virtual void Close(Exception e)
    {
      // Only the first Close call gets past this check until Open resets the flag; later calls
      // return without closing again.
      lock (closeSync)
      {
        if (closing)
	      {
          return;
	      }
        closing = true;
      }
      // This is recorded so ForceClose can tell that an orderly close is still running on another
      // thread.
      _closingThread = Thread.CurrentThread;
      State = ConnectionState.Closing;

      if (Logger!=null && Logger.IsDebugEnabled)
      {
        if (e != null)
        {
          Logger.Debug("Emergency connection close", e);
        }
        else
        {
          Logger.Debug("Closing connection");
        }
      }

      // StartClose is supplied by the subclass. The state reaches Closed only when DoClose runs,
      // not here.
      StartClose(e);
      _closingThread = null;
    }

    /// <summary>
    /// Closes this connection explicitly.
    /// </summary>
    public virtual void Close()
    {
      Close(null);
    }

    /// <summary>
    /// Force to close this connection explicitly with error cause.
    /// </summary>
    /// <param name="reason">The error can cause connection force close.</param>
    public virtual void ForceClose(Exception reason)
    {
      // A repeat force close returns at once. It also sets closing, so a later Close(Exception)
      // and Write both see the connection as closing.
      lock (closeSync)
      {
        if (forceClosing)
        {
          return;
        }
        closing = true;
        forceClosing = true;
      }

      // If the state is already Closed, the flags stay set and nothing is closed or raised again.
      if (State == ConnectionState.Closed)
      {
        return;
      }

      // A non-null closing thread means a Close call is still inside StartClose, so subclasses get
      // a chance to break out of any lock it may hold.
      if (_closingThread != null)
      {
        ForceCloseWritePoint();
      }

      Logger.DebugFormat("Forcing connection close. Connection: {0}", LogObject);
      DoClose(reason);
    }

    /// <summary>
    /// Subclasses can avoid locks and break lock loops
    /// </summary>
    protected virtual void ForceCloseWritePoint()
    {
    }

    /// <summary>
    /// Force close the conenction when a connection error happens.
    /// </summary>
    public virtual void ForceClose()
    {
      ForceClose(null);
    }

    /// <summary>
		/// Do close connection.
    /// </summary>
    protected virtual void DoClose(Exception closeReason)
    {
      // The closing thread is cleared before the state change so that ForceClose no longer sees an
      // orderly close in progress.
      _closingThread = null;
      State = ConnectionState.Closed;
      // The Closed event is raised only after the state is Closed, so handlers observe the final
      // state.
      NotifyCloseHandler(closeReason);
    }

		public virtual void NotifyCloseHandler(Exception cause)
		{
			FireClosed(cause);
		}

    /// <summary>
    /// Send message to server.
    /// </summary>
    /// <param name="msg">Message will be write to socket.</param>
    public virtual void Write(ConnectionMessage msg)
    {
      // Writes are refused once any close has begun; this base does not send anything itself.
      lock (closeSync)
      {
        if (closing)
          throw new ConnectionException("Connection is closing");
      }
    }


    /// <summary>
    ///  Whether the attribute is subscribed
    /// </summary>
    public bool AttributeSubscribed(int msgId, string attrId)
    {
      // Without a context, or without a subscription list stored in it, no attribute counts as
      // subscribed.
      if (_ctx == null)
        return false;
      AttributeSubscriptionList list = _ctx.GetAttribute(
        "attribute_subscription_list") as AttributeSubscriptionList;
      if (list == null)
        return false;
      else
        return list.Contains(msgId, attrId);
		}

    #endregion

    #region Protected functions

    protected void FireOpened()
    {
      // No events are raised once Dispose has started.
      if (Opened != null && !disposing)
      {
        if (Logger.IsDebugEnabled)
          Logger.DebugFormat("{0} connection is firing 'Opened' event...", LogObject);

        try
        {
          Opened(this, ConnectionEventArgs.Empty);
        }
        catch (EmergencyClosedConnectionException)
        {
          throw;
        }
        catch (Exception e)
        {
          if (Logger.IsDebugEnabled)
            Logger.DebugFormat("{0} connection error while firing 'Opened' event.\n{1}", LogObject, e);
        }

        if (Logger.IsDebugEnabled)
          Logger.DebugFormat("{0} connection is done firing 'Opened' event.", LogObject);
      }
    }

    protected void FireClosed(Exception err)
    {
      if (Closed != null && !disposing)
      {
        if(err == null) {
          if (Logger.IsDebugEnabled)
            Logger.DebugFormat(" {0} connection is firing 'Closed' event...", LogObject);
        } else {
          // A close with a cause is logged at error level; a normal close is logged only at debug.
          if (Logger.IsErrorEnabled)
            Logger.ErrorFormat(" {0} connection is firing 'Closed' event with: Exception {1}", LogObject, err);

        }

        try
        {
          // A listener exception is logged and swallowed, so closing always completes.
          Closed(this, new ConnectionEventArgs(this, err));
        }
        catch (Exception e)
        {
          if (Logger.IsDebugEnabled)
            Logger.DebugFormat("{0} connection error while firing 'Closed' event.\n{1}", LogObject, e);
        }

        if (Logger.IsDebugEnabled)
          Logger.DebugFormat(" {0} connection is done firing 'Closed' event.", LogObject);
      }
    }

    protected void ThrowNotClosed()
    {
      if (State != ConnectionState.Closed)
      {
        throw new ConnectionException("Connection is not closed.");
      }
    }

    protected void ThrowNotOpened()
    {
      if (State != ConnectionState.Opened)
      {
        throw new ConnectionException("Connection is not opened.");
      }
    }

    protected void ThrowWrongSettings(string host, int port)
    {
      if (host == null)
      {
        throw new ArgumentNullException("Host is null.", "host");
      }
      // A valid port is between 0 and 65535, inclusive.
      if (port < 0 || port > 0xFFFF)
      {
        throw new ArgumentException("Port is out of range.", "port");
      }
    }

    #endregion

    /// <summary>
    /// Releases resources held by this instance.
    /// </summary>
    public virtual void Dispose()
    {
      // Dispose runs only once. It drops all listeners and sets the state to Closed directly,
      // without logging or raising Closed.
      if (!disposing)
      {
        disposing = true;

        Opened = null;
        Closed = null;

        _state = ConnectionState.Closed;
      }
    }
		#region IManagedConnectionSupport Members

    void IManagedConnectionConfigurationSupport.BeforePropertyChange(object sender, ChangeConfigurationPropertyArguments args)
    {
      BeforePropertyChangeHandler(sender, args);
    }

    /// <summary>
    /// Allows subclasses to intercept setting <see cref="IConnectionConfiguration"/> properties.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    protected virtual void BeforePropertyChangeHandler(object sender, ChangeConfigurationPropertyArguments args)
    {
      // do nothing
    }

    /// <summary>
    /// Passes on the notification after the connection configuration property value changes.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    void IManagedConnectionConfigurationSupport.AfterPropertyChange(object sender, ChangeConfigurationPropertyArguments args)
    {
      AfterPropertyChangeHandler(sender, args);
    }

    /// <summary>
    /// Allows subclasses to intercept setting <see cref="IConnectionConfiguration"/> properties.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    protected virtual void AfterPropertyChangeHandler(object sender, ChangeConfigurationPropertyArguments args)
    {
      // do nothing
    }

    #endregion

    #region WORK-AROUND

    /// <summary>
    /// This connection global iD.
    /// </summary>
    private static int _globalConnectionId;

    public abstract IInterceptor Interceptor { get; }
    public abstract IMessageTransport MessageTransport { get; set; }
    public abstract IMessagePackager MessagePackager { get; set; }
    public abstract IAsyncInvoker Invoker { set; }
    public abstract EndPoint RemoteEndPoint { get; }
    public abstract EndPoint LocalEndPoint { get; }
    public abstract void Configure(IConnectionConfiguration config);
    protected abstract void StartClose(Exception closeReason);

    public virtual bool HasUnsentBytes
    {
      get { return false; }
    }

    public virtual int UnsentBytes
    {
      get { return 0; }
    }
    #endregion
  }
}
