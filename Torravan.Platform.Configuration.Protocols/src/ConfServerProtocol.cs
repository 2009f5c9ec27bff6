/*
 * Implements the client channel to a Configuration Server on top of ClientChannel, holding login
 * settings and metadata switches that may change only while the channel is closed. It keeps one
 * ConfServerProtoData object with the serializers, log printer and AesUtility, and hands it to the
 * message factory in stages: SetProtocolDataPhase1 first, then SetProtocolDataPhase2. The open,
 * close, send and receive hooks call ConfServerContext before the base class runs. When UseSession
 * is set and the context restores a session, each open asks for history since the last unsolicited
 * event number seen. An "addp" protocol option is removed from the endpoint configuration when
 * configuration is applied, and RestoreAddpSettings puts it back.
 */
using System;
using System.Text;
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Processor;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Auth;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity;
using Torravan.Platform.Configuration.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
using Torravan.Platform.Configuration.Protocols.Metadata;


namespace Torravan.Platform.Configuration.Protocols
{
	/// <summary>
	/// Class representing a Configuration Server over its proprietary protocol.
	/// It keeps track of request handling and routing on received events and responses.
	/// </summary>
	[ProtocolDescription("Configuration", "ConfServer")]
	public sealed class ConfServerProtocol : ClientChannel, IConfServerProtocolHandshakeOptions
	{
		///<summary>
		/// Contains ConfServer Protocol description.
		///</summary>
		public readonly static ProtocolDescription Description;
		/// <summary>
		/// Backs the obsolete UseForwardCompatibility property; its setter only ever stores false.
		/// </summary>
		internal bool useForwardCompatibility;

		/// <summary>
		/// Gets an inner <see cref="Torravan.Platform.Configuration.Protocols.ConfServerContext"/> object.
		/// </summary>
		/// <value>The <see cref="Torravan.Platform.Configuration.Protocols.ConfServerContext"/> object.</value>
		public ConfServerContext Context
		{
			get { return context; }
		}

		/// <summary>
		/// Gets an <see cref="Torravan.Platform.Commons.Protocols.IMessageFactory"/>.
		/// </summary>
		/// <value>An constant field representing the inner <see cref="Torravan.Platform.Commons.Protocols.IMessageFactory"/> required for  <see cref="Torravan.Platform.Commons.Protocols.AbstractChannel"/> object's message processing.</value>
		public IMessageFactory ConfServerMessageFactory
		{
			get { return MessageFactory; }
		}


		/// <summary>
		/// Unused. UseForwardCompatibility is not supported.
		/// </summary>
        [Obsolete("The property has been deprecated.")]
		public bool UseForwardCompatibility
		{
			get
			{
				return useForwardCompatibility;
			}
			set
			{
				// Ignores the assigned value, so the getter returns false after any assignment.
				useForwardCompatibility = false;
			}
		}
		/// <summary>
		/// Obsolete. Use <see cref="Torravan.Platform.Configuration.Protocols.ConfServerContext"/>.UseDeltaOptimization property.
		/// If the property sets to True all successful requests and events with create_time_diff.. will be returning create_time_diff value instead of create_time. The default value is True.
		/// </summary>
		[Obsolete("The property has been deprecated.")]
		public bool UseDeltaOptimization
		{
			get
			{
				return useDeltaOptimization;
			}
			set
			{
				// Stored in a volatile field that is read only when SetProtocolDataPhase2 builds
				// the serializers, so a change made after they exist does not reach them.
				useDeltaOptimization = value;
			}
		}

		/// <summary>
		/// If the property set to True, Configuration Server will use Data Namespace to receive sift response from Configuration Server
		/// else it will use Config Namespace. If the value doesn't set explicitly then interface implementation trying to determinate the value based on the NamespaceProperty attribute of the first object in the sift using. 
		/// </summary>
		public bool UseConfDataNs
		{
			get
			{
				return CfgMetadata.useConfDataNs;
			}
			set
			{
				// Changing the namespace is allowed only while the state is Closed; any other
				// state throws before anything is modified.
				if (State != ChannelState.Closed)
					throw new NotSupportedException("Namespace usage cannot be changed when protocol connection is not closed");

				// Sets the context metadata's doUpdateXsdSchema flag before switching the
				// namespace.
				Context.CfgMetadata.doUpdateXsdSchema = true;
				CfgMetadata.useConfDataNs = value;
			}
		}


		/// <summary>
		/// Defaults to true, and this value is passed to both the V6 and V7 serializer
		/// constructors.
		/// </summary>
		private volatile bool useDeltaOptimization = true;
		/// <summary>
		/// Created once for each instance; its serializers, printer and AES utility start as null
		/// and are filled in by the Set* methods.
		/// </summary>
		internal ConfServerProtoData protocolData = new ConfServerProtoData();

		/// <summary>
		/// Gets or sets a value indicating whether to login with new created AES password or not after <see cref="Torravan.Platform.Commons.Protocols.ChannelState.Opened"/> event will be fired.
		/// By default it is false.
		/// </summary>
		/// <value><c>true</c> if with new password; otherwise, <c>false</c>.</value>
		/// <returns>true if the new password should be used; false if the new password should be not used</returns>
		public bool UseSession
		{
			get { return useSession; }
			set { useSession = value; }
		}
	
		/// <summary>
		/// When the property route if set to true the all text values of attributes will be localize according to 
		/// localization bundle if classes support bundle. By default it is false.
		/// </summary>
		public bool UseLocalization
		{
			get
			{
				return CfgMetadata.useLocalization;
			}
			set
			{
				if (State != ChannelState.Closed)
					throw new NotSupportedException("Localization usage cannot be changed when protocol connection is not closed");

				CfgMetadata.useLocalization = value;
			}
		}

		/// <summary>
		/// Stores the new password in the volatile newUserPassword field, and only while the
		/// channel is Closed.
		/// </summary>
		public void UseChangePasswordRegistration(string newUserPassword)
		{
			if (State != ChannelState.Closed)
				throw new NotSupportedException("This method cannot be called when protocol connection is not closed");

			this.newUserPassword = newUserPassword;
		}



		/// <summary>
		/// Creates a new reference with the channel's reference builder.
		/// </summary>
		/// <returns>The created reference</returns>
		public int CreateReference()
		{
			// The constructor supplies an IntReferenceBuilder, and its result is cast to int.
			return (int)ReferenceBuilder.CreateReference();
		}

		/// <summary>
		/// Prepare object to work
		/// </summary>
		/// <param name="endpoint">Connection endpoint</param>
		public ConfServerProtocol(Endpoint endpoint)
			: base(new ConfServerInternalProtocolFactory(), endpoint, new IntReferenceBuilder())
		{
			// The base constructor has already received this endpoint; this check rejects null
			// before endpoint.Name is read.
			if (endpoint == null)
			{
				throw new ArgumentNullException("endpoint", "endpoint is null.");
			}

			Timeout = DuplexChannel.DefaultTimeout;
			// The client name defaults to the endpoint's name, and clientType to 0, until the
			// properties change them.
			clientName = endpoint.Name;
			clientType = 0;

			// Lock object that keeps base logger setup and serializer logger setup together in
			// OnEnableLogging and SetProtocolDataPhase2.
			loggerSink = new object();

			// Created last, after the other fields are set, and given this channel so it can react
			// to its lifecycle hooks.
			context = new ConfServerContext(this);
		}

		static ConfServerProtocol()
		{
			// Copies the shared description from ConfServerProtocolFactory once, when the type is
			// first used.
			Description = ConfServerProtocolFactory.protocolDescription;
		}

		internal volatile string newUserPassword;

		/// <summary>
		/// Identifier of the type of client (see Enumeration
		/// CfgTypes) that is logging in. Only the CTI Link of
		/// the Management Layer should use this parameter by
		/// identifying itself as CFGCTILink. It is not validated by
		/// Configuration Server.
		/// </summary>
		/// <returns>The application type of client</returns>
		public int ClientApplicationType
		{
            get { return clientType; }
			set { clientType = value; }
		}
		/// <summary>
		/// Optional unique client application name. It is
		/// required to identify a client session in Configuration
		/// Server reports. If omitted, is replaced by a default
		/// client name of “Client {client-transaction-ID}”.
		/// </summary>
		/// <returns>The name of client</returns>
		public string ClientName
		{
			get { return clientName; }
			set { clientName = value; }
		}

		private IKerberosTicketAcquirer _kerberosTicketAcquirer;
		/// <summary>
		/// Records whether ApplyConfiguration removed an "addp" protocol option, so
		/// RestoreAddpSettings knows whether to write it back.
		/// </summary>
		private bool _configuredForUsingAddp;

		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		public string UserPassword
		{
			get { return userPassword; }
			set { userPassword = value; }
		}

		private int clientType;
		private string clientName;

		private string userName;
		private string userPassword;

		internal ConfServerContext context;
		internal readonly object loggerSink;
		internal volatile bool useSession;
		
		protected override void ApplyConfiguration()
		{
			base.ApplyConfiguration();

			// Cleared on every apply so a leftover value from an earlier configuration cannot
			// trigger a restore.
			_configuredForUsingAddp = false;
			if (Endpoint == null)
				return;

			var cfg = Endpoint.GetConfiguration();
			var prot = cfg.GetOption("protocol");

			// For example, with protocol "addp" the flag becomes true and the option is set to
			// null.
			if ("addp".Equals(prot))
			{
				_configuredForUsingAddp = true;
				cfg.SetOption("protocol", null);
			}
		}

		/// <summary>
		/// Order matters: the context is told first, the registration handler is created once and
		/// then reset on every open, and only then does the base class raise its open handling.
		/// </summary>
		protected override void OnOpened()
		{
			context.OnChannelOpened();

			if (RegistrationHandler == null)
				this.RegistrationHandler = new Internal.ConfServerRegistrationHandler(this);

			var handler = ((Internal.ConfServerRegistrationHandler)this.RegistrationHandler);
			handler.Reset();

			base.OnOpened();

			// For example, if the last unsolicited event number stored was 57,
			// RequestHistoryLog.Create(0, 57) is sent right after opening.
			if (useSession && context.IsSessionRestored)
			{
				RequestHistoryLog request = RequestHistoryLog.Create(0, context.lastUpdateId);
				this.Send(request);
			}
		}

		protected override void OnClosed()
		{
			// The context hears of the close before the base class handles it.
			context.OnChannelClosed();
			base.OnClosed();
		}

		protected override void OnSend(IMessage message)
		{
			// The context sees each outgoing message before the base class sends it.
			context.OnSend(message);

			base.OnSend(message);
		}


		protected override void OnReceived(object message)
		{
			// Assumes each received object is an IMessage, and that this attribute, when present,
			// holds an int.
			object eventNumberObj = ((IMessage)message)["UnsolisitedEventNumber"];
			if (eventNumberObj != null)
			{
				int eventNumber = (int)eventNumberObj;
				// Only positive numbers replace lastUpdateId, so a 0 or negative value keeps the
				// previous one for session restore.
				if (eventNumber > 0)
				{
					context.lastUpdateId = eventNumber;
				}
			}

			base.OnReceived(message);
		}

		protected override void OnEnableLogging(ILogger logger)
		{
			// A null logger throws before the lock is taken.
			if (logger == null)
			{
				throw new ArgumentNullException("logger", "logger is null.");
			}

			lock(loggerSink)
			{
				base.OnEnableLogging(logger);
				// Gives the serializers child loggers of the logger just enabled, under the same
				// lock used by SetProtocolDataPhase2.
				SetSerializerLogger();
			}
		}

		/// <summary>
		/// One object implements all the storage interfaces, so the codecs can reach the shared
		/// serializers, printer and AES utility through the factory's ProtocolData. Dispose
		/// releases only the printer.
		/// </summary>
		internal class ConfServerProtoData : XDocumentCodecV7.IXObjectSerializerStorageV7, XDocumentCodecV6.IXObjectSerializerStorageV6, AesCodec.IAesUtilityStorage, IPrinterStorage
		{
			private XObjectSerializerV6 xSerializerV6 = null;
			private XObjectSerializerV7 xSerializerV7 = null;
			private KeyValuePrinter printer = null;
			private AesUtility aesUtility = null;

			public XObjectSerializerV6 ConfXObjectSerializerV6
			{
				get { return xSerializerV6; }
				set { xSerializerV6 = value; }
			}

			public XObjectSerializerV7 ConfXObjectSerializerV7
			{
				get { return xSerializerV7; }
				set { xSerializerV7 = value; }
			}

			public KeyValuePrinter Printer
			{
				get { return printer; }
				set { printer = value; }
			}

			public AesUtility ConfAesUtility
			{
				get { return aesUtility; }
				set { aesUtility = value; }
			}

			public void Dispose()
			{
				// Only the printer is disposed and cleared; the serializers and AES utility are
				// left in place.
				if (printer != null)
				{
					printer.Dispose();
					printer = null;
				}
			}
		}

        internal void RestoreAddpSettings()
		{
			// Writes "addp" back only if ApplyConfiguration removed it, and only when an endpoint
			// exists.
			if (!_configuredForUsingAddp)
				return;

			if (Endpoint == null)
				return;

			var cfg = Endpoint.GetConfiguration();
			cfg.SetOption("protocol", "addp");
		}

		internal void UpgradeConnectionToTls()
		{
			base.UpgradeConnection();
		}

		internal bool ContinuouslyReading
		{
			set { base.ContinuouslyReading = value; }
		}

		/// <summary>
		/// Each serializer gets a child logger named after its type; callers hold loggerSink while
		/// this runs.
		/// </summary>
		internal void SetSerializerLogger()
		{
			if (protocolData == null)
			{
				return;
			}

			if (protocolData.ConfXObjectSerializerV7 != null)
			{
				protocolData.ConfXObjectSerializerV7.EnableLogging(Logger.CreateChildLogger(protocolData.ConfXObjectSerializerV7.GetType().Name));
			}

			if (protocolData.ConfXObjectSerializerV6 != null)
			{
				protocolData.ConfXObjectSerializerV6.EnableLogging(Logger.CreateChildLogger(protocolData.ConfXObjectSerializerV6.GetType().Name));
			}
		}

		internal void SetKeyValuePrinter(KeyValuePrinter printer)
		{
			if (protocolData == null)
			{
				return;
			}

			protocolData.Printer = printer;
			// Assigns the factory's ProtocolData again so it refers to protocolData, which now
			// holds this printer.
			MessageFactory.ProtocolData = protocolData;
		}

		/// <summary>
		/// Creates a new AesUtility on every call. It must run before SetProtocolDataPhase2,
		/// because the serializers take protocolData.ConfAesUtility when they are built.
		/// </summary>
		internal void SetProtocolDataPhase1()
		{
			protocolData.ConfAesUtility = new AesUtility();
			MessageFactory.ProtocolData = protocolData;
		}

		/// <summary>
		/// Reads the "string-attribute-encoding" option. If the option is missing or empty, null is
		/// passed to the serializers, and an unknown name makes Encoding.GetEncoding throw.
		/// </summary>
		internal void SetSerializerEncoding()
		{
			Encoding encoding = null;
			
			if (Endpoint != null && Endpoint.GetConfiguration() != null)
			{
				string encodingStr = Endpoint.GetConfiguration().GetOption("string-attribute-encoding");
				if(!String.IsNullOrEmpty(encodingStr))
				{
					encoding = Encoding.GetEncoding(encodingStr);						
				}
			}

			if (protocolData.ConfXObjectSerializerV6 != null)
			{
				((IEncodingSupport)protocolData.ConfXObjectSerializerV6).SetEncoding(encoding);
			}

			if (protocolData.ConfXObjectSerializerV7 != null)
			{
				((IEncodingSupport)protocolData.ConfXObjectSerializerV7).SetEncoding(encoding);
			}
		}

		internal void SetProtocolDataPhase2()
		{
			if (protocolData == null)
			{
				return;
			}

			// Both serializers are built together, only when V6 is still null, using the current
			// metadata, AES utility and delta setting. Later calls skip this step.
			if (protocolData.ConfXObjectSerializerV6 == null)
			{
				protocolData.ConfXObjectSerializerV6 = new XObjectSerializerV6(Context.CfgMetadata, protocolData.ConfAesUtility, useDeltaOptimization);
				protocolData.ConfXObjectSerializerV7 = new XObjectSerializerV7(Context.CfgMetadata, protocolData.ConfAesUtility, useDeltaOptimization);
				lock (loggerSink)
				{
					SetSerializerLogger();
				}
			}

			// The encoding is applied again on every call, including calls after the serializers
			// already exist.
			SetSerializerEncoding();

			// The factory's ProtocolData is assigned here only if nothing has set it yet.
			if (MessageFactory.ProtocolData == null)
			{
				MessageFactory.ProtocolData = protocolData;
			}
		}

		internal ILogger ProtocolLogger
		{
			get { return Logger; }
		}
        public IKerberosTicketAcquirer KerberosTicketAcquirer
        {
            get
            {
                return _kerberosTicketAcquirer;
            }
            set 
            {
                _kerberosTicketAcquirer = value;
            }
        }


    }
}
