/*
 * Hosts a SIP endpoint service behind a WPF window and exposes it to a workspace client in one of
 * three ways: over a WCF named pipe, over an HTTP REST server with a tray icon, or stand-alone
 * with a small test UI. The constructor picks the mode. A bare command line means HTTP service
 * mode with settings read from the application config, while any arguments are parsed for user,
 * server, logging and video options. Creating the window handle triggers OnSourceInitialized,
 * which builds the service, subscribes to its events and starts the chosen transport. Service
 * events that may arrive off the UI thread are marshalled to the dispatcher to refresh the session
 * list, title, tray icon and video button. Closing the window tears down the transport and the
 * service, may relaunch the process, and then kills it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ComponentModel;
using System.IO;

// SIP EndpointSDK
using Torravan.Sip.Endpoint;

using Torravan.Platform.Commons.Logging;
using SIPEndpointSDKApplication.Channels.HTTP;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;
using SIPEndpointSDKApplication.Update;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging;

using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.UnityExtensions;
using System.Reflection;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using System.Diagnostics;
using System.Windows.Interop;

using Torravan.Platform.Commons.Collections;
using System.Runtime.InteropServices;

using Torravan.Sip.Endpoint.Provider.Selrebex;

using SIPEndpointSDKApplication;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Base address of the named pipe; StartNamedPipe appends pipeName to it directly, with no
        /// separator.
        /// </summary>
        static string PIPE_URI = "net.pipe://localhost/SIPPipe";
        /// <summary>
        /// Delegate type used to queue Close onto the dispatcher from service_ClientDisconnected.
        /// </summary>
        private delegate void CloseApplication();
        /// <summary>
        /// WCF host for the named pipe transport; it is set by StartNamedPipe and reset to null by
        /// StopNamedPipe, so a null value means no pipe is open.
        /// </summary>
        private ServiceHost host;
        /// <summary>
        /// The endpoint service built in OnSourceInitialized. In HTTP mode it is an
        /// HttpServiceSIPEndpoint; Stop disposes it and sets it to null.
        /// </summary>
        private ServiceSIPEndpoint service;
        private IRootLogger logger;


        /// <summary>
        /// Filled by command line parsing, or sized to four empty slots in HTTP mode. Element 0
        /// feeds the pipe name, the endpoint address and the log file name.
        /// </summary>
        public string[] user;
        public string[] server;

        /// <summary>
        /// The four log settings feed CreateLogConfiguration; UpdateRootLogger compares new values
        /// against them to decide whether the logger must be reconfigured.
        /// </summary>
        public string logLevel;
        public string logExpiration;
        public string logSegment;
        public string logDirectory;

        /// <summary>
        /// True only when the command line asks for stand-alone mode. In that mode the window is
        /// shown and the service starts without any transport.
        /// </summary>
        public bool isStandAlone; // default = false

        public string videoLocation;
        public string cameraFrameSize;
        /// <summary>
        /// Set only from the command line; it is read only in stand-alone mode, to start the window
        /// maximized.
        /// </summary>
        bool maximized = false;

        private IThemeManager themeManager;
        private Bootstrapper bootStrapper;
        private IUnityContainer _container;

        /// <summary>
        /// Built as "&lt;user[0]&gt;_&lt;server[0]&gt;" in OnSourceInitialized and appended to
        /// PIPE_URI by StartNamedPipe.
        /// </summary>
        private string pipeName = "";

        /// <summary>
        /// When true, KillApplication and Window_Closing skip the relaunch, even in auto-start
        /// mode.
        /// </summary>
        public static bool ApplicationUpgraded = false;

        /// <summary>
        /// True when the process was started with no arguments, which selects the HTTP REST
        /// transport and the tray icon instead of the named pipe.
        /// </summary>
        private bool _isHttpService = false;
        /// <summary>
        /// Stays at -1 unless the application config supplies a port; the constructor closes the
        /// window if the value is zero or below.
        /// </summary>
        private int _httpServerPort = -1;
        private string _httpProtocol = null;
        private string _title = null;
        private string _exit = null;
        /// <summary>
        /// Set only in HTTP mode. While true, closing the window relaunches the process; a failed
        /// transport start or the Exit menu clears it, which stops the relaunch.
        /// </summary>
        private bool _isServiceAutoStart = false;
        private IHTTPRestServer _httpServer = null;
        private delegate void OnSessionStatusChangedDelegate(object sender, SessionManagerEventArgs e);
        private delegate void OnConnectionStatusChangedDelegate(object sender, ConnectionManagerEventArgs e);
        private NotifyIcon _notifyIcon = null;

        /// <summary>
        /// Starts at -1. UpdateSessionStatus compares it with the list box selection only to write
        /// a debug line.
        /// </summary>
        private int SelectedSessionIndex = -1;

        #region ' Constructors '
        public MainWindow()
        {
            // GetCommandLineArgs always includes the executable path, so a length of 1 means no
            // user arguments were given.
            string[] arguments = Environment.GetCommandLineArgs();
            string loggingSetting = string.Empty;
            if (arguments.Length == 1)
            {
                _isHttpService = true;

                try
                {
                    // Exceptions here are rethrown before any logger exists, so a failure to read
                    // the logging settings ends construction.
                    SIPEndpointUtils.GetApplicationLoggingSettings(out logDirectory, out logLevel, out logExpiration, out logSegment, out loggingSetting);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Points the working directory at the executable's folder, so relative paths
                // resolve there even when the process was launched from elsewhere.
                Environment.CurrentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                // HTTP mode gets no user or server from the command line, so every slot stays
                // null; later format calls then insert empty text for user[0].
                user = new string[4];
                server = new string[4];

                try
                {
                    // If the config cannot be read, the logger is created early just to record the
                    // error, and construction stops before InitializeComponent.
                    SIPEndpointUtils.GetApplicationSetting(out _httpProtocol, out _httpServerPort, out _title, out _exit);
                }
                catch (Exception ex)
                {
                    logger = InitLogger();
                    logger.Info("MainWindow()");
                    if (!string.IsNullOrEmpty(loggingSetting))
                    {
                        logger.Info(loggingSetting);
                    }
                    logger.ErrorFormat("File 'InteractionWorkspace.exe.config' contains errors -- Exception: {0}", ex.Message);
                    Close();
                    return;
                }
            }
            else
            {
                // Arguments are parsed into the user and server arrays, the log settings, the
                // stand-alone flag, the video options and the maximized flag; loggingSetting stays
                // empty on this path.
                SIPEndpointUtils.ParseLineOfCommand(arguments, out user, out server, out logLevel, out logDirectory,
                    out isStandAlone, out videoLocation, out cameraFrameSize, out maximized, out logExpiration, out logSegment);
            }

            logger = InitLogger();
            logger.Info("MainWindow()");
            if (!string.IsNullOrEmpty(loggingSetting))
            {
                logger.Info(loggingSetting);
            }

            if (_isHttpService)
            {
                // A missing or non-positive port leaves the HTTP server nothing to bind to, so the
                // window closes and construction stops here.
                if (_httpServerPort <= 0)
                {
                    logger.Error("Value of HTTP port not found in 'InteractionWorkspace.exe.config' file, section 'appSettings', key 'port'");
                    Close();
                    return;
                }

                // Only the exact lowercase values "http" and "https" are kept; any other value,
                // such as "HTTPS", falls back to "http".
                if (string.IsNullOrEmpty(_httpProtocol) || (_httpProtocol != "http" && _httpProtocol != "https"))
                {
                    _httpProtocol = "http";
                }

                _isServiceAutoStart = true;
            }

            // Add Error Handler for application
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Bootstrapper.Run must finish before ContainerAccessPoint.Container is read, because
            // every later Resolve call goes through that container.
            InitializeComponent();
            bootStrapper = new Bootstrapper(logger);
            bootStrapper.Run();
            _container = ContainerAccessPoint.Container;

            // For a network-deployed (ClickOnce) installation, the update manager checks for and
            // applies updates before the UI is set up.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                logger.Info("MainWindow() -- ApplicationDeployment.IsNetworkDeployed = true");

                IUpdateManager updateManager = _container.Resolve<IUpdateManager>();
                updateManager.CheckAndUpdate();
            }

            // Loads translations before the themes and the tray texts are built;
            // Instance_PropertyChanged later reacts to language changes.
            LanguageDictionary.Initialize(logger);

            Uri iconUri = new Uri("pack://application:,,,/Images/registered.ico", UriKind.RelativeOrAbsolute);
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(iconUri);

            // Let's configure the themes that may be used by Composite UI
            themeManager = _container.Resolve<IThemeManager>();

            // Needs both themeManager and the container, so it must run after the bootstrapper and
            // the theme manager resolve.
            RefreshThemes();

            // Both branches create the window handle and so raise OnSourceInitialized: Show does
            // it by displaying the window, and EnsureHandle does it without showing anything.
            if (this.isStandAlone)
            {
                if (maximized)
                {
                    this.WindowState = System.Windows.WindowState.Maximized;
                }
                Show();
            }
            else
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.EnsureHandle();
            }
        }
        #endregion
        //---------------------------------------------------------------------
        #region CurrentDomain_UnhandledException
        //---------------------------------------------------------------------
        private void CurrentDomain_UnhandledException(object sender,
            UnhandledExceptionEventArgs e)
        {
            // Only logs the fatal exception; the handler does not stop the runtime from ending the
            // process.
            if (logger != null)
            {
                logger.FatalErrorFormat("\n\r!!!!!!!!!!!!!!!!!!!!!!!!! Fatal Exception Begin !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\r\n\r\n {0}\r\nr\n!!!!!!!!!!!!!!!!!!!!!!!!! Fatal Exception End   !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n\r\r\n",
                    e.ExceptionObject.ToString());
            }
        }
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        private void UpdateSystrayIcon(bool activ)
        {
            // Loads the registered icon when the endpoint is connected and the unregistered icon
            // otherwise. The tooltip gains the agent display name only when connected and that
            // name is non-empty.
            System.Windows.Resources.StreamResourceInfo sri;
            if (activ)
            {
                Uri iconUri = new Uri("pack://application:,,,/Images/registered.ico", UriKind.RelativeOrAbsolute);
                sri = System.Windows.Application.GetResourceStream(iconUri);
            }
            else
            {
                Uri iconUri = new Uri("pack://application:,,,/Images/unregistered.ico", UriKind.RelativeOrAbsolute);
                sri = System.Windows.Application.GetResourceStream(iconUri);
            }
            using (Stream ms = sri.Stream)
                _notifyIcon.Icon = new System.Drawing.Icon(ms);

            // Short-circuit evaluation means a false activ never reads service, which lets
            // OnSourceInitialized call this before the service exists.
            if (activ && !string.IsNullOrEmpty(service.AgentDisplayName))
            {
                _notifyIcon.Text = string.Format("{0} - {1}", _title, service.AgentDisplayName);
            }
            else
            {
                _notifyIcon.Text = _title;
            }
        }
        //---------------------------------------------------------------------
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs once the window handle exists, from either Show or EnsureHandle in the
            // constructor, and is where the service and its transport come to life.
            if (logger.IsInfoEnabled)
            {
                logger.Info("OnSourceInitialized(EventArgs e)");
            }

            base.OnSourceInitialized(e);
            IntPtr handle = (new WindowInteropHelper(this)).Handle;
            HwndSource src = HwndSource.FromHwnd(handle);
            // Routes raw window messages to WndProc, so device changes reach the service even
            // while the window is hidden.
            src.AddHook(new HwndSourceHook(WndProc));

            // In HTTP mode both arrays hold nulls, which format as empty text; pipeName then
            // becomes "_". Only the named pipe path uses it.
            string username = user.Length > 0 ? user[0] : "";
            string destination = server.Length > 0 ? server[0] : "";
            pipeName = String.Format("{0}_{1}", username, destination);

            if (_isHttpService)
            {
                _notifyIcon = new NotifyIcon();
                // Passing false shows the unregistered icon and leaves the service unread, since
                // the service has not been created yet.
                UpdateSystrayIcon(false);
                _notifyIcon.MouseDown += new MouseEventHandler(_notifyIcon_MouseDown);
                LanguageDictionary.PropertyChanged += Instance_PropertyChanged;

                // In HTTP mode the window has no chrome and no taskbar entry, so the tray icon is
                // the only visible presence.
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
                ShowInTaskbar = false;
                _notifyIcon.Visible = true;

                service = new HttpServiceSIPEndpoint(this,
                                                     user,
                                                     server,
                                                     logger,
                                                     isStandAlone,
                                                     videoLocation,
                                                     cameraFrameSize);
            }
            else
            {
                service = new ServiceSIPEndpoint(this,
                                                 user,
                                                 server,
                                                 logger,
                                                 isStandAlone,
                                                 videoLocation,
                                                 cameraFrameSize);
            }

            // Every handler attached here is detached again in Stop before the service is
            // disposed.
            service.ClientDisconnected += new EventHandler(service_ClientDisconnected);
            service.WorkspaceCloseChannel += new EventHandler(service_WorkspaceCloseChannel);
            service.SessionStatusChanged += new EventHandler<SessionManagerEventArgs>(service_SessionStatusChanged);
            service.VideoStatusChanged += new EventHandler(service_VideoStatusChanged);
            service.ConnectionStatusChanged += new EventHandler<ConnectionManagerEventArgs>(service_ConnectionStatusChanged);
            service.WorkspaceHttpDisconnected += new EventHandler(service_WorkspaceHttpDisconnected);

            if (!isStandAlone)
            {
                Hide();

                logger.Info("OnSourceInitialized: regular mode, open pipe");
                // On failure, each start method has already cleared _isServiceAutoStart, so the
                // Close below ends the process without relaunching it.
                bool startResult = _isHttpService ? StartHttpServer() : StartNamedPipe();
                if (!startResult)
                {
                    Close();
                    return;
                }
            }
            else
            {
                logger.Info("OnSourceInitialized: Stand-alone mode, do not open pipe and start service right away");
                // Stand-alone mode has no client to drive the service, so it starts right away.
                service.Start();
            }
        }

        /// <summary>
        /// Opens the tray context menu on either mouse button, with the Exit item relabelled to the
        /// current translation.
        /// </summary>
        private void _notifyIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                System.Windows.Controls.ContextMenu cmenu = (System.Windows.Controls.ContextMenu)this.FindResource("NotifierContextMenu");
                System.Windows.Controls.MenuItem exitMenuItem = cmenu.Items[0] as System.Windows.Controls.MenuItem;
                if (exitMenuItem != null)
                {
                    exitMenuItem.Header = _exit;
                }
                cmenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                cmenu.IsOpen = true;
                // The hidden window is shown at zero size and activated so the menu has an active
                // owner window without anything visible on screen.
                if (!IsVisible)
                {
                    Width = 0;
                    Height = 0;
                    Show();
                }
                Activate();
            }
        }


        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The current _title is the fallback, so a missing translation keeps the previous
            // tooltip text.
            _title = LanguageDictionary.Translate("SIPEndpoint.SystrayIconTooltip", "ToolTip", _title);
            _exit = LanguageDictionary.Translate("SIPEndpoint.MenuItemExit", "Header", "Exit...");
        }

        // -----------------------------------
        private void UpdateSessionStatus(ISessionManager sessionManager)
        {
            // Rebuilds the list box from scratch, one row per session in enumeration order. The
            // row position is the index the Answer, Hangup and Hold buttons pass to the service.
            SessionCollection p = sessionManager.Sessions;
            IEnumerator<Session> iterator = p.GetEnumerator();
            listBoxSessions.Items.Clear();
            if (p.Count > 0)
            {
                for (int count = 0; count < p.Count; ++count)
                {
                    // The loop is bounded by Count and advances the enumerator by hand, so each
                    // session is read exactly once.
                    iterator.MoveNext();
                    listBoxSessions.Items.Add(iterator.Current.SessionIntId.ToString() + " " + iterator.Current.Id + " " + iterator.Current.Status.ToString() + " " + iterator.Current.RemotePartyAddress + " " + iterator.Current.HasVideo.ToString() + " " + iterator.Current.XtraHeaders + " " + iterator.Current.ConnectionId.ToString());
                }
                // Clearing the items resets the selection to -1, so this condition only records a
                // lost selection in the debug log.
                if (SelectedSessionIndex != listBoxSessions.SelectedIndex && listBoxSessions.SelectedIndex == -1 && SelectedSessionIndex < p.Count)
                {
                    logger.Debug("this.listBoxSessions.SelectedIndex=" + listBoxSessions.SelectedIndex.ToString() + "   this.SelectedSessionIndex=" + SelectedSessionIndex.ToString());
                }
            }
        }


        // Called from a thread, needs to be re-dispatched
        private void service_SessionStatusChanged(object sender, SessionManagerEventArgs e)
        {
            // When called off the UI thread, the method re-enters itself through a synchronous
            // Dispatcher.Invoke, so the list box is touched only on the dispatcher thread.
            if (!this.Dispatcher.CheckAccess())
            {
                // Call the main thread and stop what we're doing right now
                try
                {
                    OnSessionStatusChangedDelegate ev = new OnSessionStatusChangedDelegate(service_SessionStatusChanged);
                    if (ev != null)
                    {
                        this.Dispatcher.Invoke(ev, sender, e);
                    }
                }
                catch (Exception ex)
                {
                    // Failures in either branch are only logged at debug level and never reach the
                    // service's event source.
                    logger.Debug("2 OnSessionStatusChanged(object sender, Torravan.Sip.Endpoint.EndpointEventArgs e)" + ex.Message);
                }
            }
            else
            {
                try
                {
                    UpdateSessionStatus(e.SessionManager);
                }
                catch (Exception ex)
                {
                    logger.Debug("2 service_SessionStatusChanged(object sender, SessionEventArgs e)" + ex.Message);
                }
            }
        }

        // -----------------------------------
        // Called from a thread, needs to be re-dispatched
        private void service_ConnectionStatusChanged(object sender, ConnectionManagerEventArgs e)
        {
            // Uses the same re-dispatch pattern as service_SessionStatusChanged: a synchronous
            // Invoke back into this method on the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                // Call the main thread and stop what we're doing right now
                try
                {
                    MainWindow.OnConnectionStatusChangedDelegate ev = new MainWindow.OnConnectionStatusChangedDelegate(service_ConnectionStatusChanged);
                    if (ev != null)
                    {
                        this.Dispatcher.Invoke(ev, sender, e);
                    }
                }
                catch (Exception ex)
                {
                    logger.Debug("2 service_ConnectionStatusChanged(object sender, ConnectionManagerEventArgs e)" + ex.Message);
                }
            }
            else
            {
                try
                {
                    ConnectionCollection p = e.ConnectionManager.Connections;
                    // The title lists each connection; for example, two connections give "SIP
                    // Endpoint Application [sip:a -- Opened] [sip:b -- Closed]".
                    StringBuilder sb = new StringBuilder("SIP Endpoint Application");
                    bool connected = false;
                    if (p.Count > 0)
                    {
                        foreach (Connection connection in p)
                        {
                            sb.Append(" [" + connection.Server.OriginalString + " -- " + connection.Status.ToString() + "]");
                            // Each pass overwrites the flag, so it reflects only the last
                            // connection in the collection; for example, [Opened, Closed] yields
                            // false. An empty collection also yields false.
                            connected = connection.Status == ConnectionStatus.Opened;
                        }
                    }

                    Title = sb.ToString();
                    if (_isHttpService)
                    {
                        UpdateSystrayIcon(connected);
                    }
                }
                catch (Exception ex)
                {
                    logger.Debug("2 service_ConnectionStatusChanged(object sender, ConnectionManagerEventArgs e)" + ex.Message);
                }
            }
        }

        // -----------------------------------
        #region ' UpdateApplication '
        // -----------------------------------
        private void RestartSIPEndpoint(Boolean emergency)
        {
            // Relaunches the endpoint before the current process is killed. It uses the update
            // manager for network-deployed installs and otherwise starts the same executable with
            // the same arguments.
            logger.Debug("RestartSIPEndpoint() in");
            // No relaunch happens while running under the debugger hosting process, whose name
            // appears in the command line.
            if (!Environment.CommandLine.Contains("InteractionWorkspaceSIPEndpoint.vshost.exe"))
            {
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                {
                    logger.Info("MainWindow() -- UpdateManage.Restart()");
                    var updateManager = _container.Resolve<IUpdateManager>();
                    updateManager.Restart();
                }
                else
                {
                    String[] args = System.Environment.GetCommandLineArgs();
                    String strargs = "";
                    // Rebuilds the argument string with a trailing space; for example, arguments
                    // ["app.exe", "-a", "b"] give "-a b ".
                    for (int i = 1; i < args.Length; i++)
                        strargs += args[i] + " ";
                    logger.InfoFormat("RestartSIPEndpoint Command:'{0}' Args:'{1}'", args[0], strargs);

                    Process.Start(new ProcessStartInfo(args[0], strargs) { Verb = "runas", UseShellExecute = false });

                }
            }
            logger.Debug("RestartSIPEndpoint() out");

        }

        #region ' KillApplication '
        /// <summary>
        /// Kill the current process
        /// </summary>
        public void KillApplication()
        {
            // Relaunches when in auto-start mode and not upgraded, then kills the process. Every
            // exception is swallowed, so callers get no error back.
            try
            {
                if (_isServiceAutoStart && !ApplicationUpgraded)
                {
                    RestartSIPEndpoint(true);
                }

                Process proc = Process.GetCurrentProcess();
                proc.Kill();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        // -----------------------------------
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The teardown order is service.Close, then Stop for the transport and disposal, then
            // the tray cleanup, then an optional relaunch, and finally a kill of the current
            // process, so this handler never returns to normal shutdown.
            if (service != null)
            {
                service.Close();
            }

            if (logger != null)
            {
                logger.Debug("Window_Closing");
            }

            // Stop runs after service.Close so that the transport and the event handlers are still
            // in place while the service closes.
            Stop();

            if (_isHttpService)
            {
                _notifyIcon.MouseDown -= new MouseEventHandler(_notifyIcon_MouseDown);
                _notifyIcon.Dispose();
                LanguageDictionary.PropertyChanged -= Instance_PropertyChanged;
            }

            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            logger.Debug("Finish");
            try
            {
                // Auto-start is set only in HTTP mode and cleared by Menu_Exit or a failed start,
                // so only an unexpected close relaunches the process.
                if (_isServiceAutoStart && !ApplicationUpgraded)
                {
                    RestartSIPEndpoint(false);
                }

                logger.Debug("Killing");
                Process proc = Process.GetCurrentProcess();
                proc.Kill();
            }
            catch (Exception ex)
            {
                logger.Debug("Killing Exception: " + ex.Message);
            }
        }
        #endregion
        //---------------------------------------------------------------------
        #region StartNamedPipe
        //---------------------------------------------------------------------
        internal bool StartNamedPipe()
        {
            // Opens a WCF host over the service instance. Both contracts share one binding and the
            // relative address user[0]. It returns false and clears auto-start on any failure.
            try
            {
                if (logger != null)
                {
                    logger.Info("MainWindow::StartNamedPipe()");
                }

                Uri baseAddress = new Uri(PIPE_URI + pipeName);

                if (logger != null)
                {
                    logger.Info("Uri Address of the named pipe for communication between IW and IW SIP Endpoint is " + baseAddress.ToString());
                }

                // create the service and add an endpoint
                NetNamedPipeBinding binding = new NetNamedPipeBinding();
                // Both limits are raised to the Int32 maximum so large messages are not rejected
                // by the binding's default sizes.
                binding.MaxBufferSize = Int32.MaxValue;
                binding.MaxReceivedMessageSize = 2147483647;

                Type t = typeof(IServiceSIPEndpoint);
                host = new ServiceHost(service, new Uri[] { baseAddress });
                // user[0] is indexed directly here, so named pipe mode relies on command line
                // parsing having supplied at least one user entry.
                host.AddServiceEndpoint(t, binding, user[0]);

                Type t2 = typeof(IServiceSIPEndpointStreaming);
                host.AddServiceEndpoint(t2, binding, user[0]);

                if (logger != null)
                {
                    logger.Info("Open the named pipe server");
                }

                // Makes faults carry the server's exception details, whether the debug behaviour
                // is already present or has to be added.
                ServiceDebugBehavior stp = host.Description.Behaviors.Find<ServiceDebugBehavior>();
                if (stp == null)
                {
                    host.Description.Behaviors.Add(new ServiceDebugBehavior() { IncludeExceptionDetailInFaults = true });
                }
                else
                {
                    if (!stp.IncludeExceptionDetailInFaults)
                    {
                        stp.IncludeExceptionDetailInFaults = true;
                    }
                }

                host.Open();

                if (logger != null)
                {
                    logger.Info("Named pipe server opened");
                }

                var listener = host.ChannelDispatchers[0].Listener;
                var dispatcher = new System.ServiceModel.Dispatcher.ChannelDispatcher(listener);
                dispatcher.IncludeExceptionDetailInFaults = true;

                if (logger != null)
                {
                    logger.Info("The named pipe is now fully ready to receive some messages from its client (the Interaction Workspace application)");
                }

                return true;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.Error("Exception occurs while starting the named pipe on IW SIP Endpoint side. Exception is " + ex.ToString());
                }

                _isServiceAutoStart = false;
                return false;
            }
        }
        #endregion

        private void StopNamedPipe()
        {
            // Aborts the host when it is not already closed and always resets host to null, so
            // repeated calls from service_WorkspaceCloseChannel and Stop are harmless.
            try
            {
                logger.Info("Try to close the Named Pipe");

                // If we have been opening the named pipe,..
                if (host != null)
                {
                    logger.InfoFormat("The state of the Named Pipe is {0}", host.State.ToString());
                    // and that the named pipe is not closed,..
                    if (host.State != CommunicationState.Closed)
                    {
                        logger.Info("Named pipe is not closed. Close it now");
                        // Close it (without blocking)
                        host.Abort();

                        logger.Info("Named Pipe is now closed");
                    }

                    // Set the value to null to indicate that we haven't opened it
                    host = null;
                }
                else
                {
                    logger.Info("Named pipe is already null");
                }
            }
            catch (CommunicationObjectFaultedException ex)
            {
                logger.Error("CommunicationObjectFaultedException occurs while stopping the named pipe on IW SIP Endpoint side. Exception is " + ex.ToString());
            }
            catch (TimeoutException ex)
            {
                logger.Error("TimeoutException occurs while stopping the named pipe on IW SIP Endpoint side. Exception is " + ex.ToString());
            }
        }

        //---------------------------------------------------------------------
        internal void Stop()
        {
            // Serializes teardown so the transport stop and the service disposal do not interleave
            // if called from two threads.
            lock (this)
            {
                logger.Info("MainWindow::Stop()");

                if (_isHttpService)
                {
                    StopHttpServer();
                }
                else
                {
                    StopNamedPipe();
                }

                try
                {
                    logger.Info("Try to dispose the SIP Endpoint SDK");

                    // The handlers are detached before Dispose so that events raised during
                    // disposal no longer reach the window.
                    if (service != null)
                    {
                        service.WorkspaceHttpDisconnected -= new EventHandler(service_WorkspaceHttpDisconnected);
                        service.ConnectionStatusChanged -= new EventHandler<ConnectionManagerEventArgs>(service_ConnectionStatusChanged);
                        service.VideoStatusChanged -= new EventHandler(service_VideoStatusChanged);
                        service.SessionStatusChanged -= new EventHandler<SessionManagerEventArgs>(service_SessionStatusChanged);
                        service.ClientDisconnected -= new EventHandler(service_ClientDisconnected);
                        service.WorkspaceCloseChannel -= new EventHandler(service_WorkspaceCloseChannel);

                        service.Dispose();
                        service = null;

                        logger.Info("SIP Endpoint SDK disposed");
                    }
                    else
                    {
                        logger.Info("SIP Endpoint SDK service is already null");
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Exception occurs while disposing the service. Exception is " + ex.ToString());
                }

                logger.Info("SIP Endpoint stopped");
            }
        }

        /// <summary>
        /// Resolves the REST server from the container, initializes it with the service, protocol
        /// and port, then starts it. Any failure clears auto-start so the following Close does not
        /// relaunch.
        /// </summary>
        private bool StartHttpServer()
        {
            try
            {
                if (logger != null)
                {
                    logger.Info("MainWindow::StartHttpServer()");
                }

                // The cast succeeds in HTTP mode, because OnSourceInitialized creates an
                // HttpServiceSIPEndpoint whenever _isHttpService is true.
                IHttpServiceSIPEndpoint httpService = service as HttpServiceSIPEndpoint;

                _httpServer = _container.Resolve<IHTTPRestServer>();

                if (!_httpServer.Initialize(httpService, _httpProtocol, _httpServerPort))
                {
                    _isServiceAutoStart = false;
                    return false;
                }

                if (logger != null)
                {
                    logger.Info("Open the Http server");
                }

                _httpServer.Start();

                // Start can return without the server running, for example when the port is taken,
                // so the Started flag is checked and the user is told.
                if (!_httpServer.Started)
                {
                    _isServiceAutoStart = false;
                    System.Windows.MessageBox.Show(string.Format("Unable to start {0}:\n{1}",
                        _title,
                        "An instance of Workspace SIP Endpoint might already be running on your machine, or another application is using the port. If Workspace SIP Endpoint is not running, contact your administrator."),
                        _title);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.Error("StartHttpServer() -- Exception: " + ex.ToString());
                }

                _isServiceAutoStart = false;
                return false;
            }
        }

        private void StopHttpServer()
        {
            try
            {
                logger.Info("Try to close the Http Server");

                // Stops and disposes the server, then nulls it, so a second call only logs that it
                // is already null.
                if (_httpServer != null)
                {
                    logger.Info("Http Server is not closed. Close it now");
                    _httpServer.Stop();
                    _httpServer.Dispose();
                    _httpServer = null;

                    logger.Info("Http Server is now closed");
                }
                else
                {
                    logger.Info("Http Server is already null");
                }
            }
            catch (CommunicationObjectFaultedException ex)
            {
                logger.Error("CommunicationObjectFaultedException occurs while stopping the Http Server on IW SIP Endpoint side. Exception is " + ex.ToString());
            }
            catch (TimeoutException ex)
            {
                logger.Error("TimeoutException occurs while stopping the Http Server on IW SIP Endpoint side. Exception is " + ex.ToString());
            }
        }

        //---------------------------------------------------------------------
        [System.Security.Permissions.SecurityPermission(
                System.Security.Permissions.SecurityAction.LinkDemand,
                Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr ret = (IntPtr)0;
            const int WM_DEVICECHANGE = 0x0219;

            // Forwards WM_DEVICECHANGE messages whose wParam is 7 to the service while one exists.
            // Returning zero without setting handled leaves default processing in place.
            if (msg == WM_DEVICECHANGE && wParam.ToInt32() == 7 && service != null)
            {
                service.DeviceChangeDetected(wParam, lParam);
            }

            return ret;
        }

        // -----------------------------------
        private void service_ClientDisconnected(object sender, EventArgs e)
        {
            // May be raised off the UI thread, so Close is queued on the dispatcher without
            // waiting; Close then runs Window_Closing and ends the process.
            this.Dispatcher.BeginInvoke(new CloseApplication(this.Close));
        }
        //---------------------------------------------------------------------
        private void service_WorkspaceCloseChannel(object sender, EventArgs e)
        {
            // Stops only the transport; the service stays alive until Stop or window closing
            // disposes it.
            logger.Info("MainWindow::service_WorkspaceCloseChannel()");
            try
            {
                if (_isHttpService)
                {
                    StopHttpServer();
                }
                else
                {
                    StopNamedPipe();
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception occurs while closing the workspace channel. Exception is " + ex.ToString());
            }

            logger.Info("Channel closed");
        }
        //---------------------------------------------------------------------
        private void service_WorkspaceHttpDisconnected(object sender, EventArgs e)
        {
            // Restarts the same REST server instance after the workspace drops its HTTP
            // connection; _httpServer is only set in HTTP mode.
            _httpServer.Start();
        }
        //---------------------------------------------------------------------
        private IRootLogger InitLogger()
        {
            // Builds a configuration from the current log fields and creates the root logger named
            // "Application".
            LogConfiguration config = CreateLogConfiguration();
            return LoggerFactory.CreateRootLogger("Application", config);
        }
        //---------------------------------------------------------------------
        public void UpdateRootLogger(string directory, string level, string expire, string segment)
        {
            logger.DebugFormat("UpdateRootLogger(directory:'{0}', level:'{1}', expire:'{2}', segment:'{3}')", directory, level, expire, segment);
            // Comparisons ignore case, so only a real change in any of the four values closes the
            // logger and reapplies a new configuration.
            if (string.Compare(logDirectory, directory, true) == 0 &&
                string.Compare(logLevel, level, true) == 0 &&
                string.Compare(logExpiration, expire, true) == 0 &&
                string.Compare(logSegment, segment, true) == 0)
            {
                return;
            }

            logDirectory = directory;
            logLevel = level;
            logExpiration = expire;
            logSegment = segment;

            LogConfiguration config = CreateLogConfiguration();
            // The logger is closed before the new configuration is applied, and the fields are
            // updated first, because CreateLogConfiguration reads them.
            logger.Close();
            logger.ApplyConfiguration(config);

            logger.DebugFormat("UpdateRootLogger() -- New Configuration Applyed -- directory:'{0}', level:'{1}', expire:'{2}', segment:'{3}'", directory, level, expire, segment);
        }
        //---------------------------------------------------------------------
        private LogConfiguration CreateLogConfiguration()
        {
            LogConfiguration config = new LogConfiguration();
            // Trace output is always enabled at full verbosity. A file target is added only when a
            // log directory is set and the level is not None.
            config.Verbose = ConvertLogVerbose(logLevel);

            config.Targets.Trace.IsEnabled = true;
            config.Targets.Trace.Verbose = VerboseLevel.All;
            config.ApplicationName = "InteractionWorkspaceSIPEndpoint.exe";

            if (!string.IsNullOrEmpty(logDirectory) && config.Verbose != VerboseLevel.None)
            {
                // For example, directory "C:\logs" and user[0] "u1" give the base name
                // "C:\logs\IWSIPEndpoint_u1".
                string fileName = logDirectory + "\\IWSIPEndpoint_" + user[0];
                IFileConfiguration fileConfig = new FileConfiguration(true, config.Verbose, fileName);

                // A null result from either converter leaves the file configuration's own
                // expiration or segmentation setting in place.
                ExpirationConfiguration exp = ConverLogExpire(logExpiration);
                if (exp != null)
                {
                    fileConfig.Expiration = exp;
                }

                SegmentationConfiguration seg = ConverLogSegement(logSegment);
                if (seg != null)
                {
                    fileConfig.Segmentation = seg;
                }

                fileConfig.MessageHeaderFormat = MessageHeaderFormat.Short;
                config.Targets.Files.Add(fileConfig);
            }

            return config;
        }
        //---------------------------------------------------------------------
        private static ExpirationConfiguration ConverLogExpire(string str)
        {
            // "0" turns expiration off, a number such as "10" keeps that many files, and
            // non-numeric or null text returns null.
            int fileCount = 0;
            if (int.TryParse(str, out fileCount))
            {
                if (fileCount == 0)
                {
                    return new ExpirationConfiguration(ExpirationStrategy.Off, 0);
                }
                else
                {
                    return new ExpirationConfiguration(ExpirationStrategy.NumberOfFiles, fileCount);
                }
            }
            return null;

        }
        //---------------------------------------------------------------------
        private static SegmentationConfiguration ConverLogSegement(string str)
        {
            // Strips a "kb" or "mb" unit in any case and parses the rest; for example, "512 KB"
            // gives SizeKB 512, "5" gives SizeMB 5, and "big" gives null.
            int size = 0;
            string unit = "MB";

            str = str.Trim();
            string lowerStr = str.ToLowerInvariant();
            if (lowerStr.IndexOf("kb") != -1)
            {
                unit = "KB";
                lowerStr = lowerStr.Replace("kb", "");
                lowerStr = lowerStr.Trim();
            }
            else if (lowerStr.IndexOf("mb") != -1)
            {
                unit = "MB";
                lowerStr = lowerStr.Replace("mb", "");
                lowerStr = lowerStr.Trim();
            }
            if (int.TryParse(lowerStr, out size))
            {
                if (unit == "KB")
                {
                    return new SegmentationConfiguration(SegmentationStrategy.SizeKB, size);
                }
                else
                {
                    return new SegmentationConfiguration(SegmentationStrategy.SizeMB, size);
                }
            }
            return null;
        }
        //---------------------------------------------------------------------
        private static VerboseLevel ConvertLogVerbose(string str)
        {
            // Matching ignores case and surrounding spaces. Null, empty and unknown values all map
            // to Standard.
            if (string.IsNullOrEmpty(str))
            {
                return VerboseLevel.Standard;
            }

            switch (str.ToLower().Trim())
            {
                case "all": return VerboseLevel.All;
                case "debug": return VerboseLevel.Debug;
                case "trace": return VerboseLevel.Trace;
                case "interaction": return VerboseLevel.Interaction;
                case "standard": return VerboseLevel.Standard;
                case "alarm": return VerboseLevel.Alarm;
                case "none": return VerboseLevel.None;
                default: return VerboseLevel.Standard;
            }
        }

        private void buttonDial_Click(object sender, RoutedEventArgs e)
        {
            logger.Debug("1 buttonDial_Click(object sender, EventArgs e)");
            // Dials with an empty caller identifier; the second argument is false here and true in
            // buttonDialVideo_Click.
            String CID = string.Empty;
            service.VoiceDial(textBoxDestination.Text, false, CID);
        }

        private void buttonDialVideo_Click(object sender, RoutedEventArgs e)
        {
            logger.Debug("1 buttonDial_Click(object sender, EventArgs e)");
            String CID = string.Empty;
            service.VoiceDial(textBoxDestination.Text, true, CID);
        }

        private void buttonAnswer_Click(object sender, RoutedEventArgs e)
        {
            logger.Debug("1 buttonAnswer_Click(object sender, EventArgs e)");
            // The selected row index equals the session's position in the list built by
            // UpdateSessionStatus, and the service takes that index.
            if (this.listBoxSessions.SelectedIndex != -1)
            {
                service.VoiceAnswer(listBoxSessions.SelectedIndex);
            }
        }

        private void buttonHangup_Click(object sender, RoutedEventArgs e)
        {
            logger.Debug("1 buttonHangup_Click(object sender, EventArgs e)");
            if (this.listBoxSessions.SelectedIndex != -1)
            {
                service.VoiceHangup(this.listBoxSessions.SelectedIndex);
            }
        }

        private void buttonHoldRetrieve_Click(object sender, RoutedEventArgs e)
        {
            logger.Debug("1 buttonHoldRetrieve_Click(object sender, EventArgs e)");
            if (this.listBoxSessions.SelectedIndex != -1)
            {
                // The button caption doubles as the hold state: "Hold" holds the call and switches
                // the caption to "Retrieve", while any other caption retrieves it.
                string strButtonText = buttonHoldRetrieve.Content as string;

                if (strButtonText == "Hold")
                {
                    service.VoiceHoldCall(this.listBoxSessions.SelectedIndex);
                    buttonHoldRetrieve.Content = "Retrieve";
                }
                else
                {
                    service.VoiceRetrieveCall(this.listBoxSessions.SelectedIndex);
                    buttonHoldRetrieve.Content = "Hold";
                }
            }
        }

        private void buttonStartStopVideo_Click(object sender, RoutedEventArgs e)
        {
            // Only the caption chooses the action; the caption itself changes later, when
            // service_VideoStatusChanged reacts to the new video status.
            string strButtonText = buttonStartStopVideo.Content as string;
            if (strButtonText == "Start Video")
                service.StartVideo();
            else
                service.StopVideo(false, true);
        }

        public string ExitMenuHeader
        {
            get
            {
                // Uses the same translation key as Instance_PropertyChanged, with "Exit..." as the
                // fallback.
                return LanguageDictionary.Translate("SIPEndpoint.MenuItemExit", "Header", "Exit...");
            }
        }

        private void Menu_Exit(object sender, RoutedEventArgs e)
        {
            // Clearing auto-start first means Window_Closing ends the process without relaunching
            // it.
            _isServiceAutoStart = false;
            this.Close();
        }

        private void service_VideoStatusChanged(object sender, EventArgs e)
        {
            // Unlike the session and connection handlers, an exception during the re-dispatch is
            // not caught here.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new System.EventHandler(service_VideoStatusChanged), sender, e);
            }
            else
            {
                VIDEO_STATUS vdoStatus = service.VideoStatus;

                // Statuses not listed in the switch leave the button as it was.
                switch (vdoStatus)
                {
                    case VIDEO_STATUS.VIDEO_DISABLED:
                    case VIDEO_STATUS.VIDEO_NO_CAMERA:
                        this.buttonStartStopVideo.IsEnabled = false;
                        break;
                    case VIDEO_STATUS.VIDEO_STARTED:
                    case VIDEO_STATUS.VIDEO_MUTED:
                        this.buttonStartStopVideo.IsEnabled = true;
                        this.buttonStartStopVideo.Content = "Stop Video";
                        break;
                    case VIDEO_STATUS.VIDEO_STOPPED:
                    case VIDEO_STATUS.VIDEO_NO_VIDEO:
                        this.buttonStartStopVideo.IsEnabled = true;
                        this.buttonStartStopVideo.Content = "Start Video";
                        break;
                }
            }
        }

        private void RefreshThemes()
        {
            // Rebuilds the theme collection from the module manager's theme elements and applies
            // the theme named "Default" when it is defined.
            string themeName = "Default";

            var moduleManager = _container.Resolve<IModuleManager>();
            ThemeElement[] themes = moduleManager.GetThemes();
            themeManager.Reset();
            if (themes != null)
            {
                if (themes.Count() > 0)
                {
                    foreach (ThemeElement themeElement in themes)
                    {
                        // A theme that fails to build is logged and skipped, so the other themes
                        // are still added.
                        try
                        {
                            Theme newTheme = new Theme()
                            {
                                Name = themeElement.Name,
                                IsHighContrast = themeElement.IsHighContrast,
                                DisplayNameKey = themeElement.DisplayNameKey,
                                Family = themeElement.Family,
                                SourceDictionaries =
                                    new List<ResourceDictionary>()
                                    {
                                        new ResourceDictionary
                                            {
                                                Source = new Uri(themeElement.MainResourceDictionary, UriKind.Relative)
                                            }
                                    },
                                XmlDictionaries = new List<string>()
                            };


                            foreach (XmlDictionaryElement xmlDictionary in themeElement.XmlDictionaries)
                            {
                                newTheme.XmlDictionaries.Add(xmlDictionary.Path);
                            }

                            foreach (ExtensionResourceDictionary resourceDictionary in themeElement.ExtensionResourceDictionaries)
                            {
                                newTheme.SourceDictionaries.Add(new ResourceDictionary { Source = new Uri(resourceDictionary.Path, UriKind.Relative) });
                            }

                            if (logger.IsInfoEnabled)
                            {
                                logger.InfoFormat("[Theme] Add theme {0}:{1}", themeElement.Name, themeElement.ToString());
                            }
                            themeManager.ThemeCollection.Add(newTheme);

                            if (newTheme.Name == themeName)
                            {
                                themeManager.ChangeTheme(themeName);
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error("[Theme] Impossible to create theme '" + themeElement.Name + "' Exception", ex);
                        }
                    }
                }
                else
                {
                    logger.ErrorFormat("[Theme] 'gui.themes' is empty");
                }
            }
            else
            {
                logger.ErrorFormat("[Theme] No definition for themes");
            }

            //if only one theme is defined in config, force to use like default
            if (themeManager.ThemeCollection.Count == 1)
            {
                themeManager.ChangeTheme(themeManager.ThemeCollection[0]);

                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("[Theme] Apply the unique theme {0}", themeManager.CurrentTheme.Name);
                }
            }
        }

        private void ButtonDefault_Click(object sender, RoutedEventArgs e)
        {
            // The theme buttons switch by fixed names that must match theme names from the
            // configuration.
            themeManager.ChangeTheme("Default");
        }

        private void ButtonBlue_Click(object sender, RoutedEventArgs e)
        {
            themeManager.ChangeTheme("Blue");
        }

        private void ButtonRoyale_Click(object sender, RoutedEventArgs e)
        {
            themeManager.ChangeTheme("Royale");
        }

        private void ButtonFancy_Click(object sender, RoutedEventArgs e)
        {
            themeManager.ChangeTheme("Fancy");
        }

        private void ButtonHighContrast_Click(object sender, RoutedEventArgs e)
        {
            themeManager.ChangeTheme("HighContrast");
        }

        private void ButtonGC_Click(object sender, RoutedEventArgs e)
        {
            // Forces a full garbage collection on demand.
            System.GC.Collect();
        }
    }
}
