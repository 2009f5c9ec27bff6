/*
 * Represents one physical server connection of an HA pair and forwards Open, Close and Write to
 * its current IHAConnState. Assigning Connection installs a fresh protocol packager and a
 * ProxyConnHandler. The handler passes the connection's open, close and message events to that
 * state while holding the sync object, then raises this proxy's own events. The proxy also keeps
 * its sibling, its settings, the last link message and a registration flag that the handler
 * updates. Dispose tears down the connection, sibling, settings, logical connection and state,
 * with a flag that stops the sibling from disposing it back.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.HA
{

	internal class ConnectionProxy : AbstractLogEnabled, IConnectionProxy
	{
		private IConnection connection;
		/// <summary>
		/// Lock object given by the creator. The handler takes it around each state callback, and
		/// states get it through GetSync.
		/// </summary>
		private readonly object sync;
		private IConnectionProxy sibling;
		private ConnectionSettings connectionSettings;
		private HAConnection haConnection;
		private IHAConnState state;
		private IConnectionConfiguration config;
		/// <summary>
		/// Last received message whose id is StandbyEventId or RegisteredEventId; cleared after the
		/// connection closes.
		/// </summary>
		private IMessage linkMessage;
		/// <summary>
		/// Set when a StandbyEventId message triggers resending the stored registrations, and reset
		/// after a close, so the resend happens once per connection.
		/// </summary>
		private bool registrationComplete;
		private string name;
		private ProxyConnHandler conHandler;

		private IAsyncInvoker invoker;

		private bool disposing = false;

		internal ILogger log
		{
			get
			{
				return Logger;
			}
		}

		#region Event handling

		public event EventHandler Opened;

		public event EventHandler Closed;
		public event EventHandler Received;

		#endregion

		public ConnectionProxy(HAConnection haConnection, object sync, string proxyName)
		{
			this.haConnection = haConnection;
			this.sync = sync;
			name = proxyName;
		}

		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging(logger);
			if (state is AbstractLogEnabled)
			{
				((AbstractLogEnabled)state).EnableLogging(logger.CreateChildLogger(state.GetType().ToString()));
			}
		}

		public IInterceptor Interceptor
		{
			get
			{
				if (connection == null)
				{
					return null;
				}
				return connection.Interceptor;
			}
		}

		public String Uri
		{
			get
			{
				return "tcp://" + connectionSettings.Host + ":" + connectionSettings.Port;
			}
		}

		public String Host
		{
			get
			{
				return connectionSettings.Host;
			}
		}

		public int Port
		{
			get
			{
				return connectionSettings.Port;
			}
		}

		public HAConnection LogicalConnection
		{
			get
			{
				return haConnection;
			}
		}

		public IConnection Connection
		{
			get { return connection; }
			// The warning fires when an opened connection is replaced. Each new connection gets
			// its own packager, whose errors go to PackagerError, and a new ProxyConnHandler. The
			// packager must be set first because the handler subscribes to its Message event
			// through a cast. Stored configuration and invoker are applied here as well, so
			// Configure and Invoker can be called before or after the connection is set.
			set
			{
				if (log.IsWarnEnabled && connection != null && connection.State == ConnectionState.Opened)
				{
					log.Warn("Loosing opened connection! Conn: " + connection.Uri);
				}
				if (log.IsDebugEnabled && value != null)
				{
					log.Debug("Setting connection: " + value.Uri);
				}
				connection = value;
				if (connection != null)
				{
					var tc = new ProtocolMessagePackagerImpl(new TServerInternalProtocolFactory());
					tc.Error += PackagerError;
					connection.MessagePackager = tc;
					((ILogEnabled)connection.MessagePackager).EnableLogging(Logger.CreateChildLogger("ProtocolMessagePackagerImpl"));
					conHandler = new ProxyConnHandler(this);
					if (config != null)
					{
						connection.Configure(config);
					}
					if (invoker != null)
					{
						connection.Invoker = invoker;
					}
				}
			}
		}


		/// <summary>
		/// Forwards the error cause to the logical connection when the arguments are ErrorArgs;
		/// otherwise it can only log.
		/// </summary>
		private void PackagerError(object sender, EventArgs e)
		{
			if (haConnection != null && e is ErrorArgs)
				haConnection.NotifyError(sender, ((ErrorArgs)e).Cause);
			else
				log.ErrorFormat("can not notify subscribers. HAConnection={0}, e={1}", haConnection, e);
		}

		public object GetSync()
		{
			return sync;
		}

		public IConnectionProxy Sibling
		{
			get
			{
				return sibling;
			}
			set
			{
				sibling = value;
			}
		}

		public IHAConnState HAConnState
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		public ConnectionState State
		{
			get
			{
				if (Connection == null) return ConnectionState.InActive;
				return Connection.State;
			}
		}

		public void SetLogicalConnectionState(ConnectionState state)
		{
			haConnection.State = state;
		}

		public ConnectionSettings ConnectionSettings
		{
			get
			{
				return connectionSettings;
			}
			set
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("Setting settings: " + (value == null ? "null" : value.ToString()));
				}
				// The first assignment, or a null on either side, replaces the reference. Later
				// assignments copy five fields into the existing object, so anyone holding it sees
				// the new values, and its ConnectionContext is kept.
				if (connectionSettings == null || value == null)
				{
					connectionSettings = value;
				}
				else
				{
					connectionSettings.Endpoint = value.Endpoint;
					connectionSettings.ApplicationName = value.ApplicationName;
					connectionSettings.Password = value.Password;
					connectionSettings.BackupReconnectInterval = value.BackupReconnectInterval;
					connectionSettings.SwitchoverTimeout = value.SwitchoverTimeout;
				}
			}
		}

		public Endpoint Endpoint
		{
			get
			{
				return connectionSettings.Endpoint;
			}
		}

		public IMessage LinkMessage
		{
			get
			{
				return linkMessage;
			}
			set
			{
				linkMessage = value;
			}
		}

		public bool IsRegistrationComplete
		{
			get
			{
				return registrationComplete;
			}
		}

		public void SetRegistrationComplete(bool registrationComplete)
		{
			this.registrationComplete = registrationComplete;
		}

		/// <summary>
		/// Runs once per registration cycle: it sets the flag, then has the registration handler
		/// resend its stored messages over this connection.
		/// </summary>
		private void ProcessStoredRegistration()
		{
			if (!IsRegistrationComplete)
			{
				SetRegistrationComplete(true);
				RegistrationHandler rh = LogicalConnection.HAConnectionContext.RegistrationHandler;
				rh.SendStoredMessages(Connection);
			}
		}

		public void Open()
		{
			state.Open();
		}

		/// <summary>
		/// The state decides how to close; then both the backup reconnection timer and the
		/// switchover timer are stopped for this proxy.
		/// </summary>
		public void Close()
		{
			state.Close();
			TimerUtil.StopBackupReconnectionTimer(this);
			TimerUtil.StopSwitchoverTimer(this);
		}

		public void ForceClose()
		{
			if (connection != null)
				connection.ForceClose();
		}

		public String GetUri()
		{
			return "not implemented";
		}

		public void Write(IMessage msg)
		{

			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Writing message {0} in '{1}' via '{2}'", msg.Name, this, state);
			}
			// The current state decides whether the message is actually sent; a backup state, for
			// example, passes only registrations.
			state.Write(msg);
		}

		public void Configure(IConnectionConfiguration config)
		{
			this.config = config;
			if (connection != null)
			{
				connection.Configure(config);
			}
		}

		public IMessageTransport MessageTransport
		{
			get
			{
				return connection.MessageTransport;
			}
			set
			{
				connection.MessageTransport = value;
			}
		}

		public IMessagePackager MessagePackager
		{
			get
			{
				return connection.MessagePackager;
			}
			set
			{
				connection.MessagePackager = value;
			}
		}


		public override string ToString()
		{
			return name;
		}

		public IAsyncInvoker Invoker
		{
			set { invoker = value; }
		}

		public void Dispose()
		{
			if (!disposing)
			{
				// The flag is set before anything is disposed, so when the sibling's Dispose
				// reaches back to this proxy it returns at once instead of looping.
				disposing = true;
				if (connection is IDisposable)
					((IDisposable)connection).Dispose();
				connection = null;
				if (sibling is IDisposable)
					((IDisposable) sibling).Dispose();
				sibling = null;
				if (connectionSettings != null)
					connectionSettings.Dispose();
				connectionSettings = null;
				if (haConnection != null)
					haConnection.Dispose();
				haConnection = null;
				if (state is IDisposable)
					((IDisposable)state).Dispose();
				state = null;
				if (config is IDisposable)
					((IDisposable)config).Dispose();
				config = null;
				if (linkMessage is IDisposable)
					((IDisposable)linkMessage).Dispose();
				linkMessage = null;
				if (conHandler != null)
					conHandler.Dispose();
				conHandler = null;
				if (invoker is IDisposable)
					((IDisposable) invoker).Dispose();
				invoker = null;
				Opened = null;
				Closed = null;
				Received = null;
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Subscribes to the connection and packager events when created, and turns them into calls
		/// on the proxy's current state.
		/// </summary>
		private class ProxyConnHandler : IDisposable
		{
			private const int StandbyEventId = 95;
			private const int RegisteredEventId = 94;

			private ConnectionProxy outer;

			public ProxyConnHandler(ConnectionProxy obj)
			{
				outer = obj;
				outer.connection.Opened += connection_Opened;
				outer.connection.Closed += connection_Closed;
				((ProtocolMessagePackagerImpl)outer.connection.MessagePackager).Message += MessageReceived;
			}

			public void ProcessOpened()
			{
				lock (outer.sync)
				{
					outer.state.ProcessOpened();
				}
			}

			public void ProcessMessage(IMessage message)
			{
				if (outer.Logger.IsDebugEnabled)
				{
					outer.Logger.DebugFormat("Proxy got message {0}. Processing with  state {1}", message, outer.state);
				}
				else if (outer.Logger.IsInfoEnabled)
				{
					outer.Logger.DebugFormat("Proxy got message {0}. Processing with  state {1}", message.Name, outer.state);
				}

				// Link messages are recorded first, and a StandbyEventId message also triggers the
				// stored registration resend before the state sees it.
				int msgId = message.Id;
				if (msgId == StandbyEventId || msgId == RegisteredEventId)
				{
					outer.LinkMessage = message;
				}
				if (msgId == StandbyEventId)
				{
					outer.ProcessStoredRegistration();
				}

				RegistrationHandler rh = outer.LogicalConnection.HAConnectionContext.RegistrationHandler;
				// Stays -1 unless the message carries an int reference. A registration message
				// whose reference is int.MaxValue is dropped here and never reaches the state.
				int siblingReference = -1;
				if (message is IReferenceable)
				{
					object reference = ((IReferenceable)message).RetrieveReference();
					if (reference is int)
					{
						siblingReference = (int)reference;
					}
				}
				if (rh.IsRegistration(message) && int.MaxValue.Equals(siblingReference))
				{
					return;
				}
				// Messages that arrive while the connection is closing or inactive are not passed
				// to the state.
				if (outer.State != ConnectionState.Closing && outer.State != ConnectionState.InActive)
				{
					lock (outer.sync)
					{
						outer.state.ProcessMessage(message);
					}
				}
			}

			public void ProcessClosed(Exception e)
			{
				lock (outer.sync)
				{
					outer.state.ProcessClosed(e);
				}
				// The registration flag and the link message are reset after the state has handled
				// the close, outside the lock.
				outer.SetRegistrationComplete(false);
				outer.LinkMessage = null;
			}

			private void connection_Opened(object sender, EventArgs e)
			{
				ProcessOpened();
				// Public events are raised only after the state has processed the event.
				if (outer.Opened != null) outer.Opened(sender, e);
			}

			private void connection_Closed(object sender, EventArgs e)
			{
				Exception cause = null;
				var ce = e as ConnectionEventArgs;
				if (ce != null) cause = ce.Cause;
				ProcessClosed(cause);
				if (outer.Closed != null) outer.Closed(sender, e);
			}

			private void MessageReceived(object sender, EventArgs args)
			{
				// Locks the handler itself so that Dispose waits for a message in progress. After
				// Dispose, outer is null and later messages are ignored.
				lock (this)
				{

					if (outer == null) return;
					var e = (MessageEventArgs)args;
					ProcessMessage(e.Message);

					if (outer.Received != null) outer.Received(sender, e);
				}
			}

			public void Dispose()
			{
				lock (this)
				{
					outer = null;
				}
			}
		}
	}
}
