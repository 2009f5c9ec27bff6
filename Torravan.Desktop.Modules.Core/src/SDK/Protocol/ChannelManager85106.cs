/*
 * Keeps one shared client channel per server application and location, and counts the client names
 * using each channel so that it is torn down only when the last client leaves. Register,
 * RegisterLocation and RegisterCurrent look up a description under the lock on the channel list.
 * On a miss they build one through CreateChannelDescription, which turns the configuration
 * service's connection definitions into a protocol configuration with one endpoint per connection
 * parameter set and then asks the channel service for the channel. Unregister and
 * CloseAllClientChannels disconnect, delete and dispose channels. MoveToSite and StopSite act on
 * channels picked by application type and site. Open, close and error events of each channel's
 * protocol are hooked for logging when a description is built and unhooked when it is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;

using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Enterprise.Services;
using ConnectionMode = Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster.ConnectionMode;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// The manager for channels management.
    /// </summary>
    class ChannelManager85106 : IChannelManager
    {
        /// <summary>
        /// Channel description. The Channels information is contained.
        /// </summary>
        private class ChannelDescription
        {
            /// <summary>
            /// Logger handed in by the manager, used here only for the debug traces in AddClient
            /// and RemoveClient.
            /// </summary>
            private Torravan.Platform.Commons.Logging.ILogger log;
            /// <summary>
            /// Starts with no clients and the default CfgAppType. Channel, names and configuration
            /// are filled in afterwards by CreateChannelDescription, which sets Channel last.
            /// </summary>
            public ChannelDescription(Torravan.Platform.Commons.Logging.ILogger log)
            {
                this.log = log;
                clients = new List<string>();
                AppType = default(CfgAppType);
            }

            /// <summary>
            /// Channel shared by every registered client. ChannelName and the debug logs in
            /// AddClient and RemoveClient read it, so it must be set before any client is added.
            /// </summary>
            public IClientChannel Channel { get; set; }

            /// <summary>
            /// Empty string for a regular channel and the data center location for a location
            /// channel. Together with ApplicationName it forms the key that
            /// GetChannelDescriptionByLocation matches.
            /// </summary>
            public string Location { get; set; }
            public string ApplicationName { get; set; }
            /// <summary>
            /// Read through Channel, so it throws NullReferenceException while Channel is still
            /// null. Unregister finds descriptions by comparing against this name.
            /// </summary>
            public string ChannelName { get { return Channel.Name; } }

            public IProtocolConfiguration2 ProtocolConfiguration { get; set; }

            /// <summary>
            /// Connection definition the channel was built from. MoveToSite and StopSite read its
            /// Site to pick channels, and MoveToSite replaces it after a switch.
            /// </summary>
            public IConnectionDefinition ConnectionDefinition { get; set; }
            public CfgAppType AppType { get; set; }

            /// <summary>
            /// The list of client names using the channel.
            /// If the list is empty, the channel must be disposed.
            /// </summary>
            private List<string> clients;




            /// <summary>
            /// Holds the count of registered client names, not a flag. Unregister treats 0 as the
            /// signal to tear the channel down.
            /// </summary>
            public int IsEmptyClient { get { return clients.Count; } }

            /// <summary>
            /// Adds a name only once, so a second registration under the same name is ignored and a
            /// single RemoveClient with that name drops it. Locks the client list's SyncRoot, which
            /// nests inside the channel-list lock when called from the Register methods.
            /// </summary>
            public void AddClient(string clientName)
            {
                lock (((ICollection)clients).SyncRoot)
                {
                    if (!clients.Contains(clientName))
                    {
                        if (log.IsDebugEnabled)
                            log.DebugFormat("Add Client '{0}' for channel {1}", clientName, ChannelName);

                        clients.Add(clientName);
                    }
                }
            }
            /// <summary>
            /// Removes the name if present. An unknown name does nothing and leaves the count
            /// unchanged.
            /// </summary>
            public void RemoveClient(string clientName)
            {
                lock (((ICollection)clients).SyncRoot)
                {
                    if (clients.Contains(clientName))
                    {
                        if (log.IsDebugEnabled)
                            log.DebugFormat("Remove Client '{0}' for channel {1}", clientName, ChannelName);

                        clients.Remove(clientName);
                    }
                }

            }
        }

        private readonly IAgent agent;
        private readonly IConfigurationService configurationService;
        protected Torravan.Platform.Commons.Logging.ILogger log;
        private readonly IUnityContainer container;
        private readonly IDataCenterHelper dataCenterHelper;
        private IHostHelper hostHelper;
        private readonly AsyncDelegatePublisher asyncDelegatePublisher;

        /// <summary>
        /// Resolved once in the constructor. Creates, looks up, disconnects and deletes the
        /// underlying channels by name.
        /// </summary>
        private IChannelService channelService;
        /// <summary>
        /// Every live description. All reads and writes go through a lock on its
        /// ICollection.SyncRoot, and the private lookup helpers assume the caller already holds
        /// that lock.
        /// </summary>
        private List<ChannelDescription> channels;

        private Dictionary<string, KeyValueConfiguration> certificates;
        private Dictionary<string, KeyValueConfiguration> certificatesByHost;

        /// <summary>
        /// The channel service is resolved from the agent's enterprise service under the key
        /// channelService, so the agent must already expose it when the manager is built. Logging
        /// goes to a child logger named ChannelManager.
        /// </summary>
        public ChannelManager85106(IUnityContainer container, IConfigurationService configurationService, IAgent agent,
                                Torravan.Platform.Commons.Logging.ILogger log, IDataCenterHelper dataCenterHelper, IHostHelper hostHelper)
        {
            this.container = container;
            this.agent = agent;
            this.configurationService = configurationService;
            this.dataCenterHelper = dataCenterHelper;
            this.hostHelper = hostHelper;
            this.log = log.CreateChildLogger("ChannelManager");
            channelService = agent.EntrepriseService.Resolve<IChannelService>("channelService");
            channels = new List<ChannelDescription>();
            certificates = new Dictionary<string, KeyValueConfiguration>();
            certificatesByHost = new Dictionary<string, KeyValueConfiguration>();
            asyncDelegatePublisher = new AsyncDelegatePublisher();
        }

        #region IChannelManager methods

        /// <summary>
        /// Looks up or builds the regular channel for the application named applicationName, then
        /// records clientName on it. Lookup, creation and the client add happen under one lock, so
        /// two concurrent callers for the same application end up sharing one description. Returns
        /// null when no readable connected application has that name or the channel cannot be
        /// built; in that case no client is recorded.
        /// </summary>
        public IClientChannel Register(string applicationName, string clientName)
        {
            ChannelDescription channelDescription = null;
            lock (((ICollection)channels).SyncRoot)
            {
                // Regular channels are keyed with an empty location, matching the empty Location
                // that CreateChannelDescription stores for them.
                channelDescription = GetChannelDescriptionByLocation(applicationName, "");
                if (channelDescription == null)
                {
                    channelDescription = CreateChannelDescription(applicationName);
                    if (channelDescription != null)
                        channels.Add(channelDescription);
                    else
                        return null;
                }
                // Runs for an existing and a freshly built description alike, still inside the
                // list lock, so a new description is never visible without its first client.
                channelDescription.AddClient(clientName);
            }
            return channelDescription.Channel;
        }
        /// <summary>
        /// Forwards to the name-based overload; spl takes no part in the lookup.
        /// </summary>
        public IClientChannel Register(string applicationName, string spl, string clientName)
        {
            return Register(applicationName, clientName);
        }
        /// <summary>
        /// Same as the name-based overload but starts from the configuration object, so the
        /// readable connected applications are not searched. A null application returns null before
        /// the lock is taken.
        /// </summary>
        public IClientChannel Register(CfgApplication cfgApplication, string clientName)
        {
            if (cfgApplication == null)
                return null;

            ChannelDescription channelDescription = null;
            lock (((ICollection)channels).SyncRoot)
            {
                channelDescription = GetChannelDescriptionByLocation(cfgApplication.Name, "");
                if (channelDescription == null)
                {
                    channelDescription = CreateChannelDescription(cfgApplication, "");
                    if (channelDescription != null)
                        channels.Add(channelDescription);
                    else
                        return null;
                }
                channelDescription.AddClient(clientName);
            }
            return channelDescription.Channel;
        }

        /// <summary>
        /// A location channel is keyed by application name plus location, so one application can
        /// hold a regular channel and one channel per location side by side. Example: application S
        /// with location L gives channel name S_L, unless a disaster-recovery context renames it.
        /// An empty or null location falls back to the regular channel through Register.
        /// </summary>
        public IClientChannel RegisterLocation(CfgApplication cfgApplication, string location, string clientName)
        {
            if (cfgApplication == null)
                return null;

            if (string.IsNullOrEmpty(location))
            {
                if (log.IsDebugEnabled)
                    log.DebugFormat("RegisterLocation returns regular channel the application {0}", cfgApplication.Name);
                return Register(cfgApplication, clientName);
            }

            ChannelDescription channelDescription = null;
            lock (((ICollection)channels).SyncRoot)
            {
                channelDescription = GetChannelDescriptionByLocation(cfgApplication.Name, location);
                if (channelDescription == null)
                {
                    channelDescription = CreateChannelDescription(cfgApplication, location);
                    if (channelDescription != null)
                        channels.Add(channelDescription);
                    else
                        return null;
                }
                channelDescription.AddClient(clientName);
            }
            return channelDescription.Channel;
        }

        /// <summary>
        /// Asks the configuration service for an available connection of the given type and
        /// registers on the regular channel of that connection's reference application. Returns
        /// null when no connection of that type is available.
        /// </summary>
        public IClientChannel RegisterCurrent(CfgAppType type, string clientName)
        {
            ChannelDescription channelDescription = null;
            IConnectionDefinition connectionDefinition;

            lock (((ICollection)channels).SyncRoot)
            {
                connectionDefinition = configurationService.GetAvailableConnection(type);
                if (connectionDefinition == null)
                {
                    return null;
                }

                channelDescription = GetChannelDescriptionByLocation(connectionDefinition.ReferenceApplication.Name, "");
                if (channelDescription == null)
                {
                    channelDescription = CreateChannelDescription(connectionDefinition.ReferenceApplication, "");
                    if (channelDescription != null)
                        channels.Add(channelDescription);
                    else
                        return null;
                }
                channelDescription.AddClient(clientName);
            }

            return channelDescription.Channel;
        }
        public IClientChannel Register(CfgApplication cfgApplication, string spl, string clientName)
        {
            return Register(cfgApplication, clientName);
        }

        /// <summary>
        /// Drops clientName from the channel named channelName. When no clients are left, the
        /// description is removed from the list and the channel is disconnected, deleted from the
        /// channel service and disposed, in that order. Returns true only when the channel was torn
        /// down, so false covers both an unknown channel name and a channel that still has other
        /// clients.
        /// </summary>
        public bool Unregister(string channelName, string clientName)
        {
            ChannelDescription channelDescription = null;

            lock (((ICollection)channels).SyncRoot)
            {
                channelDescription = GetChannelDescriptionByChannelName(channelName);
                if (channelDescription != null)
                {
                    // Logging handlers are detached before the client count is checked, whether or
                    // not the channel survives this call.
                    RemoveTrace(channelDescription.Channel.Protocol);

                    channelDescription.RemoveClient(clientName);
                    if (channelDescription.IsEmptyClient == 0)
                    {
                        if (log.IsDebugEnabled)
                            log.DebugFormat("Remove channel {0} {1}", channelDescription.ChannelName, channelDescription.Channel.FQName);

                        channels.Remove(channelDescription);
                        // Disconnect, delete and dispose run while the channel-list lock is still
                        // held, so other Register and Unregister calls wait until the teardown
                        // finishes.
                        channelService.Disconnect(channelDescription.Channel);
                        channelService.DeleteChannel(channelDescription.Channel.Name);
                        channelDescription.Channel.Dispose();
                        return true;
                    }
                }
            }
            return false;
        }


        public Torravan.Platform.ApplicationBlocks.Commons.Protocols.ProtocolConfiguration GetProtocolConfiguration(string channelName)
        {
            return null;
        }

        /// <summary>
        /// Tears down every tracked channel, then asks the channel service for all channels it
        /// still lists and tears those down too. Any channel the service still holds after the
        /// first pass is therefore also disconnected, deleted and disposed.
        /// </summary>
        public void CloseAllClientChannels()
        {
            if (log.IsDebugEnabled)
                log.Debug("CloseAllClientChannels begin");

            lock (((ICollection)channels).SyncRoot)
            {
                foreach (ChannelDescription channelDescription in channels)
                {
                    RemoveTrace(channelDescription.Channel.Protocol);

                    if (log.IsDebugEnabled)
                        log.DebugFormat("Remove regular channel {0} {1}", channelDescription.ChannelName, channelDescription.Channel.FQName);

                    channelService.Disconnect(channelDescription.Channel);
                    channelService.DeleteChannel(channelDescription.Channel.Name);
                    channelDescription.Channel.Dispose();
                }
                // Clearing after the loop, not inside it, keeps the foreach from seeing a modified
                // list. Later Register calls then build fresh descriptions.
                channels.Clear();
            }
            // This second pass runs outside the lock. A null result from ListChannels is treated
            // as nothing to close.
            IClientChannel[] clientsChannels = channelService.ListChannels();

            if (clientsChannels != null)
            {
                foreach (var channel in clientsChannels)
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("Remove live channel {0} {1}", channel.Name, channel.FQName);

                    channelService.Disconnect(channel);
                    channelService.DeleteChannel(channel.Name);
                    channel.Dispose();
                }
            }

            certificates.Clear();

            if (log.IsDebugEnabled)
                log.Debug("CloseAllClientChannels end");
        }
        /// <summary>
        /// Builds a new settings set on each call, with TLS on, target name checking and blocking
        /// mode. These are the same three keys that GetConfigurationParameters writes for endpoints
        /// with UseTLS.
        /// </summary>
        public KeyValueConfiguration GetTLSConfigurationByHostName(string hostName)
        {
            var tls = new KeyValueConfiguration(new KeyValueCollection());
            tls.SetInteger("tls", 1);
            tls.SetBoolean("tls-target-name-check", true);
            tls.SetBoolean("blocking-mode", true);
            return tls;
        }

        /// <summary>
        /// Reads the configured non-Unicode encoding name and returns it unchanged only when
        /// Encoding.GetEncoding accepts it. An empty or missing option returns null without a
        /// lookup. An unknown name makes GetEncoding throw, which is logged and turned into null.
        /// Example: a name the runtime knows comes back exactly as given, while a misspelt one
        /// yields null plus an error entry.
        /// </summary>
        public string GetNonUnicodeConnectionEncoding()
        {
            string encodingName = CoreOptions.Default.GeneralNonUnicodeConnectionEncoding;
            if (string.IsNullOrEmpty(encodingName))
                return null;

            Encoding encoding = null;
            try
            {
                encoding = Encoding.GetEncoding(encodingName);
            }
            catch (Exception exception)
            {
                encoding = null;
                log.ErrorFormat("Encoding name '{0}' is not correct, cause:{1}", encodingName, exception.Message);
            }

            if (encoding != null)
                return encodingName;

            return null;
        }
        #endregion IChannelManager methods

        private IServerInformationManager serverInformationManager;
        /// <summary>
        /// Resolved from the container on first use and then cached, so the container only has to
        /// supply IServerInformationManager once a channel is actually built.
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


        /// <summary>
        /// Linear search by application name and location using ordinal string equality, so the
        /// empty string used for regular channels never matches a null location. The caller must
        /// hold the channel-list lock.
        /// </summary>
        private ChannelDescription GetChannelDescriptionByLocation(string name, string location)
        {
            foreach (ChannelDescription channelDescription in channels)
            {
                if (channelDescription.ApplicationName == name && channelDescription.Location == location)
                    return channelDescription;
            }
            return null;
        }
        /// <summary>
        /// Returns the first description whose channel name matches, or null. The caller holds the
        /// channel-list lock.
        /// </summary>
        private ChannelDescription GetChannelDescriptionByChannelName(string channelName)
        {
            foreach (ChannelDescription channelDescription in channels)
            {
                if (channelDescription.ChannelName == channelName)
                    return channelDescription;
            }
            return null;
        }

        /// <summary>
        /// Maps an application name to its configuration object by scanning the readable connected
        /// applications. The first match wins and an unknown name returns null.
        /// </summary>
        private ChannelDescription CreateChannelDescription(string applicationName)
        {
            foreach (CfgApplication descriptor in configurationService.ReadableConnectedApplications)
            {
                if (descriptor.Name == applicationName)
                    return CreateChannelDescription(descriptor, "");
            }

            return null;
        }

        /// <summary>
        /// Resolves hostName through DNS on the calling thread and logs every address with its
        /// address family, one line per address. Lookup failures are logged and swallowed, so a
        /// host that cannot be resolved here does not stop the endpoint from being configured.
        /// </summary>
        private void TraceIpAddress(string hostName)
        {
            try
            {
                IPAddress[] addresses = Dns.GetHostAddresses(hostName);
                if (addresses != null)
                {

                    var result = new StringBuilder(string.Format("[HostName] HostName:'{0}'\n", hostName));
                    foreach (var ipAddress in addresses)
                    {
                        result.AppendLine(string.Format("[{0}]:{1}", ipAddress, ipAddress.AddressFamily));
                    }
                    log.Info(result.ToString());
                }
                else
                    log.WarnFormat("[HostName] It is not possible to resolve hostName:'{0}'", hostName);
            }
            catch (Exception exception)
            {
                log.Error("[HostName] It is not possible to resolve hostname:'" + hostName + "' Exception", exception);
            }
        }

        /// <summary>
        /// Builds the protocol configuration, one endpoint per set of connection parameters, and
        /// the channel itself. Returns null when the server type is not supported, no available
        /// connection references this server, or, for a location, no connection has an endpoint
        /// in that location's data center. If a channel of that name already exists in the
        /// channel service, it is reused instead of being created again.
        /// </summary>
        private ChannelDescription CreateChannelDescription(CfgApplication server, string location)
        {
            // Regular channels are named after the application; a location appends an underscore
            // and the location, so server S at location L gives S_L.
            string channelName = server.Name;
            if (!string.IsNullOrEmpty(location))
                channelName = $"{channelName}_{location}";

            log.InfoFormat("CreateChannel Channel:{0}", channelName);

            // Null here means the server type is not one of the four types that
            // Create811ProtocolConfiguration handles.
            var protocolConfiguration = Create811ProtocolConfiguration(server);

            if (protocolConfiguration == null)
            {
                log.ErrorFormat("This Type {0} is not supported, Application Name:{1}", server.Type.ToString(), server.Name);
                return null;
            }

            ChannelDescription description = new ChannelDescription(log);
            description.ProtocolConfiguration = protocolConfiguration;

            // Connection definition could be null or incorrect for Backup server
            IConnectionDefinition connectionDefinition = null;
            // The break only leaves the inner loop, so the outer loop keeps scanning. The last
            // available connection whose application list contains the server's DBID is the one
            // kept.
            foreach (var connectionDef in configurationService.AvailableConnections)
            {
                foreach (var app in connectionDef.Application)
                {
                    if (app.DBID == server.DBID)
                    {
                        connectionDefinition = connectionDef;
                        break;
                    }
                }
            }

            if (connectionDefinition != null)
            {
                // In a disaster-recovery context the channel name becomes the connection type plus
                // a fixed suffix, dropping the application and location parts. Every server
                // reached through such a definition of one type therefore maps to the same channel
                // name.
                if (connectionDefinition.IsEDisasterContext)
                {
                    channelName = $"{connectionDefinition.Type}_DisasterRecoveryEservices";
                }

                description.ConnectionDefinition = connectionDefinition;
                bool isLocation = false;
                // Changing the host name for the channel
                // trying to resolve the DC location
                IServerInformation connectedServerInformation = null;

                if (!string.IsNullOrEmpty(location))
                {
                    isLocation = true;
                }

                // The definition's retry delay is scaled by 1000 before it is handed to the
                // protocol, so 5 becomes 5000.
                protocolConfiguration.RetryDelay = connectionDefinition.RetryDelay * 1000;

                foreach (var connectionParameters in connectionDefinition.ConnectionParameters)
                {
                    // Each connection parameter set becomes one endpoint with its own TLS, ADDP,
                    // binding and encoding settings. Only its URI is filled in further down.
                    IEndPointConfiguration configurationParameters = GetConfigurationParameters(connectionParameters);

                    if (isLocation)
                    {
                        // When no location endpoint is found, the endpoint is skipped.
                        connectedServerInformation = null;
                        // The location endpoint is looked up from the server and location alone,
                        // so every parameter set in this loop resolves to the same data center
                        // host and port.
                        string srvLocation = dataCenterHelper.GetLocationInformation(server, location);
                        if (!string.IsNullOrEmpty(srvLocation))
                        {
                            IDataCenterEndPoint endPointLoc = dataCenterHelper.GetEndPoint(srvLocation);
                            if (endPointLoc != null)
                            {
                                int port = endPointLoc.Port;
                                var portValue = port.ToString();
                                // A fresh server host and server information are resolved from the
                                // container and filled with the data center host name and port.
                                // The port is stored as text.
                                IServerHost srvHost = container.Resolve<IServerHost>();
                                srvHost.Name = endPointLoc.HostName;
                                srvHost.IsResolve = true;
                                connectedServerInformation = container.Resolve<IServerInformation>();
                                connectedServerInformation.Host = srvHost;
                                connectedServerInformation.Port = portValue;
                            }
                        }
                    }
                    else // Not location
                    {
                        connectedServerInformation = connectionParameters.ServerInformation;
                    }

                    // A skipped endpoint is neither added nor traced. If every endpoint is
                    // skipped, the check after the loop rejects the location.
                    if (isLocation && connectedServerInformation == null)
                    {
                        log.WarnFormat("No endpoint found for location:'{0}' Server {1}", location, configurationParameters.Name);
                        continue;
                    }

                    protocolConfiguration.EndPoints.Add(configurationParameters);

                    // Passed to the server information manager before ConnectedHost and
                    // ConnectedPort are read below.
                    ServerInformationManager.UpdateConnectedServerInformation(connectedServerInformation);

                    // Change host Address
                    string host = connectedServerInformation.ConnectedHost.Name;
                    TraceIpAddress(host);
                    // A connected host not marked resolvable contributes its IP text instead of
                    // its name. The DNS trace above still uses the name.
                    if (!connectedServerInformation.ConnectedHost.IsResolve)
                        host = connectedServerInformation.ConnectedHost.Ip;

                    if (!isLocation)
                    {
                        log.InfoFormat("Server {2} Connected Information Host:'{0}' Port:'{1}'", host, connectedServerInformation.ConnectedPort, configurationParameters.Name);
                    }
                    else
                    {
                        log.InfoFormat("Server {3} Connected Information for location:'{2}' Host:'{0}' Port:'{1}'", host, connectedServerInformation.ConnectedPort, location, configurationParameters.Name);
                    }


                    configurationParameters.Uri = new Uri("tcp://" + host + ":" + connectedServerInformation.ConnectedPort);
                }

                // A location channel with no usable endpoint is rejected. A regular channel is
                // still created even when its endpoint list is empty.
                if (isLocation && protocolConfiguration.EndPoints.Count == 0)
                {
                    log.ErrorFormat("No endpoint found for location:'{0}' of the application {1}", location, server.Name);
                    return null;
                }

                // An existing channel of this name in the channel service is reused as it is, so
                // its endpoints are not replaced by the configuration just built.
                IClientChannel channel = channelService.GetChannel(channelName);
                if (channel != null)
                {
                    log.WarnFormat("The channel '{0}' already exists", channelName);
                }
                else
                {
                    // In pool mode the endpoint order is randomised before the channel is created.
                    // Other modes keep the order of the connection parameters.
                    if (connectionDefinition.ConnectionMode == ConnectionMode.Pool)
                    {
                        log.InfoFormat("Suffle {0}", connectionDefinition);
                        protocolConfiguration.EndPoints.Shuffle();
                    }

                    channelService.Filter = "";
                    channelService.CreateChannel(channelName, protocolConfiguration);
                    channel = channelService.GetChannel(channelName);


                    log.InfoFormat("CreateChannel Channel:{0}, ESDK Channel:{1}", channelName, channel.FQName);
                }
                // Descriptive fields are set only once the channel exists, with Channel last.
                // AppType reads the server type's Value, which throws if the server has no type.
                description.ApplicationName = server.Name;
                description.AppType = server.Type.Value;
                description.Location = location;
                description.Channel = channel;

                // Logging handlers are attached after every successful build, including when an
                // existing channel was reused.
                AddTrace(channel.Protocol);
                return description;
            }
            else
            {
                log.ErrorFormat("Don't retrieve ConnectionDefinition for the application {0}/{1}/{2}", server.Name, server.Type.ToString(), server.DBID);
                return null;
            }
        }

        /// <summary>
        /// Picks the protocol type and assembly by application type and returns null for any other
        /// type. Every returned configuration gets an empty endpoint list and a reconnection random
        /// delay range taken from the options and scaled by 1000. It also gets the application name
        /// and a ClientName entry made of the own application name, an underscore and the agent's
        /// user name.
        /// </summary>
        private IProtocolConfiguration2 Create811ProtocolConfiguration(CfgApplication application)
        {
            IProtocolConfiguration2 protocolConfiguration = null;

            string clientName = configurationService.MyApplication.Name + "_" + agent.UserName;

            switch (application.Type)
            {
                case CfgAppType.CFGTServer:
                    protocolConfiguration = container.Resolve<IProtocolConfiguration2>();
                    protocolConfiguration.ProtocolType = "Torravan.Platform.Voice.Protocols.TServerProtocol";
                    protocolConfiguration.ProtocolAssemblyName = "Torravan.Platform.Voice.Protocols";
                    // Only when a working tenant is set does the T-Server configuration get a
                    // ClientPassword, built as the tenant name and the tenant password joined by a
                    // slash.
                    if (configurationService.WorkingTenantName != null)
                    {

                        const string format = "{0}/{1}";
                        string clientPassword = string.Format(format,
                            configurationService.WorkingTenantName,
                            configurationService.WorkingTenantPassword);

                        protocolConfiguration.ProtocolInformation = new Dictionary<string, object>();
                        protocolConfiguration.ProtocolInformation["ClientPassword"] = clientPassword;
                    }
                    break;

                case CfgAppType.CFGStatServer:
                    protocolConfiguration = container.Resolve<IProtocolConfiguration2>();
                    protocolConfiguration.ProtocolType = "Torravan.Platform.Reporting.Protocols.StatServerProtocol";
                    protocolConfiguration.ProtocolAssemblyName = "Torravan.Platform.Reporting.Protocols";
                    break;

                case CfgAppType.CFGContactServer:
                    protocolConfiguration = container.Resolve<IProtocolConfiguration2>();
                    protocolConfiguration.ProtocolType = "Torravan.Platform.Contacts.Protocols.UniversalContactServerProtocol";
                    protocolConfiguration.ProtocolAssemblyName = "Torravan.Platform.Contacts.Protocols";
                    protocolConfiguration.ProtocolInformation = new Dictionary<string, object>();
                    protocolConfiguration.ProtocolInformation["ClientApplicationType"] = configurationService.ApplicationType;
                    break;

                case CfgAppType.CFGInteractionServer:

                    protocolConfiguration = container.Resolve<IProtocolConfiguration2>();
                    protocolConfiguration.ProtocolType = "Torravan.Platform.OpenMedia.Protocols.InteractionServerProtocol";
                    protocolConfiguration.ProtocolAssemblyName = "Torravan.Platform.OpenMedia.Protocols";
                    protocolConfiguration.ProtocolInformation = new Dictionary<string, object>();
                    protocolConfiguration.ProtocolInformation["ClientType"] = InteractionClient.AgentApplication;
                    break;
            }
            if (protocolConfiguration != null)
            {
                protocolConfiguration.EndPoints = new List<IEndPointConfiguration>();

                protocolConfiguration.ReconnectionRandomDelayRange = CoreOptions.Default.WarmStandbyReconnectionRandomDelayRange * 1000;
                protocolConfiguration.Name = application.Name;
                // If neither the type branch nor the resolved configuration supplied an
                // information dictionary, one is created here so that ClientName can always be
                // written.
                if (protocolConfiguration.ProtocolInformation == null)
                {
                    protocolConfiguration.ProtocolInformation = new Dictionary<string, object>();
                }
                protocolConfiguration.ProtocolInformation["ClientName"] = clientName;
            }

            return protocolConfiguration;
        }

        /// <summary>
        /// Turns one connection parameter set into an endpoint configuration: local binding host
        /// and port only when given, TLS keys when UseTLS is set, IP version rules, ADDP timeouts,
        /// Contact Server UTF flags and the optional non-Unicode encoding. The endpoint is named
        /// after the parameter set's application; the caller sets the URI.
        /// </summary>
        private IEndPointConfiguration GetConfigurationParameters(IConnectionParameters theParameters)
        {
            IEndPointConfiguration endPointConfiguration = container.Resolve<IEndPointConfiguration>();
            endPointConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
            if (theParameters.LocalBindingPort != null)
            {
                endPointConfiguration.KeyValueConfiguration.LocalBindingPort = theParameters.LocalBindingPort;
            }

            if (!string.IsNullOrEmpty(theParameters.LocalBindingHost))
            {
                endPointConfiguration.KeyValueConfiguration.LocalBindingHost = theParameters.LocalBindingHost;
            }

            if (theParameters.UseTLS)
            {
                endPointConfiguration.KeyValueConfiguration.SetInteger("tls", 1);
                endPointConfiguration.KeyValueConfiguration.SetBoolean("tls-target-name-check", true);
                endPointConfiguration.KeyValueConfiguration.SetBoolean("blocking-mode", true);
            }

            // With IPv6 enabled in the options, the parameter set's own IP version is used.
            // Otherwise IPv6 is switched off and the fixed CoreOptions.IpVersion4_6 value applies
            // to every endpoint.
            if (CoreOptions.Default.IsEnabledIPv6)
            {
                endPointConfiguration.KeyValueConfiguration.IPv6Enabled = true;
                endPointConfiguration.KeyValueConfiguration.IPVersion = theParameters.IPVersion;
            }
            else
            {
                endPointConfiguration.KeyValueConfiguration.IPv6Enabled = false;
                endPointConfiguration.KeyValueConfiguration.IPVersion = CoreOptions.IpVersion4_6;
            }

            if (theParameters.UseAddp)
            {
                // A timeout of OFF leaves that timeout unset; any other text is parsed as an
                // invariant-culture integer, so 30 becomes 30. The comparison is exact, so only
                // the uppercase form skips parsing, and text that is not a whole number makes
                // int.Parse throw.
                if (theParameters.AddpTimeoutLocal != "OFF")
                {
                    endPointConfiguration.KeyValueConfiguration.AddpClientTimeout = int.Parse(theParameters.AddpTimeoutLocal, System.Globalization.CultureInfo.InvariantCulture);
                }

                if (theParameters.AddpTimeoutRemote != "OFF")
                {
                    endPointConfiguration.KeyValueConfiguration.AddpServerTimeout = int.Parse(theParameters.AddpTimeoutRemote, System.Globalization.CultureInfo.InvariantCulture);
                }

                endPointConfiguration.KeyValueConfiguration.UseAddp = true;
                endPointConfiguration.KeyValueConfiguration.AddpTraceMode = theParameters.AddpTraceMode;
            }

            // Contact Server endpoints get UTF string handling for requests and responses.
            // SetEncoding skips the non-Unicode encoding for that type.
            if (theParameters.Application.Type == CfgAppType.CFGContactServer)
            {
                endPointConfiguration.KeyValueConfiguration.SetBoolean("UTF_STRING", true);
                endPointConfiguration.KeyValueConfiguration.SetBoolean("UseUtfForResponses", true);
            }
            SetEncoding(endPointConfiguration, theParameters);

            endPointConfiguration.Name = theParameters.Application.Name;
            return endPointConfiguration;
        }

        /// <summary>
        /// Writes the configured non-Unicode encoding name onto the endpoint when one is configured
        /// and valid. A null endpoint or a Contact Server connection is left untouched.
        /// </summary>
        private void SetEncoding(IEndPointConfiguration endPointConfiguration, IConnectionParameters connectionParameters)
        {
            if (endPointConfiguration == null)
                return;

            // no need for UCS
            if (connectionParameters.Application.Type == CfgAppType.CFGContactServer)
                return;

            string nonUnicodeConnectionEncoding = GetNonUnicodeConnectionEncoding();
            if (!string.IsNullOrEmpty(nonUnicodeConnectionEncoding))
            {
                log.InfoFormat("Use Encoding name '{0}' for {1}", nonUnicodeConnectionEncoding, endPointConfiguration.Name);
                endPointConfiguration.KeyValueConfiguration.StringsEncoding = nonUnicodeConnectionEncoding;
            }
        }

        private void SetConfigurationParameters(IConnectionDefinition connectionDefinition, IProtocolConfiguration protocolConfiguration)
        {
            IConnectionParameters connectionParameters = connectionDefinition.ConnectionParameters.FirstOrDefault();

            if (protocolConfiguration.KeyValueConfiguration == null)
            {
                protocolConfiguration.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
            }

            if (connectionParameters.LocalBindingPort != null)
            {
                protocolConfiguration.KeyValueConfiguration.LocalBindingPort = connectionParameters.LocalBindingPort;
            }

            if (!string.IsNullOrEmpty(connectionParameters.LocalBindingHost))
            {
                protocolConfiguration.KeyValueConfiguration.LocalBindingHost = connectionParameters.LocalBindingHost;
            }

            if (connectionParameters.UseTLS)
            {
                protocolConfiguration.KeyValueConfiguration.SetInteger("tls", 1);
                protocolConfiguration.KeyValueConfiguration.SetBoolean("tls-target-name-check", true);
                protocolConfiguration.KeyValueConfiguration.SetBoolean("blocking-mode", true);
            }

            if (CoreOptions.Default.IsEnabledIPv6)
            {
                protocolConfiguration.KeyValueConfiguration.IPv6Enabled = true;
                protocolConfiguration.KeyValueConfiguration.IPVersion = connectionParameters.IPVersion;
            }
            else
            {
                protocolConfiguration.KeyValueConfiguration.IPv6Enabled = false;
                protocolConfiguration.KeyValueConfiguration.IPVersion = CoreOptions.IpVersion4_6;
            }

            if (connectionParameters.UseAddp)
            {
                log.InfoFormat("Use Addp Connection Mode, '{0}'", protocolConfiguration.Name);

                if (connectionParameters.AddpTimeoutLocal != "OFF")
                {
                    protocolConfiguration.KeyValueConfiguration.AddpClientTimeout = Int32.Parse(connectionParameters.AddpTimeoutLocal, System.Globalization.CultureInfo.InvariantCulture);
                }

                if (connectionParameters.AddpTimeoutRemote != "OFF")
                {
                    protocolConfiguration.KeyValueConfiguration.AddpServerTimeout = Int32.Parse(connectionParameters.AddpTimeoutRemote, System.Globalization.CultureInfo.InvariantCulture);
                }

                protocolConfiguration.KeyValueConfiguration.UseAddp = true;
                protocolConfiguration.KeyValueConfiguration.AddpTraceMode = connectionParameters.AddpTraceMode;
            }
        }

        /// <summary>
        /// Looks for channels of the given type whose connection definition is on oldSite and
        /// switches the first one that gets through the rebuild to the newSite connection of that
        /// type. The channel is closed, then a protocol configuration is rebuilt from the new
        /// definition's reference application and handed to DoSwitchover. Returns true after a
        /// successful switchover. Returns false when newSite has no connection of that type, no
        /// channel matches, or DoSwitchover throws.
        /// </summary>
        public bool MoveToSite(string oldSite, string newSite, CfgAppType type)
        {
            var connectionDefinition = configurationService.GetConnection(newSite, type);

            if (connectionDefinition != null)
            {
                lock (((ICollection)channels).SyncRoot)
                {
                    foreach (ChannelDescription channelDescription in channels)
                    {
                        // ConnectionDefinition is set for every listed description, because
                        // CreateChannelDescription returns null before building one without it.
                        if (channelDescription.AppType == type && channelDescription.ConnectionDefinition.Site == oldSite)
                        {
                            try
                            {
                                if (log.IsDebugEnabled)
                                    log.DebugFormat("Move Site:'{0}' to Site'{1}' for Type:{2}", channelDescription.ConnectionDefinition, connectionDefinition, type);

                                // Closed before the rebuild. A failure from here up to the
                                // switchover lands in the outer catch, which logs it and moves on
                                // to the next matching channel.
                                channelDescription.Channel.Close();

                                IProtocolConfiguration2 protocolConfiguration = Create811ProtocolConfiguration(connectionDefinition.ReferenceApplication);
                                // The description takes the new definition and application name,
                                // so later lookups by application name find it under the new
                                // server. Its channel name and location stay unchanged.
                                channelDescription.ConnectionDefinition = connectionDefinition;
                                channelDescription.ApplicationName = connectionDefinition.ReferenceApplication.Name;
                                protocolConfiguration.RetryDelay = connectionDefinition.RetryDelay * 1000;

                                // Unlike CreateChannelDescription there is no location handling
                                // here: every parameter set becomes an endpoint using its own
                                // server information.
                                foreach (var connectionParameters in connectionDefinition.ConnectionParameters)
                                {
                                    IEndPointConfiguration configurationParameters = GetConfigurationParameters(connectionParameters);
                                    protocolConfiguration.EndPoints.Add(configurationParameters);

                                    var connectedServerInformation = connectionParameters.ServerInformation;
                                    ServerInformationManager.UpdateConnectedServerInformation(connectedServerInformation);

                                    // Change host Address
                                    string host = connectedServerInformation.ConnectedHost.Name;
                                    TraceIpAddress(host);
                                    if (!connectedServerInformation.ConnectedHost.IsResolve)
                                        host = connectedServerInformation.ConnectedHost.Ip;

                                    log.InfoFormat("Server {2} Connected Information Host:'{0}' Port:'{1}'", host, connectedServerInformation.ConnectedPort, configurationParameters.Name);

                                    configurationParameters.Uri = new Uri("tcp://" + host + ":" + connectedServerInformation.ConnectedPort);
                                }

                                try
                                {
                                    if (connectionDefinition.ConnectionMode == ConnectionMode.Pool)
                                    {
                                        log.InfoFormat("Suffle {0}", connectionDefinition);
                                        protocolConfiguration.EndPoints.Shuffle();
                                    }
                                    // Pool mode shuffles the endpoints as at creation. A
                                    // DoSwitchover failure is logged and ends the search with
                                    // false rather than trying further channels.
                                    channelDescription.Channel.DoSwitchover(protocolConfiguration);
                                }
                                catch (Exception e)
                                {
                                    log.Error("MoveToSite DoSwitchover '" + oldSite + "' to '" + newSite + "' for " + type + " Exception:", e);
                                    return false;
                                }
                                return true;
                            }
                            catch (Exception e)
                            {
                                log.Error("MoveToSite '" + oldSite + "' to '" + newSite + "' for " + type + " Exception:", e);
                            }
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Stops the first channel of the given type on the given site. The search holds the lock,
        /// but Stop runs after the lock is released, and a failure from Stop is logged, not
        /// rethrown.
        /// </summary>
        public bool StopSite(string site, CfgAppType type)
        {
            ChannelDescription theChannelDescription = null;

            lock (((ICollection)channels).SyncRoot)
            {
                foreach (ChannelDescription channelDescription in channels)
                {
                    if (channelDescription.AppType == type && channelDescription.ConnectionDefinition.Site == site)
                    {
                        theChannelDescription = channelDescription;
                        break;
                    }
                }
            }

            if (theChannelDescription != null)
            {
                try
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("Stop Site:'{0}' for Type:{1}", theChannelDescription.ConnectionDefinition, type);

                    theChannelDescription.Channel.Stop();
                }
                catch (Exception e)
                {
                    log.Error("Stop Site" + theChannelDescription.ConnectionDefinition + ":Excpetion", e);
                }
            }
            return false;
        }

        /// <summary>
        /// Hooks the three logging handlers onto a protocol. A null protocol is ignored;
        /// RemoveTrace undoes this.
        /// </summary>
        private void AddTrace(IProtocol protocol)
        {
            if (protocol == null)
                return;

            protocol.Opened += protocol_Opened;
            protocol.Closed += protocol_Closed;
            protocol.Error += protocol_Error;
        }

        /// <summary>
        /// Removing a handler that was never attached has no effect on a C# event, so this can be
        /// called on a protocol that was never traced.
        /// </summary>
        private void RemoveTrace(IProtocol protocol)
        {
            if (protocol == null)
                return;

            protocol.Opened -= protocol_Opened;
            protocol.Closed -= protocol_Closed;
            protocol.Error -= protocol_Error;
        }
        /// <summary>
        /// Logs the cause when the arguments are ErrorArgs, otherwise the text of the arguments.
        /// </summary>
        private void protocol_Error(object sender, EventArgs e)
        {
            ErrorArgs errorArgs = e as ErrorArgs;

            if (errorArgs == null)
            {
                log.ErrorFormat("Protocol Error: message:'{0}'", e.ToString());
                return;
            }

            log.Error("Protocol Error: message:", errorArgs.Cause);
        }
        /// <summary>
        /// Logs the closing endpoint, the cause and the previous channel state. A sender that is
        /// not a protocol, or has no endpoint, yields empty endpoint text, and any exception raised
        /// while logging is caught so it does not escape the event handler.
        /// </summary>
        private void protocol_Closed(object sender, EventArgs e)
        {
            try
            {
                string endPoint = "";
                IProtocol protocol = sender as IProtocol;

                if (protocol != null && protocol.Endpoint != null)
                {
                    endPoint = protocol.Endpoint.ToString();
                }

                ClosedEventArgs closedEventArgs = e as ClosedEventArgs;
                if (closedEventArgs != null)
                {
                    if (closedEventArgs.Cause != null)
                    {
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}'",
                            closedEventArgs.Cause,
                            closedEventArgs.PreviousChannelState.ToString(), endPoint);
                    }
                    else
                    {
                        // Cause is null on this branch, so the message text here is always empty.
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}'",
                           (closedEventArgs.Cause != null) ? closedEventArgs.Cause.Message : "",
                            closedEventArgs.PreviousChannelState.ToString(), endPoint);
                    }
                }
                else
                {
                    log.WarnFormat("Protocol {0} Closed", endPoint);
                }
            }
            catch (Exception ex)
            {
                log.Error("protocol_Closed Exception ", ex);
            }

        }

        /// <summary>
        /// Logs the endpoint of the opened protocol, or a plain line when the sender is not an
        /// IProtocol.
        /// </summary>
        private void protocol_Opened(object sender, EventArgs e)
        {
            IProtocol protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Opened", protocol.Endpoint);
            }
            else
            {
                log.InfoFormat("Protocol Opened");
            }
        }
    }
}
