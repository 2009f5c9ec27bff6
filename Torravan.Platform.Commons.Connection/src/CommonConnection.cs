/*
 * Manages one TCP connection for the message transport. The socket is either an outbound one this
 * class resolves, optionally binds, connects and optionally wraps in TLS, or one a server has
 * already accepted. Once open, the socket joins a shared SelectorManager, which calls OnDataReady;
 * that method reads through the SocketReadWritePoint and passes the bytes to the MessageTransport,
 * and writes go through the same point. With the CommonConnection.UseNewApi option on (the
 * default), opening runs an OpenCloseSequence of four actions that share an OpenCloseContext, and
 * closing undoes them in reverse. Otherwise DoOpen, AsyncConnect and ProcessClosed do the work
 * directly, and every close path sets a cancel flag and two wait events so that an open in
 * progress stops.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Torravan.Configuration;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Connection
{

    /// <summary>
    /// Implements the IConnection interface. It is supposed that all protocol settings
    /// are already known when such an instance is created and cannot be altered via
    /// IConnection.Init.
    /// </summary>
    public sealed class CommonConnection : ConnectionBase, IDisposable, ILocalBindingSupportConnection, IOpenCloseTimeoutOperationSupport
    {
        /// <summary>
        /// Defines the Key of the PSDK server type that is optionnaly sent by the Proxy from AddpClientInterceptor
        /// to the Server dressed with AddpServerInterceptor.
        /// </summary>
        public const string ServerTypeKey = "protocol-server-type";

        /// <summary>
        /// Defines the Key of the Protocol or PSDK name that is optionnaly sent by the Proxy from AddpClientInterceptor
        /// to the Server dressed with AddpServerInterceptor.
        /// </summary>
        public const string PsdkProtocolNameKey = "protocol-name";

        /// <summary>
        /// Defines the Key of the Protocol SDK or PSDK name that is optionnaly sent by the Server from AddpServerInterceptor
        /// to the Client in order to allow it to scan its pool of Interceptors.
        /// </summary>
        public const string PsdkProtocolSdkNameKey = "protocol-sdk";

        /// <summary>
        /// sets HOST name or IP address of the network interface that is assigned to this IConnection instance
        /// </summary>
        public const string BindHostKey = "transport-address";
        /// <summary>
        /// sets port number of the network interface that is assigned to this IConnection instance
        /// </summary>
        public const string BindPortKey = "transport-port";

        public const string BackupBindHostKey = "backup-transport-address";

        public const string BackupBindPortKey = "backup-transport-port";

        /// <summary>
        /// Controls the use of IPv6 address.
        /// </summary>
        public const string EnableIPv6Key = "enable-ipv6";

        public const string DefaultEnableIpV6 = "0";

        /// <summary>
        /// Only the exact value "6,4", together with enable-ipv6 set to true, makes InitProtocol
        /// prefer IPv6 addresses.
        /// </summary>
        public const string IpVersionKey = "ip-version";
        /// <summary>
        /// Controls the preferred address family for sockets created by CTI connector. Please see <see cref="AddressFamily"/>.
        /// </summary>
        public const string DesiredAddressFamilyKey = "address-family";

        /// <summary>
        /// set blocking mode for sockets
        /// </summary>
        public const string BlockingModeKey = "blocking-mode";

        public const string TlsKey = "tls";

        public const string CertificateKey = "tls-cert";

        public const string CertificatePwdKey = "certificate_pwd";

        public const string CertificateNameKey = "certificate_name";

        public const string TlsMutualKey = "tls-mutual";

        /// <summary>
        /// When set to 0, PSDK will NOT try to download the Certificate Revocation List during the connection.
        /// </summary>
        public const string TlsCheckCertificateRevocation = "tls-crl";

        public const string TlsTargetNameCheckKey = "tls-target-name-check";

        /// <summary>
        /// Disables lazy parsing in deserialization of message attributes for this connection.
        /// </summary>
        public const string LazyParsingEnabledKey = "lazy_parsing_enabled";

        /// <summary>
        /// Set socket stream factory. Supported stream types: <see cref="IStreamFactory"/>.
        /// </summary>
        public const string StreamFactoryTypeKey = "socket_stream_factory";

        public const string TlsVersionKey = "sec-protocol";

        public const string TlsProtocolListKey = "protocol-list";

        /// <summary>
        /// Default time in milliseconds for the TLS handshake. It is also the fallback for the
        /// DNS-resolve and socket-connect waits of the open actions when neither OpenTimeout nor a
        /// customization option sets them.
        /// </summary>
        private const int DefaultTlsHandshakeTimeout = 30000;

        /// <summary>
        /// Local address to bind before connecting, set in InitProtocol from LocalBindingHost or
        /// the transport-address option. It may be a literal IPv4 or IPv6 address or a DNS name;
        /// null means no address binding.
        /// </summary>
        private string localHost;
        /// <summary>
        /// Local port to bind, where 0 means none. With no localHost, a nonzero port is bound on
        /// the wildcard address of the socket's family.
        /// </summary>
        private int localPort;
        /// <summary>
        /// Blocking mode applied to the socket after it connects and after any TLS handshake, which
        /// itself forces blocking. InitProtocol defaults it to whether TLS is enabled.
        /// </summary>
        private bool blockingMode;
        /// <summary>
        /// The current socket. It is null before connecting and after the close paths have shut it
        /// down, the open actions replace it on each connect attempt, and several close paths lock
        /// on it.
        /// </summary>
        private Socket sck = null;
        /// <summary>
        /// Socket handle cast to int, used only to tag log lines. The value 0 means no socket, and
        /// LogObject then leaves out the socket part.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// Reads and writes for the socket. It is created per open or by the server constructors
        /// and is tied to the selector; it is null after Dispose, when Write throws.
        /// </summary>
        private SocketReadWritePoint _socketWritePoint;
        /// <summary>
        /// Chooses the preferred address family among DNS results. InitProtocol replaces it based
        /// on the enable-ipv6/ip-version options or the address-family option.
        /// </summary>
        private IIPAdressFamilySelector addressFamilySelector = new IPv4AddressFamilySelector();
        /// <summary>
        /// Receives per-chunk receive traces and raw dumps. It is a NullLogger until
        /// OnEnableLogging swaps in a child logger.
        /// </summary>
        private ILogger ConnLogger = new NullLogger();

        /// <summary>
        /// Set once by Dispose. OnDataReady, Write, ProcessOpened, LogSocketState and AsyncConnect
        /// check it.
        /// </summary>
        private bool m_bDisposed = false;
        /// <summary>
        /// Replaced in InitProtocol when the socket_stream_factory option names a type that can be
        /// created and implements IStreamFactory.
        /// </summary>
        private IStreamFactory socketStreamFactory = new SimpleSocketStreamFactory();
        /// <summary>
        /// Shared SelectorManager obtained from GetSelectorManager. ReleaseSelector takes it out of
        /// this field under lockSelector and releases it.
        /// </summary>
        private SelectorManager selector = null;
        /// <summary>
        /// SslStream over the socket when TLS is on. It is either built by InitializeClientTls or
        /// passed to a server constructor.
        /// </summary>
        private SslStream ssl = null;

        /// <summary>
        /// Read once per instance from the TlsClientHandshakeTimeout customization option, in
        /// milliseconds, defaulting to 30000. On the new-API path, a positive timeout passed to
        /// Open replaces it.
        /// </summary>
        private TimeSpan _tlsHandshakeTimeout = TimeSpan.FromMilliseconds(PsdkCustomization.CustomOption("TlsClientHandshakeTimeout", DefaultTlsHandshakeTimeout));

        /// <summary>
        /// Client TLS settings. Every constructor assigns this field, so it is not null after
        /// construction.
        /// </summary>
        private TlsClientSupport tlsSupport = null;
        /// <summary>
        /// True whenever a ConnectionContext was passed, even when this instance created the
        /// TlsClientSupport and stored it in the context. Dispose then leaves that object to the
        /// other connections.
        /// </summary>
        private bool _tlsSupportShared;

        private int maxDataSize = 16384;
        /// <summary>
        /// Guards the hand-over of selector in ReleaseSelector. Only one of several racing close
        /// paths gets the manager, removes the socket and releases it.
        /// </summary>
        private readonly object lockSelector = new object();
        /// <summary>
        /// Set by the connect callback in DoOpen(int) and by every close path, so the connect wait
        /// ends either on completion or on a close.
        /// </summary>
        private readonly ManualResetEvent _connectSocketEvent = new ManualResetEvent(false);
        /// <summary>
        /// Serves the DNS lookup in DoOpen(int) the same way _connectSocketEvent serves the connect
        /// wait. DoOpen resets both events before each attempt.
        /// </summary>
        private readonly ManualResetEvent _dnsResolveEvent = new ManualResetEvent(false);

        /// <summary>
        /// When false, address selection skips IPv6 addresses, and literal IPv6 hosts or IPv6
        /// bindings throw ConnectionException. Only InitProtocol sets it, from enable-ipv6.
        /// </summary>
        private bool enabledIPv6 = false;
        /// <summary>
        /// Copy of the write point's unsent byte count, taken in Dispose, so UnsentBytes still
        /// answers after the write point is gone.
        /// </summary>
        private int _outBufferUsedBytes;
        /// <summary>
        /// Cancel flag for DoOpen(int): CheckCancel throws once a close path has set it. It is
        /// volatile because close and open run on different threads.
        /// </summary>
        private volatile bool _cancelOpeningConnection;
        /// <summary>
        /// Created lazily by OpenCloseActions; use it only through that property.
        /// </summary>
        private OpenCloseSequence _openCloseSequence;
        /// <summary>
        /// Read once from the CommonConnection.UseNewApi customization option, with true as
        /// default. True selects the OpenCloseSequence; false selects the DoOpen/ProcessClosed
        /// code.
        /// </summary>
        private readonly bool _useNewApi = PsdkCustomization.CustomOption("CommonConnection.UseNewApi", true);
        /// <summary>
        /// Data shared by the open/close actions: timeouts, close reason, break flag, temporary
        /// socket, host type and resolved endpoints.
        /// </summary>
        private readonly OpenCloseContext _openCloseContext = new OpenCloseContext();

        /// <summary>
        /// Returns the live count from the write point, or the value Dispose copied once the write
        /// point has been dropped.
        /// </summary>
        private int OutBufferUsedBytes
        {
            get
            {
                if (_socketWritePoint != null)
                    return _socketWritePoint.OutBufferUsedBytes;

                return _outBufferUsedBytes;
            }
        }

        public override bool HasUnsentBytes
        {
            get
            {
                return OutBufferUsedBytes > 0;
            }
        }

        public override int UnsentBytes
        {
            get
            {
                // Negative counts are reported as 0. For example, -1 from the write point gives 0,
                // and 512 gives 512.
                if (OutBufferUsedBytes <= 0)
                    return 0;

                return OutBufferUsedBytes;
            }
        }

        public TlsClientSupport TlsProperties
        {
            get
            {
                // The constructors already assign tlsSupport, so this lazy creation only runs if
                // that field is null.
                if (tlsSupport == null)
                {
                    tlsSupport = new TlsClientSupport(this);
                }
                return tlsSupport;
            }
        }
        public int MaxDataSize
        {
            get
            {
                return maxDataSize;
            }
            set
            {
                maxDataSize = value;
            }
        }

        /// <summary>
        /// Runs a client TLS handshake on the connected socket within timeOut and switches the
        /// write point to the encrypted stream. The open paths and UpgradeTls call it.
        /// </summary>
        private void InitializeClientTls(TimeSpan timeOut)
        {
            // The socket is made blocking for the synchronous SslStream-over-NetworkStream
            // handshake. The open paths set the configured blocking mode again afterwards.
            sck.Blocking = true;
            // With ownsSocket false, disposing the NetworkStream does not close sck, and the
            // SslStream is told to leave the inner stream open; the close paths close the socket
            // themselves.
            NetworkStream stream = new NetworkStream(sck, FileAccess.ReadWrite, false);
            ssl = new SslStream(stream, true, tlsSupport.CertificateValidationCallback,
                (sender, targetHost, localCertificates, remoteCertificate, acceptableIssuers) =>
                {
                    // Selects the client certificate. With no local candidates the handshake
                    // proceeds without one; otherwise the first candidate is offered, whatever
                    // issuers the remote accepts.
                    if (localCertificates == null || localCertificates.Count == 0)
                    {
                        return null;
                    }

                    return localCertificates[0];
                });

            // The write point receives the SslStream before the handshake, and its reads are
            // restarted only after Authenticate returns.
            _socketWritePoint.SetSsl(ssl);

            // Throws if the handshake fails or exceeds timeOut. Each caller handles that like any
            // other open failure.
            tlsSupport.Authenticate(ssl, timeOut);

            _socketWritePoint.ReStartRead();

            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("Socket#{3}: IsServer={0}, IsEncrypted={1}, IsMutuallyAuthenticated={2}",
                    ssl.IsServer, ssl.IsEncrypted, ssl.IsMutuallyAuthenticated, ID);
            }
        }

        public IIPAdressFamilySelector AddressFamilySelector
        {
            get
            {
                return addressFamilySelector;
            }
            set
            {
                addressFamilySelector = value;
            }
        }

        public bool Blocking
        {
            get
            {
                // While connected, the live socket's mode is reported. Otherwise the stored mode
                // is reported, which the open paths apply after connecting.
                if (sck != null && sck.Connected)
                    return sck.Blocking;

                return blockingMode;
            }
            set
            {
                // The value is stored first so that it survives to the next open even when no
                // socket is connected now.
                blockingMode = value;
                if (sck != null && sck.Connected)
                    sck.Blocking = blockingMode;
            }
        }

        public CommonConnection(string host, int port)
            : this(host, port, null)
        {
        }

        /// <summary>
        /// Client connection to host:port. A context shares one TlsClientSupport among the
        /// connections created with it: the first one creates it and stores it under
        /// tls-client-settings, and later ones take it and rebind it to themselves.
        /// </summary>
        public CommonConnection(string host, int port, Configuration.ConnectionContext ctx)
            : base(host, port, ctx)
        {
            TlsClientSupport saved = null;

            if (ctx != null)
            {
                saved = ctx.GetAttribute("tls-client-settings") as TlsClientSupport;
                // Marked shared as soon as a context exists, including when this instance creates
                // and stores the settings. Dispose therefore does not dispose settings held by a
                // context.
                _tlsSupportShared = true;
            }
            if (saved == null)
            {
                tlsSupport = new TlsClientSupport(this);
                if (ctx != null)
                {
                    ctx.SetAttribute("tls-client-settings", tlsSupport);
                }
            }
            else
            {
                tlsSupport = saved;
                // The shared settings object is rebound to the connection constructed last.
                tlsSupport.SetConnection(this);
            }
        }

        public CommonConnection(Socket s)
            : this(s, true)
        {
        }

        /// <summary>
        /// Wraps a socket a server has accepted. The remote endpoint becomes Host/Port, the socket
        /// joins the selector at once and the connection goes straight to Opened; with active
        /// false, the write point gets the socket only when Activate is called.
        /// </summary>
        internal CommonConnection(Socket s, bool active)
        {
            if (s == null)
                throw new ArgumentNullException("Socket is null", "s");

            this.tlsSupport = new TlsClientSupport(this);

            // A socket without an IP remote endpoint, such as an unconnected one, is rejected with
            // ArgumentException.
            var endPoint = s.RemoteEndPoint as IPEndPoint;

            if (endPoint != null)
            {
                string remoteHost = endPoint.Address.ToString();
                int remotePort = endPoint.Port;

                // The endpoint is validated by ThrowWrongSettings before Host and Port are taken
                // from it.
                ThrowWrongSettings(remoteHost, remotePort);
                sHost = remoteHost;
                iPort = remotePort;
            }
            else
                throw new ArgumentException("Invalid socket state", "s");

            sck = s;

            // The selector gets a child logger only when this connection has a logger.
            selector = SelectorManager.GetSelectorManager(Logger != null ? Logger.CreateChildLogger("Selector") : null);
            _socketWritePoint = new SocketReadWritePoint(selector, this);
            id = (int)sck.Handle;
            selector.AddSocket(sck, this);

            // ProcessOpened requires Opening, so that state is set first. ServerSideConnectionInit
            // marks the whole open sequence Complete, so a later close undoes all four actions as
            // for a client connection.
            State = ConnectionState.Opening;
            OpenCloseActions.ServerSideConnectionInit();
            ProcessOpened();

            if (active)
                Activate();
        }

        public CommonConnection(Socket s, SslStream sslStream) : this(s, sslStream, null, true)
        {

        }

        /// <summary>
        /// Server-side wrap of an accepted socket whose SslStream is already set up. When server
        /// settings are given, their protocols and revocation check are copied so that tlsSupport
        /// reports them for this connection.
        /// </summary>
        internal CommonConnection(Socket s, SslStream sslStream, TlsServerSupport tlsServerSupport, bool active)
        {
            if (s == null)
                throw new ArgumentNullException("Socket is null", "s");

            var endPoint = s.RemoteEndPoint as IPEndPoint;

            if (endPoint != null)
            {
                string remoteHost = endPoint.Address.ToString();
                int remotePort = endPoint.Port;

                ThrowWrongSettings(remoteHost, remotePort);
                sHost = remoteHost;
                iPort = remotePort;
            }
            else
                throw new ArgumentException("Invalid socket state", "s");

            this.tlsSupport = new TlsClientSupport(this);

            if (sslStream != null)
            {
                if (tlsServerSupport != null)
                {
                    tlsSupport.EnabledSslProtocols = tlsServerSupport.EnabledSslProtocols;
                    tlsSupport.CheckCertificateRevocation = tlsServerSupport.CheckCertificateRevocation;
                }
                // Enabling TLS makes the write point use the supplied SslStream. With sslStream
                // null, tlsSupport stays disabled and the socket is used plain.
                tlsSupport.SetEnabled(true);
                this.ssl = sslStream;
            }
            sck = s;

            selector = SelectorManager.GetSelectorManager(Logger != null ? Logger.CreateChildLogger("Selector") : null);
            _socketWritePoint = new SocketReadWritePoint(selector, this);

            // For a plain socket tlsSupport is a new TlsClientSupport that is not enabled, so the
            // write point gets no SslStream.
            if (tlsSupport.Enabled)
            {
                _socketWritePoint.SetSsl(ssl);
            }

            id = (int)sck.Handle;
            selector.AddSocket(sck, this);

            State = ConnectionState.Opening;
            OpenCloseActions.ServerSideConnectionInit();
            ProcessOpened();
            if (active)
                Activate();
        }

        private bool _activated;
        /// <summary>
        /// Gives the write point its socket once; later calls do nothing. The lock on this keeps
        /// two concurrent calls from both attaching it.
        /// </summary>
        public void Activate()
        {
            lock (this)
            {
                if (!_activated)
                {
                    _socketWritePoint.SetSocket(sck);
                    _activated = true;
                }
            }
        }

        /// <summary>
        /// Hands child loggers to the data logger, write point, selector and TLS settings that
        /// exist at this moment. Parts that are null are skipped.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            base.OnEnableLogging(logger);

            ConnLogger = logger.CreateChildLogger("Connection.Data");
            if (_socketWritePoint != null)
            {
                _socketWritePoint.EnableLogging(logger.CreateChildLogger(_socketWritePoint.ToString()));
            }
            if (selector != null)
            {
                selector.EnableLogging(logger.CreateChildLogger("SelectorManager"));
            }

            if (tlsSupport != null)
            {
                tlsSupport.EnableLogging(logger.CreateChildLogger("TlsClientSupport"));
            }
        }
        public int ID
        {
            get { return id; }
        }

        private string IpAddressesInfo()
        {
            try
            {
                if (UriHelper.CheckHostName(Host) == UriHostNameType.Dns)
                {
                    var localEndPoint = LocalEndPoint as IPEndPoint;
                    var remoteEndPoint = RemoteEndPoint as IPEndPoint;
                    if (localEndPoint != null && remoteEndPoint != null)
                    {
                        return
                            new StringBuilder("[").
                                Append(localEndPoint.Address).Append(":").Append(localEndPoint.Port).
                                Append("->").Append(remoteEndPoint.Address).Append(":").Append(remoteEndPoint.Port).
                                Append("]").ToString();
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        protected internal override string LogObject
        {
            get
            {
                if (id != 0)
                {
                    return new StringBuilder(base.LogObject).Append("(Socket#").Append(id).Append(IpAddressesInfo()).Append(")").ToString();
                }
                return base.LogObject;
            }
        }

        public override System.Net.EndPoint RemoteEndPoint
        {
            get
            {
                // Socket properties can throw once the socket is closed or disposed, so null is
                // returned instead and logging callers do not fail.
                try
                {
                    return sck != null ? sck.RemoteEndPoint : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public override System.Net.EndPoint LocalEndPoint
        {
            get
            {
                // Returns null instead of throwing, for the same reason as RemoteEndPoint.
                try
                {
                    return sck != null ? sck.LocalEndPoint : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        public override IWritePoint WritePoint
        {
            get { return _socketWritePoint; }
        }

        #region Connection
        /// <summary>
        /// On the new-API path, OpenConnection runs the whole open sequence synchronously and
        /// returns true. A failure there is not thrown: the sequence rolls back and reports the
        /// cause through the Closed event. Otherwise base.Open runs first, then DoOpen.
        /// </summary>
        public override void Open()
        {
            if (OpenConnection(_tlsHandshakeTimeout))
            {
                return;
            }

            base.Open();

            // The int literal -1 selects the DoOpen(int) overload, and its DNS and connect waits
            // then have no time limit.
            DoOpen(-1);
        }

        /// <summary>
        /// Behaves like Open(). On the new-API path, a positive timeout also becomes the TLS
        /// handshake timeout for this open and later ones, while the DNS and connect waits use
        /// OpenTimeout.
        /// </summary>
        public void Open(TimeSpan timeout)
        {
            if (OpenConnection(timeout))
            {
                return;
            }

            base.Open();

            DoOpen(-1);
        }        

        /// <summary>
        /// Starts an asynchronous connect and returns while it is in progress; AsyncConnect
        /// finishes the open. The state is checked before syncRoot is taken and again inside it,
        /// because another thread may open or close in between.
        /// </summary>
        private void DoOpen(object param)
        {
            ThrowNotClosed();
            lock (syncRoot)
            {
                ThrowNotClosed();
                State = ConnectionState.Opening;

                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("Connecting to {0} ...", Uri);
                }
                try
                {
                    id = 0;
                    // forceClosing is read before and after ConnectSocket. An emergency close that
                    // arrives during resolution or binding therefore ends the open with a Closed
                    // event and no exception.
                    if (!forceClosing)
                        ConnectSocket(Host, Port);
                    if (forceClosing)
                    {
                        State = ConnectionState.Closed;
                        if (Logger.IsWarnEnabled)
                        {
                            Logger.WarnFormat("Connection {0} was emergency closed", Uri);
                        }
                        ReleaseSelector();
                        FireClosed(null);
                        return;
                    }
                }
                catch (Exception e)
                {
                    State = ConnectionState.Closed;
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat("Exception '{0}' occurred while trying to connect to {1}", e.Message, Uri.ToString());
                    }

                    // With sck still null, the failure happened before any socket existed, so no
                    // connect callback will report it and Closed is fired here. The exception is
                    // rethrown in either case.
                    if (sck == null)
                    {
                        ReleaseSelector();
                        FireClosed(e);
                    }

                    throw;
                }
            }

            if (Logger.IsDebugEnabled)
            {           
                var log = new StringBuilder("Socket#");
                log.Append(id).Append(" connecting to ");
                log.Append(Uri);
                log.Append(" is in progress.");
                Logger.Debug(log.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Can be called repeatedly and from racing threads. The selector field is swapped to null
        /// under lockSelector, so only the caller that got the manager removes the socket and
        /// releases it.
        /// </summary>
        public void ReleaseSelector()
        {
            SelectorManager manager = null;
            if (selector != null)
            {
                if ((Logger != null) && Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("Connection {0}. Try to release selector...", Uri);
                }
                lock (lockSelector)
                {
                    if (selector != null)
                    {
                        manager = selector;
                        selector = null;
                    }
                }
            }
            if (manager != null)
            {
                manager.RemoveSocket(sck);
                manager.Release();
            }

            if (_socketWritePoint != null)
            {
                // The write point is closed on every call, even when the selector was already
                // gone.
                _socketWritePoint.Close();
            }
        }

        /// <summary>
        /// Wakes any open in progress first: the cancel flag plus both events make DoOpen(int) stop
        /// waiting and fail in CheckCancel. The socket is closed only when the state is Closing,
        /// while the selector is released in every case.
        /// </summary>
        protected override void StartClose(Exception closeReason)
        {
            try
            {
                _cancelOpeningConnection = true;
                _dnsResolveEvent.Set();
                _connectSocketEvent.Set();

                // The AddpInterceptor is stopped here only for client-side connections.
                if (!IsServerConnection && Interceptor is AddpInterceptor)
                    StopInterceptor();

                if (State != ConnectionState.Closing)
                    return;

                // A close without a reason is graceful and flushes pending output before the
                // socket is closed. A close with a reason skips the flush.
                if (closeReason == null)
                {
                    if (_socketWritePoint != null)
                    {
                        _socketWritePoint.Flush();
                    }
                }

                if (Logger.IsDebugEnabled)
                {
                    if (closeReason != null)
                        Logger.DebugFormat("Closing socket#{0} ({1}), reason is {2} ...", id, Uri, closeReason.Message);
                    else
                        Logger.DebugFormat("Closing socket#{0} ({1}) ...", id, Uri);
                }
                // ProcessClosed tears down the socket, closes the SslStream and raises or
                // delegates the Closed notification.
                ProcessClosed(closeReason);

                if (Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("Closing socket#{0} ({1}) is completed.", id, Uri);
                }
            }
            finally
            {
                ReleaseSelector();
            }
        }
        /// <summary>
        /// Closes the write point without flushing and wakes the open waits, for forced closes.
        /// </summary>
        protected override void ForceCloseWritePoint()
        {
            if (_socketWritePoint != null)
            {
                _socketWritePoint.Close();
            }
            _cancelOpeningConnection = true;
            _dnsResolveEvent.Set();
            _connectSocketEvent.Set();
        }
        public override void NotifyCloseHandler(Exception cause)
        {
            base.NotifyCloseHandler(cause);
            ReleaseSelector();
        }

        #region Data
        /// <summary>
        /// Queues the whole buffer on the write point. It throws ConnectionException before an open
        /// has created the write point and after Dispose.
        /// </summary>
        public override void Write(byte[] buf)
        {
            if (_socketWritePoint != null && !m_bDisposed)
            {
                _socketWritePoint.Write(buf, 0, buf.Length);
            }
            else
            {
                throw new ConnectionException("Socket#" + id + " is not ready for write");
            }
        }
        #endregion


        #region protocol_specific
        /// <summary>
        /// Reads local binding, address family, TLS, blocking mode and stream factory settings.
        /// ConnectSocket, DoOpen(int) and the open actions read the fields it sets.
        /// </summary>
        protected override void InitProtocol(IConnectionConfiguration configuration)
        {
           // debugLogger is null unless debug logging is on, so each later debug block costs one
           // null check.
           ILogger debugLogger = Logger;
            if (debugLogger != null && !debugLogger.IsDebugEnabled)
            {
                debugLogger = null;
            }
            if (debugLogger != null)
            {
                debugLogger.Debug("IConnectionConfiguration parsing...");
            }
            base.InitProtocol(configuration);

            // Local binding
            localHost = LocalBindingHost ?? configuration.GetOption(BindHostKey, null);
            // LocalBindingHost and LocalBindingPort, when set, take precedence over the
            // transport-address and transport-port options. For example, LocalBindingPort 5000
            // with transport-port 6000 binds port 5000.
            localPort = LocalBindingPort ?? configuration.GetInteger(BindPortKey, 0);

            if (debugLogger != null)
            {
                if (localHost != null || localPort != 0)
                    debugLogger.DebugFormat("LocalHost={0}, LocalPort={1}",
                            localHost ?? "<not set>", localPort != 0 ? localPort.ToString() : "<not set>");
            }

            if (debugLogger != null)
            {
                debugLogger.DebugFormat("[CommonConnection.InitProtocol] Using configuration: {0}", configuration);
            }

            // Either IPv6 option selects this scheme: IPv4 preferred, with IPv6 preferred only
            // when enable-ipv6 is true and ip-version is "6,4". Example: enable-ipv6 true with
            // ip-version "4,6" allows IPv6 addresses but prefers IPv4.
            if (configuration.GetOption(EnableIPv6Key) != null || configuration.GetOption(IpVersionKey) != null)
            {
                AddressFamilySelector = new IPv4AddressFamilySelector();
                this.enabledIPv6 = configuration.GetBoolean(EnableIPv6Key, false);
                if (enabledIPv6 && configuration.GetOption(IpVersionKey) == "6,4")
                {
                    AddressFamilySelector = new ConfiguredAddressFamilySelector(AddressFamily.InterNetworkV6);
                }
            }
            else
            {
                // Without those options, address-family may name an AddressFamily member such as
                // InterNetworkV6, matched case-sensitively by Enum.Parse. A rejected value makes
                // InitProtocol throw ConnectionException, and this branch leaves enabledIPv6
                // unchanged.
                string addressFamily = configuration.GetOption(DesiredAddressFamilyKey, "");
                if (addressFamily.Length > 0)
                {
                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("[CommonConnection.InitProtocol] Using direct address family: {0}", addressFamily);
                    }
                    AddressFamily af = AddressFamily.InterNetwork;

                    try
                    {
                        af = (AddressFamily)Enum.Parse(typeof(AddressFamily), addressFamily);

                    }
                    catch (System.Exception ex)
                    {
                        throw new ConnectionException("address-family value is incorrect", ex);
                    }
                    AddressFamilySelector = new ConfiguredAddressFamilySelector(af);
                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("DesiredAddressFamily={0}", af);
                    }
                }
            }

            if (debugLogger != null)
            {
                debugLogger.DebugFormat("[CommonConnection.InitProtocol] Using address family: {0}", AddressFamilySelector.DesiredAddressFamily.ToString("F"));
            }

            // Configure runs before the blocking default is computed, because that default is
            // whether TLS ended up enabled.
            tlsSupport.Configure(configuration);

            // Set Blocking
            blockingMode = configuration.GetBoolean(BlockingModeKey, tlsSupport.Enabled);
            if (debugLogger != null)
            {
                debugLogger.DebugFormat("Blocking mode is set to '{0}'", blockingMode);
            }

            // Socket Stream factory type name
            string factoryTypeName = configuration.GetOption(StreamFactoryTypeKey);
            // Type.GetType is called with throwOnError and ignoreCase both true. A missing type or
            // a failing constructor only logs a warning, and a type that is not an IStreamFactory
            // is ignored; both keep the previous factory.
            if (factoryTypeName != null)
            {
                try
                {
                    Type factoryType = Type.GetType(factoryTypeName, true, true);
                    IStreamFactory newSocketStreamFactory = Activator.CreateInstance(factoryType) as IStreamFactory;
                    if (newSocketStreamFactory != null)
                    {
                        if (debugLogger != null)
                        {
                            debugLogger.DebugFormat("new StreamFactory will be used:{0}", factoryTypeName);
                        }

                        socketStreamFactory = newSocketStreamFactory;
                    }
                }
                catch (Exception e)
                {
                    var logger = this.Logger;
                    if (logger != null && logger.IsWarnEnabled)
                    {
                        logger.WarnFormat("Exception occurred during parsing '{0}':{1}", StreamFactoryTypeKey, e);
                    }
                }
            }
            if (debugLogger != null)
            {
                debugLogger.Debug("IConnectionConfiguration was parsed successfully.");
            }
        }

        private IPAddress SelectAddress(IPHostEntry hostEntry, AddressFamily addressFamily, bool IsLoopback)
        {
            for (int i = 0; i < hostEntry.AddressList.Length; i++)
            {
                var address = hostEntry.AddressList[i];

                //if is IPv6 and not set up to be used. 
                if (!enabledIPv6 && address.AddressFamily == AddressFamily.InterNetworkV6)
                    continue;

                Uri uri = new UriBuilder("tcp", address.ToString()).Uri;
                if (uri.IsLoopback == IsLoopback && address.AddressFamily == addressFamily)
                {
                    return address;
                }
            }
            throw new ConnectionException("Can not resolve IP address of host:" + hostEntry.HostName +
                " with AddressFamily=" + addressFamily + ", IsLoopback=" + IsLoopback);
        }


        /// <summary>
        /// Picks the remote address: the first one of the desired family, otherwise AddressList[0]
        /// whatever its family. Example: [IPv6 A, IPv4 B] with InterNetwork gives B, and [IPv6 A]
        /// alone gives A; an empty list throws IndexOutOfRangeException.
        /// </summary>
        private IPAddress SelectAddress(IPHostEntry hostEntry, AddressFamily addressFamily)
        {
            ILogger debugLogger = Logger;
            if (debugLogger != null && !debugLogger.IsDebugEnabled)
            {
                debugLogger = null;
            }
            var address = hostEntry.AddressList[0];
            if (debugLogger != null)
            {
                debugLogger.DebugFormat("[CommonConnection.SelectAddress] Check address: {0}: {1}",
                    address.AddressFamily, address.ToString());
            }
            if (address.AddressFamily == addressFamily)
            {
                return address;
            }
            else if (hostEntry.AddressList.Length > 1)
            {
                for (int i = 1; i < hostEntry.AddressList.Length; i++)
                {
                    var next_address = hostEntry.AddressList[i];
                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("[CommonConnection.SelectAddress] Check address: {0}: {1}",
                            next_address.AddressFamily, next_address.ToString());
                    }
                    // After the first entry, IPv6 addresses are skipped while IPv6 is disabled.
                    if (!enabledIPv6 && next_address.AddressFamily == AddressFamily.InterNetworkV6)
                        continue;

                    if (next_address.AddressFamily == addressFamily)
                        return next_address;
                }
            }
            return address;
        }

        /// <summary>
        /// Hex dump for the data logger, 16 bytes per line, cut off after 256 bytes with "......".
        /// Example: sz 20 gives one full line of 16 bytes and a second line of 4.
        /// </summary>
        private void DisplayBufferInfo(byte[] buf, int sz)
        {
            if (sz <= 0)
                return;
            StringBuilder sb = new StringBuilder().Append("_____________________ raw data _____________________\n");
            for (int i = 0; i < sz; )
            {
                // The pre-increment both advances the loop and picks the separator: a newline
                // after every 16th byte, otherwise a space.
                sb.Append("0x").Append(buf[i].ToString("X2")).Append(++i % 16 == 0 ? "\n" : " ");
                if (i >= 0x100)
                {
                    sb.Append("......");
                    break;
                }
            }
            ConnLogger.Debug(sb.Append("\n").ToString());
        }

        /// <summary>
        /// Called by the selector when the socket has data. It reads one chunk and either parses it
        /// inline or, with an invoker, hands it to a ProcessingDataTask; while the lock object is
        /// held, the call returns without reading, and the task releases it and notifies the
        /// selector afterwards.
        /// </summary>
        internal void OnDataReady(ILockObject lo)
        {
            if (State != ConnectionState.Opened || m_bDisposed)
            {
                return;
            }

            lock (this)
            {
                // A held lock object means a previous chunk is still being processed, so nothing
                // is read now.
                if (lo.Locked)
                    return;
            }

            byte[] buf;

            int nread;
            SocketError error;
            Exception exception;
            try
            {
                // Read reports socket errors through exception. A null buffer ends this call
                // without action, and an empty buffer is handled below as a remote close.
                buf = _socketWritePoint.Read(out error, out exception);
                if (exception != null)
                    throw exception;
                if (buf != null)
                {
                    nread = buf.Length;
                    if (ConnLogger.IsDebugEnabled)
                    {
                        ConnLogger.DebugFormat("{0} bytes has been received on Socket#{1}", nread, id);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(e);
                }
                // Any read failure closes the connection with the exception as the reason.
                ProcessClosed(e);
                return;
            }

            if (nread > 0)
            {
                var invoker = GetInvoker();
                if (invoker == null)
                {
                    // Without an invoker, the transport parses the data on the selector's thread.
                    MessageTransport.ProcessData(buf, 0, nread);
                }
                else
                {
                    lock (this)
                    {
                        // The lock object is taken before the task is queued, so later OnDataReady
                        // calls return early until the task's Run releases it.
                        lo.Lock();
                        var task = new ProcessingDataTask(lo, buf, 0, nread, MessageTransport, selector, Logger, this);
                        invoker.Invoke(task.Run, null);
                    }
                }

                if (selector != null)
                {
                    selector.NotifyDataReady();
                }
            }
            else
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.ErrorFormat("Connection [Socket={0}] was closed by remote host.", (sck != null) ? sck.Handle.ToString() : "Unknown");
                }
                // A zero-length read is an orderly close by the remote side.
                ProcessClosed(new ConnectionException("Can't receive data from socket#" + id + ". Connection was closed by remote host"));
            }
        }
        #endregion

        #region Checking

        private void CheckEqualLoopbacks(string host1, string host2)
        {
            Uri uri1 = new UriBuilder("tcp", host1).Uri;
            Uri uri2 = new UriBuilder("tcp", host2).Uri;
            if (uri1.IsLoopback != uri2.IsLoopback)
            {
                throw new ConnectionException("Client and Server IsLoopback are not equal");
            }
        }


        private void CheckAFConflict(UriHostNameType uriType, AddressFamily af)
        {
            if ((uriType == UriHostNameType.IPv4 && af != AddressFamily.InterNetwork) ||
                (uriType == UriHostNameType.IPv6 && af != AddressFamily.InterNetworkV6))
            {
                throw new ConnectionException("Client and Server AddressFamily are not equal");
            }
        }
        #endregion
        /// <summary>
        /// Creates and binds the socket for DoOpen(object), then starts connecting; AsyncConnect
        /// receives the result. The family comes from a literal server address, else a literal
        /// local host, else a DNS lookup; for a DNS server, BeginConnect still gets the host name.
        /// </summary>
        private void ConnectSocket(string server, int port)
        {
            ILogger debugLogger = Logger;
            if (debugLogger != null && !debugLogger.IsDebugEnabled)
            {
                debugLogger = null;
            }

            Socket aSocket = null;

            // The loopback check runs before any socket exists.
            if (localHost != null)
            {
                CheckEqualLoopbacks(server, localHost);
            }

            var uriType = UriHelper.CheckHostName(server);
            if (uriType == UriHostNameType.Dns)
            {
                if (localHost != null)
                {
                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("[CommonConnection.ConnectSocket] Used localHost: {0}", localHost);
                    }
                    var uriTypeLh = UriHelper.CheckHostName(localHost);

                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("[CommonConnection.ConnectSocket] Used uri type: {0}", uriTypeLh.ToString("F"));
                    }
                    if (uriTypeLh == UriHostNameType.IPv4)
                    {
                        aSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    }
                    else if (uriTypeLh == UriHostNameType.IPv6)
                    {
                        if (enabledIPv6)
                        {
                            aSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                        }
                        else
                        {
                            throw new ConnectionException(
                                "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                        }
                    }
                }
                if (aSocket == null)
                {
                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("[CommonConnection.ConnectSocket] Used address family: {0}", AddressFamilySelector.DesiredAddressFamily.ToString("F"));
                    }
                    // Synchronous lookup with no time limit, used here only to choose the address
                    // family.
                    IPHostEntry hostEntry = Dns.GetHostEntry(server);
                    var address = SelectAddress(hostEntry, AddressFamilySelector.DesiredAddressFamily);
                    if (debugLogger != null)
                    {
                        debugLogger.DebugFormat("[CommonConnection.SelectAddress] Returns address family: {0}", address.AddressFamily.ToString("F"));
                    }
                    aSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                }
            }
            else if (uriType == UriHostNameType.IPv4)
            {
                aSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                if (debugLogger != null)
                {
                    debugLogger.Debug("[CommonConnection.ConnectSocket] Use IpV4.");
                }
            }
            else if (uriType == UriHostNameType.IPv6)
            {
                if (enabledIPv6)
                {
                    aSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                    if (debugLogger != null)
                    {
                        debugLogger.Debug("[CommonConnection.ConnectSocket] Use IpV6.");
                    }
                }
                else
                {
                    throw new ConnectionException(
                        "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                }
            }
            else
                throw new ConnectionException("Not supported AddressFamily: " + uriType);

            // Binding rules: a literal local address is checked against the socket family and
            // parsed, and a DNS name resolves to an address of the same family and loopback
            // status. With no local host, a nonzero port binds to the wildcard address.
            if (localHost != null)
            {
                if (debugLogger != null)
                {
                    debugLogger.DebugFormat("Socket#{0}: Try to bind to {1}:{2}", (int)aSocket.Handle, localHost, localPort);
                }
                var uriTypeLh = UriHelper.CheckHostName(localHost);
                IPAddress localAddr = null;
                if (uriTypeLh == UriHostNameType.IPv4 || uriTypeLh == UriHostNameType.IPv6)
                {
                    CheckAFConflict(uriTypeLh, aSocket.AddressFamily);
                    localAddr = IPAddress.Parse(localHost);
                }
                else if (uriTypeLh == UriHostNameType.Dns)
                {
                    localAddr = SelectAddress(Dns.GetHostEntry(localHost),
                        aSocket.AddressFamily,
                        new UriBuilder("tcp", server).Uri.IsLoopback);
                }
                if (debugLogger != null)
                {
                    debugLogger.DebugFormat("[CommonConnection.SelectAddress] Returns address family: {0}, if localHost={1}",
                        localAddr != null ? localAddr.AddressFamily.ToString("F") : "null", localHost);
                }
                aSocket.Bind(new IPEndPoint(localAddr, localPort));
            }
            else if (localPort != 0)
            {
                if (debugLogger != null)
                {
                    debugLogger.DebugFormat("Socket#{0}: Try to bind to local port:{1}", (int)aSocket.Handle, localPort);
                }
                if (aSocket.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    if (enabledIPv6)
                    {
                        aSocket.Bind(new IPEndPoint(IPAddress.IPv6Any, localPort));
                    }
                    else
                    {
                        throw new ConnectionException(
                            "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                    }
                }
                else
                {
                    aSocket.Bind(new IPEndPoint(IPAddress.Any, localPort));
                }
            }

            if (debugLogger != null)
            {
                debugLogger.DebugFormat("[CommonConnection.ConnectSocket] Socket uses: {0}", aSocket.AddressFamily.ToString("F"));
            }
            // sck is set before BeginConnect so that AsyncConnect can compare the callback's
            // socket with it.
            sck = aSocket;
            id = (int)sck.Handle;
            if (debugLogger != null)
            {
                if (sck.LocalEndPoint != null)
                {
                    debugLogger.DebugFormat("Socket#{0}: LocalEndpoint={1} ({2}). Trying to connect to {3}:{4}", (int)sck.Handle,
                        sck.LocalEndPoint.ToString(), sck.LocalEndPoint.AddressFamily, server, port);
                }
                else
                {
                    debugLogger.DebugFormat("Socket#{0}: Trying to connect to {1}:{2}", (int)sck.Handle, server, port);
                }
            }

            // Last check before connecting: a close that arrived during resolution or binding
            // aborts with EmergencyClosedConnectionException.
            if (forceClosing || State != ConnectionState.Opening)
            {
                throw new EmergencyClosedConnectionException(string.Format("[{0}->{1}] Connection was emergency closed.", LocalEndPoint, RemoteEndPoint));
            }

            if (uriType == UriHostNameType.IPv4 || uriType == UriHostNameType.IPv6)
            {
                // The socket itself is the async state, which AsyncConnect compares with the
                // current sck.
                sck.BeginConnect(IPAddress.Parse(server), port, AsyncConnect, sck);
            }
            else
            {
                sck.BeginConnect(server, port, AsyncConnect, sck);
            }
        }

        /// <summary>
        /// Switches an open plain connection to TLS. The socket is taken out of the selector for
        /// the handshake and added back afterwards, so a selector must exist; a failed or timed-out
        /// handshake throws.
        /// </summary>
        public void UpgradeTls(TimeSpan timeout)
        {
            tlsSupport.SetEnabled(true);
            selector.RemoveSocket(sck, false);
            InitializeClientTls(timeout);
            selector.AddSocket(sck, this);
        }

        /// <summary>
        /// Completion callback for ConnectSocket. It completes the connect, then under syncRoot
        /// runs TLS, blocking mode, selector registration and ProcessOpened, checking for an
        /// emergency close between steps; any failure marks the connection Closed, fires Closed
        /// with the cause and tears the socket down.
        /// </summary>
        private void AsyncConnect(IAsyncResult res)
        {
            try
            {
                // After Dispose the callback returns without calling EndConnect.
                if (m_bDisposed)
                    return;
                // A callback whose state is not the socket this connection holds now fails into
                // the cleanup below.
                if (res == null || res.AsyncState == null || sck != res.AsyncState)
                    throw new ConnectionException("Unexpected AsyncConnect call: res=" + (res != null ? res.ToString() : "null") + ", sck=" + (sck != null ? ((int)sck.Handle).ToString() : "null"));
                sck.EndConnect(res);
                if (forceClosing || State != ConnectionState.Opening)
                {
                    throw new EmergencyClosedConnectionException(string.Format("[{0}->{1}] Connection was emergency closed.", LocalEndPoint, RemoteEndPoint));
                }
                lock (syncRoot)
                {
                    if (Logger.IsDebugEnabled)
                        Logger.DebugFormat("CommonConnection.AsyncConnect: Socket {0} connected = {1}, connection state [{2}]",
                            sck.Handle, sck.Connected, State);
                    // Another thread has already changed the state, so only a warning is logged
                    // and the callback returns.
                    if (State != ConnectionState.Opening)
                    {
                        if (Logger.IsWarnEnabled)
                        {
                            Logger.WarnFormat("Socket#{0} has been connected, but CommonConnection is in {1} state. Close it.",
                                id, State);
                        }
                        return;
                    }
                    if (!sck.Connected)
                        throw new ConnectionException("Can't establish connection.");
                    // TLS runs before the configured blocking mode is set, since
                    // InitializeClientTls forces blocking.
                    if (tlsSupport.Enabled)
                    {
                        InitializeClientTls(_tlsHandshakeTimeout);
                    }
                    sck.Blocking = blockingMode;

                    if (Logger.IsDebugEnabled)
                        Logger.DebugFormat("CommonConnection.AsyncConnect: Set socket {0} blocking mode = {1}, connection state [{2}]",
                            sck.Handle, sck.Blocking, State);

                    // The socket joins the selector after TLS and blocking mode are in place, and
                    // the write point gets it right after.
                    selector.AddSocket(sck, this);
                    _socketWritePoint.SetSocket(sck);

                    if (Interceptor is AddpInterceptor)
                        ((AddpInterceptor)Interceptor).Start();

                    if (sck == null || !sck.Connected)
                        throw new ConnectionException("Can't establish connection.");
                    if (forceClosing || State != ConnectionState.Opening)
                    {
                        throw new EmergencyClosedConnectionException(string.Format("[{0}->{1}] Connection was emergency closed.", LocalEndPoint, RemoteEndPoint));
                    }

                    ProcessOpened();
                    LogSocketState();
                }
            }
            catch (Exception e)
            {
                try
                {
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.ErrorFormat("Exception during socket#{0} connection: {1}", id, e.Message);
                    }
                    State = ConnectionState.Closed;
                    FireClosed(e);
                }
                finally
                {
                    // The cleanup runs even when a Closed handler throws: the selector is
                    // released, the socket shut down and dropped, and the log id cleared.
                    ReleaseSelector();
                    if (sck != null)
                    {
                        lock (sck)
                        {
                            if (sck != null)
                            {
                                if (sck.Connected)
                                {
                                    try
                                    {
                                        sck.Shutdown(SocketShutdown.Both);
                                        sck.Close();
                                    }
                                    catch (SocketException e2)
                                    {
                                        FireClosed(e2);
                                    }
                                }
                                sck = null;
                            }
                        }
                    }
                    id = 0;
                }
            }
        }

        /// <summary>
        /// Moves Opening to Opened and fires Opened; any other state, or a disposed instance,
        /// throws. The AddpInterceptor gets the socket handle only if the state is still Opened
        /// after the Opened handlers, which may have closed the connection.
        /// </summary>
        private void ProcessOpened()
        {
            if (m_bDisposed)
            {
                throw new ConnectionException("CommonConnection is disposed");
            }
            if (State != ConnectionState.Opening)
            {
                throw new ConnectionException("Wrong state of socket#" + id);
            }
            
            State = ConnectionState.Opened;
            FireOpened();

            if (Interceptor is AddpInterceptor && State == ConnectionState.Opened)
            {
                ((AddpInterceptor)Interceptor).SetSocketId(sck.Handle.ToInt32());
            }
        }

        /// <summary>
        /// Covers an AddpInterceptor set up after the connection opened: it receives the socket
        /// handle here, since ProcessOpened has already run.
        /// </summary>
        protected override void OnInitAddp()
        {
            base.OnInitAddp();

            if (Interceptor is AddpInterceptor && State == ConnectionState.Opened)
            {
                ((AddpInterceptor)Interceptor).SetSocketId(sck.Handle.ToInt32());
            }
        }

        internal void UpdateAddp()
        {
            var addp = Interceptor as AddpInterceptor;
            if (addp != null)
                addp.UpdateActivityTime();
        }

        /// <summary>
        /// Wakes the open waits before the base force close, so a DoOpen(int) in progress stops
        /// waiting; the selector is released afterwards.
        /// </summary>
        public override void ForceClose()
        {
            _cancelOpeningConnection = true;
            _connectSocketEvent.Set();
            _dnsResolveEvent.Set();
            base.ForceClose();
            ReleaseSelector();
        }

        /// <summary>
        /// Closes the connection after a read failure, a remote close or a close request. The old
        /// API sets Closed and fires Closed only when the selector still held the socket, while the
        /// new API hands over to a forced rollback; the SslStream and socket are closed and the
        /// selector released in all cases.
        /// </summary>
        internal void ProcessClosed(Exception e)
        {
            try
            {
                closing = true;

                // Remove from reader and writer DataReady subscribers, if not processed 
                // by AsyncCallback (case of close CommonConfiguration for not Opened connection)
                bool ok = false;
                if (selector != null)
                {
                    ok = selector.RemoveSocket(sck);
                }

                if (_useNewApi == false)
                {
                    State = ConnectionState.Closed;
                    if (ok)
                    {
                        FireClosed(e);
                    }
                }
                else
                {
                    // The rollback is forced, so InitSocketAction.Rollback does not flush.
                    OpenCloseActions?.Rollback(e, true);
                }
            }
            catch (Exception ex)
            {
                if (Logger.IsWarnEnabled)
                {
                    Logger.Warn("ProcessClosed caused an exception: " + ex.Message);
                }
            }
            finally
            {
                if (sck != null)
                {
                    lock (sck)
                    {
                        // The SslStream is closed before its socket. It was created to leave the
                        // inner stream open, so closing it does not close sck.
                        if (ssl != null)
                        {
                            ssl.Close();
                        }
                        if (sck != null)
                        {
                            if (sck.Connected)
                            {
                                try
                                {
                                    sck.Shutdown(SocketShutdown.Both);
                                    sck.Close();
                                }
                                catch (SocketException e2)
                                {
                                    FireClosed(e2);
                                }
                            }
                            sck.Close();
                            sck = null;
                        }
                    }
                }

                ReleaseSelector();
            }
        }

        /// <summary>
        /// Debug-only dump of the socket and write point state.
        /// </summary>
        public void LogSocketState()
        {
            if (Logger != null && Logger.IsDebugEnabled)
            {
                if (m_bDisposed)
                {
                    Logger.Debug("CommonConnection is disposed.");
                    return;
                }

                if (sck != null)
                {
                    Logger.DebugFormat("SocketID={0} {3}, Connected={1}, AddressFamily={2}",
                        id, sck.Connected, sck.AddressFamily, IpAddressesInfo());

                    if (_socketWritePoint != null)
                    {
                        _socketWritePoint.LogState();
                    }
                    else
                    {
                        Logger.Debug("SocketWritePoint is null.");
                    }
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Runs base.Dispose on every call but its own cleanup only once. The unsent byte count is
        /// copied before the write point is disposed, and the TLS settings are disposed only when
        /// enabled and not shared through a context.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (!m_bDisposed)
            {
                m_bDisposed = true;
                // The socket is removed from the selector only while still connected. It is not
                // closed here.
                if ((sck != null) && sck.Connected && (selector != null))
                {
                    selector.RemoveSocket(sck);
                }
                sck = null;

                if (_socketWritePoint != null)
                {
                    _outBufferUsedBytes = _socketWritePoint.OutBufferUsedBytes;
                    _socketWritePoint.Dispose();
                }

                _socketWritePoint = null;

                if (ssl != null)
                {
                    ssl.Dispose();
                }
                ssl = null;

                if (tlsSupport.Enabled && !_tlsSupportShared)
                {
                    tlsSupport.Dispose();
                }
                ReleaseSelector();
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region ILocalBindingSupportConnection Members

        /// <summary>
        /// Set before InitProtocol to override the transport-port option; null leaves the option in
        /// charge.
        /// </summary>
        public int? LocalBindingPort
        {
            get;
            set;
        }

        /// <summary>
        /// Set before InitProtocol to override the transport-address option; null leaves the option
        /// in charge.
        /// </summary>
        public string LocalBindingHost
        {
            get;
            set;
        }

        #endregion

        #region ClosingActions
                
        /// <summary>
        /// Wakes the open waits before the base close logic runs.
        /// </summary>
        protected override void DoClose(Exception closeReason)
        {
            _cancelOpeningConnection = true;
            _dnsResolveEvent.Set();
            _connectSocketEvent.Set();

            base.DoClose(closeReason);
        }

        /// <summary>
        /// Throws EmergencyClosedConnectionException once a close has set the cancel flag, a force
        /// close is under way, or the state has left Opening/Opened. When given, warnFormat is
        /// logged first; a null message uses default text.
        /// </summary>
        private void CheckCancel(string message, string warnFormat, params object[] items)
        {
            if (_cancelOpeningConnection || forceClosing || (State != ConnectionState.Opening && State != ConnectionState.Opened))
            {
                if (warnFormat != null && Logger.IsWarnEnabled)
                    Logger.WarnFormat(warnFormat, items);
                throw new EmergencyClosedConnectionException(message ?? "Connection was emergency closed");
            }
        }

        /// <summary>
        /// Synchronous open used when the new API is off. It resolves, binds, connects, negotiates
        /// TLS and registers with the selector on the calling thread, each wait limited by
        /// milliseconds (-1 means no limit); on failure it sets Closed and fires Closed with the
        /// cause without rethrowing.
        /// </summary>
        private void DoOpen(int milliseconds)
        {
            ThrowNotClosed();
            // Holds the socket until it moves into sck; until then the finally block closes it on
            // any failure.
            Socket temporarySocket = null;
            lock (syncRoot)
            {
                try
                {
                    ThrowNotClosed();
                    // Clearing the flag and resetting both events first prevents a Set left over
                    // from an earlier close from ending this attempt's waits at once.
                    _cancelOpeningConnection = false;
                    _dnsResolveEvent.Reset();
                    _connectSocketEvent.Reset();
                    State = ConnectionState.Opening;
                    CheckCancel(null, null);
                    DebugLog("CommonConnectionOC.Connecting to {0} ...", Uri);
                    id = 0;

                    if (localHost != null)
                    {
                        CheckEqualLoopbacks(Host, localHost);
                    }

                    var uriType = UriHelper.CheckHostName(Host);

                    IPAddress ipAddress = null;
                    if (uriType == UriHostNameType.Dns)
                    {
                        if (localHost != null)
                        {
                            DebugLog("[CommonConnection.ConnectSocket] Used localHost: {0}", localHost);
                            var uriTypeLh = UriHelper.CheckHostName(localHost);

                            DebugLog("[CommonConnection.ConnectSocket] Used uri type: {0}", uriTypeLh.ToString("F"));
                            if (uriTypeLh == UriHostNameType.IPv4)
                            {
                                temporarySocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            }
                            else if (uriTypeLh == UriHostNameType.IPv6)
                            {
                                if (enabledIPv6)
                                {
                                    temporarySocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                                }
                                else
                                {
                                    throw new ConnectionException(
                                        "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                                }
                            }
                        }
                        if (temporarySocket == null)
                        {
                            DebugLog("[CommonConnection.ConnectSocket] Used address family: {0}", AddressFamilySelector.DesiredAddressFamily.ToString("F"));

                            // The lookup runs asynchronously so the wait can end on completion,
                            // timeout or close. A timeout throws; a close lets WaitOne return, and
                            // the CheckCancel after it throws.
                            var resolveResult = System.Net.Dns.BeginGetHostEntry(Host, ar =>
                                {
                                    _dnsResolveEvent.Set();
                                }, 
                                null);
                            
                            if (!_dnsResolveEvent.WaitOne(milliseconds))
                            {
                                throw new ConnectionException("Timeout during DNS resolve");
                            }
                            
                            CheckCancel(null, null);                            
                            var hostEntry = System.Net.Dns.EndGetHostEntry(resolveResult);
                            // Unlike ConnectSocket, this path later connects to the chosen address
                            // itself rather than to the host name.
                            ipAddress = SelectAddress(hostEntry, AddressFamilySelector.DesiredAddressFamily);
                                                        
                            DebugLog("[CommonConnection.SelectAddress] Returns address family: {0}", ipAddress.AddressFamily.ToString("F"));
                            temporarySocket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                        }
                    }
                    else if (uriType == UriHostNameType.IPv4)
                    {
                        temporarySocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        DebugLog("[CommonConnection.ConnectSocket] Use IpV4.");
                    }
                    else if (uriType == UriHostNameType.IPv6)
                    {
                        if (enabledIPv6)
                        {
                            temporarySocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                            DebugLog("[CommonConnection.ConnectSocket] Use IpV6.");
                        }
                        else
                        {
                            throw new ConnectionException(
                                "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                        }
                    }
                    else
                        throw new ConnectionException("Not supported AddressFamily: " + uriType);

                    if (localHost != null)
                    {
                        DebugLog("Socket#{0}: Try to bind to {1}:{2}", (int)temporarySocket.Handle, localHost, localPort);
                        var uriTypeLh = UriHelper.CheckHostName(localHost);
                        IPAddress localAddr = null;
                        if (uriTypeLh == UriHostNameType.IPv4 || uriTypeLh == UriHostNameType.IPv6)
                        {
                            CheckAFConflict(uriTypeLh, temporarySocket.AddressFamily);
                            localAddr = IPAddress.Parse(localHost);
                        }
                        else if (uriTypeLh == UriHostNameType.Dns)
                        {
                            localAddr = SelectAddress(Dns.GetHostEntry(localHost),
                                temporarySocket.AddressFamily,
                                new UriBuilder("tcp", Host).Uri.IsLoopback);
                        }
                        DebugLog("[CommonConnection.SelectAddress] Returns address family: {0}, if localHost={1}",
                            localAddr != null ? localAddr.AddressFamily.ToString("F") : "null", localHost);
                        temporarySocket.Bind(new IPEndPoint(localAddr, localPort));
                    }
                    else if (localPort != 0)
                    {
                        DebugLog("Socket#{0}: Try to bind to local port:{1}", (int)temporarySocket.Handle, localPort);
                        if (temporarySocket.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            if (enabledIPv6)
                            {
                                temporarySocket.Bind(new IPEndPoint(IPAddress.IPv6Any, localPort));
                            }
                            else
                            {
                                throw new ConnectionException(
                                    "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                            }
                        }
                        else
                        {
                            temporarySocket.Bind(new IPEndPoint(IPAddress.Any, localPort));
                        }
                    }

                    DebugLog("[CommonConnection.ConnectSocket] Socket uses: {0}", temporarySocket.AddressFamily.ToString("F"));

                    CheckCancel(null, null);
                    // From here sck owns the socket, and the finally block no longer closes it.
                    sck = temporarySocket;
                    temporarySocket = null;
                    id = (int)sck.Handle;

                    CheckCancel(string.Format("[{0}->{1}] Connection was emergency closed.", LocalEndPoint, RemoteEndPoint), null);

                    if (ipAddress == null)
                    {
                        if (sck.LocalEndPoint != null)
                        {
                            DebugLog("Socket#{0}: LocalEndpoint={1} ({2}). Trying to connect to {3}:{4}",
                                (int)sck.Handle, sck.LocalEndPoint.ToString(), sck.LocalEndPoint.AddressFamily, Host, Port);
                        }
                        else
                        {
                            DebugLog("Socket#{0}: Trying to connect to {1}:{2}", (int)sck.Handle, Host, Port);
                        }
                    }

                    IAsyncResult asyncResult = null;

                    if (uriType == UriHostNameType.IPv4 || uriType == UriHostNameType.IPv6)
                    {
                        asyncResult = sck.BeginConnect(IPAddress.Parse(Host), Port, ar => { _connectSocketEvent.Set(); }, null);
                    }
                    else if (ipAddress != null)
                    {
                        if (sck.LocalEndPoint != null)
                        {
                            DebugLog("Socket#{0}: LocalEndpoint={1} ({2}). Trying to connect to {3}:{4}",
                                (int)sck.Handle, sck.LocalEndPoint.ToString(), sck.LocalEndPoint.AddressFamily, ipAddress, Port);
                        }
                        else
                        {
                            DebugLog("Socket#{0}: Trying to connect to {1}:{2}", (int)sck.Handle, ipAddress, Port);
                        }
                        asyncResult = sck.BeginConnect(ipAddress, Port, ar => { _connectSocketEvent.Set(); }, null);
                    }
                    else
                    {
                        asyncResult = sck.BeginConnect(Host, Port, ar => { _connectSocketEvent.Set(); }, null);
                    }
                    
                    // A timeout throws. A close sets the event, and the CheckCancel that follows
                    // throws.
                    if (!_connectSocketEvent.WaitOne(milliseconds))
                    {
                        throw new ConnectionException("Timeout during connect socket");
                    }
                    CheckCancel(null, null);
                    sck.EndConnect(asyncResult);

                    DebugLog("CommonConnection.AsyncConnect: Socket {0} connected = {1}, connection state [{2}]", sck.Handle, sck.Connected, State);

                    CheckCancel(null, "Socket#{0} has been connected, but CommonConnection is in {1} state. Close it.", id, State);
                    if (!sck.Connected)
                        throw new ConnectionException("Can't establish connection.");

                    // The selector and write point are created only after the TCP connect has
                    // succeeded.
                    selector = SelectorManager.GetSelectorManager(Logger != null ? Logger.CreateChildLogger("Selector") : null);
                    _socketWritePoint = new SocketReadWritePoint(selector, this);

                    if (tlsSupport.Enabled)
                    {
                        InitializeClientTls(_tlsHandshakeTimeout);
                    }
                    
                    CheckCancel(null, null);
                    sck.Blocking = blockingMode;

                    DebugLog("CommonConnection.AsyncConnect: Socket {0} connected = {1}, set blocking mode to [{2}]", sck.Handle, sck.Connected, sck.Blocking);

                    _socketWritePoint.SetSocket(sck);

                    if (Interceptor is AddpInterceptor)
                        ((AddpInterceptor)Interceptor).Start();

                    // If the socket dropped during setup, a Read on the write point surfaces the
                    // socket's own exception, which is thrown in preference to the generic
                    // message.
                    if (sck == null || !sck.Connected)
                    {
                        SocketError error;
                        Exception exception;
                        _socketWritePoint.Read(out error, out exception);
                        if (exception != null)
                        {
                            DebugLog("Exception during connection to socket: {0}", exception);
                            throw exception;
                        }
                        throw new ConnectionException("Can't establish connection.");
                    }
                    CheckCancel(null, null);

                    // The socket joins the selector only after TLS and blocking mode are set,
                    // right before Opened is fired.
                    selector.AddSocket(sck, this);
                    ProcessOpened();
                    LogSocketState();
                    CheckCancel(null, null);
                }
                catch (Exception e)
                {
                    try
                    {
                        if (Logger.IsErrorEnabled)
                        {
                            Logger.ErrorFormat("Exception during socket#{0} connection: {1}", id, e.Message);
                        }
                        // Failures are reported through the Closed event rather than thrown to the
                        // caller of Open.
                        State = ConnectionState.Closed;
                        FireClosed(e);
                    }
                    finally
                    {
                        ReleaseSelector();
                        if (sck != null)
                        {
                            lock (sck)
                            {
                                if (sck != null)
                                {
                                    if (sck.Connected)
                                    {
                                        try
                                        {
                                            sck.Shutdown(SocketShutdown.Both);
                                            sck.Close();
                                        }
                                        catch (Exception e2)
                                        {
                                            FireClosed(e2);
                                        }
                                    }
                                    sck = null;
                                }
                            }
                        }
                        id = 0;
                        if (temporarySocket != null)
                        {
                            if (temporarySocket.Connected)
                            {
                                try
                                {
                                    temporarySocket.Shutdown(SocketShutdown.Both);
                                    temporarySocket.Close();
                                }
                                catch (Exception ex)
                                {
                                    DebugLog("CommonConnection.DoOpen: temp socket object release error: {0}", ex);
                                }
                            }
                            temporarySocket = null;
                        }
                    }
                }
                finally
                {
                    try
                    {
                        if (temporarySocket != null)
                            temporarySocket.Close();
                    }
                    catch (Exception e)
                    {
                        DebugLog("CommonConnection.DoOpen: temp socket object release error: {0}", e);
                    }
                    temporarySocket = null;
                }
            }
        }

        /// <summary>
        /// On the new API, the reason is stored and the rollback is forced exactly when a reason is
        /// given. So Close(null) flushes pending output and Close(ex) does not.
        /// </summary>
        public override void Close(Exception e)
        {
            if (!_useNewApi)
            {
                base.Close(e);
            }
            else
            {
                _openCloseContext.CloseException = e;
                OpenCloseActions.Rollback(e != null);
            }
        }

        /// <summary>
        /// Wakes the old-path waits. On the new API it then stores the reason, where null keeps any
        /// earlier one, and runs a forced rollback.
        /// </summary>
        public override void ForceClose(Exception reason)
        {
            _cancelOpeningConnection = true;
            _connectSocketEvent.Set();
            _dnsResolveEvent.Set();

            if (!_useNewApi)
            {
                base.ForceClose(reason);
            }
            else
            {
                _openCloseContext.CloseException = reason;
                OpenCloseActions.Rollback(true);
            }
        }

        /// <summary>
        /// Returns false when the new API is off, so the caller uses the older path; otherwise it
        /// commits the open sequence on the calling thread and returns true. Example: TimeSpan.Zero
        /// keeps the current TLS handshake timeout, while 10 s replaces it.
        /// </summary>
        private bool OpenConnection(TimeSpan timeOut)
        {
            if (!_useNewApi)
            {
                return false;
            }
            _tlsHandshakeTimeout = timeOut.TotalMilliseconds <= 0
                ? _tlsHandshakeTimeout
                : timeOut;
            OpenCloseActions.Commit();
            return true;
        }

        /// <summary>
        /// Prefixes the message with LogObject. Any exception from formatting or logging is
        /// swallowed, so logging does not interrupt open or close.
        /// </summary>
        private void DebugLog(string data)
        {
            try
            {
                ILogger logger = Logger;
                if (logger != null && logger.IsDebugEnabled)
                {
                    logger.Debug(string.Format("{0} {1}", LogObject, data));
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Formats with string.Format before logging; a format that does not match its arguments is
        /// swallowed as well.
        /// </summary>
        private void DebugLog(string format, params object[] param)
        {
            try
            {
                ILogger logger = Logger;
                if (logger != null && logger.IsDebugEnabled)
                {
                    logger.DebugFormat("{0} {1}", LogObject, string.Format(format, param));
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Truncates to whole milliseconds, e.g. 2.5 s gives 2500. DnsResolveAction and
        /// ConnectSocketAction wait this long, and InitSocketAction uses it as the TLS timeout,
        /// with 0 meaning int.MaxValue ms.
        /// </summary>
        TimeSpan IOpenCloseTimeoutOperationSupport.OpenTimeout
        {
            set { _openCloseContext.OpenTimeout = (int)value.TotalMilliseconds; }
        }

        /// <summary>
        /// Limits, in milliseconds, how long a Rollback waits for a concurrent open or close to
        /// finish. If unset, the wait has no limit.
        /// </summary>
        TimeSpan IOpenCloseTimeoutOperationSupport.CloseTimeout
        {
            set { _openCloseContext.CloseTimeout = (int)value.TotalMilliseconds; }
        }

        /// <summary>
        /// Built once, checked twice under syncRoot. The action order is the commit order (init,
        /// DNS resolve, connect, socket init), and rollback undoes the committed ones in reverse,
        /// so OpenInitAction, which fires Closed, rolls back last.
        /// </summary>
        private OpenCloseSequence OpenCloseActions
        {
            get
            {
                if (_openCloseSequence == null)
                {
                    lock (syncRoot)
                    {
                        if (_openCloseSequence == null)
                        {
                            _openCloseContext.Connection = this;
                            _openCloseSequence = new OpenCloseSequence(this,
                                new OpenInitAction(),
                                new DnsResolveAction(),
                                new ConnectSocketAction(),
                                new InitSocketAction());
                        }
                    }
                }
                return _openCloseSequence;
            }
        }

        /// <summary>
        /// Carries one received chunk to the invoker. Run parses it, routes a failure to
        /// SelectorManager.ProcessException, and in every case releases the lock object and
        /// notifies the selector so OnDataReady can read the next chunk.
        /// </summary>
        private class ProcessingDataTask
        {
            private readonly ILockObject obj;
            private readonly byte[] buf;
            private readonly int offs;
            private readonly int len;
            private readonly IMessageTransport transport;
            private readonly SelectorManager _selector;
            private readonly ILogger _logger;
            private readonly CommonConnection _connection;

            public ProcessingDataTask(
                ILockObject lo,
                byte[] buf,
                int offs,
                int len,
                IMessageTransport transport,
                SelectorManager selector,
                ILogger logger,
                CommonConnection connection)
            {
                obj = lo;
                this.buf = buf;
                this.offs = offs;
                this.len = len;
                this.transport = transport;
                _selector = selector;
                _logger = logger;
                _connection = connection;
            }

            public void Run(object param)
            {
                try
                {
                    transport.ProcessData(buf, offs, len);
                }
                catch (Exception e)
                {
                    SelectorManager.ProcessException(_connection, e, _logger);
                }
                finally
                {
                    obj.Release();
                    _selector?.NotifyDataReady();
                }
            }
        }

        /// <summary>
        /// Sequence states: Idle (closed), Commit (opening) and Complete (open). Rollback is
        /// entered from Commit or Complete and ends in Idle.
        /// </summary>
        private enum SequenceState
        {
            Idle,
            Commit,
            Complete,
            Rollback
        }

        /// <summary>
        /// One reversible step of opening: Commit does the step and Rollback undoes it. Break sets
        /// Canceled and CompleteEvent to wake a waiting Commit, ForceRollback shortens a running
        /// Rollback, and ResetCancel clears both flags before each open.
        /// </summary>
        private abstract class OpenCloseAction
        {
            protected readonly ManualResetEvent CompleteEvent = new ManualResetEvent(false);
            protected readonly object SyncRoot = new object();
            protected CommonConnection Connection;
            protected volatile bool Canceled;
            protected volatile bool Forced;

            protected void DebugLog(string data)
            {
                var connection = Connection;
                if (connection == null) return;
                var logger = connection.Logger;
                if (logger != null && logger.IsDebugEnabled)
                {
                    logger.DebugFormat("[{0}][{2}] {1}", GetType().Name, data, connection.LogObject);
                }
            }

            protected void DebugLog(string format, params object[] param)
            {
                var connection = Connection;
                if (connection == null) return;
                var logger = connection.Logger;
                if (logger != null && logger.IsDebugEnabled)
                {
                    logger.DebugFormat("[{0}][{2}] {1}", GetType().Name, string.Format(format, param), connection.LogObject);
                }
            }

            internal void SetConnection(CommonConnection connection)
            {
                Connection = connection;
            }

            public virtual void Commit()
            {
                DebugLog("started commit");
            }

            public virtual void Rollback(bool force)
            {
                DebugLog(force ? "start force rollback" : "rollback");
                // Every rollback step leaves the connection Closing; OpenInitAction, which rolls
                // back last, then sets Closed.
                Connection.State = ConnectionState.Closing;
            }

            public virtual void ForceRollback()
            {
                // Only the first call sets the flag and logs; overrides add their own work.
                if (!Forced)
                {
                    Forced = true;
                    DebugLog("force closing connection");
                }
            }

            public virtual void Break()
            {
                DebugLog("break");
                lock (SyncRoot)
                {
                    Canceled = true;
                    // Setting CompleteEvent under SyncRoot pairs with the reset that
                    // ConnectSocketAction does under the same lock.
                    CompleteEvent.Set();
                }
            }

            internal virtual void ResetCancel()
            {
                lock (SyncRoot)
                {
                    Canceled = false;
                    Forced = false;
                }
            }

            /// <summary>
            /// Called after waits: a Break becomes EmergencyClosedConnectionException, and the log
            /// id is cleared.
            /// </summary>
            protected void CheckCanceled()
            {
                if (Canceled)
                {
                    Connection.id = 0;
                    throw new EmergencyClosedConnectionException(string.Format("[{0}->{1}] Connection was emergency closed.", Connection.LocalEndPoint, Connection.RemoteEndPoint));
                }
            }
        }

        /// <summary>
        /// Per-connection data passed between the actions of one open and its rollback.
        /// DnsResolveAction fills TempSocketObject, UriType and ResolvedIPEndPoints and
        /// ConnectSocketAction consumes them, while the close reason and break flag are shared with
        /// OpenCloseSequence.
        /// </summary>
        private class OpenCloseContext
        {
#region Settings

            /// <summary>
            /// Null means the customization defaults apply. These values are set through
            /// IOpenCloseTimeoutOperationSupport.
            /// </summary>
            public int? OpenTimeout;
            public int? CloseTimeout;

#endregion
#region Internal data

            private volatile Exception _closeException;

            public Exception CloseException
            {
                get { return _closeException; }
                set
                {
                    // Null is ignored. The stored reason can be replaced by a non-null value but
                    // never cleared this way; ClearCloseException clears it.
                    if (value != null)
                    {
                        _closeException = value;
                        if (Connection != null)
                        {
                            Connection.DebugLog("[OpenCloseContext.SetCloseException] value = {0}", value.GetType().Name + ": '" + value.Message + "'");
                        }
                    }
                }
            }

            public void ClearCloseException()
            {
                _closeException = null;
            }

            /// <summary>
            /// Set when a Commit step fails or a Rollback interrupts a running Commit; Commit
            /// checks it before each step. It is volatile because the two sides run on different
            /// threads.
            /// </summary>
            private volatile bool _breakStatus;

            public bool BreakStatus
            {
                get { return _breakStatus; }
                set
                {
                    _breakStatus = value;
                    if (Connection != null)
                    {
                        Connection.DebugLog("[OpenCloseContext.SetBreakStatus] value = {0}", value);
                    }
                }
            }

            /// <summary>
            /// Socket for a single connect attempt. It stays null when DnsResolveAction leaves a
            /// list of endpoints to try instead.
            /// </summary>
            public Socket TempSocketObject;
            public UriHostNameType UriType;
            /// <summary>
            /// Resolved endpoints in connect order, preferred family first. It is null when nothing
            /// usable was resolved or the host needed no lookup.
            /// </summary>
            public List<IPEndPoint> ResolvedIPEndPoints;
            internal CommonConnection Connection;

#endregion
        }

        /// <summary>
        /// Runs the actions in order to open and undoes the committed ones in reverse to close. If
        /// a close arrives during an open, the closing thread breaks the running step and waits on
        /// _completEvent while the opening thread performs the rollback.
        /// </summary>
        private class OpenCloseSequence
        {
            private readonly object _lockObj = new object();
            private readonly List<OpenCloseAction> _openCloseActions;
            /// <summary>
            /// Actions whose Commit has started, in order; DoRollBack removes them from the end.
            /// </summary>
            private readonly List<OpenCloseAction> _processedOpenCloseActions;
            /// <summary>
            /// Set when an open completes or a rollback finishes. Rollback callers that wait block
            /// on it.
            /// </summary>
            private readonly ManualResetEvent _completEvent = new ManualResetEvent(false);
            private readonly CommonConnection _connection;
            private volatile SequenceState _sequenceState;
            /// <summary>
            /// The action currently rolling back, so a forced Rollback arriving meanwhile can call
            /// ForceRollback on it.
            /// </summary>
            private OpenCloseAction _processedCloseAction;
            private bool _forceClose;
            /// <summary>
            /// The thread running Commit. A Rollback issued on that same thread must not wait on an
            /// event only it would set.
            /// </summary>
            private Thread _openThread;

            private SequenceState ConnectionSequenceState
            {
                get { return _sequenceState; }
                set
                {
                    _sequenceState = value;
                    if (_connection != null)
                    {
                        _connection.DebugLog("[CommonConnection.SetConnectionSequenceState]: {0}", value);
                    }
                }
            }

            internal OpenCloseSequence(CommonConnection connection, params OpenCloseAction[] actions)
            {
                if (actions != null && actions.Length > 0)
                {
                    _openCloseActions = new List<OpenCloseAction>(actions);
                    foreach (var action in _openCloseActions)
                    {
                        if (action != null)
                        {
                            action.SetConnection(connection);
                        }
                    }
                }
                _processedOpenCloseActions = new List<OpenCloseAction>();
                _connection = connection;
            }

            /// <summary>
            /// For accepted sockets, marks every action as committed and the sequence Complete
            /// without running them, so closing undoes them as for a client connection.
            /// </summary>
            internal void ServerSideConnectionInit()
            {
                lock (_lockObj)
                {
                    foreach (var action in _openCloseActions)
                    {
                        _processedOpenCloseActions.Add(action);
                    }
                    ConnectionSequenceState = SequenceState.Complete;
                }
            }

            /// <summary>
            /// Opens from Idle only; any other state throws. Each action is recorded as processed
            /// before its Commit runs, so a step that fails midway is rolled back too, and a
            /// failure becomes the close reason reported through Closed rather than being rethrown.
            /// </summary>
            internal void Commit()
            {
                lock (_lockObj)
                {
                    switch (ConnectionSequenceState)
                    {
                        case SequenceState.Idle:
                            ConnectionSequenceState = SequenceState.Commit;
                            _openThread = Thread.CurrentThread;
                            _completEvent.Reset();
                            foreach (var openAction in _openCloseActions)
                            {
                                // Otherwise cancel flags left by an earlier Break would make the
                                // new open fail at once.
                                openAction.ResetCancel();
                            }
                            _connection._openCloseContext.BreakStatus = false;
                            break;
                        case SequenceState.Commit:
                            throw new ConnectionException("Connection is not closed.");
                        case SequenceState.Complete:
                            throw new ConnectionException("Connection is not closed.");
                        case SequenceState.Rollback:
                            throw new ConnectionException("Connection is not closed.");
                    }
                }

                foreach (var action in _openCloseActions)
                {
                    try
                    {
                        if (_connection._openCloseContext.BreakStatus)
                        {
                            // immediately stop all open actions
                            break;
                        }
                        lock (_lockObj)
                        {
                            // Rechecked under the lock, because a Rollback may break the sequence
                            // between the first check and the recording of the action.
                            if (_connection._openCloseContext.BreakStatus ||
                                ConnectionSequenceState != SequenceState.Commit)
                            {
                                // immediately stop all open actions
                                break;
                            }
                            _processedOpenCloseActions.Add(action);
                        }
                        action.Commit();
                    }
                    catch (Exception ex)
                    {
                        _connection._openCloseContext.CloseException = ex;
                        _connection._openCloseContext.BreakStatus = true;
                        break; // immediately stop all open actions
                    }
                }
                // On success the sequence becomes Complete and waiters are released. A sequence
                // that is broken, or found in Rollback, falls through to DoRollBack on this
                // thread.
                if (!_connection._openCloseContext.BreakStatus)
                {
                    lock (_lockObj)
                    {
                        if (ConnectionSequenceState == SequenceState.Commit)
                        {
                            ConnectionSequenceState = SequenceState.Complete;
                            _completEvent.Set();
                            if (_connection != null)
                            {
                                _connection.DebugLog("[CommonConnection.Commit]: Completed");
                            }
                            return;
                        }
                        if (ConnectionSequenceState != SequenceState.Rollback)
                        {
                            return;
                        }
                    }
                }
                // A rollback after a failed or interrupted open is forced, so nothing is flushed.
                _forceClose = true;
                if (_connection != null)
                {
                    _connection.DebugLog("[CommonConnection.Commit]: Starting rollback. Cause: {0}", _connection._openCloseContext.CloseException);
                }
                DoRollBack();
            }

            /// <summary>
            /// Stores e as the close reason when it is non-null, then rolls back.
            /// </summary>
            internal void Rollback(Exception e, bool force)
            {
                if (e != null)
                {
                    _connection._openCloseContext.CloseException = e;
                }
                Rollback(force);
            }
            /// <summary>
            /// Does nothing when the connection is already Closed or the sequence is Idle. From
            /// Complete the caller rolls back itself; during Commit or another Rollback the caller
            /// waits for the other thread to finish, passing on a force, except on the opening
            /// thread, which rolls back itself.
            /// </summary>
            internal void Rollback(bool force)
            {
                var exit = false;
                var waitEvent = true;
                lock (_lockObj)
                {
                    if (_connection.State == ConnectionState.Closed)
                    {
                        return;
                    }
                    _forceClose = force;

                    switch (ConnectionSequenceState)
                    {
                        case SequenceState.Idle:
                            return;
                        case SequenceState.Commit:
                            if (_connection != null)
                            {
                                _connection.DebugLog("[CommonConnection.Rollback]: Commit operation is breaking");
                                _connection._openCloseContext.BreakStatus = true;
                            }
                            _completEvent.Reset();
                            // The last processed action is the one currently committing, and Break
                            // wakes its wait so Commit notices the break.
                            var brakeAction = _processedOpenCloseActions.LastOrDefault();
                            if (brakeAction != null)
                            {
                                brakeAction.Break();
                            }
                            // A break without a reason is reported as an emergency close.
                            if (_connection != null && _connection._openCloseContext.CloseException == null)
                            {
                                _connection._openCloseContext.CloseException = new EmergencyClosedConnectionException("Connection was emergency closed");
                            }
                            ConnectionSequenceState = SequenceState.Rollback;
                            exit = true;
                            // On the opening thread, for example from an Opened handler, the wait
                            // is skipped and DoRollBack runs directly below.
                            waitEvent = Thread.CurrentThread != _openThread;
                            break;
                        case SequenceState.Complete:
                            // From Complete, this caller performs the rollback itself below.
                            _completEvent.Reset();
                            ConnectionSequenceState = SequenceState.Rollback;
                            break;
                        case SequenceState.Rollback:
                            exit = true;
                            break;
                    }
                }
                if (exit && waitEvent)
                {
                    if (_connection != null)
                    {
                        _connection.DebugLog("[CommonConnection.Rollback]: Waiting for complete concurent closing");
                    }
                    // A forced request passes force on to the action now rolling back.
                    if (force)
                    {
                        _forceClose = true;
                        var action = _processedCloseAction;
                        if (action != null)
                        {
                            action.ForceRollback();
                        }
                    }
                    // The wait is bounded by CloseTimeout when set. After it expires, the caller
                    // returns while the other thread may still be closing.
                    if (_connection != null && _connection._openCloseContext.CloseTimeout != null)
                    {
                        _completEvent.WaitOne(_connection._openCloseContext.CloseTimeout.Value);
                    }
                    else
                    {
                        _completEvent.WaitOne();
                    }
                    return;
                }
                DoRollBack();
            }

            /// <summary>
            /// Undoes processed actions newest first. Each Rollback runs outside the lock so a
            /// concurrent forced Rollback can reach it through _processedCloseAction, and an
            /// exception is logged while the remaining actions still roll back.
            /// </summary>
            private void DoRollBack()
            {
                if (_connection != null)
                {
                    _connection.DebugLog("[CommonConnection.DoRollback]: Synchronous closing");
                }
                while (_processedOpenCloseActions.Count > 0)
                {
                    try
                    {
                        lock (_lockObj)
                        {
                            _processedCloseAction = _processedOpenCloseActions.LastOrDefault();
                            if (_processedCloseAction != null)
                            {
                                _processedOpenCloseActions.Remove(_processedCloseAction);
                            }
                        }
                        if (_processedCloseAction != null)
                        {
                            _processedCloseAction.Rollback(_forceClose);
                        }
                    }
                    catch (Exception ex)
                    {
                        _connection.DebugLog("[CommonConnection.CloseOperation[{0}]] raised an exception: {1}",
                            _processedCloseAction == null ? "" : _processedCloseAction.GetType().Name,
                            ex);
                    }
                    _processedCloseAction = null;
                }
                lock (_lockObj)
                {
                    // A Commit that failed on its own thread is still in Commit here; it is
                    // rolled back as well, so the connection can be opened again.
                    if (ConnectionSequenceState == SequenceState.Rollback
                        || ConnectionSequenceState == SequenceState.Commit)
                    {
                        ConnectionSequenceState = SequenceState.Idle;
                    }
                    _completEvent.Set();
                }
            }
        }

        /// <summary>
        /// First step of an open: resets the state for it. Its rollback comes last and fires Closed
        /// with the stored reason, which is null for a graceful close.
        /// </summary>
        private class OpenInitAction : OpenCloseAction
        {
            public override void Commit()
            {
                base.Commit();
                Connection.State = ConnectionState.Opening;
                // A reason left from the previous close would otherwise be reported for this open.
                Connection._openCloseContext.ClearCloseException();
                Connection._openCloseContext.ResolvedIPEndPoints = null;

                DebugLog("Connecting to {0} ...", Connection.Uri);

                if (Connection.localHost != null)
                {
                    Connection.CheckEqualLoopbacks(Connection.Host, Connection.localHost);
                }
            }

            public override void Rollback(bool force)
            {
                base.Rollback(force);
                // Releasing the selector here also covers opens that failed before
                // InitSocketAction ran.
                Connection.ReleaseSelector();
                Connection.State = ConnectionState.Closed;
                Connection.FireClosed(Connection._openCloseContext.CloseException);
                if (Connection._openCloseContext.CloseException == null)
                {
                    DebugLog("[OpenInitAction.Rollback] Fired closed event");
                }
                else
                {
                    DebugLog("[OpenInitAction.Rollback] Fired closed event with cause: {0}\nInner exception:{1}",
                        Connection._openCloseContext.CloseException,
                        Connection._openCloseContext.CloseException.InnerException == null ? "<null>" : Connection._openCloseContext.CloseException.InnerException.ToString()); 
                }
            }
        }

        /// <summary>
        /// Works out where to connect: either one socket for a literal address or family, or an
        /// ordered list of endpoints. It is the cancellation token passed to
        /// ExternalSocketAddressResolver, so Break cancels that resolution.
        /// </summary>
        private class DnsResolveAction : OpenCloseAction, ICancellationToken
        {
            public bool IsCanceled { get; private set; }

            public void Cancel()
            {
                IsCanceled = true;
            }

            public override void Break()
            {
                Cancel();
                base.Break();
            }

            internal override void ResetCancel()
            {
                IsCanceled = false;
                base.ResetCancel();
            }

            /// <summary>
            /// Orders endpoints by family preference and drops other families. Example with [v6 A,
            /// v4 B, v4 C]: IPv6 disabled gives [B, C], enabled with IPv6 desired gives [A, B, C],
            /// enabled otherwise gives [B, C, A]; an empty result becomes null.
            /// </summary>
            private void ProcessAddressList(List<IPEndPoint> entry)
            {
                if (entry == null || entry.Count == 0)
                {
                    Connection._openCloseContext.ResolvedIPEndPoints = null;
                    return;
                }
                
                Connection._openCloseContext.ResolvedIPEndPoints = new List<IPEndPoint>();

                if (Connection.enabledIPv6)
                {
                    if (Connection.AddressFamilySelector.DesiredAddressFamily == AddressFamily.InterNetworkV6)
                    {
                        Connection._openCloseContext.ResolvedIPEndPoints.AddRange(entry.Where(address => address.AddressFamily == AddressFamily.InterNetworkV6).ToList());
                        Connection._openCloseContext.ResolvedIPEndPoints.AddRange(entry.Where(address => address.AddressFamily == AddressFamily.InterNetwork).ToList());
                    }
                    else
                    {
                        Connection._openCloseContext.ResolvedIPEndPoints.AddRange(entry.Where(address => address.AddressFamily == AddressFamily.InterNetwork).ToList());
                        Connection._openCloseContext.ResolvedIPEndPoints.AddRange(entry.Where(address => address.AddressFamily == AddressFamily.InterNetworkV6).ToList());
                    }
                }
                else
                {
                    Connection._openCloseContext.ResolvedIPEndPoints.AddRange(entry.Where(address => address.AddressFamily == AddressFamily.InterNetwork).ToList());

                }

                if (Connection._openCloseContext.ResolvedIPEndPoints.Count == 0)
                {
                    Connection._openCloseContext.ResolvedIPEndPoints = null;
                }
                else
                {
                    var b = new StringBuilder("DNS has resolved address list: \n");
                    foreach (var resolvedIpEndPoint in Connection._openCloseContext.ResolvedIPEndPoints)
                    {
                        b.AppendFormat("{0}:{1}\n", resolvedIpEndPoint.AddressFamily.ToString("F"), resolvedIpEndPoint.Address);
                    }
                    DebugLog(b.ToString());
                }
            }

            public override void Commit()
            {
                base.Commit();

                // The wait limit is OpenTimeout when set, else the
                // CommonConnection.DnsResolveTimeout customization option, defaulting to 30000 ms.
                var milliseconds = this.Connection._openCloseContext.OpenTimeout ??
                                   PsdkCustomization.CustomOption("CommonConnection.DnsResolveTimeout",
                                       DefaultTlsHandshakeTimeout);

                Connection._openCloseContext.ResolvedIPEndPoints = null;
                Connection._openCloseContext.TempSocketObject = null;

                // The external resolver is asked first. Null means the built-in logic below runs,
                // and an empty list fails the open.
                var resolvedAddress =
                    ExternalSocketAddressResolver.Resolve(Connection.Host, Connection.Port, Connection.Context, Connection.config,
                        this, Connection.Logger, milliseconds);
                if (resolvedAddress != null)
                {
                    if (resolvedAddress.Count == 0)
                    {
                        throw new ConnectionException("Cannot resolve IP address.");
                    }
                    else
                    {
                        ProcessAddressList(resolvedAddress);
                        return;
                    }
                }

                Connection._openCloseContext.UriType = UriHelper.CheckHostName(Connection.Host);
                if (Connection._openCloseContext.UriType == UriHostNameType.Dns)
                {
                    // A literal local host fixes the socket family. No lookup is done, and
                    // ConnectSocketAction then connects by host name.
                    if (Connection.localHost != null)
                    {
                        DebugLog("[CommonConnection.ConnectSocket] Used localHost: {0}", Connection.localHost);
                        var uriTypeLh = UriHelper.CheckHostName(Connection.localHost);

                        DebugLog("[CommonConnection.ConnectSocket] Used uri type: {0}", uriTypeLh.ToString("F"));
                        if (uriTypeLh == UriHostNameType.IPv4)
                        {
                            Connection._openCloseContext.TempSocketObject = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        }
                        else if (uriTypeLh == UriHostNameType.IPv6)
                        {
                            if (Connection.enabledIPv6)
                            {
                                Connection._openCloseContext.TempSocketObject = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                            }
                            else
                            {
                                throw new ConnectionException(
                                    "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                            }
                        }
                    }
                    if (Connection._openCloseContext.TempSocketObject == null)
                    {
                        DebugLog("[CommonConnection.ConnectSocket] Used address family: {0}", Connection.AddressFamilySelector.DesiredAddressFamily.ToString("F"));

                        // CompleteEvent is set either by the lookup callback or by Break.
                        var asyncResult = Dns.BeginGetHostEntry(
                            Connection.Host,
                            ar =>
                            {
                                CompleteEvent.Set();

                            }, null);

                        if (!CompleteEvent.WaitOne(milliseconds))
                        {
                            CheckCanceled();
                        }
                        var hostEntry = Dns.EndGetHostEntry(asyncResult);
                        foreach (IPAddress address in hostEntry.AddressList)
                        {
                            if (resolvedAddress == null)
                            {
                                resolvedAddress = new List<IPEndPoint>();
                            }
                            // Each resolved address is paired with the connection's port.
                            resolvedAddress.Add(new IPEndPoint(address, Connection.Port));
                        }

                        if (resolvedAddress == null || resolvedAddress.Count == 0)
                        {
                            throw new ConnectionException("Cannot resolve IP address.");
                        }
                        else
                        {
                            ProcessAddressList(resolvedAddress);
                            return;
                        }
                    }
                }
                else if (Connection._openCloseContext.UriType == UriHostNameType.IPv4)
                {
                    // Literal addresses need no lookup: a socket of their family is created, and
                    // ConnectSocketAction parses Host as the endpoint.
                    Connection._openCloseContext.TempSocketObject = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    DebugLog("[CommonConnection.ConnectSocket] Use IpV4.");
                    return;
                }
                else if (Connection._openCloseContext.UriType == UriHostNameType.IPv6)
                {
                    if (Connection.enabledIPv6)
                    {
                        Connection._openCloseContext.TempSocketObject = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                        DebugLog("[CommonConnection.ConnectSocket] Use IpV6.");
                        return;
                    }
                    
                    throw new ConnectionException(
                        "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                    
                }
                else
                {
                    throw new ConnectionException("Not supported AddressFamily: " + Connection._openCloseContext.UriType);
                }
            }
        }

        /// <summary>
        /// Connects a socket: one attempt with the socket DnsResolveAction created, or one attempt
        /// per resolved endpoint in order until one succeeds.
        /// </summary>
        private class ConnectSocketAction : OpenCloseAction
        {
            private List<IPEndPoint> _addresses;

            /// <summary>
            /// Same rule as CommonConnection.SelectAddress with three arguments, reading
            /// enabledIPv6 from the connection.
            /// </summary>
            private IPAddress SelectAddress(IPHostEntry hostEntry, AddressFamily addressFamily, bool IsLoopback)
            {
                for (int i = 0; i < hostEntry.AddressList.Length; i++)
                {
                    var address = hostEntry.AddressList[i];

                    //if is IPv6 and not set up to be used. 
                    if (!Connection.enabledIPv6 && address.AddressFamily == AddressFamily.InterNetworkV6)
                        continue;

                    Uri uri = new UriBuilder("tcp", address.ToString()).Uri;

                    if (uri.IsLoopback == IsLoopback && address.AddressFamily == addressFamily)
                    {
                        return address;
                    }
                }
                throw new ConnectionException("Can not resolve IP address of host:" + hostEntry.HostName +
                    " with AddressFamily=" + addressFamily + ", IsLoopback=" + IsLoopback);
            }

            public override void Commit()
            {
                base.Commit();
                // Cleared before the attempt; ConnectSocket sets it again once the socket is ready
                // to connect.
                this.Connection.sck = null;

                if (Connection._openCloseContext.TempSocketObject != null)
                {
                    // Single attempt with the prepared socket, whose handle becomes the log id.
                    Connection.id = (int) Connection._openCloseContext.TempSocketObject.Handle;
                    bool done;
                    if (Connection._openCloseContext.UriType == UriHostNameType.IPv4 ||
                        Connection._openCloseContext.UriType == UriHostNameType.IPv6)
                    {
                        done = ConnectSocket(new IPEndPoint(IPAddress.Parse(Connection.Host), Connection.Port));
                    }
                    else
                    {
                        done = ConnectSocket(null);
                    }
                    
                    // A Break during the attempt makes ConnectSocket return true, and
                    // CheckCanceled turns that into an emergency close.
                    CheckCanceled();

                    if (done)
                    {
                        return;
                    }

                    Connection.id = 0;
                    if (Connection._openCloseContext.CloseException != null)
                    {
                        ExceptionExtention.PreserveStackTrace(Connection._openCloseContext.CloseException);
                    }
                    // Throws the first recorded bind or connect failure, or a generic
                    // ConnectionException when only timeouts or unconnected results occurred.
                    throw Connection._openCloseContext.CloseException ??
                                            new ConnectionException("Can not establish connection");
                }

                // A copy is consumed so the context keeps the full list. Each endpoint gets a new
                // socket because a failed one is closed.
                this._addresses = Connection._openCloseContext.ResolvedIPEndPoints != null
                    ? new List<IPEndPoint>(Connection._openCloseContext.ResolvedIPEndPoints)
                    : null;
                while (this._addresses != null && this._addresses.Count > 0)
                {
                    var address = this._addresses[0];
                    this._addresses.RemoveAt(0);
                    this.DebugLog("[ConnectSocketAction.SelectAddress] Use address: {0}: {1}",
                        address.AddressFamily, address.ToString());
                    Connection.sck = null;
                    Connection._openCloseContext.TempSocketObject = new Socket(address.AddressFamily, SocketType.Stream,
                        ProtocolType.Tcp);
                    Connection.id = (int) Connection._openCloseContext.TempSocketObject.Handle;
                    if (ConnectSocket(address))
                    {
                        CheckCanceled();
                        // Failures from earlier endpoints are cleared so a later close does not
                        // report them.
                        Connection._openCloseContext.ClearCloseException();
                        return;
                    }
                }
                Connection.id = 0;
                if (Connection._openCloseContext.CloseException != null)
                {
                    ExceptionExtention.PreserveStackTrace(Connection._openCloseContext.CloseException);
                }
                throw Connection._openCloseContext.CloseException ?? new ConnectionException("Can not establish connection");
            }

            /// <summary>
            /// Binds TempSocketObject, then connects it to address, or to Host:Port when address is
            /// null. It returns false on a bind, connect or timeout failure, closing the socket and
            /// keeping the first error, and true on success or cancel.
            /// </summary>
            private bool ConnectSocket(IPEndPoint address)
            {
                // Address reuse lets a fixed local port be bound again while a socket from an
                // earlier attempt still holds it.
                Connection._openCloseContext.TempSocketObject.SetSocketOption(
                    SocketOptionLevel.Socket,
                    SocketOptionName.ExclusiveAddressUse, 0);
                Connection._openCloseContext.TempSocketObject.SetSocketOption(
                    SocketOptionLevel.Socket,
                    SocketOptionName.ReuseAddress, 1);
                if (Connection.localHost != null)
                {
                    DebugLog("Socket#{0}: Try to bind to {1}:{2}", Connection.id, Connection.localHost, Connection.localPort);
                    var uriTypeLh = UriHelper.CheckHostName(Connection.localHost);
                    IPAddress localAddr = null;
                    if (uriTypeLh == UriHostNameType.IPv4 || uriTypeLh == UriHostNameType.IPv6)
                    {
                        Connection.CheckAFConflict(uriTypeLh, Connection._openCloseContext.TempSocketObject.AddressFamily);
                        localAddr = IPAddress.Parse(Connection.localHost);
                    }
                    else if (uriTypeLh == UriHostNameType.Dns)
                    {
                        localAddr = SelectAddress(Dns.GetHostEntry(Connection.localHost),
                            Connection._openCloseContext.TempSocketObject.AddressFamily,
                            new UriBuilder("tcp", Connection.Host).Uri.IsLoopback);
                        DebugLog("[CommonConnection.SelectAddress] Returns address family: {0}, if localHost={1}",
                            localAddr != null ? localAddr.AddressFamily.ToString("F") : "null", Connection.localHost);
                    }
                    try
                    {
                        Connection._openCloseContext.TempSocketObject.Bind(new IPEndPoint(localAddr, Connection.localPort));
                    }
                    catch (Exception ex)
                    {
                        if (Connection._openCloseContext.CloseException == null)
                        {
                            Connection._openCloseContext.CloseException = ex;
                        }
                        DebugLog(
                            "CommonConnection.BindSocket: Socket {0} raised an exception: {1}",
                            Connection._openCloseContext.TempSocketObject.LocalEndPoint,
                            ex);
                        Connection._openCloseContext.TempSocketObject.Close();
                        return false;
                    }
                }
                else if (Connection.localPort != 0)
                {
                    DebugLog("Socket#{0}: Try to bind to local port:{1}", Connection.id, Connection.localPort);
                    if (Connection._openCloseContext.TempSocketObject.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        if (Connection.enabledIPv6)
                        {
                            try
                            {
                                Connection._openCloseContext.TempSocketObject.Bind(new IPEndPoint(IPAddress.IPv6Any, Connection.localPort));
                            }
                            catch (Exception ex)
                            {
                                if (Connection._openCloseContext.CloseException == null)
                                {
                                    Connection._openCloseContext.CloseException = ex;
                                }
                                DebugLog(
                                    "CommonConnection.BindSocket: Socket {0} raised an exception: {1}",
                                    Connection._openCloseContext.TempSocketObject.LocalEndPoint,
                                    ex);
                                Connection._openCloseContext.TempSocketObject.Close();
                                return false;
                            }
                        }
                        else
                        {
                            // With IPv6 disabled this throws instead of returning false, which
                            // ends the remaining attempts.
                            throw new ConnectionException(
                                "IPv6 is disabled. Set 'enable-ipv6' to true in Configuration to allow IPv6 addresses.");
                        }
                    }
                    else
                    {
                        try
                        {
                            Connection._openCloseContext.TempSocketObject.Bind(new IPEndPoint(IPAddress.Any, Connection.localPort));
                        }
                        catch (Exception ex)
                        {
                            if (Connection._openCloseContext.CloseException == null)
                            {
                                Connection._openCloseContext.CloseException = ex;
                            }
                            DebugLog(
                                "CommonConnection.BindSocket: Socket {0} raised an exception: {1}",
                                Connection._openCloseContext.TempSocketObject.LocalEndPoint,
                                ex);
                            Connection._openCloseContext.TempSocketObject.Close();
                            return false;
                        }
                    }
                }

                DebugLog("[CommonConnection.ConnectSocket] Socket uses: {0}",
                    Connection._openCloseContext.TempSocketObject.AddressFamily.ToString("F"));
                // The socket becomes sck before connecting, so ConnectSocketAction.Rollback can
                // close it if the open is broken.
                Connection.sck = Connection._openCloseContext.TempSocketObject;
                if (Connection._openCloseContext.TempSocketObject.LocalEndPoint != null)
                {
                    Connection.DebugLog(
                        "LocalEndpoint={0} ({1}). Trying to connect to {2}{3}",
                        Connection._openCloseContext.TempSocketObject.LocalEndPoint.ToString(),
                        Connection._openCloseContext.TempSocketObject.LocalEndPoint.AddressFamily,
                        address == null ? Connection.Host : address.ToString(),
                        address == null ? ":" + Connection.Port : "");
                }
                else
                {
                    Connection.DebugLog(
                        "Socket#{0}: Trying to connect to {1}{2}",
                        (int)Connection._openCloseContext.TempSocketObject.Handle,
                        address == null ? Connection.Host : address.ToString(),
                        address == null ? ":" + Connection.Port : "");
                }

                // The cancel check and the event reset share SyncRoot with Break. A Break is
                // therefore either seen here, or it sets the event after the reset and ends the
                // wait below.
                lock (SyncRoot)
                {
                    if (Canceled)
                    {
                        try
                        {
                            Connection._openCloseContext.TempSocketObject.Close();
                        }
                        catch (NullReferenceException)
                        {
                            Connection.DebugLog("Connection has been stopped externally...");
                        }
                        return true;
                    }
                    CompleteEvent.Reset();
                }
                IAsyncResult o = null;

                // The handle is read up front for the callback's log line; if reading it fails, it
                // stays 0.
                int hSocket = 0;
                try
                {
                    hSocket = (int) Connection._openCloseContext.TempSocketObject.Handle;
                }
                catch (Exception)
                { }

                if (address != null)
                {
                    o = Connection._openCloseContext.TempSocketObject.BeginConnect(address.Address, address.Port,
                        ar =>
                        {
                            DebugLog("CommonConnection.AsyncConnect: Socket {0}: BeginConnect.Callback", hSocket);
                            CompleteEvent.Set();
                        }, null);
                }
                else
                {
                    o = Connection._openCloseContext.TempSocketObject.BeginConnect(Connection.Host, Connection.Port,
                        ar =>
                        {
                            DebugLog("CommonConnection.AsyncConnect: Socket {0}: BeginConnect.Callback", hSocket);
                            CompleteEvent.Set();
                        }, null);
                }

                // The wait limit is OpenTimeout or the CommonConnection.ConnectSocketTimeout
                // option, defaulting to 30000 ms. A timeout moves on to the next endpoint.
                int milliseconds = Connection._openCloseContext.OpenTimeout ??
                                   PsdkCustomization.CustomOption("CommonConnection.ConnectSocketTimeout",
                                       DefaultTlsHandshakeTimeout);

                if (!CompleteEvent.WaitOne(milliseconds))
                {
                    DebugLog("CommonConnection.AsyncConnect: Socket {0}: Timeout during connect socket", hSocket);
                    Connection._openCloseContext.TempSocketObject.Close();
                    return false;
                }

                // A Break during the wait takes precedence over the connect result.
                if (Canceled)
                {
                    Connection._openCloseContext.TempSocketObject.Close();
                    return true;
                }
                try
                {
                    Connection._openCloseContext.TempSocketObject.EndConnect(o);

                    DebugLog("CommonConnection.AsyncConnect: Socket {0} connected = {1}, connection state [{2}]",
                        Connection.id, Connection._openCloseContext.TempSocketObject.Connected, Connection.State);

                    if (!Connection._openCloseContext.TempSocketObject.Connected)
                    {
                        Connection._openCloseContext.TempSocketObject.Close();
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    if (Connection._openCloseContext.CloseException == null)
                    {
                        Connection._openCloseContext.CloseException = ex;
                    }
                    DebugLog(
                        "CommonConnection.AsyncConnect: Socket {0} raised an exception: {1}",
                        Connection._openCloseContext.TempSocketObject.LocalEndPoint,
                        ex);
                    Connection._openCloseContext.TempSocketObject.Close();
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Shuts down and closes the connected socket. Errors are only logged, so the earlier
            /// actions still roll back.
            /// </summary>
            public override void Rollback(bool force)
            {
                base.Rollback(force);
                try
                {
                    if (Connection.sck != null)
                    {
                        if (Connection.sck.Connected)
                        {
                            Connection.sck.Shutdown(SocketShutdown.Both);
                        }
                        Connection.sck.Close();
                        Connection.sck = null;
                    }
                }
                catch (Exception ex)
                {
                    DebugLog("CommonConnection.ConnectSocketAction: Rollback operation raised an exception: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Final step of an open: builds a selector and write point, negotiates TLS when enabled,
        /// applies blocking mode and registers the socket, then fires Opened and starts the
        /// AddpInterceptor.
        /// </summary>
        private class InitSocketAction : OpenCloseAction
        {
            public override void Commit()
            {
                base.Commit();
                // Each open gets a new selector registration and write point; ReleaseSelector let
                // go of the previous ones on close.
                Connection.selector = SelectorManager.GetSelectorManager(Connection.Logger != null ? Connection.Logger.CreateChildLogger("Selector") : null);
                Connection._socketWritePoint = new SocketReadWritePoint(Connection.selector, Connection);
                Connection._socketWritePoint.EnableLogging(Connection.Logger.CreateChildLogger("SocketReadWritePoint"));

                // TLS timeout: an unset or negative OpenTimeout uses _tlsHandshakeTimeout, and 0
                // means int.MaxValue ms. For example, 5000 gives 5 s.
                var timeout = !Connection._openCloseContext.OpenTimeout.HasValue ||
                              Connection._openCloseContext.OpenTimeout.Value < 0
                    ? Connection._tlsHandshakeTimeout
                    : (Connection._openCloseContext.OpenTimeout.Value == 0 ? TimeSpan.FromMilliseconds(int.MaxValue) : TimeSpan.FromMilliseconds(Connection._openCloseContext.OpenTimeout.Value));

                // TLS runs before the socket joins the selector, just as UpgradeTls keeps the
                // socket out of the selector during its handshake.
                if (Connection.tlsSupport.Enabled)
                {
                    Connection.InitializeClientTls(timeout);
                }
                CheckCanceled();
                // The blocking mode is set after TLS, which forces blocking.
                Connection.sck.Blocking = Connection.blockingMode;
                Connection.selector.AddSocket(Connection.sck, Connection);
                Connection._socketWritePoint.SetSocket(Connection.sck);
                CheckCanceled();
                // As in DoOpen, a dropped socket is diagnosed by a Read that surfaces its
                // exception.
                if (Connection.sck == null || !Connection.sck.Connected)
                {
                    SocketError error;
                    Exception exception;
                    Connection._socketWritePoint.Read(out error, out exception);
                    if (exception != null)
                    {
                        DebugLog("Exception during connection to socket: {0}", exception);
                        throw exception;
                    }
                    throw new ConnectionException("Can't establish connection.");
                }
                CheckCanceled();
                Connection.ProcessOpened();

                if (Connection.Interceptor is AddpInterceptor)
                    ((AddpInterceptor)Connection.Interceptor).Start();

                Connection.LogSocketState();
            }
            
            /// <summary>
            /// Stops a client's AddpInterceptor, then releases the selector, which also closes the
            /// write point.
            /// </summary>
            public override void Rollback(bool force)
            {
                base.Rollback(force);
                if (!Connection.IsServerConnection && Connection.Interceptor is AddpInterceptor)
                    Connection.StopInterceptor();

                // Pending output is flushed only for a graceful close, meaning neither forced nor
                // closing with a reason.
                if (!force)
                {
                    if (Connection._openCloseContext.CloseException == null)
                    {
                        Connection._socketWritePoint.Flush();
                    }
                }

                Connection.ReleaseSelector();
            }

            /// <summary>
            /// A forced close that arrives during a graceful rollback closes the write point,
            /// cutting the flush short.
            /// </summary>
            public override void ForceRollback()
            {
                base.ForceRollback();
                if (Connection != null && Connection._socketWritePoint != null)
                {
                    Connection._socketWritePoint.Close();
                }
            }
        }
        #endregion
    }
}
