/*
 * Works out which Configuration Server instances form the disaster-recovery pair for the current
 * connection, and publishes their addresses and backups for the login layer. The constructor seeds
 * preferred-connection values from the live connection through InitFromLocalUser. Init must then
 * store the connected server's application object while connected, because SetDRPair returns at
 * once without it. SetDRPair derives the port mode from the live endpoint, reads the site options,
 * and sorts every Config Server application into preferred-site and peer-site lists. It then
 * builds option strings through getURL and BackupConfiguration and writes them out through
 * CoreOptions and the local-user dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;

namespace Torravan.Desktop.Modules.Core.DisasterRecovery
{
    /// <summary>
    /// Holds the disaster-recovery state for one Config Server connection; most of the state is
    /// rebuilt by each call to SetDRPair.
    /// </summary>
    class CfgDisasterRecovery : ICfgDisasterRecovery
    {
        IUnityContainer container;
        ILogger log;
        private IConfigurationService configurationService;
        private ICfgDisasterRecoveryPrefCheck preferredConnection;
        private IProtocolManagerService protocolManagerService;
        private string preferredURL;
        private string reservedURL;
        private string preferredURLbackup;
        private string reservedURLbackup;
        private string preferredPort;
        private string preferredHost;
        /// <summary>
        /// Maps keys of the form
        /// "login.&lt;preferred-site|dr-site&gt;.&lt;primary|backup&gt;.&lt;lowercased
        /// host&gt;:&lt;port&gt;" to comma-separated connection option strings; SetDRPair clears
        /// and refills it before handing it to CoreOptions.SetLoginDRServers.
        /// </summary>
        private Dictionary<string,string> cfgServers { get; set; }
        private string currentSite;
        private string currentDRPair;
        /// <summary>
        /// Read from CoreOptions in SetDRPair only while disaster recovery is enabled; compared
        /// against each server's "disaster-recovery.site" option.
        /// </summary>
        private string Preferredsite { get; set; }
        private string DRsite { get; set; }
        private int timeout { get; set; }
        private int preferredAttempts;
        private int reservedAttempts;
        /// <summary>
        /// Set only by Init, and only while the configuration service is connected; SetDRPair does
        /// nothing while this is null.
        /// </summary>
        Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication currentCfgServer=null;

        public ICfgDisasterRecoveryPrefCheck CfgPreferredConnection { get { return preferredConnection; } }

        public string PreferredHost { get { return preferredHost; } set { preferredHost = value; } }

        public string PreferredPort { get { return preferredPort; } set { preferredPort = value; } }

        public string CurrentSite { get { return currentSite; } set { currentSite=value; } }

        /// <summary>
        /// Holds the "disaster-recovery.name" option of the connected server; an empty name lets
        /// servers of any instance match, and a set name restricts matches to servers with that
        /// name, compared case-insensitively.
        /// </summary>
        public string CurrentDRPair { get { return currentDRPair; } private set { currentDRPair = value; } }

        public string PortName { get; private set; }

        /// <summary>
        /// Chosen by SetDRPair from the port of the live connection; getURL, getURI and
        /// BackupConfiguration use it so that every published address uses the same kind of port
        /// (secured, auto-detect or unsecured).
        /// </summary>
        public PortMode CurrentPortMode { get; private set; }

        public int PreferredAttempts
        {
            get { return preferredAttempts; }
            private set
            {
                if (value != preferredAttempts)
                {
                    preferredAttempts = value;
                }
            }
        }

        public int ReservedAttempts
        {
            get { return reservedAttempts; }
            private set
            {
                if (value != reservedAttempts)
                {
                    reservedAttempts = value;
                }
            }
        }

        public string PreferredURL
        {
            get
            {
                // With nothing stored, falls back to the host and port of the current
                // configuration service.
                if(string.IsNullOrEmpty(preferredURL))
                    return  string.Format("tcp://" + configurationService.ConfigServerHost + ":" +
                    configurationService.ConfigServerPort + "/" + configurationService.ApplicationName);
                else
                {
                    string[] tokens = preferredURL.Split(',');
                    if (tokens.Length > 1)
                    {
                        string purl = tokens[0].TrimEnd('/', ' ', '\t');
                        if (purl.StartsWith("URL="))
                            purl = purl.Substring("URL=".Length);
                        return purl + "/" + configurationService.ApplicationName;
                    }
                    // Without commas the stored value is used as is, so it must already end in
                    // "/"; InitFromLocalUser stores it that way.
                    return preferredURL + configurationService.ApplicationName;
                }
            }
            set { preferredURL = value; }
        }

        /// <summary>
        /// Parses the same way as PreferredURL, but returns null instead of falling back when
        /// nothing is stored; InitFromLocalUser and PrintDRConfiguration depend on that null.
        /// </summary>
        public string ReservedURL
        {
            get
            {
                if (string.IsNullOrEmpty(reservedURL))
                return null;
                else
                {
                    string[] tokens = reservedURL.Split(',');
                    if (tokens.Length > 1)
                    {
                        string purl = tokens[0].TrimEnd('/', ' ', '\t');
                        if (purl.StartsWith("URL="))
                            purl = purl.Substring("URL=".Length);
                        return purl + "/" + configurationService.ApplicationName;
                    }
                    return reservedURL + configurationService.ApplicationName;
                }
            }
            set { reservedURL = value; }
        }

        /// <summary>
        /// Parses the same way as ReservedURL; holds the backup of the preferred-site primary, as
        /// returned by BackupConfiguration.
        /// </summary>
        public string PreferredURLbackup
        {
            get
            {
                if (string.IsNullOrEmpty(preferredURLbackup))
                    return null;
                else
                {
                    string[] tokens = preferredURLbackup.Split(',');
                    if (tokens.Length > 1)
                    {
                        string purl = tokens[0].TrimEnd('/', ' ', '\t');
                        if (purl.StartsWith("URL="))
                            purl = purl.Substring("URL=".Length);
                        return purl + "/" + configurationService.ApplicationName;
                    }
                    return preferredURLbackup + configurationService.ApplicationName;
                }
            }
            set { preferredURLbackup = value; }
        }

        /// <summary>
        /// Parses the same way as ReservedURL; holds the backup of the peer-site primary.
        /// </summary>
        public string ReservedURLbackup
        {
            get
            {
                if (string.IsNullOrEmpty(reservedURLbackup))
                    return null;
                else
                {
                    string[] tokens = reservedURLbackup.Split(',');
                    if (tokens.Length > 1)
                    {
                        string purl = tokens[0].TrimEnd('/', ' ', '\t');
                        if (purl.StartsWith("URL="))
                            purl = purl.Substring("URL=".Length);
                        return purl + "/" + configurationService.ApplicationName;
                    }
                    return reservedURLbackup + configurationService.ApplicationName;
                }
            }
            set { reservedURLbackup = value; }
        }

        public bool IsEnabled { get; set; }

        public bool IsValid { get; set; }

        public IDictionary<string, string> CfgServers { get { return cfgServers; } }

        public bool IsPeferred { get; set; }

        /// <summary>
        /// Order matters: the configuration service must be resolved before InitFromLocalUser,
        /// which reads it. The preferred-connection checker is resolved last and is used later by
        /// SetDRPair.
        /// </summary>
        public CfgDisasterRecovery(IUnityContainer container, ILogger log)
        {
            this.container = container;

            protocolManagerService = container.Resolve<IProtocolManagerService>("configServer");

            cfgServers = new Dictionary<string, string>();

            configurationService = container.Resolve<IConfigurationService>();
            this.log = log.CreateChildLogger("Cfg Disaster Recovery");
            IsPeferred = true;
            IsValid = false;
            PortName = "default";

            this.log.DebugFormat("[DisasterRecovery] constructor for cfgServer {0}:{1}/{2}", 
                configurationService.ConfigServerHost, 
                configurationService.ConfigServerPort, 
                configurationService.ApplicationName); 
            // At this point no reserved or backup URL has been stored, so both getters return null
            // and InitFromLocalUser sets IsPeferred to true.
            InitFromLocalUser(configurationService.ConfigServerHost, 
                              configurationService.ConfigServerPort);
            preferredConnection = container.Resolve<ICfgDisasterRecoveryPrefCheck>();
        }

        /// <summary>
        /// Maps a port number to its port ID by exact, case-sensitive match on the port string. The
        /// first matching entry wins, and an unknown port is logged and reported as "default".
        /// </summary>
        string getPortName(string port, CfgApplication app)
        {
            IList<CfgPortInfo> ports = app.PortInfos.ToList();
            if (ports != null)
            {
               foreach (CfgPortInfo info in ports)
               {
                   if (info.Port.Equals(port))
                       return info.Id;
               }
            }
            log.ErrorFormat("[DisasterRecovery]Error: Port {0} is not defined in Application {1} using 'default'", port, app.Name);
            return "default";
        }

        /// <summary>
        /// Reverse of getPortName: finds a port by its ID, ignoring case. When no ID matches, it
        /// falls back to the server's main port.
        /// </summary>
        string getPortByName(string portname, CfgApplication app)
        {
            IList<CfgPortInfo> ports = app.PortInfos.ToList();
            if (ports != null)
            {
                foreach (CfgPortInfo info in ports)
                {
                    if (info.Id.Equals(portname,StringComparison.InvariantCultureIgnoreCase))
                        return info.Port;
                }
            }
            log.ErrorFormat("[DisasterRecovery]Error: Port with ID: '{0}' is not defined in Application {1} Using 'default' port", portname, app.Name);
            return app.ServerInfo.Port;
        }
        /// <summary>
        /// Returns the first port whose transport parameters fit the mode: AutoDetect needs
        /// "upgrade=1", Secured needs "tls=1", and Unsecured needs neither. The checks are plain
        /// substring tests. Ports with blank parameters never match, even for Unsecured, so a
        /// server whose ports have no parameters always gets its main port.
        /// </summary>
        string getPortByMode(Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode portmode, CfgApplication app)
        {
            IList<CfgPortInfo> ports = app.PortInfos.ToList();
            if (ports != null)
            {
                foreach (CfgPortInfo info in ports)
                {
                    string t = info.TransportParams;
                    if (!string.IsNullOrWhiteSpace(t))
                        switch (portmode)
                        {
                            case Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.AutoDetect:
                                if (t.Contains("upgrade=1"))
                                    return info.Port;
                                break;
                            case Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.Secured:
                                if ((t.Contains("tls=1")))
                                    return info.Port;
                                break;
                            case Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.Unsecured:
                                if (!t.Contains("tls=1") &&
                                    !t.Contains("upgrade=1"))
                                    return info.Port;
                                break;
                        }
                }
            }
            log.ErrorFormat("[DisasterRecovery]Error: Port with Mode: '{0}' is not defined in Application {1} Using 'default' port", portmode.ToString(), app.Name);
            return app.ServerInfo.Port;
        }

        /// <summary>
        /// Classifies the connected port by its transport parameters. "tls=1" is checked first, so
        /// a port carrying both flags counts as Secured. A matching port with empty parameters is
        /// skipped, and the search goes on.
        /// </summary>
        Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode getPortMode(CfgApplication application, string connectedPort)
        {
            IList<CfgPortInfo> ports = application.PortInfos.ToList();
            if (ports != null)
            {
                foreach (CfgPortInfo info in ports)
                {
                    if (connectedPort.Equals(info.Port, StringComparison.InvariantCultureIgnoreCase) &&
                        !string.IsNullOrEmpty(info.TransportParams))
                    {
                        if (info.TransportParams.Contains("tls=1"))
                            return Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.Secured;
                        if (info.TransportParams.Contains("upgrade=1"))
                            return Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.AutoDetect;
                        // Only reached with non-empty parameters, so whitespace-only parameters
                        // yield Unsecured without a warning.
                        if (!string.IsNullOrWhiteSpace(info.TransportParams))
                            log.WarnFormat("[DisasterRecovery]Warning:Server {0};port {1}has unknown mode based on connection Parameters {2} assume unsecured",
                                application, connectedPort, info.TransportParams);
                        return Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.Unsecured;
                    }
                }
            }
            // Also reached when the port exists but has empty transport parameters.
            log.WarnFormat("[DisasterRecovery]Warning:Server {0};port {1} not found, assume unsecured", application, connectedPort);
            return Torravan.Desktop.Modules.Core.SDK.Protocol.PortMode.Unsecured;
        }

        /// <summary>
        /// Rebuilds the whole DR picture. It needs Init to have stored the connected server first.
        /// It reads CoreOptions, then either clears the saved login keys (when disabled) or
        /// publishes new server strings and starts the preferred-site checker (when enabled and
        /// valid).
        /// </summary>
        public void SetDRPair()
        {
            var dic = currentCfgServer;
            // The previous enabled state is kept so that monitoring is postponed only when this
            // call switches disaster recovery from off to on.
            bool wasenabled = IsEnabled;
            IConfigDictionary localUserDictionary = null;
            IConfigManager configuration = container.Resolve<IConfigManager>();
            if (configuration != null)
                localUserDictionary =
               configuration.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
            if (null == dic) 
                return;

                // The port mode comes from the live protocol endpoint, but the dictionary keys
                // below come from the initial host and port. After a failover, the two can refer
                // to different servers.
                var iProtocol = configurationService.ConfigServerProtocol;
                string confPort = iProtocol.Endpoint.Port.ToString();

                CurrentPortMode = getPortMode(dic, confPort);
                // Needs the concrete ConfigurationService type for the initial host and port; the
                // cast throws if another implementation is registered.
                string connectedHost = ((ConfigurationService)configurationService).ConfigServerInitialHost;
                string connectedPort = ((ConfigurationService)configurationService).ConfigServerInitialPort;
                PortName = getPortName(connectedPort,dic);
                // Only the first branch below runs when disabled; nothing else in the method is
                // updated then.
                IsEnabled = CoreOptions.Default.DisasterRecoveryEnabled;
                object obj;
                if (!IsEnabled)
                {
                    log.Debug("Disaster Recovery: Is Disabled, configuration reading skipped");
                    // Each of the four login keys is removed only if present, so repeated calls
                    // while disabled are harmless.
                    if (localUserDictionary != null && localUserDictionary.GetValueImpl("login.dr-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort, out obj))
                        localUserDictionary.RemoveImpl("login.dr-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort);
                    //remove all previous settigs ..just in case of the runtime DR disabling
                    if (localUserDictionary != null && localUserDictionary.GetValueImpl("login.dr-site.primary." + connectedHost.ToLowerInvariant() + ":" + connectedPort, out obj))
                        localUserDictionary.RemoveImpl("login.dr-site.primary." + connectedHost.ToLowerInvariant() + ":" + connectedPort);
                    if (localUserDictionary != null && localUserDictionary.GetValueImpl("login.preferred-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort, out obj))
                        localUserDictionary.RemoveImpl("login.preferred-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort);
                    if (localUserDictionary != null && localUserDictionary.GetValueImpl("login.preferred-site.primary." + connectedHost.ToLowerInvariant() + ":" + connectedPort, out obj))
                        localUserDictionary.RemoveImpl("login.preferred-site.primary." + connectedHost.ToLowerInvariant() + ":" + connectedPort);
                    
                    // Publishes the server map as it stands and the disabled flag, so the login
                    // layer sees DR as off.
                    CoreOptions.Default.SetLoginDRServers(CfgServers);
                    CoreOptions.Default.LoginDisasterRecoveryEnabled = IsEnabled;
                    return; 
                }
                Preferredsite = CoreOptions.Default.DisasterRecoveryPreferred;
                DRsite = CoreOptions.Default.DisasterRecoveryPeer;
                timeout = CoreOptions.Default.DisasterRecoveryTimeout;

                // If the connected server has no "interaction-workspace" section, CurrentSite and
                // CurrentDRPair keep their earlier values.
                KeyValueCollection iwkv = dic.Options.GetAsKeyValueCollection("interaction-workspace");
                if (iwkv != null)
                {
                    CurrentSite = GetSite(dic);
                    CurrentDRPair = GetName(dic);
                    log.DebugFormat("[DisasterRecovery]CSProxy initialy conneted to site '{0}', instance '{1}'",
                        CurrentSite != null ? CurrentSite : "N/A",
                        CurrentDRPair != null ? CurrentDRPair : "N/A");
                    //This is the main function, which is changing the dr-name configuration, based on connected DR site
                    if (!String.IsNullOrEmpty(CurrentDRPair))
                    {
                        if (log.IsDebugEnabled) log.DebugFormat(
                            "[DisasterRecovery]Cfg Update 'disaster-recovery.config-server.connected-dr-name' = '{0}'",
                            CurrentDRPair);
                        if (configuration != null)
                            configuration.SetValue("disaster-recovery.config-server.connected-dr-name", CurrentDRPair);
                    }
                }
                // Uses ordinal string equality, so site names differing only in case count as
                // different sites.
                if (CurrentSite == Preferredsite)
                    IsPeferred = true;
                else
                    IsPeferred = false;

                // If validation fails, nothing is published and the preferred-connection checker
                // is not initialised.
                if (ValidateConfiguration())
                {
                    // we should enumerate all cfg servers , check the to 
                    // which sites it belongs to , follow the logic
                    // and based on the results define following options
                    // cfg-server.primary,backup, preferred-site.primary, backup-site.primary

                    ICollection<CfgApplication> cfg = null;

                    List<CfgApplication> pr = new List<CfgApplication>();
                    List<CfgApplication> dr = new List<CfgApplication>();

                    // Every Config Server application is sorted into the peer-site list (dr) or
                    // the preferred-site list (pr). A server with a different instance name, or
                    // any other site, is dropped.
                    cfg = configurationService.RetrieveMultipleObjects<CfgApplication>(
                        new CfgApplicationQuery() { AppType = CfgAppType.CFGConfigServer });
                    foreach (CfgApplication navigator in cfg)
                    {
                        String site = GetSite(navigator);
                        String name = GetName(navigator);
                        log.DebugFormat("[DisasterRecovery]Read Config:Found ConfigServer {0} site {1} instance {2}",
                            navigator.Name,
                            site != null ? site : "null",
                            name != null ? name : "null");

                        if (site != null)
                        {
                            // A server whose site equals the peer site but whose name does not
                            // match falls through to the preferred-site check. If both sites have
                            // the same name, a matching server goes only to dr.
                            if (site.Equals(DRsite))
                            {
                                //when using instances as well
                                if (string.IsNullOrEmpty(name) || name.Equals(CurrentDRPair, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    dr.Add(navigator);
                                    continue;
                                }
                            }
                            if (site.Equals(Preferredsite))
                            {
                                if (string.IsNullOrEmpty(name) || name.Equals(CurrentDRPair, StringComparison.InvariantCultureIgnoreCase))
                                    pr.Add(navigator);
                                continue;
                            }
                        }
                    }

                    // Clearing happens only on the valid path, so the map always reflects the
                    // latest full enumeration.
                    cfgServers.Clear();
                    foreach (CfgApplication navigator in dr)
                    {
                        string connName = "login.dr-site.primary." + connectedHost.ToLowerInvariant() + ":" + connectedPort;
                        // A second non-backup server for the same key ends the loop before Add can
                        // throw. Entries flagged CFGFalse match neither branch below, so backup
                        // servers are never listed directly; they are reached only through their
                        // primary by BackupConfiguration.
                        if (cfgServers.ContainsKey(connName))
                        {
                            if (navigator.IsPrimary != CfgFlag.CFGFalse)
                            {
                                log.Error("[DisasterRecovery]Error: more than one CfgServer has DR site defined af reserved... Configuration is not reliable");
                                break; //from foreach cycle
                            }
                        }
                        // A server with no primary/backup flag is treated as standalone: it gets a
                        // primary entry but no backup lookup.
                        if (navigator.IsPrimary == CfgFlag.CFGNoFlag)
                        {
                            string primaryUrl = this.getURL(navigator);
                            cfgServers.Add(connName, primaryUrl);
                            ReservedURL = primaryUrl;
                            continue;
                        }
                        if (navigator.IsPrimary == CfgFlag.CFGTrue)
                        {
                            string primaryUrl = this.getURL(navigator);
                            cfgServers.Add(connName, primaryUrl);
                            ReservedURL = primaryUrl;

                            // Only a flagged primary is asked for its backup. When it has none, a
                            // backup key saved earlier is removed from the local-user dictionary,
                            // so an old backup is not offered again.
                            string backupUrl = BackupConfiguration(navigator);
                            if (!string.IsNullOrEmpty(backupUrl))
                            {
                                cfgServers.Add("login.dr-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort, backupUrl);
                                ReservedURLbackup = backupUrl;
                            }
                            else
                                if (localUserDictionary != null && localUserDictionary.GetValueImpl("login.dr-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort, out obj))
                                    localUserDictionary.RemoveImpl("login.dr-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort); 
                            continue;
                        }
                    }

                    // Same rules as the peer-site loop, but writing the "login.preferred-site"
                    // keys and the Preferred URL properties.
                    foreach (CfgApplication navigator in pr)
                    {
                        string connName="login.preferred-site.primary."+connectedHost.ToLowerInvariant()+":"+connectedPort;
                        if (cfgServers.ContainsKey(connName))
                        {
                            if (navigator.IsPrimary != CfgFlag.CFGFalse) {
                            log.Error("[DisasterRecovery]Error: more than one CfgServer has DR site defined af preferred... Configuration is not reliable");
                            break; //from foreach cycle
                            }
                        }
                        if (navigator.IsPrimary == CfgFlag.CFGNoFlag)
                        {
                            string primaryUrl = this.getURL(navigator);
                            cfgServers.Add(connName, primaryUrl);
                            PreferredURL = primaryUrl;
                            continue;
                        }
                        if (navigator.IsPrimary == CfgFlag.CFGTrue)
                        {
                            string primaryUrl = this.getURL(navigator);
                            cfgServers.Add(connName, primaryUrl);
                            PreferredURL = primaryUrl;

                            string backupUrl = BackupConfiguration(navigator);
                            if (!string.IsNullOrEmpty(backupUrl))
                            {
                                cfgServers.Add("login.preferred-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort, backupUrl);
                                PreferredURLbackup = backupUrl;
                            }
                            else
                                if (localUserDictionary != null && localUserDictionary.GetValueImpl("login.preferred-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort, out obj))
                                localUserDictionary.RemoveImpl("login.preferred-site.backup." + connectedHost.ToLowerInvariant() + ":" + connectedPort);
                            continue;
                        }
                    }
                    CoreOptions.Default.SetLoginDRServers(CfgServers);
                    CoreOptions.Default.LoginDisasterRecoveryEnabled = IsEnabled;
                    PrintDRConfiguration("DRConfiguration Updated");
                    //this is to activate preferred connection monitoring (attempting to reconnect back to
                    //preferred site by establishing IP port connection first
                    //it should be activated only if we are connected to reserved site and 
                    //only if dr was enabled by user
                    if (!IsPeferred && IsEnabled && !wasenabled)
                        preferredConnection.PostponedStartMonitor = true;
                    // Passes the parsed forms. With no preferred-site server found, PreferredURL
                    // still holds the value from InitFromLocalUser, so the checker gets the
                    // original connection's address.
                    preferredConnection.Init(PreferredURL, PreferredURLbackup);
                    
                }
        }
        /// <summary>
        /// Function to get backup configuration from a dedicated Config Server
        /// </summary>
        /// <param name="application">Configuration server to be read for back configuration</param>
        /// <returns></returns>
        string BackupConfiguration(CfgApplication application)
        {
            // Returns null at each step that fails (no server info, channel not open, no backup
            // DBID, backup not found, no host), logging all but the missing-DBID case. SetDRPair
            // treats null as "no backup".
            if (null == application) return null;
            CfgServer redundantCfgServer=  application.ServerInfo;
            if (null == redundantCfgServer)
            {
                log.ErrorFormat("BackupConfiguration, No access to ServerInfo of '{0}'",application.Name);
                return null;
            }

            IConfigurationService iConfigurationService = container.Resolve<IConfigurationService>();

            // The backup application is looked up over the live Config Server channel, so the
            // channel must be in the Opened state.
            if (iConfigurationService == null || iConfigurationService.ConfigServerProtocol.State != ChannelState.Opened)
            {
                log.ErrorFormat("BackupConfiguration, No access to ConfigServer");
                return null;
            }

            IConfigurationService configurationService = iConfigurationService;

            var backupDbid = redundantCfgServer.GetBackupServerDBID();
            if (!backupDbid.HasValue)
                return null;
            CfgApplication a = configurationService.RetrieveObject<CfgApplication>(
                       new CfgApplicationQuery() { Dbid = backupDbid.Value });
            if (null == a)
            {
                log.ErrorFormat("BackupConfiguration, No access to BackupServer of '{0}'", application.Name);
                return null;
            }
            CfgServer server = a.ServerInfo;

            if (null == server || null == server.Host)
            {
                log.ErrorFormat("BackupConfiguration, No access to Host of application '{0}'", a.Name);
                return null;
            }
            string host = server.Host.Name;
            // The host name is preferred; the IP address is used only when the name is empty.
            if (string.IsNullOrEmpty(host))
                host = server.Host.IPaddress;

            // The backup gets the port matching the connection's current mode, with the same
            // fallback to its main port as getPortByMode.
            string port = getPortByMode(CurrentPortMode, a);

            string urlOption = null;
            urlOption = "URL="+ (new Uri("tcp://" + host + ":" + port)).ToString();

            string attemptsOption = "Attempts=" + server.Attempts;
            string timeoutOption = "Timeout=" + (server.Timeout * 1000);
            // Attempts and timeout come from the backup server, but the fault-tolerance mode comes
            // from the primary application passed in.
            string faultToleranceOption = "FaultTolerance=" + ConvertRedundancyType(application.RedundancyType);
            string applicationOption = "CfgApplication=" + a.Name;

            return string.Format("{0},{1},{2},{3},{4}", urlOption, attemptsOption, timeoutOption, faultToleranceOption, applicationOption);
        }
        /// <summary>
        /// Turns the configuration HA type into the text used in option strings. Null,
        /// CFGHTNoHAType and any value not listed all give "None".
        /// </summary>
        string ConvertRedundancyType(CfgHAType? haType)
        {
            if (!haType.HasValue)
                return "None";

            CfgHAType t = haType.Value;
            if (haType.HasValue)
                switch (t)
                {
                    case CfgHAType.CFGHTWarmStanby: return "WarmStandby";
                    case CfgHAType.CFGHTHotStanby: return "HotStandby";
                    case CfgHAType.CFGHTColdStanby: return "ColdStandby";
                    case CfgHAType.CFGHTMaxHAtype: return "MaxStandby";
                    case CfgHAType.CFGHTNoHAType:
                        return "None";
                }
            return "None";
        }
        
        int getAttempts(string server)
        {
            if (server == null)
                return 0;
            string[] tokents = server.Split(',');
            if (tokents.Length < 4)
                return 0;
            foreach (string token in tokents)
            {
                string[] nametoken = token.Split('=');
                if (nametoken.Length == 2)
                    if (nametoken[0] == "Attempts")
                        return int.Parse(nametoken[1]);
            }
            return 0;

        }
        /// <summary>
        /// Returns a fixed 5 whatever host and port are passed.
        /// </summary>
        public int GetReconnectAttempts(string Host, string Port)
        {
            return 5;
        }
        /// <summary>
        /// Returns a fixed 2 whatever host and port are passed; the reserved variant below does the
        /// same.
        /// </summary>
        public int GetReconnectAttemptsPreferred(string Host, string Port)
        { 
            return 2;
        }
        public int GetReconnectAttemptsReserved(string Host, string Port)
        {
            return 2; 
        }

        /// <summary>
        /// Ignores its arguments and reads host and port from the configuration service. The stored
        /// URL ends in "/" and has no commas, so the PreferredURL getter just appends the
        /// application name.
        /// </summary>
        public void InitFromLocalUser(string Host, string Port)
        {
            PreferredPort = configurationService.ConfigServerPort;
            PreferredHost = configurationService.ConfigServerHost;
            PreferredURL = string.Format("tcp://" + configurationService.ConfigServerHost + ":" +
                    configurationService.ConfigServerPort + "/");
            IsEnabled= CoreOptions.Default.LoginDisasterRecoveryEnabled;
            // The current connection counts as preferred unless its URL equals the reserved or
            // preferred-backup URL, ignoring case. Those getters return null when unset, and
            // comparing with null gives false.
            IsPeferred = (!configurationService.URL.Equals(ReservedURL, StringComparison.InvariantCultureIgnoreCase)
                &&
            !configurationService.URL.Equals(PreferredURLbackup, StringComparison.InvariantCultureIgnoreCase));
        }
        
        /// <summary>
        /// Returns false in both paths. The application is stored only while connected, and
        /// SetDRPair needs it to be stored.
        /// </summary>
        public bool  Init(CfgApplication application)
        {
            if (!configurationService.IsConnected)
            {
                return false;
            }
            currentCfgServer = application;
            return false;
        }

        string getURI(CfgApplication application)
        {
            CfgServer redundantCfgServer = application.ServerInfo;
            if (null == redundantCfgServer)
            {
                log.ErrorFormat("Server Configuration, No access to ServerInfo of '{0}'", application.Name);
                return null;
            }
            if (null == redundantCfgServer.Host)
            {
                log.ErrorFormat("BackupConfiguration, No access to Host of application '{0}'", application.Name);
                return null;
            }

            string host = redundantCfgServer.Host.Name;
            if (string.IsNullOrEmpty(host))
                host = redundantCfgServer.Host.IPaddress;

            string port = getPortByMode(CurrentPortMode, application);

            Uri uri = new Uri("tcp://" + host + ":" + port);
            return uri.ToString();
        }
        string getURL(CfgApplication application)
        {
            CfgServer redundantCfgServer = application.ServerInfo;
            if (null == redundantCfgServer)
            {
                log.ErrorFormat("Server Configuration, No access to ServerInfo of '{0}'", application.Name);
                return null;
            }
            if (null == redundantCfgServer.Host)
            {
                log.ErrorFormat("BackupConfiguration, No access to Host of application '{0}'", application.Name);
                return null;
            }

            string host = redundantCfgServer.Host.Name;
            if (string.IsNullOrEmpty(host))
                host = redundantCfgServer.Host.IPaddress;
            string port = getPortByMode(CurrentPortMode, application);
            Uri uri = new Uri("tcp://" + host + ":" + port);
            string urlOption = uri.ToString();
            string attemptsOption = "Attempts=" + redundantCfgServer.Attempts;
            string timeoutOption = "Timeout=" + (redundantCfgServer.Timeout * 1000);
            string applicationOption = "CfgApplication=" + application.Name;

            Platform.ApplicationBlocks.Commons.Protocols.FaultToleranceMode iFaultToleranceMode;
            // Only CFGHTNoHAType maps to None; every other HA type, and a missing one, gives
            // WarmStandby. This differs from ConvertRedundancyType, which BackupConfiguration
            // uses.
            if ((application.RedundancyType == CfgHAType.CFGHTNoHAType))
                iFaultToleranceMode = Torravan.Platform.ApplicationBlocks.Commons.Protocols.FaultToleranceMode.None;
            else
                iFaultToleranceMode =Torravan.Platform.ApplicationBlocks.Commons.Protocols.FaultToleranceMode.WarmStandby;

            string faultToleranceOption = "FaultTolerance=" + iFaultToleranceMode;

            return string.Format("URL={0},{1},{2},{3},{4}", urlOption, attemptsOption, timeoutOption, faultToleranceOption, applicationOption);
        
        
        }

        /// <summary>
        /// Checks in order: enabled, current site, preferred site, peer site. The first failure is
        /// logged and returns false. A site mismatch is only a warning and still passes, because
        /// being on the peer site is the case DR handles.
        /// </summary>
        private bool ValidateConfiguration()
        {
            if (!IsEnabled)
            {
                log.ErrorFormat("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.enabled' is not defined or set to false");
                return false;
            }
            if (String.IsNullOrEmpty(CurrentSite))
            {
                log.ErrorFormat("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.site' is not defined in ConfigServerProxy");
                return false;
            }
            if (String.IsNullOrEmpty(Preferredsite))
            {
                log.ErrorFormat("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.preferred-site' is not defined in Interaction Workspace application");
                return false;
            }
            if (String.IsNullOrEmpty(DRsite))
            {
                log.ErrorFormat("[DisasterRecovery]ERROR:Mandatory disaster recovery option 'interaction-workspace/disaster-recovery.peer-site' is not defined in Interaction Workspace application");
                return false;
            }
            if (!CurrentSite.Equals(Preferredsite))
            {
                log.WarnFormat("[DisasterRecovery]WARNING:Current  site={0}' does not match Agent's  preferred site={1} looks like we are in Disaster Recovery Mode!!!", CurrentSite, Preferredsite);
            }
            // Set true on success.
            IsValid = true;
            return true;
        }

        /// <summary>
        /// Reads "disaster-recovery.site" from the application's "interaction-workspace" section. A
        /// missing section or key gives an empty string, never null.
        /// </summary>
        String GetSite(CfgApplication application)
        {
            String strValue = "";
            KeyValueCollection kvc = application.Options.GetAsKeyValueCollection("interaction-workspace");
            if (kvc != null)
                strValue = kvc.GetAsString("disaster-recovery.site");
            if (null == strValue) return "";
            return strValue;

        }
        /// <summary>
        /// Reads "disaster-recovery.name" the same way; an empty result means the server matches
        /// any instance in SetDRPair.
        /// </summary>
        String GetName(CfgApplication application)
        {
            String strValue = "";
            KeyValueCollection kvc = application.Options.GetAsKeyValueCollection("interaction-workspace");
            if (kvc != null)
                strValue = kvc.GetAsString("disaster-recovery.name");
            if (null == strValue) return "";
            return strValue;

        }

        /// <summary>
        /// Logs the four addresses through the parsing getters, showing "not defined" for unset
        /// ones; nothing is computed unless debug logging is on.
        /// </summary>
        public void PrintDRConfiguration(string tag)
        {
            if (log.IsDebugEnabled)
            {
                if (IsEnabled)
                {
                    log.DebugFormat("[DisasterRecovery] URL Configuration :{0}" +
                            "\n\tPreferred       :{1}\n\tPreferred backup:{2}" +
                            "\n\tReserved       :{3}\n\tReserved backup:{4}",
                            tag,
                            PreferredURL,
                             PreferredURLbackup!=null?PreferredURLbackup:"not defined",
                            ReservedURL != null ? ReservedURL : "not defined",
                            ReservedURLbackup != null ? ReservedURLbackup : "not defined");
                }
                else log.Debug("DisasterRecovery is disabled ...");
            }
        }
    }
}
