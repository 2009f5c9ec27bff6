/*
 * Watches for the preferred configuration server to accept TCP connections again and raises
 * ServerAvailable when it does. Init stores the URLs once, then starts monitoring if a start was
 * postponed, or if the current site is not the preferred one and automatic switchover back is
 * enabled. Monitor arms a one-shot timer through CheckPref. On each tick CheckForPref moves onto
 * the UI dispatcher thread and probes one address with ScanPort. It then either raises the event
 * and stops through Pause, or re-arms the timer. Monitor, Pause and the timer callback share the
 * timer and the isMonitoring flag.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Torravan.Desktop.Modules.Core.DisasterRecovery
{
    using System.Windows;
    using System.Windows.Threading;

    using Torravan.Desktop.Modules.Core;
    using Torravan.Platform.Commons.Logging;

    using Microsoft.Practices.Unity;

    /// <summary>
    /// this class does check for preferred availability.
    /// While being in DR server check preferred availability
    /// using socket scan technique.
    /// </summary>
    internal class CfgDisasterRecoveryPrefCheck : ICfgDisasterRecoveryPrefCheck
    {
        /// <summary>
        /// ping server timer.
        /// </summary>
        System.Threading.Timer pingTimer;

        /// <summary>
        /// Raised on the dispatcher thread with a ConnectedEventArgs holding whichever of URL or
        /// BackupURL answered the probe; monitoring is paused right after.
        /// </summary>
        public event EventHandler ServerAvailable;

        /// <summary>
        /// Resolved from the container in Init; only its IsPeferred flag is read, to decide whether
        /// monitoring starts at once.
        /// </summary>
        private ICfgDisasterRecovery DisasterRecovery;
        
        private IUnityContainer container;
        
        /// <summary>
        /// logger.
        /// </summary>
        private ILogger log;

        /// <summary>
        /// Primary address of the preferred server; its Host and Port are probed, so Init must have
        /// set it before Monitor runs.
        /// </summary>
        public Uri URL { get; set; }

        /// <summary>
        /// Optional second address; when null, every probe targets URL.
        /// </summary>
        public Uri BackupURL { get; set; }

        private string mainAppName;

        /// <summary>
        /// Set once by Init; later Init calls return immediately, and Monitor does nothing but
        /// record a postponed start until this is true.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// True between Monitor starting the probe loop and Pause stopping it, so a second Monitor
        /// call does not arm another loop.
        /// </summary>
        private bool isMonitoring;

        /// <summary>
        /// Records a Monitor request made before Init, which Init then honours by starting Monitor
        /// itself.
        /// </summary>
        private bool postponedStartMonitor;

        public bool PostponedStartMonitor
        {
            get
            {
                return this.postponedStartMonitor;
            }

            set
            {
                postponedStartMonitor = value;
            }
        }

        public CfgDisasterRecoveryPrefCheck(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.postponedStartMonitor = false;
            
            this.log = log.CreateChildLogger("DRPreferred Check");
            
            this.log.Debug("CfgDisasterRecoveryPrefCheck");
        }
        
        private Uri connectedURI;
        /// <summary>
        /// Tracks which address the last probe used. It starts true, so with a backup set the first
        /// probe goes to the backup, and then probes alternate between backup and primary.
        /// </summary>
        private bool isCurrentlyPrimary = true;

        /// <summary>
        /// Values that are null or empty leave the matching Uri property unset; a non-empty value
        /// that is not a valid absolute URI makes the Uri constructor throw.
        /// </summary>
        public void Init(string URL, string BackupURL)
        {
            if (initialized)
            {
                return;
            }

            if (!string.IsNullOrEmpty(URL))
            {
                this.URL = new Uri(URL);
            }

            if (!string.IsNullOrEmpty(BackupURL))
            {
                this.BackupURL = new Uri(BackupURL);
            }

            DisasterRecovery = container.Resolve<ICfgDisasterRecovery>();
            initialized = true;

            // Starts at once either because Monitor was already requested or because the client is
            // running off its preferred site and should switch back automatically.
            if (postponedStartMonitor || (!DisasterRecovery.IsPeferred && CoreOptions.Default.DisasterRecoveryCfgAutoSwitchoverBack == true)) 
            {
                postponedStartMonitor = false;
                Monitor();
            }
        }
        
        /// <summary>
        /// Starts the probe loop only after Init and only once; in any other case it marks the
        /// start as postponed.
        /// </summary>
        public void Monitor()
        {
            if (initialized && !isMonitoring)
            {
                isMonitoring = true;
                log.DebugFormat("Disaster Recovery: Cfg starting monitor preferred URL '{0}' for avialability", this.URL.ToString());
                CheckPref(null);
            }
            else
            {
                postponedStartMonitor = true;
            }
        }


        /// <summary>
        /// Disposes the timer and clears it, so the next CheckPref creates a fresh one.
        /// </summary>
        public void Pause()
        {
            pingTimer.Dispose();
            pingTimer = null;
            isMonitoring = false;
        }

        /// <summary>
        /// Check preferred location.
        /// </summary>
        private void CheckPref(object state)
        {
            if (this.pingTimer == null)
            {
                // Created without a due time, so it does not fire until Change is called below.
                this.pingTimer = new System.Threading.Timer(this.CheckForPref);
            }
            
            log.DebugFormat(
                "[DisasterRecovery]Timer is set in {0} Seconds for {1}",
                CoreOptions.Default.DisasterRecoveryTimeout,
                "CheckPreferred CSProxy avialability");
            
            // The option is in seconds; for example 30 gives 30000 ms. A period of 0 makes the
            // timer fire once, so each failed probe must re-arm it.
            this.pingTimer.Change(CoreOptions.Default.DisasterRecoveryTimeout * 1000, 0);
        }

        /// <summary>
        /// Scan port for being avialable.
        /// </summary>
        /// <param name="host">host name</param>
        /// <param name="port">port number</param>
        /// <returns> the result</returns>
        private bool ScanPort(string host, int port) 
        {
            const int WSAECONNREFUSED = 10061;
            var hostName = host;
            var portNumber = port;

            Socket s = null;
            try 
            {
                // Only the first resolved address is tried. A name that does not resolve throws a
                // SocketException, which is handled below as a failed probe.
                var ipAddr = Dns.GetHostAddresses(hostName)[0];
                // The socket uses the address family of the resolved address.
                s = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                s.Connect(ipAddr, portNumber);
                // Connect blocks until the connection succeeds or throws, so a connected socket
                // means the port accepts connections.
                if (s.Connected) 
                {
                    this.log.DebugFormat("Ping Preferred {0}:{1} succeed ...", hostName, portNumber);
                    s.Close();
                    s.Dispose();
                    s = null;
                    return true;
                }
            } 
            catch (SocketException ex) 
            {
                // Connection refused, the usual answer from a reachable host with nothing
                // listening, is logged without its error number; any other socket error includes
                // it.
                if (ex.ErrorCode == WSAECONNREFUSED) 
                {
                    this.log.DebugFormat("[DisasterRecovery]Ping Preferred {0}:{1} failed ...", hostName, portNumber);
                } 
                else 
                {
                    this.log.DebugFormat(
                        "[DisasterRecovery]Ping Preferred {0}:{1} failed errno {2} ...", hostName, portNumber, ex.ErrorCode);
                }
            } 
            finally 
            {
                if (s != null) 
                {
                    s.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// Check For Preferred Site.
        /// </summary>
        /// <param name="haPosition">
        /// </param>
        private void CheckForPref(object haPosition)
        {
            // Timer callbacks run on a thread-pool thread, so the call is re-posted to the UI
            // dispatcher at Send priority, and the probe and the event run there.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Send, new CheckForPrefDelegate(CheckForPref), haPosition);
                return;
            }

            var host = this.URL.Host;
            var port = this.URL.Port;
            if (this.isCurrentlyPrimary)
            {
                if (this.BackupURL != null)
                {
                    host = this.BackupURL.Host;
                    port = this.BackupURL.Port;
                    this.isCurrentlyPrimary = false;
                }
            }
            else
            {
                // Flipping back here makes this round probe URL, after the previous round probed
                // the backup.
                this.isCurrentlyPrimary = true;
            }

            bool available = this.ScanPort(host, port);
            if (available)
            {
                // isCurrentlyPrimary tells which URL was just probed, so the test picks that URL.
                ConnectedEventArgs Args = new ConnectedEventArgs(this.isCurrentlyPrimary ? URL : this.BackupURL);
                this.log.DebugFormat(
                    "[DisasterRecovery] Rise Event 'Preferred Cfg Server is available' Position in HA Pair is '{0}'",
                    this.isCurrentlyPrimary ? "Primary" : "Backup");

                if (ServerAvailable != null)
                {
                    ServerAvailable(this, Args);
                }

                Pause();
            }
            else
            {
                this.log.DebugFormat(
                    "[DisasterRecovery]Preferred location is not available Position in HA Pair is '{0} waiting...'",
                    this.isCurrentlyPrimary ? "Primary" : "Backup");

                // Re-arms the one-shot timer, so probing repeats every timeout period until one
                // address answers.
                this.CheckPref(null);
            }
        }

        /// <summary>
        /// Lets CheckForPref be queued on the dispatcher with its state argument.
        /// </summary>
        private delegate void CheckForPrefDelegate(object haPosition);
    }

    /// <summary>
    /// Carries the address that answered the availability probe.
    /// </summary>
    public class ConnectedEventArgs : EventArgs
    {
        public Uri ConnectedURL { get; private set; }

        public ConnectedEventArgs(Uri URL)
        {
            ConnectedURL = URL;
        }
    }
}
