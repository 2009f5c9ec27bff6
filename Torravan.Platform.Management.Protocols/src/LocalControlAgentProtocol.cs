using System;
using System.Net;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Management.Protocols.LocalControlAgent;
using Torravan.Platform.Management.Protocols.LocalControlAgent.Events;
using Torravan.Platform.Management.Protocols.LocalControlAgent.Responses;
using System.Diagnostics;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Management.Protocols.LocalControlAgent.Requests;

namespace Torravan.Platform.Management.Protocols
{
    /// <summary>
    /// Represents *LocalControlAgent* protocol.
    /// </summary>
    [ProtocolDescription("Management", "LocalControlAgent")]
    public sealed class LocalControlAgentProtocol : ClientChannel, IDisposable, ILocalControlAgentProtocolHandshakeOptions
    {
        private static readonly LocalControlAgentInternalProtocolFactory factory = new LocalControlAgentInternalProtocolFactory();

        const string DefaultPassword = "rcc";

        int processId = -1;
        string clientName = AppDomain.CurrentDomain.FriendlyName;
        private int? status = null;
        int clientId;
        int? appType = null;
        ApplicationExecutionMode executionMode = 0;

        /// <summary>
        /// Return descriptor of LocalControlAgent protocol
        /// </summary>
        /// <returns></returns>
        public static ProtocolDescription GetProtocolDescription()
        {
            return LocalControlAgentProtocolFactory.protocolDescription;
        }

        public LocalControlAgentProtocol()
            : this(null)
        {
        }

        public LocalControlAgentProtocol(Endpoint endpoint)
            : base(factory, endpoint, new IntReferenceBuilder())
        {
            CheckLocalHost(endpoint);
            status = 7;
        }

        private void CheckLocalHost(Endpoint endpoint)
        {
            if (endpoint == null || endpoint.IsUndefined)
            {
                return;
            }

            bool retVal = false;
            try
            {
                IPAddress addr;
                if (IPAddress.TryParse(endpoint.Host, out addr))
                {
                    // IP address provide
                    if (IPAddress.IsLoopback(addr))
                    {
                        retVal = true;
                    }
                }
                else
                {
                    // String was provided instead of valid IP, try check for localhost
                    if (endpoint.Host.ToLower().Equals("localhost"))
                    {
                        retVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new ProtocolException("Cannot parse host address", e);
            }

            if (retVal)
            {
                // Retrieve ProcessId. Remember "our" ProcessId which is used by hangup detection functionality.
                processId = Process.GetCurrentProcess().Id;
            }
            else
            {
                throw new ProtocolException("Only loopback (localhost or ::1) connection is supported");
            }
        }

        protected override void OnSetEndpoint(Endpoint endpoint)
        {
            CheckLocalHost(endpoint);
        }

        /// <summary>
        ///  Specify the LCA port. The local host will be used as the host for the endpoint.
        /// </summary>
        public LocalControlAgentProtocol(int lcaPort)
            : this(new Endpoint("lca", "localhost", lcaPort))
        {
        }

        public int ProcessId { get { return processId; } set { processId = value; } }

        public string ClientName { get { return clientName; } set { clientName = value; } }

        public int ControlStatus
        {
            get
            {
                return (status.HasValue && (status).HasValue) ? (status.Value) : 0;
            }

            set
            {
                status = value;
            }
        }

        public ApplicationExecutionMode ExecutionMode { get { return executionMode; } set { executionMode = value; } }

        public int ClientId { get { return clientId; } set { clientId = value; } }

        public int ApplicationType
        {
            get
            {
                return appType.HasValue ? appType.Value : 0;
            }
            set
            {
                appType = value;
            }
        }
        /// <summary>
        ///  Boolean that specifies whether or not the application can be automatically restarted by LCA if failure is detected.
        ///  Default value: true.
        /// </summary>
        public bool? AutoRestart { get; set; }

        /// <summary>
        ///  Specifies the path to the working directory of the managed server process.
        /// </summary>
        public string Workdir { get; set; }
        /// <summary>
        ///  Specifies the full qualified file name of an executable to start.
        /// </summary>
        public string CmdLine { get; set; }
        /// <summary>
        ///  Specifies the command line parameters.
        /// </summary>
        public string CmdParams { get; set; }
        /// <summary>
        ///  Version of the application to be started.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        ///  Specifies the command line parameters as name-value pair collection.
        /// </summary>
        public KeyValueCollection AppParams { get; set; }
        /// <summary>
        ///  Time interval in seconds to monitor an application is started.
        ///  Default value: 180.
        /// </summary>
        public int? CheckTimeInterval { get; set; }
        /// <summary>
        ///  Time in milliseconds before force kill operation for the started application is performed.
        ///  Default value: 20000.
        /// </summary>
        public int? StartupTimeout { get; set; }
        /// <summary>
        /// Time in milliseconds before force kill operation for the stopped application is performed.
        /// Default value: 300.
        /// </summary>
        public int? ShutdownTimeout { get; set; }

        /// <summary>
        ///  Creates reference ID for *RequestRegisterApplication* message.
        /// </summary>
        public int CreateReference()
        {
            return (int)ReferenceBuilder.CreateReference();
        }

        protected override void OnOpened()
        {
            SetRegistrationStep(new LCAProtocolHandshakeStep());
            base.OnOpened();
        }

        class LcaClientRegistrationHandler : SimpleRegistrationHandler, IDisposable
        {
            private LocalControlAgentProtocol clientChannel;
            private ILogger log;

            public LcaClientRegistrationHandler(LocalControlAgentProtocol channel)
                : base(channel.createRegistrationMessage(), channel)
            {
                clientChannel = channel;
                log = clientChannel.Logger;
            }

            protected override bool IsResponseAccepted(IMessage response)
            {
                if (response != null && response is EventApplicationRegistered)
                {
                    return true;
                }

                if (log.IsWarnEnabled)
                {
                    log.Warn("Unexpected message registering client: " + response);
                }

                return false;
            }

            public override void Dispose()
            {
                clientChannel = null;
                log = null;
            }
        }

        class LCAProtocolHandshakeStep : ProtocolHandshakeStepBase
        {
            private LocalControlAgentProtocol _channel;
            public override IProtocolHandshakeStep Initialize(ClientChannel channel)
            {
                _channel = channel as LocalControlAgentProtocol;
                return base.Initialize(channel);
            }

            protected override IMessage GetRegistarationMessage()
            {
                if (_channel == null)
                    return null;
                return _channel.createRegistrationMessage();
            }

            public override IProtocolHandshakeStep HandleResponse(IMessage response)
            {
                if (response != null && response is EventApplicationRegistered)
                {
                    return null;
                }
                if (_channel == null)
                    return null;
                return base.HandleResponse(response);
            }
        }
        
        IMessage createRegistrationMessage()
        {
            RequestRegisterApplication req = null;
            
            req = RequestRegisterApplication.Create();
            if (StartupTimeout.HasValue) { req.StartupTimeout = (StartupTimeout).Value; }
            if (appType.HasValue && (appType).HasValue) { req.ApplicationType = (appType).Value; }

            if (clientName != null && clientName.Length > 0)
            {
                req.ApplicationName = clientName;
            }

            if (status.HasValue && (status).HasValue) { req.ControlStatus = (status).Value; }
            if (CmdParams != null) { req.CmdParams = CmdParams; }
            req.Password = DefaultPassword;
            if (CheckTimeInterval.HasValue) { req.CheckTimeInterval = (CheckTimeInterval).Value; }
            req.ProcessId = processId;
            req.ExecutionMode = ExecutionMode;
            if (ShutdownTimeout.HasValue) { req.ShutdownTimeout = (ShutdownTimeout).Value; }
            if (AppParams != null) { req.AppParams = AppParams; }
            req.ControlObjectId = ClientId;
            if (Version != null) { req.Version = Version; }
            if (AutoRestart.HasValue) { req.AutoRestart = (AutoRestart).Value; }
            if (Workdir != null) { req.Workdir = Workdir; }
            if (CmdLine != null) { req.CmdLine = CmdLine; }
            req.ReferenceId = 7777;
            return req;
        }

        protected override void OnReceived(object message)
        {
            if (message is LocalControlAgent.Events.EventInitHeartbeats)
            {
                LocalControlAgent.Events.EventInitHeartbeats m = (LocalControlAgent.Events.EventInitHeartbeats)message;
                HangupDetection.Initialize(processId, m.HeartbeatPeriod, RemoteEndPoint, Logger.CreateChildLogger("HangupDetection"));
            }

            base.OnReceived(message);
        }

        protected override void OnClosed()
        {
            HangupDetection.Stop();
            base.OnClosed();
        }

        public override void Dispose()
        {
            if (!disposing)
            {
                disposing = true;
                base.Dispose();
#if !SILVERLIGHT && !WINDOWS_PHONE && !COMPACT_FRAMEWORK
                GC.SuppressFinalize(this);
#endif
            }
        }

        private bool disposing = false;
    }
}
