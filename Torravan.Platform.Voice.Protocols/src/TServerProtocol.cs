namespace Torravan.Platform.Voice.Protocols
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Collections.Processor;
	using Torravan.Platform.Commons.Connection;
	using Torravan.Platform.Commons.Logging;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Voice.Protocols.HA;
	using Torravan.Platform.Voice.Protocols.TServer;

	/// <summary>
	/// This class implements TServer communication channel (proprietary protocol) with such attributes as:
	/// maintains connection to TServer automatically as long as open method was called,
	/// clients could send messages to TServer using these methods: Send() 
	/// clients could send segmented message to TServer using these methods: SendSeg() 
	/// supports asynchronous and synchronous messages delivery 
	/// clients are notified about events by calling registered asynchronous message handlers 
	/// waits for the response synchronously using @see Timeout property setting 
	/// clients could use synchronous @ref Request method as combination of Send/WaitForResponse 
	/// requests queue is used in case connection to server was lost, but client application 
	/// still continue sending requests which will be delivered to server as soon as connection will be back
    /// <para><!--InternalLink_SectionStart-->
    /// See also protocol handshake options <b>options.tserver</b> 
    /// of the <see cref="HAConnection.Open">HAConnection.Open()</see>
    /// <!--InternalLink_SectionEnd--></para>
	/// </summary>
	[ProtocolDescription("Voice", "TServer")]
	public sealed class TServerProtocol : ClientChannel, ITServerProtocolHandshakeOptions
	{
		/// <summary>
		/// Key of the client application name in the protocol handshake options.
		/// @deprecated Not used anymore. Use <see cref="HAConnection.Open()"></see> handshake with options.clientname instead.
		/// </summary>
		public const string ApplicationNameKey = "tspAppName";
		/// <summary>
		/// Key of the password in the protocol handshake options of the <see cref="HAConnection.Open()"></see>.
		/// @deprecated Not used anymore. Use <see cref="HAConnection.Open()"></see> handshake with options.clientpassword option of the connection handshake.
		/// </summary>
		public const string PassKey = "tspPassword";
		/// <summary>
		/// Key of the switchover timeout in the protocol handshake options of the <see cref="HAConnection.Open()"></see>.
		/// Specify the maximum time, in seconds, to spend trying to reconnect to the same server 
		/// (from primary to backup, and vice versa). If you do not include this option, 
		/// or if you give it a value of 0, no such reconnection are attempted and the client 
		/// switches immediately to using another server from the list of <see cref="HAConnection.OnConnectionAction">accessible Endpoints</see>.
		/// </summary>
		public const string SwitchoverTimeoutKey = "tspSwitchoverTimeout";
		/// <summary>
		/// Key of the backup reconnect interval in the protocol handshake options of the <see cref="HAConnection.Open()"></see>.
		/// Specify the time, in seconds, between attempts by a client to reconnect to a server 
		/// when it is using a backup connection, after the primary connection was lost. 
		/// The default is 10 seconds. When the connection with the primary server is restored, 
		/// the client will stop trying to reconnect to the backup server and will attempt 
		/// to reconnect to the primary server.
		/// </summary>
		public const string BackupReconnectIntervalKey = "tspBackupReconnectInterval";
		/// <summary>
		/// Created lazily by SetKeyValuePrinter; it stays null until a custom printer is set.
		/// </summary>
		private TServerProtoData TServProtocolData = null;
		/// <summary>
		/// Guards Dispose so that a second call does nothing.
		/// </summary>
		private bool disposing;
		/// <summary>
		/// Static message factory for all classes that implement TServer protocol.
		/// Use this factory to construct any event or request.
		/// </summary>
		private static readonly TServerInternalProtocolFactory TlibProtocolFactory = new TServerInternalProtocolFactory();

		///<summary>
		/// Description of the TServerProtocol
		/// </summary>
		public static readonly ProtocolDescription Description = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="TServerProtocol"/> class with specified TServer endpoint.
		/// </summary>
		/// <param name="endpoint">Endpoint address.</param>
		public TServerProtocol(Endpoint endpoint)
			: this(endpoint, DuplexChannel.DefaultTimeout)
		{ }

		/// <summary>
		/// Shared with every HAConnection that CreateConnection builds, so later changes to the
		/// endpoint, name or password take effect when the next connection is created.
		/// </summary>
		private ConnectionSettings settings = new ConnectionSettings();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TServerProtocol"/> class with specified TServer endpoint and timeout.
		/// </summary>
		/// <param name="endpoint"></param>
		/// <param name="timeout"></param>
		public TServerProtocol(Endpoint endpoint, TimeSpan timeout)
			: base(TlibProtocolFactory, endpoint, new TServerReferenceBuilder())
		{
			// The endpoint is copied into settings, since the connections are built from settings
			// and not from the base channel.
			settings.Endpoint = endpoint;
			this.Timeout = timeout;
		}

		/// <summary>
		/// Handles the opened notification.
		/// </summary>
		protected override void OnOpened()
		{
			base.OnOpened();
		}

		/// <summary>
		/// Allows to set custom printer provider of the key-values collection content.
		/// By default, the <see cref="TServerProtocol">channel</see>‘s printer specified in the 
		/// constructor ( <see cref="TServerKeyValueCollection"/> printer which provides standard SIP and ISCC 
		/// attributes formatted prints). Printer is used for ToString() and Dump() pretty printing of the
		/// attributes contained in the key-value collection.
		/// Custom printers are used in SIP Server environment for more readable logs and dumps 
		/// analysis.
		/// </summary>
		/// <param name="printer">Custom printer provider which implements 
		/// <see cref="KeyValuePrinter">KeyValuePrinter</see> interface.</param>
		public void SetKeyValuePrinter(KeyValuePrinter printer)
		{
			// The holder is created on first use and then reused, so later calls only swap the
			// printer.
			if (TServProtocolData == null)
				TServProtocolData = new TServerProtoData();

			TServProtocolData.Printer = printer;
			// The holder is reassigned to the base every time, so the channel always uses the
			// latest printer.
			base.ProtocolData = TServProtocolData;
		}

		/// <summary>
		/// Always true for this channel.
		/// </summary>
		protected override bool ConnectionRegistering { get { return true; } }

		/// <summary>
		/// Represents the endpoint for this channel.
		/// Channel will start communicate to Endpoint after it is opened.
		/// </summary>
		public override Endpoint Endpoint
		{
			set
			{
				// Both the base channel and settings must get the value; if only the base were
				// updated, the next connection would still go to the old endpoint.
				base.Endpoint = (Endpoint)value;
				settings.Endpoint = (Endpoint)value;
			}
		}

		///<summary>
		///The client unique name (client application name) sent to Tserver when a client connects.
		///</summary> 
		public string ClientName
		{
			get
			{
				// Read through from settings, so the value is the one sent with the next
				// connection.
				return settings.ApplicationName;
			}
			set
			{
				// Takes effect only when a new connection is created; an open connection keeps the
				// name it was built with.
				settings.ApplicationName = value;
			}
		}

		///<summary>
		///The password of the client sent to Tserver when a client connects.
		///</summary> 
		public string ClientPassword
		{
			get
			{
				return settings.Password;
			}
			set
			{
				// Stored in settings and passed to each new HAConnection; a connection already
				// open is unaffected.
				settings.Password = value;
			}
		}


		/// <summary>
		/// Factory method to create connection.
		/// </summary>
		/// <param name="endpoint"></param>
		/// <returns></returns>
		protected override IConnection CreateConnection(Endpoint endpoint)
		{
			// The context must be copied before the connection is built, because HAConnection
			// takes its configuration from settings.
			settings.ConnectionContext = this.ConnectionContext;
			HAConnection conn = new HAConnection(settings);
			// The logger is named as a child so that entries from the connection are told apart
			// from those of the channel.
			conn.EnableLogging(Logger.CreateChildLogger("HAConnection"));
			return conn;
		}

		/// <summary>
		/// Owns the printer that was set and releases it on Dispose.
		/// </summary>
		private class TServerProtoData : IPrinterStorage, IDisposable
		{
			private KeyValuePrinter printer;

			public KeyValuePrinter Printer
			{
				get { return printer; }
				set { printer = value; }
			}

			#region IDisposable Members

			public void Dispose()
			{
				// Guards against null so that a repeated Dispose is a no-op.
				if (null != printer)
				{
					printer.Dispose();
					printer = null;
					GC.SuppressFinalize(this);
				}
			}
			#endregion
		}

		/// <summary>
		/// Disconnect from server and release all related client resources. This method need by IDisposable interface.
		/// </summary>
		public override void Dispose()
		{
			// The flag is set before the base Dispose runs, so a re-entrant call during teardown
			// returns at once.
			if (!disposing)
			{
				disposing = true;
				// The base is disposed first, closing the connection, before the printer and
				// settings it may still use are released.
				base.Dispose();
				if (TServProtocolData != null)
					TServProtocolData.Dispose();

				// Nulled after disposal, so a later SetKeyValuePrinter would create a new holder.
				TServProtocolData = null;

				if (settings != null)
					settings.Dispose();
				// Nulled after disposal; a later CreateConnection or Endpoint set would then fail.
				settings = null;

				GC.SuppressFinalize(this);
			}
		}
	}

	/// <summary>
	/// Serialises reference creation and skips the value int.MaxValue.
	/// </summary>
	class TServerReferenceBuilder : IntReferenceBuilder
	{
		public override object CreateReference()
		{
			// The lock keeps both draws atomic, so no other thread can take a value between the
			// check and the redraw.
			lock (this)
			{
				int reference = (int)base.CreateReference();
				// int.MaxValue is never handed out as a reference
				if (int.MaxValue.Equals(reference))
				{
					// Draws once more; only a single skip is made.
					reference = (int)base.CreateReference();
				}
				return reference;
			}
		}
	}
}
