/*
 * Keeps one shared client channel per configured server application and hands it to named clients,
 * closing it once the last client leaves. Register and RegisterLocation look up a
 * ChannelDescription while holding a lock on the channels list, or build a new one. To build one,
 * Create811ProtocolConfiguration picks the protocol and ConfigureWarmStandBy resolves the primary
 * and backup endpoints, TLS, local binding, IP version and ADDP settings. The channel service then
 * creates the named channel. TLS options are cached per application name in certificates and per
 * host name in certificatesByHost. Unregister and CloseAllClientChannels disconnect, delete and
 * dispose channels, and handlers attached at creation log open, close and error events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Every public method that reads or changes channels takes the lock on that list's SyncRoot,
    /// so the lookup and the create-then-add step run as one unit. CreateChannelDescription runs
    /// inside that lock, so its configuration lookups hold up other registrations until they
    /// finish.
    /// </summary>
    internal class ChannelManager
    {
        /// <summary>
        /// Supplies the enterprise service that yields the channel service, and the user name that
        /// is part of every protocol client name.
        /// </summary>
        private readonly IAgent agent;

        /// <summary>
        /// Source of the connected applications, hosts, backup servers, this application's own name
        /// and the working tenant credentials used while building configurations.
        /// </summary>
        private readonly IConfigurationService configurationService;


        /// <summary>
        /// Child logger named "ChannelManager"; the same logger is passed to every
        /// ChannelDescription, so client add and remove messages appear under it too.
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// Resolves protocol configurations, server hosts, server information objects and, lazily,
        /// the server information manager.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Used only on the location path: it turns an application and location into an endpoint
        /// name, then into a host name and port.
        /// </summary>
        private readonly IDataCenterHelper dataCenterHelper;

        /// <summary>
        /// Maps a configuration host object to the IServerHost used for the primary, the backup and
        /// TLS lookups by host name.
        /// </summary>
        private IHostHelper hostHelper;

        /// <summary>
        /// Holds the real channels by name; this manager mirrors the ones it creates in channels
        /// and asks this service to disconnect and delete them.
        /// </summary>
        private Torravan.Enterprise.Services.IChannelService channelService;

        /// <summary>
        /// One description per channel this manager created, each carrying its set of client names;
        /// guarded by its own SyncRoot.
        /// </summary>
        private List<ChannelDescription> channels;

        /// <summary>
        /// TLS settings keyed by protocol configuration name, which is the application name.
        /// ConfigureWarmStandBy fills an entry only when the chosen port has tls=1. UseTLS checks
        /// only whether a key is present, and CloseAllClientChannels clears the map.
        /// </summary>
        private Dictionary<string, KeyValueConfiguration> certificates;

        /// <summary>
        /// TLS settings cached per host name on the first BuildTLSCertificate for that host;
        /// CloseAllClientChannels does not clear it.
        /// </summary>
        private Dictionary<string, KeyValueConfiguration> certificatesByHost;

        /// <summary>
        /// Backing field for the lazily resolved ServerInformationManager property; null until the
        /// first channel configuration needs it.
        /// </summary>
        private IServerInformationManager serverInformationManager;


        /// <summary>
        /// Stores the collaborators and builds empty caches; no channel is created until a Register
        /// call asks for one.
        /// </summary>
        public ChannelManager(IUnityContainer container, IConfigurationService configurationService, IAgent agent, ILogger log, IDataCenterHelper dataCenterHelper, IHostHelper hostHelper)
        {
            this.container = container;
            this.agent = agent;
            this.configurationService = configurationService;
            this.dataCenterHelper = dataCenterHelper;
            this.hostHelper = hostHelper;
            this.log = log.CreateChildLogger("ChannelManager");

            // The channel service is resolved once by the name "channelService", so every create,
            // disconnect and delete goes through this same instance.
            this.channelService = agent.EntrepriseService.Resolve<IChannelService>("channelService");
            channels = new List<ChannelDescription>();
            certificates = new Dictionary<string, KeyValueConfiguration>();
            certificatesByHost = new Dictionary<string, KeyValueConfiguration>();
        }


        #region Register
        //Create default Remote Channel
        public IClientChannel Register(CfgApplication cfgApplication, string clientName)
        {
            // An empty SPL leads to a lookup of the application's regular channel only; its
            // location channels are never matched.
            return Register(cfgApplication, "", clientName);
        }

        /// <summary>
        /// Gives a location its own channel, separate from the application's regular one. Its name
        /// gets the location as a suffix, its endpoint comes from the data center helper, and no
        /// backup server is configured for it.
        /// </summary>
        public IClientChannel RegisterLocation(CfgApplication cfgApplication, string location, string clientName)
        {
            // A null application yields null; the location is not checked in that case.
            if (cfgApplication == null) return null;

            if (String.IsNullOrEmpty(location))
            {
                if (log.IsDebugEnabled) log.DebugFormat("RegisterLocation returns regular channel the application {0}", cfgApplication.Name);
                // With no location this is the same as a plain registration, so the caller shares
                // the regular channel.
                return Register(cfgApplication, clientName);
            }

            ChannelDescription description = null;
            //ChannelManager is a singleton. Even if the CTI Channel are created from the main thread, it can be usefull to register Media.
            lock (((ICollection)channels).SyncRoot)
            {

                // Matches application name and location exactly, so each distinct location gets
                // its own description.
                description = GetChannelDescriptionByLocation(cfgApplication.Name, location);

                //create a new if needed
                if (description == null)
                {
                    // An empty SPL and a false backup flag are passed; the location makes the
                    // channel name "App_Loc" when the application is "App" and the location is
                    // "Loc".
                    description = CreateChannelDescription(cfgApplication, "", false, location);
                    // Only a successfully built description is stored. Returning null inside the
                    // lock releases it, and no client is recorded.
                    if (description != null) channels.Add(description);
                    else return null;
                }

                //add add the client
                description.AddClient(clientName);
            }

            // Read after the lock is released; description is non-null here, because a null one
            // returned earlier.
            return description.Channel;
        }

        //Create Remote Channel with SPL for Remote Channel Pooling
        public IClientChannel Register(CfgApplication cfgApplication, string spl, string clientName)
        {
            // The spl argument is not forwarded, so every call through this overload resolves to
            // the application's regular channel.
            return Register(cfgApplication, clientName, false);
        }

        //Create Remote Channel with SPL for Remote Channel Pooling
        public IClientChannel Register(CfgApplication cfgApplication, string clientName, bool inverseBackupRole)
        {
            // A null application yields null without touching the channel list.
            if (cfgApplication == null) return null;

            ChannelDescription description = null;
            //ChannelManager is a singleton. Even if the CTI Channel are created from the main thread, it can be usefull to register Media.
            lock (((ICollection)channels).SyncRoot)
            {

                // The lookup ignores SPL and skips location channels, so a location channel for
                // this application is never reused here.
                description = GetChannelDescription(cfgApplication.Name, "");

                //create a new if needed
                if (description == null)
                {
                    // No location is passed, so ConfigureWarmStandBy also sets up the backup
                    // server from configuration for this channel.
                    description = CreateChannelDescription(cfgApplication, "", inverseBackupRole, "");
                    if (description != null) channels.Add(description);
                    else return null;
                }

                //add add the client
                description.AddClient(clientName);
            }

            return description.Channel;
        }


        //Create a LocalChannel
        public IClientChannel Register(string applicationName, string clientName)
        {
            // A local channel with an empty SPL matches the application's first description
            // created without a location.
            return Register(applicationName, "", clientName);
        }

        // Create a local Channel
        public IClientChannel Register(string applicationName, string spl, string clientName)
        {
            // Local registration works by application name; the configuration object is only
            // looked up if no matching description exists yet.
            ChannelDescription description = null;
            //ChannelManager is a singleton. Even if the CTI Channel are created from the main thread, it can be usefull to register Media.
            lock (((ICollection)channels).SyncRoot)
            {

                // A non-empty SPL must equal the stored SPL exactly; an empty one matches any
                // description without a location.
                description = GetChannelDescription(applicationName, spl);

                //create a new if needed
                if (description == null)
                {
                    // Returns null when no readable connected application has this name, and then
                    // nothing is added or registered.
                    description = CreateChannelDescription(applicationName, spl);
                    if (description != null) channels.Add(description);
                    else return null;
                }

                //add add the client
                description.AddClient(clientName);
            }

            return description.Channel;
        }
        #endregion

        #region UnRegister
        /// <summary>
        /// Returns true only when this call removed the last client and closed the channel. It
        /// returns false when the name is unknown or other clients still hold the channel.
        /// </summary>
        public bool Unregister(string channelName, string clientName)
        {
            ChannelDescription description = null;
            //ChannelManager is a singleton. Even if the CTI Channel are created from the main thread, it can be usefull to register Media.
            lock (((ICollection)channels).SyncRoot)
            {
                //retrieve description from channelName
                description = GetChannelDescriptionByChannelName(channelName);

                if (description != null)
                {
                    //remove clientName
                    RemoveTrace(description.Channel.Protocol);
                    // Removing a name that was never registered changes nothing, so the client
                    // count and the channel stay as they were.
                    description.RemoveClient(clientName);

                    //a channel is closed when it no more owned by any client
                    if (description.IsEmptyClient == 0)
                    {
                        //remove it from the channelService
                        if (log.IsDebugEnabled) log.DebugFormat("Remove channel {0} {1}", description.ChannelName, description.Channel.FQName);
                        // The description leaves the list first, so no lookup under this lock can
                        // hand out the channel while it is torn down. The channel is then
                        // disconnected, deleted from the service by name and disposed.
                        channels.Remove(description);
                        channelService.Disconnect(description.Channel);
                        channelService.DeleteChannel(description.Channel.Name);
                        description.Channel.Dispose();
                        return true;
                    }
                }
            }
            return false;
        }

        public ProtocolConfiguration GetProtocolConfiguration(string channelName)
        {
            return null;
        }



        /// <summary>
        /// Closes channels in two phases: first those this manager tracks, then whatever the
        /// channel service still lists. Afterwards the application-keyed TLS cache is emptied.
        /// </summary>
        public void CloseAllClientChannels()
        {
            if (log.IsDebugEnabled) log.Debug("CloseAllClientChannels begin");
            //close all channels created
            lock (((ICollection)channels).SyncRoot)
            {
                // The list is only read inside the loop and cleared after it, because removing
                // items during a foreach over a List throws.
                foreach (ChannelDescription channelDescription in channels)
                {
                    RemoveTrace(channelDescription.Channel.Protocol);
                    if (log.IsDebugEnabled) log.DebugFormat("Remove regular channel {0} {1}", channelDescription.ChannelName, channelDescription.Channel.FQName);
                    channelService.Disconnect(channelDescription.Channel);
                    channelService.DeleteChannel(channelDescription.Channel.Name);
                    channelDescription.Channel.Dispose();
                }
                channels.Clear();
            }

            //close all channels live on channelService
            {
                // Any channel the service still lists is also disconnected, deleted and disposed,
                // whether or not this manager created it. This phase runs outside the channels
                // lock.
                var existingChannels = channelService.ListChannels();
                if (existingChannels != null)
                {
                    foreach (var channel in existingChannels)
                    {
                        if (log.IsDebugEnabled) log.DebugFormat("Remove live channel {0} {1}", channel.Name, channel.FQName);
                        channelService.Disconnect(channel);
                        channelService.DeleteChannel(channel.Name);
                        channel.Dispose();
                    }
                }

                // Clearing certificates makes the next ConfigureWarmStandBy rebuild TLS entries.
                // certificatesByHost is kept, so GetTLSConfigurationByHostName still answers from
                // it.
                certificates.Clear();

                if (log.IsDebugEnabled) log.Debug("CloseAllClientChannels end");
            }
        }

        #endregion

        #region Private

        //Used for Local Channel
        private ChannelDescription CreateChannelDescription(string applicationName, string spl)
        {
            //Get the connected application from the local settings
            foreach (CfgApplication cfgApplication in configurationService.ReadableConnectedApplications)
            {
                if (cfgApplication.Name == applicationName)
                {
                    return CreateChannelDescription(cfgApplication, spl, false, "");
                }
            }
            return null;
        }

        /// <summary>
        /// Resolved on first use and then reused. It is only reached from ConfigureWarmStandBy,
        /// which runs inside the channels lock.
        /// </summary>
        private IServerInformationManager ServerInformationManager
        {
            get
            {
                if (serverInformationManager == null)
                {
                    serverInformationManager = container.Resolve<IServerInformationManager>();
                }
                return serverInformationManager;
            }
        }

        //Used for Remote Channel
        private ChannelDescription CreateChannelDescription(CfgApplication server, string spl, bool inverseBackupRole, string location)
        {
            // The SPL is appended directly: application "App" with SPL "X" gives "AppX". A
            // location adds an underscore and the location, giving "AppX_Loc".
            string channelName = server.Name + spl;
            if (!string.IsNullOrEmpty(location))
            {
                channelName = String.Format("{0}_{1}", channelName, location);
            }

            log.InfoFormat("CreateChannel Channel:{0}", channelName);

            //create the configuration
            IProtocolConfiguration conf = Create811ProtocolConfiguration(server);


            // Create811ProtocolConfiguration returns null for any application type outside its
            // four cases.
            if (conf == null)
            {
                log.ErrorFormat("This Type {0} is not supported, Application Name:{1}", server.Type.ToString(), server.Name);
                return null;
            }

            ChannelDescription description = new ChannelDescription(log);
            description.ProtocolConfiguration = conf;


            // Must run before UseTLS, because this call is what adds the certificates entry when
            // the chosen port is TLS. Its exceptions leave the calling Register method, and the
            // lock is released as they propagate.
            ConfigureWarmStandBy(conf, server, location);

            // TLS is applied whenever an entry exists for the application name, including one
            // added by an earlier channel for the same application.
            if (UseTLS(conf.Name))
            {
                if (conf.KeyValueConfiguration == null)
                {
                    conf.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                }
                // Writes the tls, name-check and blocking-mode options into the configuration's
                // own key-value object rather than into a copy.
                SetTLSConfiguration(conf.Name, conf.KeyValueConfiguration);
            }


            //create channel
            IClientChannel channel = channelService.GetChannel(channelName);
            // An existing channel with this name is reused as it is, and the configuration just
            // built is not applied to it; the description still records that configuration.
            if (channel != null)
            {
                log.WarnFormat("The channel '{0}' already exists", channelName);
            }
            else
            {
                channelService.Filter = "";
                channelService.CreateChannel(channelName, conf);
                // The channel is read back from the service after creation, so the description
                // holds the service's own instance.
                channel = channelService.GetChannel(channelName);
                log.InfoFormat("CreateChannel Channel:{0}, ESDK Channel:{1}", channelName, channel.FQName);
            }

            description.ApplicationName = server.Name;
            description.SPL = spl;
            description.Location = location;
            description.Channel = channel;

            // Every created description gets the open, close and error log handlers; RemoveTrace
            // detaches them in Unregister and CloseAllClientChannels.
            AddTrace(channel.Protocol);

            return description;
        }

        //configure WarmStandBy Aspect
        private void ConfigureWarmStandBy(IProtocolConfiguration protocolConfiguration, CfgApplication server, string location)
        {
            try
            {
                //retrieve ConnInfo from and get the valid Port
                var cfgConnInfos = configurationService.ConnectedApplications.Cast<CfgConnInfo>().Where(cfgConnInfo => cfgConnInfo.GetAppServerDBID().GetValueOrDefault(0) == server.DBID);

                // The connection entry chosen for this server; a null here skips the port
                // override, the transport parameters, the IP version settings and ADDP.
                CfgConnInfo theCfgConnInfo = null;

                // The server's own configuration supplies the host DBID, the default port and the
                // backup server DBID.
                CfgServer cfgServerInfo = server.ServerInfo;
                CfgHost cfgHost;
                try
                {
                    // The host DBID is read through Value, so the server info must carry one for
                    // the host query to run.
                    CfgHostQuery cfgHostQuery = new CfgHostQuery
                    {
                        Dbid = cfgServerInfo.GetHostDBID().Value
                    };
                    cfgHost = configurationService.RetrieveObject<CfgHost>(cfgHostQuery);
                }
                catch (Exception ex)
                {
                    log.Error("ConfigureWarmStandBy, Impossible to determine the cfgHost of the application '" + server.Name + "' Exception ", ex);
                    // The rethrown exception reaches the outer catch, which logs again and wraps
                    // it.
                    throw ex;
                }


                // The default port is taken from the server info and is replaced when a port entry
                // matches the connection entry.
                string port = cfgServerInfo.Port;
                bool tls = false;
                // The first connected entry whose application server DBID equals this server's
                // DBID; a missing DBID is read as 0.
                theCfgConnInfo = cfgConnInfos.FirstOrDefault();
                if (theCfgConnInfo != null)
                {
                    // The port entry is chosen by the same Id as the connection entry; if several
                    // match, the first wins.
                    var cfgPort = server.PortInfos.Cast<CfgPortInfo>().Where(cfgPortInfo => cfgPortInfo.Id == theCfgConnInfo.Id);
                    if (cfgPort.Any())
                    {
                        CfgPortInfo ci = cfgPort.First();
                        port = ci.Port;
                        // TLS is detected by the substring "tls=1" in the port's transport
                        // parameters, so "tls=1;x=y" turns TLS on.
                        if (!string.IsNullOrEmpty(ci.TransportParams) && ci.TransportParams.Contains("tls=1"))
                        {
                            tls = true;
                        }
                    }
                    else
                    {
                        this.log.ErrorFormat("No PortInfo matches to ConnInfo {0}  for the Server '{1}'" , theCfgConnInfo.Id, server.Name);
                    }
                }
                else
                {
                    this.log.ErrorFormat("Not found ConnInfo for the Server '{0}'", server.Name);
                }

                IServerHost host = null;

                // A non-empty location switches to data center endpoints and disables the backup
                // configuration below.
                bool IsLocationMigration = false;
                if (!string.IsNullOrEmpty(location))
                {
                    IsLocationMigration = true;
                }

                if (IsLocationMigration == true)
                {
                    //retrieve host/port from the endpoint library
                    string endpoint = this.dataCenterHelper.GetLocationInformation(server, location);
                    // An empty endpoint, or an endpoint the helper cannot resolve, leaves host
                    // null and leads to the exception below.
                    if (!string.IsNullOrEmpty(endpoint))
                    {
                        IDataCenterEndPoint dataCenterEndPoint = this.dataCenterHelper.GetEndPoint(endpoint);
                        if (dataCenterEndPoint != null)
                        {
                            // The data center port replaces the configured one, and the host is
                            // marked resolved so its name is used rather than an IP.
                            port = dataCenterEndPoint.Port.ToString();
                            host = container.Resolve<IServerHost>();
                            host.Name = dataCenterEndPoint.HostName;
                            host.IsResolve = true;
                        }
                    }
                }
                else
                {
                    // Without a location, the host comes from the configuration host object read
                    // above.
                    host = hostHelper.GetHost(cfgHost);
                }

                // A null host makes configuration impossible; the message depends on whether a
                // location was requested.
                if (host == null)
                {
                    if (!IsLocationMigration)
                    {
                        this.log.ErrorFormat("ConfigureWarmStandBy, Impossible to determine the host of the application '" + server.Name + "'");
                        throw new IWException.InteractionWorkspaceException(IWException.InteractionWorkspaceExceptionErrorCode.MissingConnectionInformation, server.Name);
                    }
                    this.log.ErrorFormat("ConfigureWarmStandBy, Impossible to determine the location '{0}' for the application '{1}'", location, server.Name);
                    throw new IWException.InteractionWorkspaceException(IWException.InteractionWorkspaceExceptionErrorCode.MissingConnectionInformation, server.Name, location);
                }

                if (theCfgConnInfo == null)
                {
                    this.log.InfoFormat("Use the port '{0}' on host '{1}' for the Server '{2}'", port, host.Name, server.Name);
                }
                else
                {
                    this.log.InfoFormat("Use the port '{0}' on host '{1}' [ConnInfo:'{2}'] for the Server '{3}'", port, host.Name, theCfgConnInfo.Id, server.Name);
                }


                // The manager fills ConnectedHost and ConnectedPort from the requested host and
                // port, and these values form the Uri.
                IServerInformation serverInformation = container.Resolve<IServerInformation>();
                serverInformation.Host = host;
                serverInformation.Port = port;
                ServerInformationManager.UpdateConnectedServerInformation(serverInformation);
                // An unresolved connected host is addressed by its IP, a resolved one by its name.
                string connectedHost = serverInformation.ConnectedHost.Name;
                if (!serverInformation.ConnectedHost.IsResolve)
                {
                    connectedHost = serverInformation.ConnectedHost.Ip;
                }

                if (!IsLocationMigration)
                {
                    this.log.InfoFormat("Server Connected Information Host:'{0}' Port:'{1}'", connectedHost, serverInformation.ConnectedPort);
                }
                else
                {
                    this.log.InfoFormat("Server Connected Information for location:'{2}' Host:'{0}' Port:'{1}'", connectedHost, serverInformation.ConnectedPort, location);
                }


                protocolConfiguration.Uri = new Uri("tcp://" + connectedHost + ":" + serverInformation.ConnectedPort);
                // Only the first TLS channel for a given name builds the certificate entry, from
                // the primary's host; later channels reuse that entry.
                if (tls == true && !certificates.ContainsKey(protocolConfiguration.Name))
                {
                    certificates[protocolConfiguration.Name] = BuildTLSCertificate(cfgHost, server.Name, serverInformation.Host);
                }
                // Backup settings apply only to regular channels; location channels connect to the
                // primary only.
                if (IsLocationMigration == false)
                {
                    //retrieve connection config
                    CfgApplication backupServer = configurationService.RetrieveObject<CfgApplication>(new CfgApplicationQuery { Dbid = cfgServerInfo.GetBackupServerDBID().Value });
                    // A backup DBID that finds no application leads to the warning below and then
                    // to the fallback that retries the primary.
                    if (backupServer != null)
                    {
                        CfgServer backupServerInfo = backupServer.ServerInfo;
                        CfgHost cfgHostBackup;
                        try
                        {
                            CfgHostQuery cfgHostQuery = new CfgHostQuery
                            {
                                Dbid = backupServerInfo.GetHostDBID().Value
                            };
                            cfgHostBackup = configurationService.RetrieveObject<CfgHost>(cfgHostQuery);
                        }
                        catch (Exception ex)
                        {
                            this.log.Error("ConfigureWarmStandBy,[Backup] Impossible to determine the host of the application '" + backupServer.Name + "' Exception ", ex);
                            throw ex;
                        }
                        // If the backup's host cannot be mapped, no warm standby URI is set here
                        // and the fallback below applies.
                        IServerHost backupHost = hostHelper.GetHost(cfgHostBackup);
                        if (backupHost != null)
                        {
                            //Get valid host/port on back up server from ConnInfo
                            IServerInformation backupServerInfomation = container.Resolve<IServerInformation>();
                            backupServerInfomation.Host = backupHost;
                            // The backup port normally comes from its server info rather than its
                            // port entries.
                            backupServerInfomation.Port = backupServerInfo.Port;
                            this.ServerInformationManager.UpdateConnectedServerInformation(backupServerInfomation);
                            string backUpPort = backupServerInfomation.ConnectedPort;
                            string backUpHost = backupServerInfomation.ConnectedHost.Name;
                            if (!backupServerInfomation.ConnectedHost.IsResolve)
                            {
                                backUpHost = backupServerInfomation.ConnectedHost.Ip;
                            }
                            // When the primary uses TLS, the first backup port entry whose
                            // parameters contain tls=1 replaces the port; if none does, the port
                            // is left unchanged.
                            if (tls == true)
                            {
                                IList<CfgPortInfo> cfgPortInfos = backupServer.PortInfos.Cast<CfgPortInfo>().ToList();
                                if (cfgPortInfos != null)
                                {
                                    foreach (CfgPortInfo cfgPort in cfgPortInfos)
                                    {
                                        if (!string.IsNullOrEmpty(cfgPort.TransportParams) && cfgPort.TransportParams.Contains("tls=1"))
                                        {
                                            backUpPort = cfgPort.Port;
                                            break;
                                        }
                                    }
                                }
                            }
                            // The backup address follows the same host rule as the primary: the
                            // name when resolved, the IP otherwise.
                            protocolConfiguration.WarmStandbyUri = new Uri("tcp://" + backUpHost + ":" + backUpPort);
                            protocolConfiguration.WarmStandbyAttempts = (short?)backupServerInfo.Attempts;
                            // The configured timeout is in seconds and is stored in milliseconds,
                            // so 10 becomes 10000.
                            protocolConfiguration.WarmStandbyTimeout = backupServerInfo.Timeout * 1000; //timout in milliseconds
                            // The mode comes from the primary's redundancy type, so a type outside
                            // the three standby kinds gives no fault tolerance even with a backup
                            // URI.
                            protocolConfiguration.FaultTolerance = ConvertRedundancyType(server.RedundancyType);


                            log.InfoFormat("Connection Primary:'{0},{1}' Backup:'{2},{3}', Mode:{4}, Timeout:{5}, Attempts:{6}",
                                server.Name,
                                protocolConfiguration.Uri,
                                backupServer.Name,
                                protocolConfiguration.WarmStandbyUri,
                                protocolConfiguration.FaultTolerance,
                                protocolConfiguration.WarmStandbyTimeout,
                                protocolConfiguration.WarmStandbyAttempts);
                        }
                        else
                        {
                            this.log.WarnFormat("No data about Host of Back-up Server {0}", backupServer.Name);
                        }
                    }
                    else
                    {

                        this.log.WarnFormat("No data about back-up Server {0}", cfgServerInfo.GetBackupServerDBID());
                    }

                    // This runs when no backup URI was set above. Warm standby then retries the
                    // primary itself, 10 times with a 30000 ms timeout.
                    if (protocolConfiguration.WarmStandbyUri == null)
                    {
                        protocolConfiguration.WarmStandbyUri = protocolConfiguration.Uri;
                        protocolConfiguration.WarmStandbyAttempts = 10;
                        protocolConfiguration.WarmStandbyTimeout = 30 * 1000;
                        protocolConfiguration.FaultTolerance = FaultToleranceMode.WarmStandby;
                        log.InfoFormat("Connection Primary/Backup :'{0},{1}', Mode:{2}, Timeout:{3}', Attempts:{4}",
                            protocolConfiguration.Name,
                            protocolConfiguration.Uri,
                            protocolConfiguration.FaultTolerance,
                            protocolConfiguration.WarmStandbyTimeout,
                            protocolConfiguration.WarmStandbyAttempts);
                    }

                }
                else
                {
                    // Location channels get only the primary Uri, with no warm standby settings.
                    log.InfoFormat("Connection Primary :'{0},{1}' (location:{2})", protocolConfiguration.Name, protocolConfiguration.Uri, location);
                }
                //retrieve connection config end

                if (theCfgConnInfo != null)
                {
                    // Transport parameters are a semicolon-separated list of name=value pairs;
                    // only the names port, address and ip-version are acted on.
                    if (theCfgConnInfo.TransportParams != null)
                    {
                        log.InfoFormat("Find Transport Params '{0}', '{1}'", theCfgConnInfo.TransportParams, protocolConfiguration.Name);

                        // Empty entries are dropped, so "port=5000;;address=h" yields two pairs.
                        string[] transportParams = theCfgConnInfo.TransportParams.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        if (transportParams != null)
                        {
                            foreach (string transportParam in transportParams)
                            {
                                // Only pairs with exactly two parts count: "a=b=c" gives three and
                                // is ignored, while "port=" gives two parts with an empty value.
                                string[] nameAndValue = transportParam.Split(new char[] { '=' });
                                if (nameAndValue != null && nameAndValue.Length == 2)
                                {
                                    // Names are compared exactly and are case-sensitive, so "Port"
                                    // is not recognized.
                                    if ("port" == nameAndValue[0])
                                    {
                                        int localChannelClientPort = 0;
                                        // A value that is not an integer is ignored, and no local
                                        // binding port is set.
                                        if (Int32.TryParse(nameAndValue[1], out localChannelClientPort))
                                        {
                                            log.InfoFormat("Use Client Side Port:'{0}', {1}", localChannelClientPort, protocolConfiguration.Name);
                                            if (protocolConfiguration.KeyValueConfiguration == null)
                                            {
                                                protocolConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                                            }
                                            protocolConfiguration.KeyValueConfiguration.LocalBindingPort = localChannelClientPort;
                                        }
                                    }

                                    if ("address" == nameAndValue[0])
                                    {
                                        // An empty address value is ignored.
                                        if (!string.IsNullOrEmpty(nameAndValue[1]))
                                        {
                                            log.InfoFormat("Use Client Side Address:'{0}', {1}", nameAndValue[1], protocolConfiguration.Name);
                                            if (protocolConfiguration.KeyValueConfiguration == null)
                                            {
                                                protocolConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                                            }
                                            protocolConfiguration.KeyValueConfiguration.LocalBindingHost = nameAndValue[1];
                                        }
                                    }

                                    if ("ip-version" == nameAndValue[0])
                                    {
                                        // An ip-version pair has effect only when IPv6 is enabled
                                        // at process level.
                                        if (CoreOptions.Default.IsEnabledIPv6) // If IPv6 is enabled at process level, by default use its IP version in other's protocols
                                        {
                                            if (protocolConfiguration.KeyValueConfiguration == null)
                                            {
                                                protocolConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                                            }
                                            protocolConfiguration.KeyValueConfiguration.IPv6Enabled = true;

                                            // Only the two known values are recognized after
                                            // lowercasing and trimming. Any other value leaves
                                            // IPVersion empty but IPv6Enabled true, and the
                                            // process default then fills IPVersion below.
                                            string ipVersion = nameAndValue[1];
                                            if (ipVersion != null)
                                            {
                                                ipVersion = ipVersion.ToLowerInvariant().Trim();
                                                if (CoreOptions.IpVersion6_4 == ipVersion)
                                                {
                                                    protocolConfiguration.KeyValueConfiguration.IPVersion = CoreOptions.IpVersion6_4;
                                                }
                                                if (CoreOptions.IpVersion4_6 == ipVersion)
                                                {
                                                    protocolConfiguration.KeyValueConfiguration.IPVersion = CoreOptions.IpVersion4_6;
                                                }
                                                if (!String.IsNullOrEmpty(protocolConfiguration.KeyValueConfiguration.IPVersion))
                                                {
                                                    log.InfoFormat("Use Ipv6 '{0}' [Override] {1}", protocolConfiguration.KeyValueConfiguration.IPVersion, protocolConfiguration.Name);
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                    // The key-value object is guaranteed to exist before the IP version and ADDP
                    // settings below write to it.
                    if (protocolConfiguration.KeyValueConfiguration == null)
                    {
                        protocolConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                    }

                    // If used in config, proccess should override the settings from configuration platform
                    if (CoreOptions.Default.IsEnabledIPv6)
                    {
                        // A version chosen through transport parameters is kept; only an empty one
                        // takes the process default.
                        if (string.IsNullOrEmpty(protocolConfiguration.KeyValueConfiguration.IPVersion))
                        {
                            protocolConfiguration.KeyValueConfiguration.IPv6Enabled = true;
                            log.InfoFormat("Use Ipv6 '{0}' {1}", CoreOptions.Default.IpVersion, protocolConfiguration.Name);
                            protocolConfiguration.KeyValueConfiguration.IPVersion = CoreOptions.Default.IpVersion;
                        }
                    }
                    else
                    {
                        // With IPv6 disabled at process level, the channel is always set to the
                        // constant IpVersion4_6, whatever the transport parameters said.
                        protocolConfiguration.KeyValueConfiguration.IPv6Enabled = false;
                        protocolConfiguration.KeyValueConfiguration.IPVersion = CoreOptions.IpVersion4_6;
                    }

                    // ADDP is used only when the connection protocol is exactly "addp".
                    if ("addp".Equals(theCfgConnInfo.ConnProtocol))
                    {
                        log.InfoFormat("Use Addp Connection Mode, '{0}'", protocolConfiguration.Name);
                        if (protocolConfiguration.KeyValueConfiguration == null)
                        {
                            protocolConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                        }

                        //remote an d local timetout
                        string localTimeOut = "OFF";
                        // A timeout is applied only when it is positive; zero or a negative value
                        // leaves that side "OFF".
                        if (theCfgConnInfo.TimoutLocal > 0)
                        {
                            protocolConfiguration.KeyValueConfiguration.AddpClientTimeout = theCfgConnInfo.TimoutLocal;
                            localTimeOut = theCfgConnInfo.TimoutLocal.ToString();
                        }
                        string remoteTimout = "OFF";
                        if (theCfgConnInfo.TimoutRemote > 0)
                        {
                            protocolConfiguration.KeyValueConfiguration.AddpServerTimeout = theCfgConnInfo.TimoutRemote;
                            remoteTimout = theCfgConnInfo.TimoutRemote.ToString();
                        }

                        //at least one timeout
                        if (remoteTimout == "OFF" && localTimeOut == "OFF")
                        {
                            // With both sides off, the timeouts are cleared and the method ends
                            // without setting UseAddp, so the channel runs without ADDP.
                            protocolConfiguration.KeyValueConfiguration.AddpServerTimeout = null;
                            protocolConfiguration.KeyValueConfiguration.AddpClientTimeout = null;
                            log.ErrorFormat("Addp Connection is not correctly configured '{0}'", protocolConfiguration.Name);
                            return;
                        }

                        protocolConfiguration.KeyValueConfiguration.UseAddp = true;
                        // The connection entry's trace mode is mapped to "off", "local", "remote"
                        // or "full".
                        protocolConfiguration.KeyValueConfiguration.AddpTrace = ConvertTraceMode(theCfgConnInfo.Mode);
                        log.InfoFormat("Use Addp Connection Mode, '{3}', Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}", localTimeOut, remoteTimout, protocolConfiguration.KeyValueConfiguration.AddpTrace, protocolConfiguration.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including those thrown above with a location, becomes a new
                // exception carrying only the server name; the original is only logged.
                log.Error("ConfigureWarmStandBy, Impossible to configure the application '" + server.Name + "' Exception ", ex);
                throw new IWException.InteractionWorkspaceException(IWException.InteractionWorkspaceExceptionErrorCode.MissingConnectionInformation, server.Name);
            }
        }

        private string GetLocationInformation(CfgApplication application, string location)
        {
            if (application == null)
            {
                return null;
            }

            return null;
        }


        /// <summary>
        /// Builds TLS settings with tls=1 and, when the host has a security section, a certificate
        /// name. The first result per host name is also cached as a clone in certificatesByHost.
        /// </summary>
        private KeyValueConfiguration BuildTLSCertificate(CfgHost cfgHost, string serverName, IServerHost host)
        {
            string certificate = "";
            string desc = "";

            KeyValueCollection config = new KeyValueCollection();
            config["tls"] = 1;

            if (cfgHost.UserProperties.ContainsKey("security"))
            {
                KeyValueCollection security = cfgHost.UserProperties["security"] as KeyValueCollection;
                if (security.ContainsKey("desc"))
                {
                    desc = security["desc"] as string;

                    // The first name in the comma list is the certificate: "certA,certB" gives
                    // "certA", and ",certB" gives "certB" because empty entries are dropped.
                    string[] names = desc.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (names != null && names.Count() != 0)
                    {
                        certificate = names[0];
                    }
                }
                else
                {
                    this.log.WarnFormat("Section security of Host '{0}' doesn't contain property 'desc'", cfgHost.Name);
                }
                // certificate_name is set whenever a security section exists, and stays empty when
                // that section has no desc entry.
                config["certificate_name"] = certificate;
            }
            KeyValueConfiguration kv = new KeyValueConfiguration(config);
            this.log.InfoFormat("Build TLS, Certificate '{0}' Desc:'{1}' on host:'{2} for the Server '{3}'", certificate, desc, host, serverName);

            // Only the first build for a host name is cached; later builds for the same host
            // return fresh settings without changing the cache.
            if (!certificatesByHost.ContainsKey(host.Name))
            {
                certificatesByHost[host.Name] = CloneKeyValueConfiguration(kv);
            }
            return kv;
        }

        //Use by External
        public KeyValueConfiguration GetTLSConfigurationByHostName(string hostname)
        {
            CfgHost cfgHost = null;
            IServerHost host = null;

            if (certificatesByHost.ContainsKey(hostname))
            {
                return CloneKeyValueConfiguration(certificatesByHost[hostname]);
            }

            try
            {
                if (configurationService.IsConnected)
                {
                    CfgHostQuery cfgHostQuery = new CfgHostQuery { Name = hostname };
                    cfgHost = configurationService.RetrieveObject<CfgHost>(cfgHostQuery);
                }
            }
            catch (Exception ex)
            {
                this.log.Error("RetrieveObject CfgHost '" + hostname + "' ,Exception", ex);
                // A failed lookup is logged and treated like a missing host, so the method ends up
                // returning null.
                cfgHost = null;
            }
            host = hostHelper.GetHost(cfgHost);
            if (host == null || cfgHost == null)
            {
                return null;
            }

            // The literal string is used only as the server name in the log message.
            return BuildTLSCertificate(cfgHost, "GetTLSConfigurationByHostName", host);
        }


        /// <summary>
        /// True only once ConfigureWarmStandBy has stored an entry for the name, or until
        /// CloseAllClientChannels clears the map.
        /// </summary>
        private Boolean UseTLS(string name)
        {
            return certificates.ContainsKey(name);
        }

        //Use when creation protocol Configuration
        private KeyValueConfiguration GetTLSConfiguration(string name)
        {
            if (UseTLS(name))
            {
                return CloneKeyValueConfiguration(certificates[name]);
            }
            return null;
        }

        /// <summary>
        /// Builds a new collection from tls=1 and blocking-mode=true, and adds
        /// tls-target-name-check=true only when the source has a non-empty certificate_name. The
        /// certificate name itself is not copied.
        /// </summary>
        private static KeyValueConfiguration CloneKeyValueConfiguration(KeyValueConfiguration source)
        {
            KeyValueCollection collection = new KeyValueCollection();

            collection["tls"] = 1;
            //security
            string certificate = source.GetOption("certificate_name", "");
            if (!String.IsNullOrEmpty(certificate))
            {
                collection["tls-target-name-check"] = "true";
            }

            collection["blocking-mode"] = "true";

            return new KeyValueConfiguration(collection);
        }

        /// <summary>
        /// Unlike GetTLSConfiguration, this writes into an existing configuration instead of
        /// returning a new one; it does nothing when the name has no TLS entry.
        /// </summary>
        private void SetTLSConfiguration(string name, KeyValueConfiguration config)
        {
            if (UseTLS(name))
            {
                CloneKeyValueConfiguration(certificates[name], config);
            }
        }

        /// <summary>
        /// Sets the same three options as the other overload on an existing destination. A null
        /// destination is ignored, and other keys already there are kept.
        /// </summary>
        private static void CloneKeyValueConfiguration(KeyValueConfiguration source, KeyValueConfiguration destination)
        {
            if (destination == null) return;

            destination.SetInteger("tls", 1);

            //security
            string certificate = source.GetOption("certificate_name", "");
            if (!String.IsNullOrEmpty(certificate))
            {
                destination.SetBoolean("tls-target-name-check", true); //Set "tls-target-name-check" only when "certificate_name" option is set.
            }

            destination.SetBoolean("blocking-mode", true);

        }

        #region TRACE
        /// <summary>
        /// The protocol is cast to IAsyncChannel, so a protocol that does not implement it makes
        /// the cast throw.
        /// </summary>
        private void AddTrace(IProtocol protocol)
        {
            if (protocol == null) return;

            ((IAsyncChannel)protocol).Opened += new EventHandler(protocol_Opened);
            ((IAsyncChannel)protocol).Closed += new EventHandler(protocol_Closed);
            ((IAsyncChannel)protocol).Error += new EventHandler(protocol_Error);
        }

        /// <summary>
        /// The new delegates passed to -= still remove the earlier subscriptions, because delegates
        /// for the same instance method on the same target compare equal.
        /// </summary>
        private void RemoveTrace(IProtocol protocol)
        {
            if (protocol == null) return;

            ((IAsyncChannel)protocol).Opened -= new EventHandler(protocol_Opened);
            ((IAsyncChannel)protocol).Closed -= new EventHandler(protocol_Closed);
            ((IAsyncChannel)protocol).Error -= new EventHandler(protocol_Error);

        }

        /// <summary>
        /// When error details are present, the cause is logged as an exception; any other event
        /// args are logged through their ToString text.
        /// </summary>
        private void protocol_Error(object sender, EventArgs e)
        {
            ErrorArgs errorArgs = e as ErrorArgs;
            if (errorArgs != null)
            {
                log.Error("Protocol Error: message:", errorArgs.Cause);
                return;
            }
            log.ErrorFormat("Protocol Error: message:'{0}'", e.ToString());
        }

        /// <summary>
        /// Logs the endpoint, the close cause and the previous channel state, and swallows any
        /// exception so that logging cannot fail the protocol's event raising.
        /// </summary>
        private void protocol_Closed(object sender, EventArgs e)
        {
            try
            {
                string endpoint = "";

                IProtocol protocol = sender as IProtocol;
                if (protocol != null && protocol.Endpoint != null)
                {
                    endpoint = protocol.Endpoint.ToString();
                }

                ClosedEventArgs closedArgs = (e as ClosedEventArgs);
                if (closedArgs != null)
                {
                    if (closedArgs.Cause != null)
                    {
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}'", closedArgs.Cause, closedArgs.PreviousChannelState.ToString(), endpoint);
                    }
                    else
                    {
                        // Cause is null on this branch, so the message part is always an empty
                        // string.
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}'", closedArgs.Cause == null ? "" : closedArgs.Cause.Message, closedArgs.PreviousChannelState.ToString(), endpoint);
                    }
                }
                else
                {
                    log.WarnFormat("Protocol {0} Closed", endpoint);
                }

            }
            catch (Exception ex)
            {
                log.Error("protocol_Closed Exception ", ex);
            }
        }

        /// <summary>
        /// Logs the endpoint when the sender is a protocol, and a bare message otherwise.
        /// </summary>
        private void protocol_Opened(object sender, EventArgs e)
        {
            IProtocol protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Opened", protocol.Endpoint);
                return;
            }
            log.InfoFormat("Protocol Opened");
        }
        #endregion

        #endregion

        #region ConvertType

        /// <summary>
        /// Cold, hot and warm standby all map to warm standby; a null or any other type gives no
        /// fault tolerance.
        /// </summary>
        private static FaultToleranceMode ConvertRedundancyType(CfgHAType? haType)
        {
            if (haType.HasValue)
            {
                switch (haType.Value)
                {
                    case CfgHAType.CFGHTColdStanby:
                    case CfgHAType.CFGHTHotStanby:
                    case CfgHAType.CFGHTWarmStanby: return FaultToleranceMode.WarmStandby;
                    default:
                        break;
                }
            }

            return FaultToleranceMode.None;
        }

        /// <summary>
        /// Maps the configuration trace mode to the ADDP trace string; a null or unknown mode gives
        /// "off".
        /// </summary>
        private static string ConvertTraceMode(CfgTraceMode? traceMode)
        {
            if (traceMode.HasValue)
            {
                switch (traceMode.Value)
                {
                    case CfgTraceMode.CFGTMNoTraceMode: return "off";
                    case CfgTraceMode.CFGTMLocal: return "local";
                    case CfgTraceMode.CFGTMRemote: return "remote";
                    case CfgTraceMode.CFGTMBoth: return "full";

                    default:
                        break;
                }
            }

            return "off";
        }

        #endregion



        #region Create811ProtocolConfiguration

        /// <summary>
        /// Returns a configuration only for T-Server, Stat Server, Contact Server and Interaction
        /// Server, and null for any other application type. Each returned configuration is named
        /// after the application and carries the client name.
        /// </summary>
        private IProtocolConfiguration Create811ProtocolConfiguration(CfgApplication application)
        {
            IProtocolConfiguration config = null;

            // For example, own application "MyApp" and agent user "agent1" give the client name
            // "MyApp_agent1".
            string clientName = this.configurationService.MyApplication.Name + "_" + agent.UserName;

            switch (application.Type)
            {
                case CfgAppType.CFGTServer:
                    config = container.Resolve<IProtocolConfiguration>();
                    config.ProtocolType = "Torravan.Platform.Voice.Protocols.TServerProtocol";
                    config.ProtocolAssemblyName = "Torravan.Platform.Voice.Protocols";
                    // Without a working tenant name, no client password is added and
                    // ProtocolInformation is created later holding only ClientName.
                    if (this.configurationService.WorkingTenantName != null)
                    {
                        string format = "{0}/{1}";

                        // prepare "clientPassword" for REGISTER ADDRESS request
                        string clientPassword = string.Format(format, this.configurationService.WorkingTenantName, this.configurationService.WorkingTenantPassword);
                        config.ProtocolInformation = new Dictionary<string, object>();
                        config.ProtocolInformation["ClientPassword"] = clientPassword;
                    }
                    break;
                case CfgAppType.CFGStatServer:
                    config = container.Resolve<IProtocolConfiguration>();
                    config.ProtocolType = "Torravan.Platform.Reporting.Protocols.StatServerProtocol";
                    config.ProtocolAssemblyName = "Torravan.Platform.Reporting.Protocols";
                    break;
                case CfgAppType.CFGContactServer:
                    config = container.Resolve<IProtocolConfiguration>();
                    config.ProtocolType = "Torravan.Platform.Contacts.Protocols.UniversalContactServerProtocol";
                    config.ProtocolAssemblyName = "Torravan.Platform.Contacts.Protocols";
                    if (config.KeyValueConfiguration == null)
                    {
                        config.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                    }
                    // Both UTF options are set here, which is why SetEncoding skips this protocol
                    // type.
                    config.KeyValueConfiguration.SetBoolean("UTF_STRING", true);
                    config.KeyValueConfiguration.SetBoolean("UseUtfForResponses", true);

                    config.ProtocolInformation = new Dictionary<string, object>();
                    config.ProtocolInformation["ClientApplicationType"] = configurationService.ApplicationType;
                    break;
                case CfgAppType.CFGInteractionServer:
                    config = container.Resolve<IProtocolConfiguration>();
                    config.ProtocolType = "Torravan.Platform.OpenMedia.Protocols.InteractionServerProtocol";
                    config.ProtocolAssemblyName = "Torravan.Platform.OpenMedia.Protocols";
                    config.ProtocolInformation = new Dictionary<string, object>();
                    config.ProtocolInformation["ClientType"] = Torravan.Platform.OpenMedia.Protocols.InteractionServer.InteractionClient.AgentApplication;
                    break;
                // An unknown type leaves config null; the caller logs it as unsupported and
                // creates no channel.
                default:
                    //unknow server type!
                    break;

            }

            if (config != null)
            {
                config.Name = application.Name;
                // Types that did not create ProtocolInformation get it here, so ClientName is
                // always set on a non-null configuration.
                if (config.ProtocolInformation == null)
                {
                    config.ProtocolInformation = new Dictionary<string, object>();
                }
                config.ProtocolInformation["ClientName"] = clientName;
            }

            // SetEncoding returns early for null, so this call is harmless for unsupported types.
            SetEncoding(config);

            return config;
        }

        /// <summary>
        /// Returns the configured encoding name only when .NET recognizes it; an empty option or an
        /// unknown name gives null.
        /// </summary>
        public string GetNonUnicodeConnectionEncoding()
        {
            string encodingName = Torravan.Desktop.Modules.Core.CoreOptions.Default.GeneralNonUnicodeConnectionEncoding;
            if (String.IsNullOrEmpty(encodingName))
            {
                return null;
            }

            Encoding encoding = null;
            try
            {
                // Encoding.GetEncoding throws for names it does not know; that case is logged, and
                // null is returned instead.
                encoding = Encoding.GetEncoding(encodingName);
            }
            catch (Exception e)
            {
                encoding = null;
                //Do not throw. This function is based on an optional option.
                log.ErrorFormat("Encoding name '{0}' is not correct, cause:{1}", encodingName, e.Message);
            }

            if (encoding != null)
            {
                return encodingName;
            }

            return null;
        }

        /// <summary>
        /// Sets StringsEncoding from the process option on every configuration except Contact
        /// Server ones, which use the UTF options instead.
        /// </summary>
        private void SetEncoding(IProtocolConfiguration conf)
        {
            if (conf == null)
            {
                return;
            }

            if (conf.ProtocolType == "Torravan.Platform.Contacts.Protocols.UniversalContactServerProtocol")
            {
                return;
            }

            string encodingName = GetNonUnicodeConnectionEncoding();
            if (!String.IsNullOrEmpty(encodingName))
            {
                log.InfoFormat("Use Encoding name '{0}' for {1}", encodingName, conf.Name);
                if (conf.KeyValueConfiguration == null)
                {
                    conf.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                }
                conf.KeyValueConfiguration.StringsEncoding = encodingName;
            }
        }


        #endregion

        #region SubClasse
        /// <summary>
        /// Records one channel, where it came from (application, SPL, location) and the distinct
        /// client names sharing it; the channel stays open while that set is non-empty.
        /// </summary>
        class ChannelDescription
        {
            private ILogger log;
            public ChannelDescription(ILogger log)
            {
                this.log = log;
                this.clients = new List<string>();

            }

            //channel
            public IClientChannel Channel { get; set; }

            //SPL
            public string SPL { get; set; }

            /// <summary>
            /// An empty string marks a regular channel; GetChannelDescription relies on that to
            /// skip location channels.
            /// </summary>
            public string Location { get; set; }

            //application name
            public string ApplicationName { get; set; }

            //channel name
            public string ChannelName
            {
                get
                {
                    // Reads through Channel, so Channel must be set before any lookup by name.
                    // CreateChannelDescription sets it before the description is added to
                    // channels.
                    return Channel.Name;
                }
            }

            /// <summary>
            /// Stored for reference only; nothing in this class reads it back.
            /// </summary>
            public IProtocolConfiguration ProtocolConfiguration { get; set; }



            // clients list 
            private List<string> clients;

            //return the number of client
            public int IsEmptyClient
            {
                // Despite its name this is a count, and Unregister closes the channel when it
                // reaches 0.
                get
                {
                    return clients.Count;
                }
            }


            //add a client if not exist
            public void AddClient(string clientName)
            {
                // The client set has its own lock, separate from the channels lock the manager
                // holds around these calls.
                lock (((ICollection)clients).SyncRoot)
                {
                    if (!clients.Contains(clientName))
                    {
                        if (log.IsDebugEnabled) log.DebugFormat("Add Client '{0}' for channel {1}", clientName, ChannelName);
                        clients.Add(clientName);
                    }
                }
            }

            //remove a client
            public void RemoveClient(string clientName)
            {
                lock (((ICollection)clients).SyncRoot)
                {
                    if (clients.Contains(clientName))
                    {
                        if (log.IsDebugEnabled) log.DebugFormat("Remove Client '{0}' for channel {1}", clientName, ChannelName);
                        clients.Remove(clientName);
                    }
                }
            }
        }
        #endregion

        #region Lookup

        private ChannelDescription GetChannelDescription(string name, string spl)
        {
            foreach (ChannelDescription description in channels)
            {
                // An empty SPL matches the first description for the application created without
                // a location, so location channels are skipped. A non-empty SPL must match exactly.
                if (String.IsNullOrEmpty(spl))
                {
                    if (description.ApplicationName == name && description.Location == "")
                    {
                        return description;
                    }
                }
                else
                {
                    if (description.ApplicationName == name && description.SPL == spl)
                    {
                        return description;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Requires an exact match on both application name and location. With an empty location it
        /// would also match regular channels, but RegisterLocation never passes one.
        /// </summary>
        private ChannelDescription GetChannelDescriptionByLocation(String name, String location)
        {
            foreach (ChannelDescription description in channels)
            {
                if (description.ApplicationName == name && description.Location == location)
                {
                    return description;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first description whose channel name equals the argument, or null when none
        /// does.
        /// </summary>
        private ChannelDescription GetChannelDescriptionByChannelName(String channelName)
        {
            foreach (ChannelDescription description in channels)
            {
                if (description.ChannelName == channelName)
                {
                    return description;
                }
            }

            return null;
        }
        #endregion
    }
}
