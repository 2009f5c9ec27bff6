/*
 * Shared base for connections that holds the protocol interceptor, message packager, message
 * transport and async invoker, and binds each of them to this connection when it is assigned.
 * Configure keeps the configuration. While no interceptor exists it builds an ADDP interceptor if
 * the protocol option is "addp" and applies any configured string attribute encoding; once an
 * interceptor exists it only reconfigures it. Runtime property changes arrive through
 * AfterPropertyChangeHandler, which sends encoding keys and ADDP keys to handlers that reuse the
 * stored configuration. The packager and transport are created lazily on first read unless the
 * connection is disposing.
 */
namespace Torravan.Platform.Commons.Connection
{
	using System;
	using System.Text;

	using Torravan.Platform.Commons.Connection.Configuration;
	using Torravan.Platform.Commons.Logging;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Threading;
	using Torravan.Utilities;

	/// <summary>
	/// Base class for connections.
	/// This class overrides <see cref="Configure(Configuration.IConnectionConfiguration)"/> method that may be overriden in
	/// inherited classes. This method is intended to handle configure object for a connection.
	/// </summary>
	/// <seealso cref="IConnectionConfiguration"/>
	public abstract class ConnectionBase : AbstractConnection, ConnectionImpl
	{
		public const string ProtocolNameKey = "protocol";
		public const string StringAttributeEncodingKey = "string-attribute-encoding";
		public const string WrapUtfStringKey = "wrap-utf-string";

		/// <summary>
		/// Volatile so that a thread reading the interceptor sees the instance most recently
		/// assigned by InitAddp or cleared by Dispose.
		/// </summary>
		private volatile IInterceptorProvider interceptor;

		private IMessagePackager packager;

		private IMessageTransport transport;

		private IAsyncInvoker invoker;

        public abstract IWritePoint WritePoint { get; }
        public abstract void Write(byte[] buf);

		protected IConnectionConfiguration config;

		protected ConnectionBase()
		{
		}

		protected ConnectionBase(string host, int port, ConnectionContext ctx)
			: base(host, port, ctx)
		{
		}

		/// <summary>
		/// Callback method for logging assignment on connection.
		/// </summary>
		/// <param name="logger">The logger instance.</param>
		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging(logger);

			this.AssignChildLogger(interceptor, null);
			this.AssignChildLogger(invoker, "ConnectionInvoker");
		}

		/// <summary>
		/// Protocol, used for the wire communications.
		/// This property returns an object, which implements <see cref="IInterceptorProvider"/> interface, or <c>null</c>.
		/// </summary>
		public IInterceptorProvider Protocol
		{
			get
			{
				return this.interceptor;
			}
		}

		public override IInterceptor Interceptor
		{
			get
			{
				return this.interceptor;
			}
		}

		public override IMessagePackager MessagePackager
		{
			get
			{
				// Created on first read unless disposing. Assignment goes through the setter, so
				// the new packager is bound with SetConnection before it is stored.
				if (packager == null && !disposing)
				{
					MessagePackager = new ConnectionMessagePackagerImpl();
				}
				return packager;
			}
			set
			{
				// value must not be null, because SetConnection is called on it before it is
				// stored.
				value.SetConnection(this);
				this.packager = value;
			}
		}

		public override IMessageTransport MessageTransport
		{
			get
			{
				if (transport == null && !disposing)
				{
					lock (syncRoot)
					{
						// Checked again inside the lock so that two threads racing on the first
						// read create only one transport; the second thread finds the one the
						// first stored.
						if (transport == null && !disposing)
						{
							CommonMessageTransportImpl trans = new CommonMessageTransportImpl();
							((ILogEnabled)trans).EnableLogging(this.Logger.CreateChildLogger("CommonMessageTransportImpl"));
							trans.SetConnection(this);
							this.transport = trans;
						}
					}
				}
				return transport;
			}
			set
			{
				// The old transport is captured first and disposed only after the new one is
				// stored and bound. A null value clears the transport and still disposes the old
				// one.
				IDisposable disposable = this.transport as IDisposable;

				if (Logger != null && Logger.IsDebugEnabled)
				{
					if (this.transport == null)
					{
						Logger.DebugFormat("[ConnectionBase.MessageTransport] Assign message transport");
					}
					else
					{
						Logger.DebugFormat("[ConnectionBase.MessageTransport] Assign new message transport");
					}
				}

				this.transport = value;
				if (transport != null)
				{
					lock (transport)
					{
						ILogEnabled logEnabled = this.transport as ILogEnabled;
						if (logEnabled != null)
						{
							logEnabled.EnableLogging(Logger);
						}
						transport.SetConnection(this);
					}
				}

				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		public override IAsyncInvoker Invoker
		{
			// Write-only; subclasses read the invoker through GetInvoker.
			set
			{
				this.AssignChildLogger(value, "ConnectionInvoker");
				invoker = value;
			}
		}

		protected IAsyncInvoker GetInvoker()
		{
			return invoker;
		}

		protected virtual void OnInitAddp()
		{
		}

		protected void InitAddp(IConnectionConfiguration cfg)
		{
			string protocolName = cfg.GetOption(ProtocolNameKey);
			// Only an exact, case-sensitive "addp" creates an interceptor; any other value leaves
			// the current one untouched.
			if ("addp".Equals(protocolName))
			{
				IInterceptorProvider interceptor = new AddpInterceptor(this);
				((AddpInterceptor)interceptor).EnableLogging(Logger);

				interceptor.Configure(cfg);
				// Computed before the field is replaced. The new interceptor is started here only
				// when the connection is already open and had no interceptor; otherwise it is not
				// started here. OnInitAddp runs after the interceptor is assigned and before
				// Start.
				bool staud = this.State == ConnectionState.Opened && this.interceptor == null;
				this.interceptor = interceptor;
				OnInitAddp();
				if (staud)
				{
					interceptor.Start();
				}
			}
		}

		/// <summary>
		/// This method provides the following logic: if a protocol name, passed in cfg object is equal to
		/// "addp", then this connection creates the ADDP protocol interceptor.
		/// It also applies the string attribute encoding, if one is configured.
		/// </summary>
		/// <param name="cfg">Configuration object for the current connection.</param>
		protected virtual void InitProtocol(IConnectionConfiguration cfg)
		{
			InitAddp(cfg);

			// A missing or empty option keeps the current encoding.
			string enc = cfg.GetOption(StringAttributeEncodingKey);
			if (enc != null && enc.Length > 0)
			{
				encoding = EncodingUtil.GetEncoding(enc);
				if (this.Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("Encoding used={0}({1})", encoding.EncodingName, enc);
				}
			}
		}

		protected void ReconfigProtocol(IConnectionConfiguration cfg)
		{
			// Reapplies the whole configuration to the existing interceptor instead of building a
			// new one.
			if (interceptor != null)
			{
				interceptor.Configure(cfg);
			}
			else
			{
				Logger.Debug("Interceptor is not initialized, call first configure() before open()");
			}
		}

		/// <summary>
		/// Configure connection with <see cref="IConnectionConfiguration"/> object, passed as method argument.
		/// </summary>
		/// <param name="cfg">The configuration object.</param>
		public override void Configure(IConnectionConfiguration cfg)
		{
			// A null configuration is ignored and the earlier one stays in place.
			if (cfg == null)
			{
				return;
			}

			if (Logger != null && Logger.IsDebugEnabled)
			{
				Logger.Debug("method ConnectionBase.Configure() called");
			}

			// Stored before protocol setup because the property-change handlers later reuse this
			// field instead of the changed value.
			this.config = cfg;
			// When the protocol is not "addp", no interceptor is created, so every later Configure
			// call runs InitProtocol again and reapplies the encoding.
			if (interceptor == null)
			{
				InitProtocol(cfg);
			}
			else
			{
				ReconfigProtocol(cfg);
			}
			// Only a packager that already exists is configured; one created lazily later does not
			// receive this call.
			if (packager != null)
			{
				packager.Configure(cfg);
			}
		}

		protected override void AfterPropertyChangeHandler(object sender,
		                                                   ChangeConfigurationPropertyArguments args)
		{
			base.AfterPropertyChangeHandler(sender, args);
			// Encoding changes go to OnChangeEncoding, and protocol and ADDP keys go to
			// OnChangeAddpProperty; every other key is handled only by the base.
			switch (args.Key)
			{
				case StringAttributeEncodingKey:
					OnChangeEncoding(sender, args);
					break;
				case ProtocolNameKey:
				case "x-addp-active":
				case "addp-remote-timeout":
				case "addp-timeout":
				case "addp-trace":
					OnChangeAddpProperty(sender, args);
					break;
			}
		}

		private void OnChangeAddpProperty(object sender, ChangeConfigurationPropertyArguments args)
		{
			// Works from the stored config, not from args. With an interceptor present it is
			// reconfigured; otherwise InitAddp may create one if the protocol option is now
			// "addp".
			if (interceptor != null)
			{
				interceptor.Configure(config);
			}
			else
			{
				InitAddp(config);
			}
		}

		private void OnChangeEncoding(object sender, ChangeConfigurationPropertyArguments args)
		{
			// Convert.ToString turns a null new value into an empty string, so clearing the
			// property leaves the encoding unchanged.
			string enc = Convert.ToString(args.NewValue);
			if (enc != null && enc.Length > 0)
			{
				// Case-sensitive comparison with the current BodyName: a new value of "utf-8"
				// against a current UTF-8 encoding returns early, while "UTF-8" reloads it.
				if (encoding.BodyName.Equals(enc))
				{
					return;
				}
				// Goes through the Encoding property, so SetEncoding runs, logs the change and
				// rebinds the transport.
				Encoding=  EncodingUtil.GetEncoding(enc);
				if (Logger != null && Logger.IsDebugEnabled)
				{
					Logger.Debug("Handling change encoding property complete");
				}
			}
		}

		public Encoding Encoding
		{
			get { return GetEncoding(); }
			internal set { SetEncoding(value); }
		}

		internal override void SetEncoding (Encoding enc)
		{
			base.SetEncoding(enc);

			if (this.Logger != null && this.Logger.IsDebugEnabled)
			{
				if (encoding == null) {
					Logger.DebugFormat ("Encoding used=[{0}]",
						"null");
				} else {
					Logger.DebugFormat ("Encoding used=[{0}]",
						encoding.EncodingName);
				}
			}

			// Runs after base.SetEncoding, so the transport gets the logger again and is bound
			// with SetConnection only once the new encoding is in place.
			ILogEnabled logEnabled = transport as ILogEnabled;
			if (logEnabled != null)
			{
				logEnabled.EnableLogging(Logger);
			}
			if (transport != null) {
				transport.SetConnection (this);
			}
		}

		public override void Dispose()
		{
			// base.Dispose runs first. The invoker is then dropped, the packager and transport are
			// disposed when they implement IDisposable, and all four references are cleared. While
			// disposing is set, the lazy getters return null instead of recreating what was
			// cleared.
			if (!disposing)
			{
				base.Dispose();

				invoker = null;

				if (this.packager is IDisposable)
				{
					((IDisposable)this.packager).Dispose();
				}

				this.packager = null;

				if (this.transport is IDisposable)
				{
					((IDisposable)this.transport).Dispose();
				}

				this.transport = null;

				this.interceptor = null;
			}			
		}

		protected internal void StopInterceptor()
		{
			// Only an AddpInterceptor is stopped; other kinds of interceptor are not stopped here.
			if (this.interceptor is AddpInterceptor)
			{
				((AddpInterceptor) this.interceptor).Stop ();
			}
		}

		public IConnection Connection
		{
			get { return this; }
		}
	}
}
