/*
 * Registers named protocols with a wrapped ProtocolManagementService after building each one's
 * connection settings from configuration objects: a primary URI from the server's host and port, a
 * backup URI with attempts, timeout and fault-tolerance mode, optional ADDP settings, and a TLS
 * key-value configuration. ConfigureWarmStandBy fills the per-name TLS cache, which Register then
 * reads through UseTLS and GetTLSConfiguration after the inner registration, so the two must run
 * in that order. Names that register successfully are recorded so that Unregister only acts on
 * known names. An event broker over the inner service's receiver is created on first read and
 * dropped by CloseEventBroker. BackupConfiguration builds a comma-separated backup settings string
 * instead of filling a configuration object, choosing the backup port by PortMode through GetPort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.WarmStandby;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.Core.IWException;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Allow to Abstract the Manage all protocols used by the application
    /// </summary>
    internal class ProtocolManagerService:IProtocolManagerService, IDisposable
    {
        /// <summary>
        /// Child logger for this class; protocol-level logging from the inner service goes to a
        /// separate logger set up in the constructor.
        /// </summary>
        private readonly ILogger log;
        /// <summary>
        /// Created in the constructor and disposed in Dispose; every registration, lookup and
        /// unregistration is delegated to it.
        /// </summary>
        private ProtocolManagementService protocolManagementService;
        private IConfigurationService configService;
        /// <summary>
        /// TLS settings keyed by protocol name, added by ConfigureWarmStandBy and read by UseTLS
        /// and GetTLSConfiguration; the first entry stored for a name is kept, and later calls with
        /// the same name do not replace it.
        /// </summary>
        private Dictionary<string, KeyValueConfiguration> certificates;
        /// <summary>
        /// Backing field for EventBrokerService; null until the property is first read and set back
        /// to null by CloseEventBroker.
        /// </summary>
        private EventBrokerService eventBrokerService;
        /// <summary>
        /// Names returned non-null by either Register overload; registering a name twice adds it
        /// twice, and each Unregister removes only one occurrence.
        /// </summary>
        private List<string> registeredProtocol;

        /// <summary>
        /// Get EventBrokerService
        /// </summary>
        public EventBrokerService EventBrokerService
        {
            get
            {
                // Created on first read over the inner service's receiver; after CloseEventBroker
                // clears the field, the next read builds a new broker.
                if (eventBrokerService == null)
                {
                    eventBrokerService = BrokerServiceFactory.CreateEventBroker(protocolManagementService.Receiver);
                }
                return eventBrokerService;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolManagerService" /> class.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="configService">The configuration service.</param>
        /// <param name="container">The container.</param>
        public ProtocolManagerService(ILogger log, IConfigurationService configService, IUnityContainer container)
        {
            this.log = log.CreateChildLogger("ProtocolManagerService");
            this.configService = configService;
            protocolManagementService = new ProtocolManagementService();
            registeredProtocol = new List<string>();
            // Both handlers are detached again in Dispose before the inner service is disposed.
            protocolManagementService.ProtocolOpened += new EventHandler<ProtocolEventArgs>(protocolManagementService_ProtocolOpened);
            protocolManagementService.ProtocolClosed += new EventHandler<ProtocolEventArgs>(protocolManagementService_ProtocolClosed);

            // The inner service logs to a child of the container's "PSDK" logger rather than to
            // this class's logger.
            ILoggerManager loggerManager = container.Resolve<ILoggerManager>();
            ILogger pSdklog = loggerManager.GetLogger("PSDK");

            protocolManagementService.EnableLogging(pSdklog.CreateChildLogger("ProtocolManagementService"));
            certificates = new Dictionary<string, KeyValueConfiguration>();
        }

        /// <summary>
        /// Protocols the management service_ protocol closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torravan.Platform.ApplicationBlocks.Commons.Protocols.ProtocolEventArgs"/> instance containing the event data.</param>
        private void protocolManagementService_ProtocolClosed(object sender, ProtocolEventArgs e)
        {
            try
            {
            // Endpoint can be null here, in which case only "ProtocolClosed " is logged; any
            // exception while reading the event is logged instead of reaching the code that raised
            // it.
            log.WarnFormat("ProtocolClosed " + (e.Protocol.Endpoint != null ? e.Protocol.Endpoint.ToString() : ""));
            }
            catch (Exception ex)
            {
                log.Error("protocolManagementService_ProtocolClosed Exception", ex);
            }
        }

        /// <summary>
        /// Protocols the management service_ protocol opened.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torravan.Platform.ApplicationBlocks.Commons.Protocols.ProtocolEventArgs"/> instance containing the event data.</param>
        private void protocolManagementService_ProtocolOpened(object sender, ProtocolEventArgs e)
        {
            // Unlike the closed handler, this one has no null check or exception guard around the
            // endpoint.
            log.InfoFormat("ProtocolOpened " + e.Protocol.Endpoint.ToString());
        }

        /// <summary>
        /// Configures the warm stand by.
        /// </summary>
        /// <param name="protocolConfiguration">The protocol configuration.</param>
        /// <param name="server">The server.</param>
        /// <exception cref="InteractionWorkspaceException">IWException No Warm standby configuration for server</exception>
        public void ConfigureWarmStandBy(ProtocolConfiguration protocolConfiguration, CfgApplication server)
        {
            // Connections of the application whose server DBID equals the target server's; the
            // Where is deferred and only evaluated when FirstOrDefault runs below.
            IEnumerable<CfgConnInfo> connInfo;

            try
            {
                connInfo = configService.ConnectedApplications.Cast<CfgConnInfo>().Where(cfgConnInfo => cfgConnInfo.GetAppServerDBID() == server.DBID);
                CfgConnInfo theCfgConnInfo = null;

                CfgServer serverInfo = server.ServerInfo;


                // A failed host lookup is logged with the server name, rethrown, then turned by
                // the outer catch into an InteractionWorkspaceException.
                CfgHost host;
                try
                {
                    // Get the Host of the server
                    host = configService.RetrieveObject<CfgHost>(new CfgHostQuery { Dbid = serverInfo.GetHostDBID().Value });
                }
                catch (Exception e)
                {
                    log.Error("ConfigureWarmStandBy, Impossible to determine the host of the application '" + server.Name +
                              "' Exception ", e);
                    throw e;
                }
                string hostName = host.Name;

                // The host name is preferred and the IP address is used only when the name is null
                // or empty; the backup host below follows the same rule.
                if (string.IsNullOrEmpty(hostName))
                {
                    hostName = host.IPaddress;
                }


                // Default port is the server's own; it is replaced only when the connection points
                // to a matching port entry.
                string port = serverInfo.Port;

                // Only the first matching connection is used, both for the port choice here and
                // for the ADDP settings further down.
                theCfgConnInfo = connInfo.FirstOrDefault();

                if (theCfgConnInfo != null)
                {

                    log.InfoFormat(
                        "Use the port '{0}' on host '{1}' for the Server '{2}'"
                        , theCfgConnInfo.Id, hostName, server.Name);

                    // The connection's Id names one of the server's port entries; the port whose
                    // Id equals it is the one to dial.
                    IEnumerable<CfgPortInfo> PortInfos =
                        server.PortInfos.Cast<CfgPortInfo>().Where(portInfo => portInfo.Id == theCfgConnInfo.Id);

                    // When no port on the server has the connection's port id, the error is logged
                    // and the server's default port is kept.
                    CfgPortInfo cfgPortInfo = PortInfos.FirstOrDefault();

                    if (cfgPortInfo == null)
                        log.ErrorFormat("Not found the port '{0}' on host '{1}' for the Server '{2}'"
                        , theCfgConnInfo.Id, hostName, server.Name);

                    // For example, connection Id "secure" matching a port entry with Port "7001"
                    // gives port 7001; with no matching entry the server's default port stays.
                    port = cfgPortInfo != null ? cfgPortInfo.Port : port;

                    // TLS is detected by the substring "tls=1" in the matched port's transport
                    // parameters; without a matched port no TLS configuration is stored.
                    if (cfgPortInfo != null && !string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("tls=1"))
                    {
                        string certificate = "";
                        string desc = "";

                        var keyvalues = new KeyValueCollection();
                        // "tls" is set to 1 for every TLS port, while the target name check is
                        // added only when the host has a "security" user property.
                        keyvalues["tls"] = 1;

                        // Use TLS
                        if (host.UserProperties.ContainsKey("security"))
                        {
                            KeyValueCollection section = host.UserProperties["security"] as KeyValueCollection;
                            desc = section["desc"] as string;

                            // The description is split on commas and its first entry is taken as
                            // the certificate, e.g. "a,b" gives "a"; both values are only written
                            // to the log, not into the configuration.
                            string[] searchCertif = desc.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (searchCertif != null && searchCertif.Count() != 0)
                            {
                                certificate = searchCertif[0];
                            }
                            keyvalues["tls-target-name-check"] = "true";
                        }

                        var connectionConfiguration = new KeyValueConfiguration(keyvalues);

                        // Keyed by protocol name, so a second configuration under the same name
                        // keeps the first TLS settings.
                        if (!certificates.ContainsKey(protocolConfiguration.Name))
                        {
                            certificates.Add(protocolConfiguration.Name, connectionConfiguration);

                            log.InfoFormat("Add TLS, Certificate '{0}' Desc:'{1}' on host:'{2} for the Server '{3}'"
                         , certificate, desc, hostName, server.Name);
                        }
                    }
                }
                protocolConfiguration.Uri = new Uri("tcp://" + hostName + ":" + port);

                // Get Backup Server 
                CfgApplication backupAppServer = configService.RetrieveObject<CfgApplication>(new CfgApplicationQuery { Dbid = serverInfo.GetBackupServerDBID().Value });

                if (backupAppServer != null)
                {
                    // Get Warm Server Standby
                    CfgServer bkupServerInfo = backupAppServer.ServerInfo;

                    // Get the Host of the backup server
                     host = configService.RetrieveObject<CfgHost>(new CfgHostQuery { Dbid = bkupServerInfo.GetHostDBID().Value });
                    if (host == null)
                    {
                        log.ErrorFormat("Host is null for the {0}", backupAppServer.Name);
                    }

                    // Backup host name with the same IP-address fallback as the primary.
                    hostName = host.Name;

                    if (string.IsNullOrEmpty(hostName))
                    {
                        hostName = host.IPaddress;
                    }

                    protocolConfiguration.WarmStandbyUri = new Uri("tcp://" + hostName + ":" + bkupServerInfo.Port);
                    // Attempts are narrowed to a nullable short for the protocol configuration.
                    protocolConfiguration.WarmStandbyAttempts = (short?)bkupServerInfo.Attempts;
                    // Timeout is read in seconds and stored in milliseconds, e.g. 10 becomes
                    // 10000.
                    protocolConfiguration.WarmStandbyTimeout = bkupServerInfo.Timeout * 1000;
                    // The mode comes from the primary server's redundancy type, not from the
                    // backup's.
                    protocolConfiguration.FaultTolerance = ConvertRedundancyType(server.RedundancyType);
                    log.InfoFormat(
                        "Connection Primary:'{0},{1}' Backup:'{2},{3}', Mode:{4}, Timeout:{5}, Attempts:{6}"
                        , server.Name, protocolConfiguration.Uri, backupAppServer.Name, protocolConfiguration.WarmStandbyUri,
                        protocolConfiguration.FaultTolerance
                        , protocolConfiguration.WarmStandbyTimeout, protocolConfiguration.WarmStandbyAttempts);
                }

                // Not alternate for the server
                if (protocolConfiguration.WarmStandbyUri == null)
                {
                    // Primary Backup with;
                    //    the same URI with a timeout and Attempt
                    protocolConfiguration.WarmStandbyUri = protocolConfiguration.Uri;
                    // With no backup address set, the primary URI doubles as the backup, giving
                    // reconnect attempts to the same server: 10 attempts, 30000 ms timeout, warm
                    // standby mode.
                    protocolConfiguration.WarmStandbyAttempts = 10;
                    protocolConfiguration.WarmStandbyTimeout = 30 * 1000;
                    protocolConfiguration.FaultTolerance = FaultToleranceMode.WarmStandby;
                    log.InfoFormat(
                        "Connection Primary/Backup :'{0},{1}, Mode:{2}, Timeout:{3}', Attempts:{4}"
                        , protocolConfiguration.Name, protocolConfiguration.Uri,
                        protocolConfiguration.FaultTolerance
                        , protocolConfiguration.WarmStandbyTimeout, protocolConfiguration.WarmStandbyAttempts);
                }

                // ADDP is enabled only when the first matching connection's protocol is exactly
                // "addp"; the string comparison is case-sensitive.
                if (theCfgConnInfo != null && "addp".Equals(theCfgConnInfo.ConnProtocol))
                {
                    log.InfoFormat("Use Addp Connection Mode, '{0}'", protocolConfiguration.Name);

                    protocolConfiguration.UseAddp = true;
                    // The connection's local timeout becomes the client timeout and its remote
                    // timeout the server timeout.
                    protocolConfiguration.AddpClientTimeout = theCfgConnInfo.TimoutLocal;
                    protocolConfiguration.AddpServerTimeout = theCfgConnInfo.TimoutRemote;
                    // The configured trace mode is mapped to one of the strings "off", "local",
                    // "remote" or "full".
                    protocolConfiguration.AddpTrace = ConvertTraceMode(theCfgConnInfo.Mode);
                    log.InfoFormat(
                        "Use Addp Connection Mode, '{3}', Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}"
                        , protocolConfiguration.AddpClientTimeout, protocolConfiguration.AddpServerTimeout,
                        protocolConfiguration.AddpTrace, protocolConfiguration.Name);
                }
            }
            catch (Exception e)
            {
                // Every failure in this method, including the rethrown host lookup error, surfaces
                // as MissingConnectionInformation carrying the server name; the original exception
                // is only logged.
                log.Error("ConfigureWarmStandBy, Impossible to configure the application '" + server.Name +
                          "' Exception ", e);
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.MissingConnectionInformation, server.Name);
            }
        }

        /// <summary>
        /// Register the protocol
        /// </summary>
        /// <param name="protocolConfiguration">The protocol configuration.</param>
        /// <param name="server">The server.</param>
        /// <returns></returns>
        public IProtocol Register(ProtocolConfiguration protocolConfiguration, CfgApplication server)
        {
            // Must run first: it sets the URIs and stores the TLS entry that UseTLS checks below;
            // if it throws, nothing is registered.
            ConfigureWarmStandBy(protocolConfiguration, server);
            log.Info("Register protocol:" + protocolConfiguration.Name);

            // A null result skips the TLS step and leaves the name unrecorded, and that null is
            // returned to the caller.
            IProtocol protocol = protocolManagementService.Register(protocolConfiguration);
            if (protocol != null && UseTLS(protocolConfiguration.Name))
            {
                log.InfoFormat("Protocol '{0}' uses the TLS configuration", protocolConfiguration.Name);
                protocol.Configure(GetTLSConfiguration(protocolConfiguration.Name));
            }

            if (protocol != null)
            {
                // Recording the name lets Unregister accept it later.
                registeredProtocol.Add(protocolConfiguration.Name);
            }

            return protocol;
        }

        /// <summary>
        /// Register the protocol
        /// </summary>
        /// <param name="protocolConfiguration">The protocol configuration.</param>
        /// <returns></returns>
        public IProtocol Register(ProtocolConfiguration protocolConfiguration)
        {
            // Skips ConfigureWarmStandBy, so the caller must have set the URIs; TLS is applied
            // only if an earlier ConfigureWarmStandBy call stored an entry under this name.
            log.Info("Register protocol without read WarmStandByConfig :" + protocolConfiguration.Name);
            IProtocol protocol = protocolManagementService.Register(protocolConfiguration);
            if (protocol != null && UseTLS(protocolConfiguration.Name))
            {
                log.InfoFormat("Protocol '{0}' uses the TLS configuration", protocolConfiguration.Name);
                protocol.Configure(GetTLSConfiguration(protocolConfiguration.Name));
            }

            if (protocol != null)
            {
                registeredProtocol.Add(protocolConfiguration.Name);
            }
            return protocol;
        }

        /// <summary>
        /// Unregister the protocol
        /// </summary>
        /// <param name="name">The name of the protocol.</param>
        public void Unregister(string name)
        {
            try
            {
                // Names not registered through this class are only logged; exceptions are logged
                // and never rethrown to the caller.
                if (!registeredProtocol.Contains(name))
                {
                    log.WarnFormat("Unregister protocol:{0} unknown", name);
                    return;
                }
                log.Info("Unregister protocol:" + name);

                protocolManagementService.Unregister(name);

                // Removed only after the inner unregistration returns; if it throws, the name
                // stays recorded.
                registeredProtocol.Remove(name);
            }
            catch (Exception e)
            {
                log.Error("Unregister Exception ",e);
            }
        }

        /// <summary>
        /// Get the protocol with a name
        /// </summary>
        /// <param name="name">The name of the protocol.</param>
        /// <returns></returns>
        public IProtocol GetProtocol(string name)
        {
            // Direct lookup on the inner service by name, not limited to names in
            // registeredProtocol.
            return protocolManagementService[name];
        }

        /// <summary>
        /// Determines whether the protocol use a TLS configuration
        /// </summary>
        /// <param name="name">The name of the protocol</param>
        /// <returns></returns>
        public bool UseTLS(string name)
        {
            // True only for names that ConfigureWarmStandBy stored a TLS configuration for.
            return certificates.ContainsKey(name);
        }

        /// <summary>
        /// Get TLS Configuration for a secured protocol
        /// </summary>
        /// <param name="name">The name of the protocol</param>
        /// <returns></returns>
        public KeyValueConfiguration GetTLSConfiguration(string name)
        {
            // Returns null for names without a stored TLS configuration.
            return UseTLS(name) ? certificates[name] : null;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before disposal; the event broker is not closed here and needs
            // a separate CloseEventBroker call.
            protocolManagementService.ProtocolOpened -= protocolManagementService_ProtocolOpened;
            protocolManagementService.ProtocolClosed -= protocolManagementService_ProtocolClosed;

            protocolManagementService.Dispose();
        }

        /// <summary>
        /// Close the Event Broker
        /// </summary>
        public void CloseEventBroker()
        {
            // Checks the field so that closing never creates a broker; the property calls below
            // then return that same existing instance.
            if (eventBrokerService != null)
            {
                try
                {
                    EventBrokerService.Deactivate();
                    EventBrokerService.Dispose();
                    eventBrokerService = null;
                }
                catch (Exception e)
                {
                    // The field is cleared on failure as well, so the next property read creates a
                    // new broker.
                    eventBrokerService = null;
                    log.Error("Cannot close EventBrokerService: ",e);
                }
            }
        }

        /// <summary>
        /// Build the string to configure WarmStandBy when the connection opened
        /// </summary>
        /// <param name="application">The application.</param>
        /// <returns></returns>
        public string BackupConfiguration(CfgApplication application)
        {
            // Uses the port that has no TLS and no upgrade marker.
            return BackupConfiguration(application, PortMode.Unsecured);
        }

        /// <summary>
        /// Backups the configuration.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="portMode">The port mode.</param>
        /// <returns></returns>
        public string BackupConfiguration(CfgApplication application, PortMode portMode)
        {
            // Unlike ConfigureWarmStandBy, missing pieces here yield null instead of an exception:
            // a null application, no server info, no backup DBID, a null backup lookup, or no
            // backup host.
            if (application == null)
            {
                return null;
            }

            CfgServer serverInfo = application.ServerInfo;

            if (serverInfo == null)
            {
                log.ErrorFormat("BackupConfiguration, No access to ServerInfo of '{0}'", application.Name);
                return null;
            }

            // Get Backup Server 
            var backupDbid = serverInfo.GetBackupServerDBID();
            if (!backupDbid.HasValue)
                return null;
            CfgApplication backupAppServer = configService.RetrieveObject<CfgApplication>(new CfgApplicationQuery { Dbid = backupDbid.Value });
            if (backupAppServer == null)
            {
                log.ErrorFormat("BackupConfiguration, No access to BackupServer of '{0}'", application.Name);                
                return null;
            }
            CfgServer bkupServerInfo = backupAppServer.ServerInfo;                                 

            if (bkupServerInfo == null || bkupServerInfo.Host == null)
            {
                log.ErrorFormat("BackupConfiguration, No access to Host of application '{0}'", backupAppServer.Name);
                return null;
            }

            // The backup host is read from the server info directly, with the IP address used when
            // the name is empty.
            string hostName = bkupServerInfo.Host.Name;

            if (string.IsNullOrEmpty(hostName))
            {
                hostName = bkupServerInfo.Host.IPaddress;
            }

            //Find Port
            string URL;
            // A port matching the requested mode is preferred; when none matches, the backup
            // server's default port is used.
            string sPort = GetPort(backupAppServer, portMode);
            if (string.IsNullOrEmpty(sPort))
            {
                URL = "URL=" + new Uri("tcp://" + hostName + ":" + bkupServerInfo.Port).ToString();
            }
            else
            {
                URL = "URL=" + new Uri("tcp://" + hostName + ":" + sPort).ToString();                
            }
            // Attempts are cast to short before formatting.
            string attempts = "Attempts=" + (short)bkupServerInfo.Attempts;
            string timeout = "Timeout=" + (bkupServerInfo.Timeout * 1000);
            // Fault tolerance is derived from the primary application's redundancy type.
            string FT = "FaultTolerance=" + ConvertRedundancyType(application.RedundancyType);

            return string.Format("{0},{1},{2},{3}", URL, attempts, timeout, FT);
        }

        /// <summary>
        /// Returns the first port entry, in list order, that fits the mode, or null when none does;
        /// the markers are found by substring match on the transport parameters.
        /// </summary>
        public string GetPort(CfgApplication backupServer, PortMode portMode)
        {
            IList<CfgPortInfo> cfgPortInfos = backupServer.PortInfos.ToList();
            if (cfgPortInfos != null)
            {
                foreach (CfgPortInfo cfgPortInfo in cfgPortInfos)
                {
                    switch (portMode)
                    {
                        // Secured needs "tls=1" in the transport parameters.
                        case PortMode.Secured:
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("tls=1"))
                            {
                                return cfgPortInfo.Port;
                            }
                            break;
                        // AutoDetect needs "upgrade=1" in the transport parameters.
                        case PortMode.AutoDetect:
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("upgrade=1"))
                            {
                                return cfgPortInfo.Port;
                            }
                            break;
                        // Any other mode, including Unsecured, accepts ports with no transport
                        // parameters or with neither marker.
                        default:
                            if (string.IsNullOrEmpty(cfgPortInfo.TransportParams))
                            {
                                return cfgPortInfo.Port;
                            }
                            else
                            {
                                if (!cfgPortInfo.TransportParams.Contains("upgrade=1") && !cfgPortInfo.TransportParams.Contains("tls=1"))
                                {
                                    return cfgPortInfo.Port;
                                }
                            }
                            break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get the special Service to Read Warm-Standby switching Message
        /// </summary>
        /// <param name="name">The name of the Protocol</param>
        /// <returns>The Warm Standby Service</returns>
        public WarmStandbyService GetWarmStandbyService(string name)
        {
            try
            {
                // Any exception is logged and null returned, so callers cannot tell a failure from
                // a missing service.
                return protocolManagementService.GetWarmStandbyService(name);
            }
            catch (Exception e)
            {
                log.Error("GetWarmStandbyService " + name +" Exception", e );
            }
            return null;
        }

        /// <summary>
        /// Converts the type of the redundancy.
        /// </summary>
        /// <param name="haType">Type of the ha.</param>
        /// <returns></returns>
        private static FaultToleranceMode ConvertRedundancyType(CfgHAType? haType)
        {
            // Cold, warm and hot standby all map to WarmStandby; any other value or null gives
            // None.
            if (haType != null)
            {
                switch (haType.Value)
                {
                    case CfgHAType.CFGHTColdStanby:
                    case CfgHAType.CFGHTWarmStanby:
                    case CfgHAType.CFGHTHotStanby:
                        return FaultToleranceMode.WarmStandby;
                    default:
                        return FaultToleranceMode.None;
                }
            }

            return FaultToleranceMode.None;
        }

        /// <summary>
        /// Converts the trace mode.
        /// </summary>
        /// <param name="traceMode">The trace mode.</param>
        /// <returns></returns>
        public string ConvertTraceMode(CfgTraceMode? traceMode)
        {
            // Null and any value not listed in the switch give "off"; CFGTMBoth maps to "full".
            if (traceMode != null)
            {
                CfgTraceMode trace = traceMode.GetValueOrDefault();

                if (traceMode != null)
                {
                    switch (trace)
                    {
                        case CfgTraceMode.CFGTMNoTraceMode:
                            return "off";
                        case CfgTraceMode.CFGTMLocal:
                            return "local";
                        case CfgTraceMode.CFGTMRemote:
                            return "remote";
                        case CfgTraceMode.CFGTMBoth:
                            return "full";
                    }
                }
                return "off";
            }
            return "off";
        }
    }
}
