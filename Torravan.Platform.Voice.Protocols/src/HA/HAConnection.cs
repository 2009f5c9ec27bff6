/*
 * Presents two ConnectionProxy instances as one logical connection. Outgoing messages go through
 * HAPackagerImpl, which writes each message to both proxies. Incoming messages, errors and the
 * opened notification come back from the proxies through NotifyMessageHandler, NotifyError and
 * NotifyEstablishedHandler. The proxies share proxySync, the TServerConnContext and the
 * RegistrationHandler, and each holds a state object: proxy1 starts as StateAbsent and proxy2 as
 * StateNotAvailable. A ProtocolMessagePackagerImpl must be assigned through MessagePackager before
 * anything arrives from the proxies, because incoming messages and errors are handed straight to
 * it. Open, Configure, DoClose and Dispose each act on both proxies.
 */
using System;
using System.Net;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Voice.Protocols.HA
{
    internal class HAConnection : AbstractConnection
    {
        /// <summary>
        /// Passes each interceptor call on to the interceptors of both proxies, proxy1 first. A
        /// null proxy or a null interceptor is skipped, so with neither present the call does
        /// nothing.
        /// </summary>
        private class HAInterceptor : NoInterceptor, IInterceptor
        {
            private HAConnection outer;

            public HAInterceptor(HAConnection outer)
            {
                this.outer = outer;
            }

            public void ExecuteCommand(ICommand command)
            {
                IInterceptor proxyInterceptor = null;
                if (outer.proxy1 != null)
                {
                    proxyInterceptor = outer.proxy1.Interceptor;
                    if (proxyInterceptor != null)
                    {
                        proxyInterceptor.ExecuteCommand(command);
                    }
                }
                if (outer.proxy2 != null)
                {
                    proxyInterceptor = outer.proxy2.Interceptor;
                    if (proxyInterceptor != null)
                    {
                        proxyInterceptor.ExecuteCommand(command);
                    }
                }
            }

            /// <summary>
            /// Uses the same routing as ExecuteCommand, so each proxy's interceptor receives the
            /// identical configuration object.
            /// </summary>
            public void Configure(IConnectionConfiguration config)
            {
                IInterceptor proxyInterceptor = null;
                if (outer.proxy1 != null)
                {
                    proxyInterceptor = outer.proxy1.Interceptor;
                    if (proxyInterceptor != null)
                    {
                        proxyInterceptor.Configure(config);
                    }
                }
                if (outer.proxy2 != null)
                {
                    proxyInterceptor = outer.proxy2.Interceptor;
                    if (proxyInterceptor != null)
                    {
                        proxyInterceptor.Configure(config);
                    }
                }
            }
        }

        /// <summary>
        /// Outgoing side of the HA connection, returned by MessagePackager. The
        /// IMessageStructureHandler callbacks pass the state through unchanged and OnMessageEnd
        /// yields null, so only SendMessage has any effect.
        /// </summary>
        private class HAPackagerImpl : IMessagePackager, IMessageStructureHandler
        {
            private HAConnection outer;

            public HAPackagerImpl(HAConnection outer)
            {
                this.outer = outer;
            }

            /// <summary>
            /// There is nothing to bind here, because writes go to the proxies reached through
            /// outer and not to a single connection.
            /// </summary>
            public void SetConnection(ConnectionBase connImpl)
            {
            }

            public void SendMessage(Object message)
            {
                IMessage msg = (IMessage)message;
                // The message must be an IMessage, or the cast above throws. Registration requests
                // are stored in the shared RegistrationHandler before being written, so the
                // handler holds them even if a write throws.
                if (outer.regHandler.IsRegistration(msg))
                {
                    outer.regHandler.StoreRequest(msg);
                }
                // proxySync is the same object passed to both proxies' constructors. The two
                // writes therefore happen as a pair without interleaving with other holders of
                // that lock, and messages sent here reach both proxies in the same order.
                lock (outer.proxySync)
                {
                    outer.proxy1.Write(msg);
                    outer.proxy2.Write(msg);
                }
            }

            public Object OnNewMessage(Object state, int messageId)
            {
                return state;
            }

            public Object OnAttribute(Object state, string attributeId, string value)
            {
                return state;
            }

            public Object OnAttribute(Object state, string attributeId, int value)
            {
                return state;
            }

            public Object OnAttribute(Object state, string attributeId, long value)
            {
                return state;
            }

            public Object OnAttribute(Object state, string attributeId, byte[] value)
            {
                return state;
            }

            public Object OnRawAttribute(Object state, string attributeId, Object value)
            {
                return state;
            }

            /// <summary>
            /// Returns null rather than a finished message, so the state passed along by the
            /// callbacks above is discarded.
            /// </summary>
            public Object OnMessageEnd(Object state)
            {
                return null;
            }

            public void Configure(IConnectionConfiguration config)
            {
            }
        }


        // For tests
        #region Logging stuff
        internal ILogger log { get { return Logger; } }
        #endregion

        /// <summary>
        /// Lock shared with both proxies; see HAPackagerImpl.SendMessage.
        /// </summary>
        private readonly Object proxySync = new Object();

        private ConnectionProxy proxy1;
        private ConnectionProxy proxy2;
        /// <summary>
        /// Context shared by both proxies; it carries the master settings, the registration
        /// handler, the session id and the last link status.
        /// </summary>
        private TServerConnContext context = new TServerConnContext();
        private RegistrationHandler regHandler = new RegistrationHandler();

        /// <summary>
        /// Set through MessagePackager, it receives the incoming messages and errors that the
        /// proxies report.
        /// </summary>
        private ProtocolMessagePackagerImpl channelPackager;
        private IMessagePackager haPackager;

        /// <summary>
        /// A new wrapper is built on every read, and each wrapper looks up the proxies' current
        /// interceptors at call time.
        /// </summary>
        public override IInterceptor Interceptor
        {
            get
            {
                return new HAInterceptor(this);
            }
        }

        /// <summary>
        /// Only proxy1 receives settings here, built from the caller's; proxy2 gets none, and
        /// HAMessagesUtil.SetProxySettings is one place that assigns proxy settings from a link
        /// message. Linking Sibling in both directions lets each proxy's state reach the other
        /// proxy, as PrimaryState does on disconnect.
        /// </summary>
        public HAConnection(ConnectionSettings connectionSettings)
            : base(connectionSettings.Host, connectionSettings.Port)
        {
            haPackager = new HAPackagerImpl(this);

            context.MasterSettings = connectionSettings;
            context.RegistrationHandler = regHandler;

            proxy1 = new ConnectionProxy(this, proxySync, "proxy1");
            StateAbsent absState = new StateAbsent(proxy1);

            proxy1.HAConnState = absState;
            proxy1.ConnectionSettings = new ConnectionSettings(connectionSettings);

            proxy2 = new ConnectionProxy(this, proxySync, "proxy2");
            StateNotAvailable notAvailable = new StateNotAvailable(proxy2);
            proxy2.HAConnState = notAvailable;

            proxy1.Sibling = proxy2;
            proxy2.Sibling = proxy1;
        }

        /// <summary>
        /// Each part logs under a child logger named by its ToString, so output from the context,
        /// proxy1, proxy2 and the registration handler can be told apart.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            base.OnEnableLogging(logger);
            // Create child loggers
            context.EnableLogging(logger.CreateChildLogger(context.ToString()));
            proxy1.EnableLogging(logger.CreateChildLogger(proxy1.ToString()));
            proxy2.EnableLogging(logger.CreateChildLogger(proxy2.ToString()));
            regHandler.EnableLogging(logger.CreateChildLogger(regHandler.ToString()));
        }

        public override void Open()
        {
            base.Open();
            proxy1.Open();
            proxy2.Open();
        }

        /// <summary>
        /// The property is write-only: the same invoker is handed to both proxies and nothing is
        /// stored on this object.
        /// </summary>
        public override IAsyncInvoker Invoker
        {
            set { proxy1.Invoker = value; proxy2.Invoker = value; }
        }
        /// <summary>
        /// There is no single transport to expose, since each proxy has its own connection. The
        /// getter therefore returns null and any replacement is refused.
        /// </summary>
        public override IMessageTransport MessageTransport
        {
            get { return null; }
            set { throw new ProtocolException("HAConnection doesn't support transport override"); }
        }
        public override IMessagePackager MessagePackager
        {
            get { return haPackager; }
            // Only a ProtocolMessagePackagerImpl is accepted, because incoming messages and errors
            // are passed to its NotifyMessage and FireError. The getter still returns haPackager,
            // not the value set here.
            set 
            {
                if (!(value is ProtocolMessagePackagerImpl))
                {
                    throw new ProtocolException("HAConnection supports only Protocol packager");
                }
                this.channelPackager = (ProtocolMessagePackagerImpl)value;
            }
        }


        /// <summary>
        /// The proxies are configured before ApplySettings updates the master settings from the
        /// same options.
        /// </summary>
        public override void Configure(IConnectionConfiguration config)
        {
            proxy1.Configure(config);
            proxy2.Configure(config);
            ApplySettings(config);
        }

        public override ConnectionState State
        {
            set
            {
                // The lock is on the HAConnection type object, so state changes of all
                // HAConnection instances in the process are serialized against each other.
                lock (typeof(HAConnection))
                {
                    base.State = value;
                }
            }
        }

        public void NotifyEstablishedHandler()
        {
            base.FireOpened();
        }

        /// <summary>
        /// This is the incoming path: MessageGun.FireMessage calls it once repeated link events
        /// have been filtered out.
        /// </summary>
        public void NotifyMessageHandler(IMessage msg)
        {
            this.channelPackager.NotifyMessage(msg);
        }

        /// <summary>
        /// Errors take the same route as messages and end in the channel packager's FireError.
        /// </summary>
        public void NotifyError(Object sender, Exception e)
        {
            channelPackager.FireError(sender, e);
        }

        public TServerConnContext HAConnectionContext
        {
            get { return context; }
        }

        public override string ToString()
        {
            return base.ToString() + " - HA";
        }

        /// <summary>
        /// Produces a diagnostic pair in the form "[&lt;proxy1 state&gt;]:[&lt;proxy2 state&gt;]",
        /// printing "null" for a proxy already cleared by Dispose.
        /// </summary>
        internal string StatePairToString()
        {
            return string.Format("[{0}]:[{1}]",
                proxy1 == null ? "null" : proxy1.HAConnState.ToString(),
                proxy2 == null ? "null" : proxy2.HAConnState.ToString()
                );
        }

        /// <summary>
        /// Closing is not staged: StartClose goes straight to DoClose with the same reason.
        /// </summary>
        protected override void StartClose(Exception e)
        {
            DoClose(e);
        }

        /// <summary>
        /// closeReason is not used here. The proxies are closed first, then the shared context is
        /// cleared.
        /// </summary>
        protected override void DoClose(Exception closeReason)
        {
            log.Debug("Closing HA connection");

            proxy1.Close();
            proxy2.Close();
            context.Clear();
        }

        /// <summary>
        /// The disposing flag guards against repeated calls. Base disposal runs first, then each
        /// part is disposed and its field set to null, so later reads of the proxies, context,
        /// registration handler or packagers find null.
        /// </summary>
        public override void Dispose()
        {
            if (!disposing)
            {
                base.Dispose();

                if (proxy1 != null)
                {
                    proxy1.Dispose();
                }
                proxy1 = null;
                if (proxy2 != null)
                {
                    proxy2.Dispose();
                }
                proxy2 = null;
                if (context != null)
                {
                    context.Dispose();
                }
                context = null;
                if (regHandler != null)
                {
                    regHandler.Dispose();
                }
                regHandler = null;

                channelPackager = null;
                haPackager = null;

                GC.SuppressFinalize(this);
            }
        }

        #region Traces stuff

        /// <summary>
        /// Reports proxy1's endpoint whenever proxy1 has a connection, otherwise proxy2's,
        /// otherwise null. It does not check which proxy is currently primary.
        /// </summary>
        public override EndPoint RemoteEndPoint
        {
            get
            {
                if (proxy1 != null && proxy1.Connection != null)
                {
                    return proxy1.Connection.RemoteEndPoint;
                }
                if (proxy2 != null && proxy2.Connection != null)
                {
                    return proxy2.Connection.RemoteEndPoint;
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the same preference order as RemoteEndPoint.
        /// </summary>
        public override EndPoint LocalEndPoint
        {
            get
            {
                if (proxy1 != null && proxy1.Connection != null)
                {
                    return proxy1.Connection.LocalEndPoint;
                }
                if (proxy2 != null && proxy2.Connection != null)
                {
                    return proxy2.Connection.LocalEndPoint;
                }
                return null;
            }
        }
        #endregion

        #region New settings
        /// <summary>
        /// Fills the shared master settings from configuration options. A null config or missing
        /// master settings leaves everything unchanged.
        /// </summary>
        private void ApplySettings(IConnectionConfiguration config)
        {
            if (config == null)
            {
                return;
            }

            ConnectionSettings settings = context.MasterSettings;
            if (settings == null)
            {
                return;
            }

            string applicationName = config.GetOption("tspAppName");
            // The application name and password from the options only fill gaps: a value already
            // present in the settings wins.
            if ((applicationName != null) && (settings.ApplicationName == null))
            {
                settings.ApplicationName = applicationName;
            }

            string password = config.GetOption("tspPassword");
            if ((password != null) && (settings.Password == null))
            {
                settings.Password = password;
            }

            //
            // Switchover
            //
            string switchoverTimeoutStr = config.GetOption("tspSwitchoverTimeout");
            // Unlike the name and password, the switchover timeout is overwritten whenever the
            // option is present. A value that Int64.Parse rejects, such as "abc" or one beyond the
            // range of long, is ignored and the previous timeout stays.
            if (switchoverTimeoutStr != null)
            {
                try
                {
                    settings.SwitchoverTimeout = Int64.Parse(switchoverTimeoutStr);
                }
                catch (Exception)
                {
                    // do nothing
                }
            }

            // Uses the same overwrite-or-ignore handling as the switchover timeout.
            string backupReconnectIntervalStr = config.GetOption("tspBackupReconnectInterval");
            if (backupReconnectIntervalStr != null)
            {
                try
                {
                    settings.BackupReconnectInterval = Int64.Parse(backupReconnectIntervalStr);
                }
                catch (Exception)
                {
                    // do nothing
                }
            }
        }
        #endregion
    }
}
