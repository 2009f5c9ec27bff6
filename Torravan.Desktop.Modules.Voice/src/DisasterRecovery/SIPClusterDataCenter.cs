/*
 * Represents one data center of a SIP cluster. It resolves the configured host name to a list of
 * addresses, keeps a cursor over them, and hands out tcp URIs built from the current address and
 * port. Initialize must run first, because it creates the address list, registers a client channel
 * with the channel manager and wires up the connection checker, whose Available and NotAvailable
 * events this object raises again. GetNextUri walks the cursor, SetCurrentUri moves it to a given
 * address or stores an outside URI, and RefreshDNS rebuilds the list and the cursor together.
 * Release removes the subscriptions and the channel registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Text.RegularExpressions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.Commons.Logging;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
    public class SIPClusterDataCenter : ISIPClusterDataCenter    
    {                
        //SIP Cluster's events        
        public event EventHandler<SIPClusterEventArgs> ConnectionAvailable;
        public event EventHandler<SIPClusterEventArgs> ConnectionNotAvailable;

        private readonly ILogger log;
        private readonly IUnityContainer container;

        /// <summary>
        /// PortConfigured is set once by Initialize. CurrentPort starts equal to it and takes the
        /// port of a URI accepted by SetCurrentUri. It falls back to PortConfigured in GetNextUri
        /// and SetFQDNReconnect.
        /// </summary>
        private string PortConfigured;
        private string CurrentPort;
        public IMediaVoice mediaVoice { get; set; }        
        public Uri ConnectionUri { get; set; }
        public int Priority { get; set; }
        
        private ISIPClusterCheckConnection pingConnection;        
        private readonly IChannelManager channelManager;        
        private IClientChannel channel;        
        /// <summary>
        /// When externalUri is non-null it takes precedence over the address cursor in
        /// GetCurrentUri. SetCurrentUri sets it for hosts outside the resolved list, and
        /// GetNextUri, RefreshDNS or a SetCurrentUri call that matches a known address clear it.
        /// </summary>
        private string externalUri;
        
        public ISIPClusterDisasterRecovery Parent { get; set; }
        public CfgApplication SIPServer { get; set; }

        public IClientChannel Channel
        {
            get { return channel; }
            set { channel = value; }
        }
        public bool IsInProgress
        {
            get
            {                
                return pingConnection.IsActive;
            }
            // The setter ignores the assigned value: any assignment, true or false, deactivates
            // the connection checker and closes Channel. A channel must therefore already be
            // assigned.
            set
            {
                pingConnection.IsActive = false;
                Channel.Close();
            }
        }

        public string GeoLocation { get; set; }

        public string ActualGeoLocation { get; set; }

        public bool IsPreferred { get; set; }

        public bool IsValid { get; set; }
        public string DN { get; set; }
        /// <summary>
        /// Reads the resolved list, so it is usable only after Initialize has created A_query. An
        /// empty resolution makes it false.
        /// </summary>
        public bool HasIPs { get { return A_query.Count > 0; } }
        /// <summary>
        /// A_query holds the addresses of the last resolution that did not invalidate the data
        /// center. ip_enumerator is the cursor over it and is rebuilt after every change, because a
        /// List enumerator throws once its list has been modified.
        /// </summary>
        private List<IPAddress> A_query{get;set;}
        private IEnumerator<IPAddress> ip_enumerator{get;set;}

        #region local events
        public string GetCurrentUri()
        {
            if (externalUri != null)
            {
                return externalUri;
            }
            // Current is null both before the first MoveNext and after the cursor has passed the
            // last address, so either case restarts at the first address. For example, right after
            // GetNextUri has wrapped and reset, this returns the first address with CurrentPort.
            if (ip_enumerator.Current == null)
            {
                ip_enumerator.Reset();
                ip_enumerator.MoveNext();
                if (ip_enumerator.Current == null)
                {
                    // An empty list yields a placeholder host name, so callers get a string rather
                    // than null.
                    log.DebugFormat("[Cluster]GetCurrentUri Is NULL!!! fake provided");
                    return "tcp://HostCannotBeResolved:" + CurrentPort;
                }
            }
            return string.Format("tcp://{0}:{1}", ip_enumerator.Current.ToString(), CurrentPort);
        }
        /// <summary>
        /// A host name is resolved again. The first resolved address that is also in the known list
        /// replaces the host, and the URI's port is kept. If the resulting address is in the known
        /// list, its port becomes current and the cursor is left on that address. Otherwise the
        /// whole string is kept as an external URI until GetNextUri, RefreshDNS or a known address
        /// clears it. Any non-null input returns true.
        /// </summary>
        public bool SetCurrentUri(string uri)
        {
            if (uri == null)
            {
                return false;
            }
            // The Uri constructor throws on a malformed string, so only null is rejected by
            // returning false.
            Uri tUri = new Uri(uri);
            // The pattern is unanchored and only looks for four dotted groups of one to three
            // digits anywhere in the host. Any host containing such a sequence skips the DNS
            // lookup.
            Regex ValidIpAddressRegex = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
            Match match = ValidIpAddressRegex.Match(tUri.Host.ToString());
                
            if (!match.Success)
            { 
                //resfresh DNS
                // A name that cannot be resolved matches no known address, so it is kept as is.
                IPAddress[] A_new;
                try { A_new = Dns.GetHostAddresses(tUri.Host.ToString()); }
                catch (System.Net.Sockets.SocketException) { A_new = new IPAddress[0]; }
                foreach (IPAddress ip in A_new)
                {
                    if (A_query.Contains(ip))
                    {
                        Uri new_Uri = new System.Uri(
                        string.Format("tcp://{0}:{1}",ip.ToString(),tUri.Port.ToString()));
                        log.DebugFormat("[Cluster] IPaddress {0} found in DataCenter {1} for hostname {2}, accepted as {3}", tUri.Host, GeoLocation, tUri.Host.ToString(), new_Uri.ToString());
                        tUri = new_Uri;
                        break;
                    }
                }
            }
            // check does new IP in A_Query ?
            foreach (IPAddress ip in A_query)
            { 
                // Addresses are compared to the host by their string form. On a match, the cursor
                // is reset and advanced until it sits on that address, so the next GetNextUri
                // continues from the entry after it.
                if(ip.ToString() == tUri.Host)
                {
                    ip_enumerator.Reset();
                    while (ip_enumerator.MoveNext())
                    {
                        IPAddress ip_query = ip_enumerator.Current;
                        if (ip_query.ToString() == tUri.Host.ToString())
                        {
                            CurrentPort = tUri.Port.ToString();                        
                            log.DebugFormat("[Cluster] Current URI si set to  {0} in Datacenter {1}, used as is", tUri.ToString(), GeoLocation);
                            externalUri = null;
                            return true;
                        }
                    }
                }
            }            
            //keep as is
            externalUri = uri;
            log.DebugFormat("[Cluster] IPaddress {0} not found in Datacenter {1}, Uri Set to External location {2}", tUri.Host, GeoLocation, uri);
            return true;
        }
        /// <summary>
        /// Advances the cursor and returns the URI for the next address with the configured port.
        /// After Initialize the cursor already sits on the first address. With two resolved
        /// addresses, the first call returns the second address, the next call returns false and
        /// resets, and the call after that returns the first address again.
        /// </summary>
        public bool GetNextUri(out string uri)
        {
            /* 
             *  set next ip in sequence   
             */
            externalUri = null;
            // When no cursor exists yet, uri is set to empty rather than null.
            if (ip_enumerator == null)
            {
                uri = "";
                log.DebugFormat("[Cluster]GetNextUri(out uri)== false (ip_enumerator is null)");
                return false;
            }
            // Any port taken over by SetCurrentUri is dropped here, so walked addresses use the
            // configured port.
            CurrentPort = PortConfigured;                            
            if (ip_enumerator.MoveNext())
            {
                uri = string.Format("tcp://{0}:{1}", ip_enumerator.Current.ToString(), CurrentPort);
                log.DebugFormat("[Cluster]GetNextUri(out {0})", uri);
                return true;
            }
            else 
            {
                // return to the beginning of list
                ip_enumerator.Reset();
                // Resetting at the end makes the walk circular: false marks the wrap-around, and
                // the following call starts at the first address.
                uri = "";
                log.DebugFormat("[Cluster]GetNextUri(out uri)== false (out of loop)");
                return false;
            }                        
        }

        /// <summary>
        /// Resolves the host of ConnectionUri and rebuilds A_query and its cursor from the result.
        /// A failure that marks the data center invalid leaves the old list and cursor untouched.
        /// </summary>
        private void RefreshDNS()
        { 
            System.Net.IPAddress[] tips = null; ;
            try
            {
                tips = Dns.GetHostAddresses(ConnectionUri.DnsSafeHost);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // The requested name is valid, but no data of the requested type was found.
                const int WSANO_DATA = 11004;                           
                
                // A name that exists but has no records only logs a warning and continues with no
                // addresses. That empties A_query, so HasIPs becomes false. Any other socket error
                // marks the data center invalid and returns, keeping the previous addresses.
                switch(e.ErrorCode)
                {
                        case WSANO_DATA:                            
                        log.Warn("DNS validated FQDN - its OK, But there is no resolution at this time");                            
                        break;                    
                      default:     
                        log.Error("[Cluster]:' Datacenter at location:" + GeoLocation + "'  FQDN:'" + ConnectionUri.DnsSafeHost + "' Invalidated");
                        log.Error("Initialize Location:'" + GeoLocation + "'  FQDN:'" + ConnectionUri.DnsSafeHost + "'Exception", e);
                        IsValid = false;
                    return;                    
                }               
                            
            }
            catch (Exception e)
            {
                // Exceptions other than socket errors are handled like an unexpected socket error:
                // the data center is marked invalid and the old addresses stay.
                log.Error("[Cluster]:' Datacenter at location:" + GeoLocation + "'  FQDN:'" + ConnectionUri.DnsSafeHost + "' Invalidated");
                log.Error("Initialize Location:'" + GeoLocation + "'  FQDN:'" + ConnectionUri.DnsSafeHost + "'Exception", e);
                IsValid = false;
                return;
            }            
            // Reached only when the lookup did not mark the data center invalid, so a stored
            // external URI survives a failed refresh.
            externalUri = null;

            if(log.IsDebugEnabled)
            {
                log.DebugFormat("RefreshDNS Data Center {0}\nIps:{1}",GeoLocation,PrintResolveFQDN(tips));
            }
            
            // The list is cleared before the old cursor is disposed and a new one is taken,
            // because the old enumerator cannot be used after the list changes.
            A_query.Clear();
            if (ip_enumerator != null)
            {                
                ip_enumerator.Dispose();
            }            
            if (tips != null)
            { 
                foreach (IPAddress ip in tips)
                {
                    A_query.Add(ip);
                }            
            }

            // The new cursor sits before the first address. GetCurrentUri then moves it to the
            // first entry, and GetNextUri returns the first entry.
            ip_enumerator = A_query.GetEnumerator();
            // place prointer at A_query[0]
            if (ip_enumerator != null)
            {
                ip_enumerator.Reset();
            }
        }
        
        /// <summary>
        /// Resolves again and drops any port taken from SetCurrentUri, so the next URI uses the
        /// fresh addresses with the configured port.
        /// </summary>
        public void SetFQDNReconnect()        
        {
            RefreshDNS();
            CurrentPort = PortConfigured;
        }
        #endregion

        /// <summary>
        /// Only resolves the logger and the connection checker; the data center cannot be used
        /// until Initialize runs.
        /// </summary>
        public SIPClusterDataCenter(IUnityContainer container,IChannelManager channelManager)            
        {

            this.container = container;
            this.channelManager = channelManager;               // to create, and release onboard channel            
            
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("SIPClusterDataCenter");
            pingConnection = container.Resolve<ISIPClusterCheckConnection>();

        }


        /// <summary>
        /// Order matters here. A_query must exist before RefreshDNS clears and fills it, and the
        /// checker receives this object only after a channel was registered. A null channel from
        /// the manager marks the data center invalid, but the event handlers are attached either
        /// way.
        /// </summary>
        public void Initialize(IMediaVoice mv, string geolocation, string uri, string port, int priority,string DN)
        {
            CfgApplication TServer = mv.TServer;
            this.mediaVoice = mv;                        
            ConnectionUri = new System.Uri(uri);
            this.DN = DN;
            IsValid = true;
            Priority = priority;
            A_query = new List<IPAddress>();
            RefreshDNS();
            // Replaces the cursor made by RefreshDNS and advances it once, so the cursor starts on
            // the first address, or past the end of an empty list.
            ip_enumerator = A_query.GetEnumerator();
            if (ip_enumerator != null)
                ip_enumerator.MoveNext();
            GeoLocation = geolocation;
            SIPServer = TServer;
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Data Center {0} \nIps:{1}", GeoLocation, PrintResolveFQDN(A_query));
            }
            
            PortConfigured = port;
            CurrentPort = PortConfigured;
            
            
            // The channel is registered under the server name joined to the location with '@'.
            // Release builds the same key to unregister it.
            Channel = channelManager.RegisterLocation(SIPServer,                                                            
                                                            GeoLocation,                                                            
                                                            TServer.Name+"@"+GeoLocation);            
            if (channel == null)
            { 
                IsValid = false;
            }
            else
            {
                pingConnection.Initialize(this);            
            }
            this.log.DebugFormat("[Cluster]Event ++ handler for Event Available for {0}",GeoLocation);
            pingConnection.Available += PingConnection_Available;
            this.log.DebugFormat("[Cluster]Event ++ handler for Event NotAvailable for {0}", GeoLocation);
            pingConnection.NotAvailable += PingConnection_NotAvailable;
        }

        /// <summary>
        /// Both handlers are detached before the checker is released, so the checker's later events
        /// no longer reach this object's subscribers.
        /// </summary>
        public void Release()
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[Cluster]Release Data Center {0}", GeoLocation);
            }
            if (pingConnection != null)
            {
                pingConnection.Available -= PingConnection_Available;
                pingConnection.NotAvailable -= PingConnection_NotAvailable;
                pingConnection.Release();
            }
            if (channel != null)
            {
                channelManager.Unregister(channel.Name,
                                                SIPServer.Name + "@" + GeoLocation);
            }
        }

        /// <summary>
        /// Formats one address per tab-indented line after a leading newline, or a no-resolution
        /// note for a null or empty array.
        /// </summary>
        private string PrintResolveFQDN(IPAddress[] ips)
        {
            StringBuilder sb = new StringBuilder();
            
            sb.AppendLine();
            if   (ips == null || ips.Length == 0)
            {
                sb.Append("No resolution");
            }
            else
            {
                foreach (IPAddress ip in ips)
                {
                    sb.AppendFormat("\t{0} \n", ip);
                }
            }
            return sb.ToString();
        }
        private string PrintResolveFQDN(List<IPAddress> ips)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine();
            if (ips == null || ips.Count == 0)
            {
                sb.Append("No IPs in DNS resolution");
            }
            else
            {
                foreach (IPAddress ip in ips)
                {
                    sb.AppendFormat("\t{0} \n", ip.ToString());
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Copies the list and delegates to the array overload; a null list gives a fixed note
        /// instead.
        /// </summary>
        private string PrintResolveFQDN(IList<IPAddress> ips)
        {
            if (ips != null)
            {
                return PrintResolveFQDN(ips.ToArray());
            }
            return "IPs: No resolution";
        }
        
        #region initiate AvailabilityService events
        /* Raise Events on connection status change */
        //available = positive result on check connection
        void PingConnection_Available(object sender, SIPClusterEventArgs e)
        {
            // The event is raised again with this data center as the sender, and the checker's
            // event arguments pass through unchanged.
            if (ConnectionAvailable != null)
            {
                ConnectionAvailable(this, e);
            }
        }
        void PingConnection_NotAvailable(object sender, SIPClusterEventArgs e)
        {
            if (ConnectionNotAvailable!=null)
            { 
                ConnectionNotAvailable(this, e);
            }
        }
        #endregion Connection check engine events


        /// <summary>
        /// Sets single-loop mode before starting. If the checker is already running, only the mode
        /// flag changes.
        /// </summary>
        public void StartSingleDatacenterConnectionChecking()
        {
            pingConnection.SingleLoop = true;
            if (!pingConnection.IsActive)
            {
                pingConnection.Start();
            }
        }
        public void ReleaseSingleLoop()
        {            
            pingConnection.SingleLoop = false;
        }
        /// <summary>
        /// Works like the single-datacenter start, but clears the single-loop flag so the checking
        /// runs continuously.
        /// </summary>
        public void StartConnectionChecking()
        {
            pingConnection.SingleLoop = false;
            if (!pingConnection.IsActive)
            {
                pingConnection.Start();
            }                       
        }                

        /// <summary>
        /// Needs Initialize to have set SIPServer and ConnectionUri; the address list is printed
        /// through the List overload.
        /// </summary>
        public string PrintDataCenter()
        { 
            StringBuilder sb =
            new StringBuilder(
                string.Format("DataCenter {0} Server:'{1}' \n", GeoLocation,SIPServer.Name));
            sb.Append(string.Format("URI:{0}", ConnectionUri.ToString()));            
            sb.Append(string.Format("\nIps:{0}", PrintResolveFQDN(A_query)));
            return sb.ToString();
        
        }

    }
    class ConnectionAvailableEventArgs : EventArgs
    {
        public string GeoLocation;
        public string ActualGeoLocation;
        public ConnectionAvailableEventArgs(bool isPreferred,string geoLoc,string actGeoLoc)
        {
            GeoLocation = geoLoc;
            ActualGeoLocation = actGeoLoc;
        }
    }
}
