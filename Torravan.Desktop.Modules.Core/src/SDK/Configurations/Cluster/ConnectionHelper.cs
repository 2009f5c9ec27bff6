/*
 * Turns configuration applications and cluster objects into connection definitions, each holding
 * one parameter set per server to reach. A workspace application whose WDE section has parseable
 * "cluster.nodes." values becomes a pool connection with a set per node. Other applications become
 * primary/backup connections whose backup is found by DBID, and a cluster yields one pool
 * connection for each supported type that has a selected member. The private helpers fill sets for
 * the last application added to the connection, so callers add the application first and call them
 * afterwards. ADDP settings come from the matching connection info before the cluster's, and the
 * retry delay is taken from the first non-zero of several sources, ending with a global option in
 * two of the three helpers.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torravan.Desktop.Modules.Core.SDK.Protocol;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Connection.Configuration;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Configuration.Protocols.Types;

    using Microsoft.Practices.Unity;

    /// <summary>
    /// Keeps no state between calls apart from the injected services and logger, so each public
    /// method builds new Connection and ConnectionParameters objects and hands them back. The
    /// private helpers fill parameter sets on a connection the caller has already created, and they
    /// read that connection's mode and last application to decide what to build.
    /// </summary>
    public class ConnectionHelper : IConnectionHelper
    {
        /// <summary>
        ///     Define key to handle WDE option used to filter the configuration.
        /// </summary>
        public const string SITE_NAME = "disaster-recovery.site";

        /// <summary>
        ///     Define key to handle WDE option used to filter the configuration.
        /// </summary>
        public const string ENVIRONMENT_NAME = "cluster.environment-name";

        /// <summary>
        ///     Define the option name section in the interaction workspace configuration.
        /// </summary>
        public const string WDE = "interaction-workspace";

        /// <summary>
        ///     Define the option name in the interaction workspace configuration.
        /// </summary>
        public const string START_DEFINITION_NODES = "cluster.nodes.";

        /// <summary>
        ///     Define key to handle cluster retry delay
        /// </summary>
        public const string RETRY_DELAY = "warm-standby.retry-delay";

        /// <summary>
        ///     List of application types to set the property "connectionMode" on configuration server
        /// </summary>
        private static readonly IList<CfgAppType> SupportedType = new List<CfgAppType>
                                                                                         {
                                                                                             CfgAppType.CFGSCE,
                                                                                             CfgAppType.CFGSMServer,
                                                                                             CfgAppType.CFGConfigServer,
                                                                                             CfgAppType.CFGInteractionWorkspace
                                                                                         };

        /// <summary>
        /// Supplies the working tenant, the connection-info list passed on as
        /// ConnectedApplications, and every DBID lookup of hosts and backup applications made here.
        /// </summary>
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Replaced in the constructor by a child logger named ConnectionHelper. Some warnings are
        /// guarded by IsWarnEnabled, while errors and info messages are written directly.
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// Resolves the IServerHost and IServerInformation objects stored on parameter sets; their
        /// properties are set right after resolution.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Maps a CfgHost to the IServerHost used for primary and backup servers; a null result is
        /// tolerated and only logged.
        /// </summary>
        private IHostHelper hostHelper;

        public ConnectionHelper(IUnityContainer container, IConfigurationService configurationService, ILogger log, IHostHelper hostHelper)
        {
            // No argument is validated. The logger is dereferenced at once by CreateChildLogger,
            // so a null logger fails construction, while null services fail only when first used.
            this.container = container;
            this.configurationService = configurationService;
            this.hostHelper = hostHelper;
            this.log = log.CreateChildLogger("ConnectionHelper");
        }

        /// <summary>
        /// Builds a connection for one application. Config, SM and SCE servers are used only if
        /// they belong to the working tenant. A working tenant of -1 makes this return null for
        /// them.
        /// </summary>
        public IConnectionDefinition GetConnection(CfgApplication application)
        {
            // Stays null on every early exit and when Type is null, so null means the application
            // was skipped. A working tenant of -1 is the one skip that writes no log entry.
            Connection item = null;

            if (application.Type != null)
            {
                // Only these three server types are filtered by tenant; a workspace application or
                // any other type goes on regardless of tenant.
                if (application.Type == CfgAppType.CFGConfigServer
                    || application.Type == CfgAppType.CFGSMServer
                    || application.Type == CfgAppType.CFGSCE)
                {
                    if (this.configurationService.WorkingTenant != -1)
                    {
                        // ContainsTenant gives false for DBID 0, so a working tenant of 0 drops
                        // every such server with this warning. For example, working tenant 101
                        // keeps a server only if one of its tenants has DBID 101.
                        if (!ContainsTenant(application.Tenants, this.configurationService.WorkingTenant))
                        {
                            if (this.log.IsWarnEnabled)
                            {
                                this.log.WarnFormat(
                                    "The application '{0}/{1}' is ignored, Tenant doesn't match", 
                                    application.Name, 
                                    application.Type);
                            }

                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                // A workspace application with valid "cluster.nodes." options becomes one pool
                // connection with a parameter set per node. If it has no valid node, it falls
                // through to a primary/backup connection.
                if (application.Type == CfgAppType.CFGInteractionWorkspace && application.Options != null
                    && application.Options.ContainsKey(WDE))
                {
                    // A null section is handled like a missing one, and the code falls through to
                    // the primary/backup setup.
                    var options = application.Options.GetAsKeyValueCollection(WDE);
                    if (options != null)
                    {
                        // Keys are visited in the collection's own order. The first valid node
                        // creates the pool connection, and each valid node, the first included,
                        // adds one parameter set. For example, node keys a and b with b unparsable
                        // give one connection with one set.
                        foreach (string key in options.AllKeys)
                        {
                            // The prefix test is case-sensitive, so a key such as
                            // "Cluster.Nodes.a" is not treated as a node.
                            if (key.StartsWith(START_DEFINITION_NODES))
                            {
                                string value = options.GetAsString(key);
                                try
                                {
                                    // Each node value is read as "host:port" under a tcp scheme.
                                    // For example, "srv1:8080" gives host srv1 and port 8080. A
                                    // missing port gives -1, which still passes the "not 0" test.
                                    // Parse errors are swallowed, so that node is skipped.
                                    var uriDefinition =
                                        new Uri(
                                            string.Format(
                                                "tcp://{0}", 
                                                value));
                                    // An explicit port 0, as in "srv1:0", skips the node without
                                    // any log entry.
                                    if (!string.IsNullOrEmpty(uriDefinition.Host) && uriDefinition.Port != 0)
                                    {
                                        if (item == null)
                                        {
                                            item = new Connection();

                                            // The pool name appends the type name, so application
                                            // "WS" of workspace type is named
                                            // "WS_CFGInteractionWorkspace". The primary/backup
                                            // fallback uses the bare name instead.
                                            item.Name = string.Format("{0}_{1}", application.Name, application.Type);
                                            item.Site = this.Site(application);
                                            item.EnvironmentName = this.EnvironmentName(application);
                                            item.ConnectionMode = ConnectionMode.Pool;
                                            // The application must be added before the helper call
                                            // below, because SetConnectionParametersConfigServer
                                            // reads connection.Application.Last() for its log name
                                            // and for the connection-info match.
                                            item.Application.Add(application); 
                                            item.Type = application.Type.Value;
                                        }          

                                        // Passes the service-wide connection-info list and no
                                        // cluster. ADDP can then come only from the connection
                                        // info matching this application's DBID, and the retry
                                        // delay comes only from the application's own option.
                                        SetConnectionParametersConfigServer(
                                            item, 
                                            this.configurationService.ConnectedApplications, 
                                            application, 
                                            key, 
                                            uriDefinition,
                                            null);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        if (item != null)
                        {
                            return item;
                        }
                    }
                }

                // Reached for non-workspace types, for workspace applications without a usable WDE
                // section, and for workspace applications whose node keys all failed to parse or
                // had port 0.
                item = new Connection();
                // The bare application name is used here, so the same application gets a different
                // connection name than it would in pool mode.
                item.Name = application.Name;
                item.Site = this.Site(application);
                item.EnvironmentName = this.EnvironmentName(application);
                item.ConnectionMode = ConnectionMode.PrimaryBackup;
                item.Application.Add(application);
                // Type is non-null in this branch, so .Value cannot throw.
                item.Type = application.Type.Value;
                // Passes no cluster. The retry delay can then come from the primary server
                // timeout, the application option or the global warm-standby option, in that
                // order.
                SetConnectionParameters(item, this.configurationService.ConnectedApplications, null);
            }
            else if (this.log.IsWarnEnabled)
            {
                this.log.WarnFormat(
                    "The application '{0}' is ignored, Type is not defined", 
                    application.Name);
            }

            return item;
        }

        /// <summary>
        /// Like GetConnection, but only workspace applications are handled. There is no tenant
        /// check or connected-application list. The fallback primary/backup setup uses the given
        /// port information instead.
        /// </summary>
        public IConnectionDefinition GetConnectionWithoutConnectionToWDE(CfgApplication application, PortInformation portInformation)
        {
            Connection item = null;
            // A null application returns null without logging.
            if (application == null)
            {
                return item;
            }
            if (application.Type != null)
            {
                if (application.Type == CfgAppType.CFGInteractionWorkspace)
                {
                    // Without options the method logs a "Type is not defined" warning and returns
                    // null. Non-workspace types return null without logging.
                    if (application.Options != null)
                    {
                        if (application.Options.ContainsKey(WDE))
                        {
                            var options = application.Options.GetAsKeyValueCollection(WDE);
                            if (options != null)
                            {
                                foreach (string key in options.AllKeys)
                                {
                                    if (key.StartsWith(START_DEFINITION_NODES))
                                    {
                                        string value = options.GetAsString(key);
                                        try
                                        {
                                            var uriDefinition =
                                                new Uri(
                                                    string.Format(
                                                        "tcp://{0}",
                                                        value));
                                            if (!string.IsNullOrEmpty(uriDefinition.Host) && uriDefinition.Port != 0)
                                            {
                                                if (item == null)
                                                {
                                                    item = new Connection();

                                                    item.Name = string.Format("{0}_{1}", application.Name, application.Type);
                                                    item.EnvironmentName = this.EnvironmentName(application);
                                                    item.Site = this.Site(application);
                                                    item.ConnectionMode = ConnectionMode.Pool;
                                                    item.Application.Add(application);
                                                    item.Type = application.Type.Value;
                                                }

                                                // Passes no connection-info list and no cluster, so
                                                // the helper finds no connection info and sets no
                                                // ADDP. Each node's parameters get only role,
                                                // application, host, port and the retry delay from
                                                // the application option.
                                                SetConnectionParametersConfigServer(
                                                    item, 
                                                    null, 
                                                    application, 
                                                    key, 
                                                    uriDefinition,
                                                    null);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }

                        // Also reached when the WDE section is absent or null, or when no node key
                        // was valid.
                        if (item == null)
                        {
                            item = new Connection();
                            item.Name = application.Name;
                            item.EnvironmentName = this.EnvironmentName(application);
                            item.Site = this.Site(application);
                            item.ConnectionMode = ConnectionMode.PrimaryBackup;
                            item.Application.Add(application);
                            item.Type = application.Type.Value;
                            // The caller's port information drives both the primary and the backup
                            // port choice, by mode and port name, instead of matching connection
                            // info.
                            SetConnectionParameters(item, portInformation);
                        }
                    }
                    else if (this.log.IsWarnEnabled)
                    {
                        this.log.WarnFormat(
                            "The application '{0}' is ignored, Type is not defined", 
                            application.Name);
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Returns one pool connection per supported type that has at least one selected cluster
        /// member. The list order follows SupportedType.
        /// </summary>
        public IList<IConnectionDefinition> GetConnection(IClusterApplication cluster)
        {
            // Connections are added here as soon as they are created, and later members of the
            // same type then fill them in place.
            var responses = new List<IConnectionDefinition>();
            
            // Prepare Cluster Options
            KeyValueCollection collectionOptions = null;

            // The outer loop is over types, so each connection collects all members of one type.
            // Its name takes the form "cluster_type".
            foreach (CfgAppType type in SupportedType)
            {
                // Reset for each type, so members of different types never share a connection even
                // when they belong to the same cluster.
                Connection connection = null;
                // The member list is scanned once per supported type, four passes in all. Members
                // whose type is not in SupportedType are never selected.
                foreach (CfgApplication connectedApplication in cluster.ReadableConnectedApplications)
                {
                    // Worked out again for every member. It decides both whether the type's
                    // connection is created and whether the member is added to it.
                    bool selected = false;

                    if (connectedApplication.Type != null)
                    {
                        if (connectedApplication.Type == type)
                        {
                            selected = true;
                            // Non-workspace members follow the same tenant rules as the
                            // single-application overload: a working tenant of -1, or one the
                            // member lacks, removes it.
                            if (connectedApplication.Type != CfgAppType.CFGInteractionWorkspace)
                            {
                                // Check Tenant
                                if (this.configurationService.WorkingTenant != -1)
                                {
                                    if (!ContainsTenant(connectedApplication.Tenants, this.configurationService.WorkingTenant))
                                    {
                                        selected = false;
                                        if (this.log.IsWarnEnabled)
                                        {
                                            this.log.WarnFormat(
                                                "The application '{0} from Cluster {1}' is ignored, Tenant doesn't match", 
                                                connectedApplication.Name, 
                                                cluster.Name);
                                        }
                                    }
                                }
                                else
                                {
                                    // A working tenant of -1 drops the member without a log entry,
                                    // while a tenant mismatch is logged above.
                                    selected = false;
                                }
                            }
                            else if (connectedApplication.Type == CfgAppType.CFGInteractionWorkspace)
                            {
                                // A workspace member is selected only if at least one node option
                                // parses with a host and a port other than 0.
                                selected = false;
                                // A workspace member without a WDE section is never selected.
                                // collectionOptions then keeps the value read for an earlier
                                // member, which is not used because this member is not selected.
                                if (connectedApplication.Options != null && connectedApplication.Options.ContainsKey(WDE))
                                {
                                    // collectionOptions is shared across iterations. It is set
                                    // here and read when the connection parameters are built for
                                    // that same member.
                                    collectionOptions = connectedApplication.Options.GetAsKeyValueCollection(WDE);
                                    if (collectionOptions != null)
                                    {
                                        foreach (string key in collectionOptions.AllKeys)
                                        {
                                            if (key.StartsWith(START_DEFINITION_NODES))
                                            {
                                                string value = collectionOptions.GetAsString(key);
                                                try
                                                {
                                                    var uriDefinition =
                                                        new Uri(
                                                            string.Format(
                                                                "tcp://{0}",
                                                                value));
                                                    if (!string.IsNullOrEmpty(uriDefinition.Host)
                                                        && uriDefinition.Port != 0)
                                                    {
                                                        selected = true;
                                                        // The first valid node is enough for selection; all
                                                        // valid nodes are collected again in the second scan
                                                        // below.
                                                        break;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (selected)
                    {
                        if (connection == null)
                        {
                            connection = new Connection();
                            connection.ConnectionMode = ConnectionMode.Pool;
                            connection.Type = type;
                            // Site and environment come from the cluster object, whereas the
                            // single-application overloads read them from the application's WDE
                            // section.
                            connection.Site = cluster.Site;
                            connection.EnvironmentName = cluster.EnvironmentName;
                            connection.Name = string.Format(
                                "{0}_{1}", 
                                cluster.Name, 
                                type);
                            // Added on creation, so a type appears in the result even if every
                            // later parameter setup for it fails and is marked unavailable.
                            responses.Add(connection);
                        }

                        // Must come before either parameter helper runs, since both read
                        // connection.Application.Last() as the current member.
                        connection.Application.Add(connectedApplication);
                        if (connectedApplication.Type == CfgAppType.CFGInteractionWorkspace)
                        {
                            // Holds the section read for this same member during selection, which
                            // had to be non-null for the member to be selected.
                            if (collectionOptions != null)
                            {
                                foreach (string key in collectionOptions.AllKeys)
                                {
                                    if (key.StartsWith(START_DEFINITION_NODES))
                                    {
                                        string value = collectionOptions.GetAsString(key);
                                        try
                                        {
                                            var uriDefinition =
                                                new Uri(
                                                    string.Format(
                                                        "tcp://{0}",
                                                        value));
                                            if (!string.IsNullOrEmpty(uriDefinition.Host)
                                                && uriDefinition.Port != 0)
                                            {
                                                // Each valid node of each selected workspace member
                                                // adds a pool parameter set. For example, two
                                                // members with two valid nodes each give one
                                                // connection with four sets. The cluster is passed
                                                // so its ADDP settings and retry delay can fill
                                                // gaps.
                                                SetConnectionParametersConfigServer(
                                                    connection,
                                                    cluster.ConnectedApplications,
                                                    connectedApplication,
                                                    key,
                                                    uriDefinition,
                                                    cluster);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Every selected non-workspace member adds its own parameter set. The
                            // last member added is used as the current application.
                            SetConnectionParameters(
                                connection,
                                cluster.ConnectedApplications,
                                cluster);
                        }
                    }
                }
            }

            // With no selected member of any type, the list is empty rather than null.
            return responses;
        }

        /// <summary>
        /// Returns null unless the application, its options, the WDE section and the site key are
        /// all present. EnvironmentName below follows the same rule for its own key.
        /// </summary>
        public string Site(CfgApplication application)
        {
            if (application != null && application.Options != null && application.Options.ContainsKey(WDE))
            {
                KeyValueCollection collectionOptions = application.Options.GetAsKeyValueCollection(WDE);
                if (collectionOptions != null && collectionOptions.ContainsKey(SITE_NAME))
                {
                    return collectionOptions.GetAsString(SITE_NAME);
                }
            }

            return null;
        }

        /// <summary>
        /// Called here only by the single-application overloads; cluster connections take the
        /// environment from the cluster object.
        /// </summary>
        public string EnvironmentName(CfgApplication application)
        {
            if (application != null && application.Options != null && application.Options.ContainsKey(WDE))
            {
                KeyValueCollection collectionOptions = application.Options.GetAsKeyValueCollection(WDE);
                if (collectionOptions != null && collectionOptions.ContainsKey(ENVIRONMENT_NAME))
                {
                    return collectionOptions.GetAsString(ENVIRONMENT_NAME);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the "warm-standby.retry-delay" option. Values below 1, non-numeric values, and a
        /// missing option all give 0, meaning "not set". A value too large for an int throws
        /// OverflowException, which this method does not catch.
        /// </summary>
        public int RetryDelay(CfgApplication application)
        {
            if (application != null && application.Options != null && application.Options.ContainsKey(WDE))
            {
                KeyValueCollection collectionOptions = application.Options.GetAsKeyValueCollection(WDE);
                if (collectionOptions != null && collectionOptions.ContainsKey(RETRY_DELAY))
                {
                    string value = collectionOptions.GetAsString(RETRY_DELAY);
                    try
                    {
                        // int.Parse accepts surrounding spaces and a sign, so " 30 " gives 30,
                        // while "-5" and "0" give 0 through the check below.
                        int retryDelay = int.Parse(value);
                        if (retryDelay < 1)
                        {
                            return 0; // Default Behavior = Client APP
                        }

                        return retryDelay;
                    }
                    catch (FormatException)
                    {
                        return 0; // Default Behavior = Client APP
                    }
                }
            }

            return 0; // Default Behavior = Client APP
        }

        /// <summary>
        /// Describes the configuration server's backup. Returns null if the application, its server
        /// info, the backup, or the backup host is missing. The host name falls back to the IP
        /// address.
        /// </summary>
        public ConfigurationBackup BackupConfiguration(CfgApplication application, PortMode portMode)
        {
            if (application == null)
            {
                return null;
            }

            CfgServer configurationServer = application.ServerInfo;
            if (configurationServer == null)
            {
                this.log.ErrorFormat("BackupConfiguration, No access to ServerInfo of '{0}'", application.Name);
                return null;
            }

            // A server with no backup DBID returns null without logging, unlike the later
            // failures, which are logged as errors.
            var backupDbid = configurationServer.GetBackupServerDBID();
            if (!backupDbid.HasValue)
                return null;
            CfgApplication configuationServerBackup = this.configurationService.RetrieveObject<CfgApplication>(
                new CfgApplicationQuery
                    {
                        Dbid = backupDbid.Value
                    });
            if (configuationServerBackup == null)
            {
                this.log.ErrorFormat("BackupConfiguration, No access to BackupServer of '{0}'", application.Name);
                return null;
            }

            CfgServer backupServer = configuationServerBackup.ServerInfo;

            if (backupServer == null || backupServer.Host == null)
            {
                this.log.ErrorFormat("BackupConfiguration, No access to Host of application '{0}'", configuationServerBackup.Name);
                return null;
            }

            string hostName = backupServer.Host.Name;
            if (string.IsNullOrEmpty(hostName))
            {
                hostName = backupServer.Host.IPaddress;
            }

            ConfigurationBackup response = new ConfigurationBackup();
            response.HostName = hostName;
            // If no port matches the requested mode, the backup server's default port is used.
            var portAsString = GetPort(configuationServerBackup, portMode);

            if (string.IsNullOrEmpty(portAsString))
            {
                response.Port = backupServer.Port;
            }
            else
            {
                response.Port = portAsString;
            }

            // The timeout comes from the backup server's own settings rather than the primary's.
            response.Timeout = backupServer.Timeout;

            return response;
        }

        /// <summary>
        /// Returns the first port matching the mode. Secured needs "tls=1", AutoDetect needs
        /// "upgrade=1", and any other mode needs a port with neither. Returns null if nothing
        /// matches.
        /// </summary>
        public string GetPort(CfgApplication backupServer, PortMode portMode)
        {
            // Ports are checked in list order and the first match wins. For example, with a plain
            // port A listed before a "tls=1" port B, Secured returns B and Unsecured returns A.
            var ports = backupServer.PortInfos.ToList();
            if (ports != null)
            {
                foreach (CfgPortInfo cfgPortInfo in ports)
                {
                    switch (portMode)
                    {
                        case PortMode.Secured:
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("tls=1"))
                            {
                                return cfgPortInfo.Port;
                            }
                            break;
                        case PortMode.AutoDetect:
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("upgrade=1"))
                            {
                                return cfgPortInfo.Port;
                            }
                            break;
                        default:
                            if (string.IsNullOrEmpty(cfgPortInfo.TransportParams))
                            {
                                return cfgPortInfo.Port;
                            }
                            else if (!cfgPortInfo.TransportParams.Contains("upgrade=1") && !cfgPortInfo.TransportParams.Contains("tls=1"))
                            {
                                return cfgPortInfo.Port;
                            }
                            break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A port with both "tls=1" and "upgrade=1" counts as Secured, because TLS is checked
        /// first. An unknown port counts as Unsecured.
        /// </summary>
        public PortMode GetPortMode(CfgApplication configServ, string port)
        {
            if (configServ != null)
            {
                // A matching port ends the search at once, so if two entries share the port
                // string, the first one decides the mode.
                var ports = configServ.PortInfos.ToList();
                if (ports != null)
                {
                    foreach (CfgPortInfo cfgPortInfo in ports)
                    {
                        // Port strings are compared exactly, so "8080" and "08080" count as
                        // different ports.
                        if (cfgPortInfo.Port == port)
                        {
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams))
                            {
                                if (cfgPortInfo.TransportParams.Contains("tls=1"))
                                {
                                    return PortMode.Secured;
                                }

                                if (cfgPortInfo.TransportParams.Contains("upgrade=1"))
                                {
                                    return PortMode.AutoDetect;
                                }
                            }
                            return PortMode.Unsecured;
                        }
                    }
                }
            }
            return PortMode.Unsecured;
        }

        /// <summary>
        /// Same classification as GetPortMode, but it also returns the port description. A null
        /// server, null ports, or no match gives Unsecured with an empty name.
        /// </summary>
        public PortInformation GetPortInformation(CfgApplication configServ, string port)
        {
            var result = new PortInformation {PortMode = PortMode.Unsecured, PortName = ""};
            if (configServ == null)
            {
                return result;
            }
            if (configServ.PortInfos == null)
            {
                return result;
            }
            var ports = configServ.PortInfos.ToList();
            if (ports != null)
            {
                foreach (CfgPortInfo cfgPortInfo in ports)
                {
                    if (cfgPortInfo.Port == port)
                    {
                        if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams))
                        {
                            if (cfgPortInfo.TransportParams.Contains("tls=1"))
                            {
                                result.PortMode =  PortMode.Secured;
                                result.PortName = cfgPortInfo.Description;
                                return result;
                            }

                            if (cfgPortInfo.TransportParams.Contains("upgrade=1"))
                            {
                                result.PortMode = PortMode.AutoDetect;
                                result.PortName = cfgPortInfo.Description;
                                return result;
                            }
                        }
                        // A match without either marker keeps the Unsecured default but still
                        // reports the port's description.
                        result.PortName = cfgPortInfo.Description;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds one pool parameter set for a single "cluster.nodes." entry. Host and port come from
        /// the parsed URI, not from server objects.
        /// </summary>
        private void SetConnectionParametersConfigServer(
            IConnectionDefinition connection,
            ICollection<CfgConnInfo> cfgConnInfos,
            CfgApplication app,
            string key,
            Uri uri,
            IClusterApplication cluster)
        {
            // Get the last one, current applicationn
            CfgApplication application = connection.Application.Last();

            // The last application gives the name and DBID used for log text and for the
            // connection-info match. The app argument is stored on the parameters and read for the
            // retry delay. Every caller here passes the same object for both.
            string appName = application.Name;
            string portName;
            try
            {
                // The node suffix after the prefix is added to the name for logging. For example,
                // key "cluster.nodes.n1" on app "WS" gives "WS_n1".
                portName = key.Replace(START_DEFINITION_NODES, string.Empty);
                appName = string.Format("{0}_{1}", appName, portName);
            }
            catch
            {
            }
            // Prepare connection Parameter
            ConnectionParameters parameters = new ConnectionParameters();
            parameters.Application = app;
            // Added before it is filled, so a failure in the try block still leaves it in the
            // connection, flagged unavailable.
            connection.ConnectionParameters.Add(parameters);
            if (connection.ConnectionMode == ConnectionMode.PrimaryBackup)
            {
                parameters.Role = Role.Primary;
            }
            else
            {
                parameters.Role = Role.Pool;
                // In pool mode the retry delay is re-read for every node, so the last node
                // processed sets it. A value of 0 lets the cluster delay apply below.
                connection.RetryDelay = this.RetryDelay(app);
            }

            try
            {

                // Get ConnInfo from Server
                CfgConnInfo objConnInfo = null;
                if (cfgConnInfos != null)
                {
                    foreach (CfgConnInfo info in cfgConnInfos)
                    {
                        // Connection info is matched to the application by DBID. A missing
                        // app-server DBID counts as 0, which matches no DBID-0 application.
                        if (info.GetAppServerDBID().GetValueOrDefault(0) == application.DBID)
                        {
                            objConnInfo = info;
                            break;
                        }
                    }
                }

                // Host and port come straight from the node value. "srv1:8080" gives host name
                // srv1 and port string "8080", and a value with no port gives "-1".
                var host = this.container.Resolve <IServerHost>();
                host.Name = uri.Host;
                var connectedServer = this.container.Resolve<IServerInformation>();
                connectedServer.Host = host;
                connectedServer.Port = uri.Port.ToString();
                parameters.ServerInformation = connectedServer;

                
                // The protocol test is exact and case-sensitive, so only a ConnProtocol of "addp"
                // turns this on.
                if (objConnInfo != null && "addp".Equals(objConnInfo.ConnProtocol))
                {
                    this.log.InfoFormat("Use Addp Connection Mode, Application '{0}'", appName);
                    // Each timeout starts as "OFF" and takes the number only if it is positive.
                    // For example, local 0 and remote 30 give "OFF" and "30", which is enough to
                    // enable ADDP with the converted trace mode.
                    parameters.AddpTimeoutLocal = "OFF";
                    if (objConnInfo.TimoutLocal > 0)
                    {
                        parameters.AddpTimeoutLocal = objConnInfo.TimoutLocal.ToString();
                    }

                    parameters.AddpTimeoutRemote = "OFF";
                    if (objConnInfo.TimoutRemote > 0)
                    {
                        parameters.AddpTimeoutRemote = objConnInfo.TimoutRemote.ToString();
                    }

                    if (parameters.AddpTimeoutRemote.Equals("OFF") && parameters.AddpTimeoutLocal.Equals("OFF"))
                    {
                        this.log.ErrorFormat("Addp Connection is not correctly configured '{0}'", appName);
                    }
                    else
                    {
                        parameters.UseAddp = true;
                        parameters.AddpTraceMode = ConvertTraceMode(objConnInfo.Mode);
                    }
                }

                // Define Addp from Cluster definition
                string usingClusterDefinition = string.Empty;


                if (cluster != null)
                {
                    // Cluster ADDP is copied only when the connection info did not enable it; the
                    // cluster's timeout strings and trace mode are taken as they are.
                    if (!parameters.UseAddp && cluster.UseAddp)
                    {
                        usingClusterDefinition = string.Format("from ClusterApplication {0}", cluster.Name);
                        parameters.AddpTimeoutLocal = cluster.AddpTimeoutLocal;
                        parameters.AddpTimeoutRemote = cluster.AddpTimeoutRemote;
                        parameters.AddpTraceMode = cluster.AddpTraceMode;
                        parameters.UseAddp = true;
                    }

                    // The cluster delay applies only if the node's option gave 0. For example, no
                    // option and a cluster delay of 15 give 15. This helper has no global
                    // fallback, so without a cluster or an option the delay stays 0.
                    if (connection.RetryDelay == 0)
                    {
                        connection.RetryDelay = cluster.RetryDelay;
                    }
                }
   
                if (parameters.UseAddp)
                {
                    this.log.InfoFormat(
                        "Addp definition '{3}' {4}, Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}",
                        parameters.AddpTimeoutLocal,
                        parameters.AddpTimeoutRemote,
                        parameters.AddpTraceMode,
                        appName,
                        usingClusterDefinition);
                }
            }
            catch (Exception e)
            {
                // Any exception in the block above ends up here. The parameters stay in the list
                // but are marked unavailable, and the fields already set on them are kept.
                this.log.Error("GetConnectionParameters, Impossible to configure the Config Server application '" + application.Name + "' Exception ", e);
                parameters.IsAvailable = false;
            }
        }

        /// <summary>
        /// Builds the primary parameters, plus backup parameters in primary/backup mode, from the
        /// server's own configuration. They are added to the connection in that order: primary
        /// first, backup second.
        /// </summary>
        private void SetConnectionParameters(
            IConnectionDefinition connection,
            ICollection<CfgConnInfo> cfgConnInfos,
            IClusterApplication cluster)
        {
            // Get the last one, current applicationn
            CfgApplication application = connection.Application.Last();

            // Prepare connection Parameter
            ConnectionParameters parameters = new ConnectionParameters();
            // Created once the backup application is found. The copy of primary settings near the
            // end runs whenever it exists, even if its host failed and it was never added to the
            // list.
            ConnectionParameters parametersBackup = null;
            connection.ConnectionParameters.Add(parameters);
            if (connection.ConnectionMode == ConnectionMode.PrimaryBackup)
            {
                parameters.Role = Role.Primary;
            }
            else
            {
                parameters.Role = Role.Pool;
            }

            parameters.Application = application;

            try
            {
                // Get ConnInfo from Server
                CfgConnInfo objConnInfo = null;
                // cfgConnInfos must not be null here. A null list throws, the outer catch logs it,
                // and the parameters are marked unavailable.
                foreach (CfgConnInfo info in cfgConnInfos)
                {
                    // The first connection info whose app-server DBID equals this application's
                    // DBID is used; later matches are ignored.
                    if (info.GetAppServerDBID().GetValueOrDefault(0) == application.DBID)
                    {
                        objConnInfo = info;
                        break;
                    }
                } 

                // Get Server
                CfgServer cfgServer = application.ServerInfo;

                // Get Host
                CfgHost cfgHost = null;
                try
                {
                    cfgHost = this.configurationService.RetrieveObject<CfgHost>(
                        new CfgHostQuery
                        {
                            Dbid = cfgServer.GetHostDBID().Value
                        });
                }
                catch (Exception exp)
                {
                    this.log.Error("GetConnectionParameters, Impossible to determine the cfgHost of the application '" + application.Name + "' Exception ", exp);
                    parameters.IsAvailable = false;
                    return;
                }


                // UseTLS can be set only through a matched port info; while the default server
                // port is kept, TLS stays off.
                string port = cfgServer.Port;
                if (objConnInfo != null)
                {
                    CfgPortInfo serverPort = null;
                    // The port is found by matching the port ID to the connection info ID. Without
                    // a match the server's default port stays in use, and that is logged as an
                    // error.
                    foreach (var objPort in application.PortInfos)
                    {
                        if (objPort.Id == objConnInfo.Id)
                        {
                            serverPort = objPort;
                            break;
                        }
                    }
                    
                    if (serverPort != null)
                    {
                        port = serverPort.Port;
                        if (!string.IsNullOrEmpty(serverPort.TransportParams) &&
                            serverPort.TransportParams.Contains("tls=1"))
                        {
                            parameters.UseTLS = true;
                            
                        }
                    }
                    else
                    {
                        this.log.ErrorFormat(
                            "GetConnectionParameters[Case2] No PortInfo matches to ConnInfo '{0}'  for the Server '{1}'", 
                            objConnInfo.Id, 
                            application.Name);
                    }
                }
                else
                {
                    // Having no connection info for the server aborts the setup. The parameters
                    // are already in the list, now flagged unavailable.
                    this.log.ErrorFormat("GetConnectionParameters Not found ConnInfo for the Server '{0}'", application.Name);
                    parameters.IsAvailable = false;
                    return;
                }
    

                IServerHost host = null;
                // A null host is only logged. Setup goes on, and the server information then
                // carries a null host.
                host = this.hostHelper.GetHost(cfgHost);
                if (host == null)
                {
                    this.log.ErrorFormat(
                        "GetConnectionParameters, Impossible to determine the host of the application '{0}'",
                        application.Name);
                }

                if (objConnInfo == null)
                {
                    this.log.InfoFormat("Use the port '{0}' on host '{1}' for the Server '{2}'", port, host == null ? "?" : host.Name, application.Name);
                }
                else
                {
                    this.log.InfoFormat("Use the port '{0}' on host '{1}' [ConnInfo:'{2}'] for the Server '{3}'", port, host == null ? "?" : host.Name, objConnInfo.Id, application.Name);
                }
                // Setup connection parameters
               

                var connectedServer = this.container.Resolve<IServerInformation>();
                connectedServer.Host = host;
                connectedServer.Port = port;
                parameters.ServerInformation = connectedServer;

                // Forward application for Backup or Primary ?
                if (connection.ConnectionMode == ConnectionMode.PrimaryBackup)
                {
                    // Retrieve the back-up
                    CfgApplication applicationBackup = this.configurationService.RetrieveObject<CfgApplication>(
                        new CfgApplicationQuery
                            {
                                Dbid = cfgServer.GetBackupServerDBID().Value
                            });

                    // Without a backup application, the connection stays primary-only and a
                    // warning names the backup DBID.
                    if (applicationBackup != null)
                    {
                        parametersBackup = new ConnectionParameters();
                        parametersBackup.Role = Role.Backup;
                        parametersBackup.Application = applicationBackup;

                        // Retrieve the delay
                        if (cfgServer.Timeout > 1)
                        {
                            // Set only when a backup was found. A primary timeout of 2 or more
                            // becomes the retry delay, while 0 or 1 leaves it to the later
                            // fallbacks.
                            connection.RetryDelay = cfgServer.Timeout;
                        }

                        CfgServer cfgServerBackup = applicationBackup.ServerInfo;

                        // Get Host
                        CfgHost cfgHostBackup = null;
                        try
                        {
                            cfgHostBackup = this.configurationService.RetrieveObject<CfgHost>(
                                new CfgHostQuery
                                    {
                                        Dbid = cfgServerBackup.GetHostDBID().Value
                                    });
                        }
                        catch (Exception exp)
                        {
                            // A backup host failure is only logged. Unlike a primary host failure
                            // it does not stop the setup, and the backup is simply not added.
                            this.log.Error("GetConnectionParameters,[Backup] Impossible to determine the host of the application '" + applicationBackup.Name + "' Exception ",exp);
                        }

                        if (cfgHostBackup != null)
                        {
                            IServerHost hostBackup = this.hostHelper.GetHost(cfgHostBackup);
                            if (hostBackup != null)
                            {
                                var serverInformationBackup = this.container.Resolve<IServerInformation>();
                                serverInformationBackup.Host = hostBackup;
                                serverInformationBackup.Port = cfgServerBackup.Port;
                                var connectedPort = serverInformationBackup.ConnectedPort;

                                // The backup switches to its first "tls=1" port only when the
                                // primary uses TLS. Otherwise it keeps its default server port.
                                if (parameters.UseTLS)
                                {
                                    var backupPorts = applicationBackup.PortInfos.ToList();
                                    if (backupPorts != null)
                                    {
                                        foreach (CfgPortInfo backupPort in backupPorts)
                                        {
                                            if (!string.IsNullOrEmpty(backupPort.TransportParams) && backupPort.TransportParams.Contains("tls=1"))
                                            {
                                                serverInformationBackup.Port = backupPort.Port;
                                                parametersBackup.UseTLS = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                parametersBackup.ServerInformation = serverInformationBackup;
                                // The backup is added only when its host resolves. A missing
                                // backup or backup host leaves a primary-only connection.
                                connection.ConnectionParameters.Add(parametersBackup);
                            }
                            else
                            {
                                this.log.WarnFormat(
                                    "No data about Host of Back-up Server {0}", 
                                    applicationBackup.Name);
                            }
                        }
                    }
                    else
                    {
                        this.log.WarnFormat(
                            "No data about back-up Server {0}",
                            cfgServer.GetBackupServerDBID());
                    }

                    // Runs whether or not a backup was found, so the primary application's option
                    // is the next source after the server timeout.
                    if (connection.RetryDelay == 0)
                    {
                        connection.RetryDelay = this.RetryDelay(parameters.Application);
                    }
                }

                if (objConnInfo != null)
                {
                    if (objConnInfo.TransportParams != null)
                    {
                        this.log.InfoFormat("Find Transport Params '{0}', '{1}'", objConnInfo.TransportParams, application.Name);
                        // Transport params are split on ';', and each pair must split into exactly
                        // two parts on '='. For example, "port=5000;address=h1" binds local port
                        // 5000 on host h1. A value that itself holds '=' is ignored.
                        string[] transportParams = objConnInfo.TransportParams.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        if (transportParams != null)
                        {
                            foreach (string transportParam in transportParams)
                            {
                                string[] pair = transportParam.Split('=');
                                if (pair != null && pair.Length == 2)
                                {
                                    // The key must be exactly "port". A non-integer value is
                                    // ignored, and if several valid "port" pairs appear, the last
                                    // one wins. For example, "port=abc;port=6000" binds port 6000.
                                    if ("port" == pair[0])
                                    {
                                        int localPort = 0;
                                        if (int.TryParse(pair[1], out localPort))
                                        {
                                            this.log.InfoFormat("Use Client Side Port:'{0}', {1}", localPort, application.Name);
                                            parameters.LocalBindingPort = localPort;
                                        }
                                    }

                                    // An empty address such as "address=" is skipped, so
                                    // LocalBindingHost keeps any value set by an earlier pair.
                                    if ("address" == pair[0] && !string.IsNullOrEmpty(pair[1]))
                                    {
                                        this.log.InfoFormat("Use Client Side Address:'{0}', {1}", pair[1], application.Name);
                                        parameters.LocalBindingHost = pair[1];
                                    }

                                    // With IPv6 disabled, every transport parameter pair resets
                                    // the IP version to the 4_6 default. With IPv6 enabled, only
                                    // "ip-version" values equal to the 6_4 or 4_6 constants are
                                    // used.
                                    if (CoreOptions.Default.IsEnabledIPv6)
                                    {
                                        if ("ip-version" == pair[0])
                                        {
                                            string ipVersion = pair[1];
                                            if (ipVersion != null)
                                            {
                                                ipVersion = ipVersion.ToLowerInvariant().Trim();
                                                if (CoreOptions.IpVersion6_4 == ipVersion)
                                                {
                                                    parameters.IPVersion = CoreOptions.IpVersion6_4;
                                                }

                                                if (CoreOptions.IpVersion4_6 == ipVersion)
                                                {
                                                    parameters.IPVersion = CoreOptions.IpVersion4_6;
                                                }

                                                // An unrecognized value leaves IPVersion as it was,
                                                // so an earlier valid pair still counts. If no pair
                                                // was valid, the cluster or global fallback can fill
                                                // it in later.
                                                if (!string.IsNullOrEmpty(parameters.IPVersion))
                                                {
                                                    this.log.InfoFormat("Use IPVersion'{0}', {1}", pair[1], application.Name);
                                                    parameters.IPVersionSource = string.Format("From the connection {0}", objConnInfo.Id);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        parameters.IPVersion = CoreOptions.IpVersion4_6;
                                        parameters.IPVersionSource = "Default Value";
                                    }
                                }
                            }
                        }
                    }

                    // These ADDP rules match those used for pool nodes in
                    // SetConnectionParametersConfigServer, so a change to the rules has to be made
                    // in both places.
                    if ("addp".Equals(objConnInfo.ConnProtocol))
                    {
                        this.log.InfoFormat("Use Addp Connection Mode, Cluster'{0}'", application.Name);
                        parameters.AddpTimeoutLocal = "OFF";
                        if (objConnInfo.TimoutLocal > 0)
                        {
                            parameters.AddpTimeoutLocal = objConnInfo.TimoutLocal.ToString();
                        }

                        parameters.AddpTimeoutRemote = "OFF";
                        if (objConnInfo.TimoutRemote > 0)
                        {
                            parameters.AddpTimeoutRemote = objConnInfo.TimoutRemote.ToString();
                        }

                        // ADDP is switched on only if at least one timeout is positive. With both
                        // "OFF", an error is logged and ADDP stays off.
                        if (parameters.AddpTimeoutRemote.Equals("OFF") && parameters.AddpTimeoutLocal.Equals("OFF"))
                        {
                            this.log.ErrorFormat("Addp Connection is not correctly configured '{0}'", application.Name);
                        }
                        else
                        {
                            parameters.UseAddp = true;
                            parameters.AddpTraceMode = ConvertTraceMode(objConnInfo.Mode);
                        }
                    }

                    // Define Addp from Cluster definition
                    string usingClusterDefinition = string.Empty;
                    if (cluster != null)
                    {
                        // Cluster ADDP settings apply only when the connection info did not
                        // already enable ADDP, so per-server settings take precedence.
                        if (!parameters.UseAddp && cluster.UseAddp)
                        {
                            usingClusterDefinition = string.Format("from ClusterApplication {0}", cluster.Name);
                            parameters.AddpTimeoutLocal = cluster.AddpTimeoutLocal;
                            parameters.AddpTimeoutRemote = cluster.AddpTimeoutRemote;
                            parameters.AddpTraceMode = cluster.AddpTraceMode;
                            parameters.UseAddp = true;
                        }

                        // The cluster IP version needs IPv6 enabled and an empty IPVersion. With
                        // IPv6 disabled, any transport pair has already set the 4_6 default, and
                        // otherwise the final fallback below does.
                        if (string.IsNullOrEmpty(parameters.IPVersion) && CoreOptions.Default.IsEnabledIPv6 && !string.IsNullOrEmpty(cluster.IPVersion))
                        {
                            parameters.IPVersion = cluster.IPVersion;
                            parameters.IPVersionSource = string.Format("From the ClusterApplication {0}", cluster.Name);
                        }

                        // In pool mode the server timeout and per-application steps are skipped,
                        // so this is the first source. The delay belongs to the connection, so
                        // once it is non-zero, later members of the same connection leave it
                        // alone.
                        if (connection.RetryDelay == 0)
                        {
                            connection.RetryDelay = cluster.RetryDelay;
                        }
                    }

                    if (parameters.UseAddp)
                    {
                        this.log.InfoFormat(
                            "Addp definition '{3}' {4}, Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}",
                            parameters.AddpTimeoutLocal,
                            parameters.AddpTimeoutRemote,
                            parameters.AddpTraceMode,
                            application.Name,
                            usingClusterDefinition);
                    }
                }

                // If nothing else set the IP version, it comes from the global option when IPv6 is
                // enabled, or from the 4_6 default otherwise.
                if (string.IsNullOrEmpty(parameters.IPVersion))
                {
                    // The global IpVersion is copied as it is, without the lower-casing applied to
                    // connection-info values.
                    if (CoreOptions.Default.IsEnabledIPv6)
                    {
                        parameters.IPVersion = CoreOptions.Default.IpVersion;
                        parameters.IPVersionSource = "From Option";
                    }
                    else
                    {
                        parameters.IPVersion = CoreOptions.IpVersion4_6;
                        parameters.IPVersionSource = "Default Value";
                    }
                }

                // The backup gets the primary's ADDP, local binding and IP version settings. These
                // are copied last so the backup matches the primary's final values.
                if (parametersBackup != null)
                {
                    if (parameters.UseAddp)
                    {
                        parametersBackup.UseAddp = parameters.UseAddp;
                        parametersBackup.AddpTimeoutLocal = parameters.AddpTimeoutLocal;
                        parametersBackup.AddpTimeoutRemote = parameters.AddpTimeoutRemote;
                        parametersBackup.AddpTraceMode = parameters.AddpTraceMode;
                    }

                    // These copies run even for unset values, so the backup carries exactly the
                    // primary's binding and IP version and none of its own.
                    parametersBackup.LocalBindingHost = parameters.LocalBindingHost;
                    parametersBackup.LocalBindingPort = parameters.LocalBindingPort;
                    parametersBackup.IPVersion = parameters.IPVersion;
                    parametersBackup.IPVersionSource = parameters.IPVersionSource;
                }

                // The global warm-standby delay is the last fallback. After this the retry delay
                // is non-zero unless that option is 0.
                if (connection.RetryDelay == 0)
                {
                    connection.RetryDelay = CoreOptions.Default.WarmStandbyRetryDelay;
                }
            }
            catch (Exception e)
            {
                this.log.Error("GetConnectionParameters, Impossible to configure the application '" + application.Name + "' Exception ", e);
                parameters.IsAvailable = false;
            }
        }

        /// <summary>
        /// Picks a port that matches the requested mode. Secured needs "tls=1" and AutoDetect needs
        /// "upgrade=1". Any other mode takes a plain port, preferring one whose description equals
        /// the requested port name.
        /// </summary>
        public PortInformation GetPort(CfgApplication server, PortInformation portInformation)
        {
            var ports = server.PortInfos.ToList();
            var result = new PortInformation();
            PortInformation portInfoUnsecured = null;
            PortMode portMode = PortMode.Unsecured;

            // A null portInformation means a plain port is wanted and no description can match, so
            // the last plain port is returned.
            if (portInformation != null)
            {
                portMode = portInformation.PortMode;
            }

            if (ports != null)
            {
                // For example, an unsecured request named "main" with plain ports described "x"
                // and "main" returns the "main" port at once. With descriptions "x" and "y" it
                // returns the "y" port.
                foreach (CfgPortInfo cfgPortInfo in ports)
                {
                    switch(portMode)
                    {
                        case PortMode.Secured:
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("tls=1"))
                            {
                                result.Port = cfgPortInfo.Port;
                                result.PortName = cfgPortInfo.Description;
                                result.PortMode = PortMode.Secured;
                                return result;
                            }
                            break;
                        case PortMode.AutoDetect:
                            if (!string.IsNullOrEmpty(cfgPortInfo.TransportParams) && cfgPortInfo.TransportParams.Contains("upgrade=1"))
                            {
                                result.Port = cfgPortInfo.Port;
                                result.PortName = cfgPortInfo.Description;
                                result.PortMode = PortMode.AutoDetect;
                                return result;
                            }
                            break;
                        default:
                            if (string.IsNullOrEmpty(cfgPortInfo.TransportParams))
                            {
                                // A plain port whose description matches the requested name is
                                // returned at once. Other plain ports only overwrite the fallback,
                                // so the last one listed wins.
                                if (portInformation != null && cfgPortInfo.Description == portInformation.PortName)
                                {
                                    result.Port = cfgPortInfo.Port;
                                    result.PortName = cfgPortInfo.Description;
                                    result.PortMode = PortMode.Unsecured;
                                    return result;
                                }
                                portInfoUnsecured = new PortInformation();
                                portInfoUnsecured.Port = cfgPortInfo.Port;
                                portInfoUnsecured.PortName = cfgPortInfo.Description;
                                portInfoUnsecured.PortMode = PortMode.Unsecured;
                            }
                            else if (!cfgPortInfo.TransportParams.Contains("upgrade=1") && !cfgPortInfo.TransportParams.Contains("tls=1"))
                            {
                                if (portInformation != null && cfgPortInfo.Description == portInformation.PortName)
                                {
                                    result.Port = cfgPortInfo.Port;
                                    result.PortName = cfgPortInfo.Description;
                                    result.PortMode = PortMode.Unsecured;
                                    return result;
                                }
                                portInfoUnsecured = new PortInformation();
                                portInfoUnsecured.Port = cfgPortInfo.Port;
                                portInfoUnsecured.PortName = cfgPortInfo.Description;
                                portInfoUnsecured.PortMode = PortMode.Unsecured;
                            }
                            break;
                    }
                    
                }
            }
            
            // This returns only the last plain fallback, never the empty result object. If a
            // secured or auto-detect port was asked for and none exists, the caller gets null and
            // no unsecured port.
            return portInfoUnsecured;
        }

        /// <summary>
        /// Builds the connection without a tenant check or connected-application list. If the
        /// application is flagged primary, the roles are swapped: this application becomes the
        /// backup and the server that names it as backup becomes the primary.
        /// </summary>
        private void SetConnectionParameters(
            IConnectionDefinition connection,
            PortInformation portInformation)
        {


            // Get the last one, current applicationn
            CfgApplication application = connection.Application.Last();

            // Prepare connection Parameter
            ConnectionParameters parameters = new ConnectionParameters();
            ConnectionParameters parametersBackup = null;
            // Added before it is filled, so on failure it stays in the list, flagged unavailable.
            // With swapped roles, a found primary is later inserted ahead of it.
            connection.ConnectionParameters.Add(parameters);
            bool use = false;


            if (connection.ConnectionMode == ConnectionMode.PrimaryBackup)
            {
                parameters.Role = Role.Primary;
                // A CFGTrue primary flag makes this entry the backup role. The "use" flag then
                // drives the reverse lookup and the insert at index 0 below.
                if (application.IsPrimary != null && application.IsPrimary == CfgFlag.CFGTrue)
                {
                    use = true;
                    parameters.Role = Role.Backup;
                }
            }
            else
            {
                parameters.Role = Role.Pool;
            }

            parameters.Application = application;

            try
            {
                var portInfos = application.PortInfos;

                // Get Server Port
                CfgServer cfgServer = application.ServerInfo;
                string port = null;

                // The primary port is picked by the requested mode and name. If nothing matches,
                // port stays null and is stored that way in the server information.
                var portResult = this.GetPort(application, portInformation);
                if (portResult != null)
                {
                    port = portResult.Port;
                }

                // Get Host
                CfgHost cfgHost;
                try
                {
                    // A null ServerInfo or a missing host DBID throws inside this try. The catch
                    // then logs, marks the parameters unavailable and returns before any backup
                    // lookup.
                    cfgHost = this.configurationService.RetrieveObject<CfgHost>(
                        new CfgHostQuery
                        {
                            Dbid = cfgServer.GetHostDBID().Value
                        });
                }
                catch (Exception exp)
                {
                    this.log.Error("GetConnectionParameters, Impossible to determine the cfgHost of the application '" + application.Name + "' Exception ", exp);
                    parameters.IsAvailable = false;
                    return;
                }

                // UseTLS follows the requested mode, not the port found, so a Secured request sets
                // it even when no "tls=1" port exists and the port is null.
                if (portInformation != null && portInformation.PortMode == PortMode.Secured)
                {
                    parameters.UseTLS = true;
                }

                IServerHost host = null;
                host = this.hostHelper.GetHost(cfgHost);
                if (host == null)
                {
                    this.log.ErrorFormat(
                        "GetConnectionParameters, Impossible to determine the host of the application '{0}'", 
                        application.Name);
                }

                this.log.InfoFormat("Use the port '{0}' on host '{1}' ['{2}'] for the Server '{3}'", port, host == null ? "?" : host.Name, port, application.Name);

                // Setup connection parameters
                var connectedServer = this.container.Resolve<IServerInformation>();
                connectedServer.Host = host;
                connectedServer.Port = port;
                parameters.ServerInformation = connectedServer;

                // Forward application for Backup or Primary ?
                if (connection.ConnectionMode == ConnectionMode.PrimaryBackup)
                {
                    CfgApplication applicationBackup = null;
                    // Without a swap, the backup is the application named by this server's backup
                    // DBID. GetBackupServerDBID().Value needs that DBID to exist; otherwise the
                    // outer catch takes over.
                    if (!use)
                    {
                        // Retrieve the back-up
                        applicationBackup = this.configurationService.RetrieveObject<CfgApplication>(
                            new CfgApplicationQuery
                                {
                                    Dbid = cfgServer.GetBackupServerDBID().Value
                                });
                    }
                    else
                    {
                        // Crazy solution
                        applicationBackup = this.configurationService.RetrieveObject<CfgApplication>(
                            new CfgApplicationQuery
                                {
                                    BackupServerDbid = application.DBID
                                });
                    }

                    // A failed lookup in either direction leaves only this application's
                    // parameters, under whatever role was set above.
                    if (applicationBackup != null)
                    {
                        parametersBackup = new ConnectionParameters();
                        if (!use)
                        {
                            parametersBackup.Role = Role.Backup;
                        }
                        else
                        {
                            // Exchange configuration
                            cfgServer = applicationBackup.ServerInfo;

                            // cfgServer now points at the looked-up primary, so the timeout check
                            // below reads that server's timeout rather than this application's.
                            parametersBackup.Role = Role.Primary;
                        }

                        parametersBackup.Application = applicationBackup;

                        // Retrieve the delay
                        if (cfgServer.Timeout > 1)
                        {
                            connection.RetryDelay = cfgServer.Timeout;
                        }

                        CfgServer cfgServerBackup = applicationBackup.ServerInfo;

                        // Get Host
                        CfgHost cfgHostBackup = null;
                        try
                        {
                            cfgHostBackup = this.configurationService.RetrieveObject<CfgHost>(
                                new CfgHostQuery
                                    {
                                        Dbid = cfgServerBackup.GetHostDBID().Value
                                    });
                        }
                        catch (Exception exp)
                        {
                            // As in the other primary/backup helper, a backup host failure is only
                            // logged, and the backup is left out of the connection.
                            this.log.Error("GetConnectionParameters,[Backup] Impossible to determine the host of the application '" + applicationBackup.Name + "' Exception ", exp);
                        }

                        if (cfgHostBackup != null)
                        {
                            IServerHost hostBackup = this.hostHelper.GetHost(cfgHostBackup);
                            if (hostBackup != null)
                            {
                                var serverInformationBackup = this.container.Resolve<IServerInformation>();
                                serverInformationBackup.Host = hostBackup;

                                // The backup port uses the same requested mode and name. With no
                                // match, no port is assigned and the backup's UseTLS stays off.
                                var portForBackup = this.GetPort(applicationBackup, portInformation);
                                if (portForBackup != null)
                                {
                                    serverInformationBackup.Port = portForBackup.Port;
                                    if (portForBackup.PortMode == PortMode.Secured)
                                    {
                                        parametersBackup.UseTLS = true;
                                    }
                                }

                                parametersBackup.ServerInformation = serverInformationBackup;
                                if (!use)
                                {
                                    connection.ConnectionParameters.Add(parametersBackup);
                                }
                                else
                                {
                                    // When roles are swapped, the looked-up primary is put at
                                    // index 0 so the primary parameters always come first in the
                                    // list.
                                    connection.ConnectionParameters.Insert(0, parametersBackup);
                                }
                            }
                            else
                            {
                                this.log.WarnFormat(
                                    "No data about Host of Back-up Server {0}", 
                                    applicationBackup.Name);
                            }
                        }
                    }
                    else
                    {
                        this.log.WarnFormat(
                            "No data about back-up Server {0}",
                            cfgServer.GetBackupServerDBID());
                    }

                    if (connection.RetryDelay == 0)
                    {
                        // parameters still holds this application even after a swap, so this
                        // application's own option is read, not the looked-up primary's.
                        connection.RetryDelay = this.RetryDelay(parameters.Application);
                    }

                }

                // In pool mode this global option is the only retry-delay source this helper uses.
                if (connection.RetryDelay == 0)
                {
                    connection.RetryDelay = CoreOptions.Default.WarmStandbyRetryDelay;
                }
            }
            catch (Exception e)
            {
                this.log.Error("GetConnectionParameters, Impossible to configure the application '" + application.Name + "' Exception ", e);
                parameters.IsAvailable = false;
            }
        }

        /// <summary>
        /// Tenant DBID 0 never matches, and a null collection gives false.
        /// </summary>
        public static bool ContainsTenant(ICollection<CfgTenant> collection, int dbid)
        {
            if (dbid == 0 || collection == null)
            {
                return false;
            }

            // Stops at the first tenant with the given DBID; an empty collection gives false.
            foreach (CfgTenant cfgTenant in collection)
            {
                if (dbid == cfgTenant.DBID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null or unmapped trace mode maps to None.
        /// </summary>
        public AddpTraceMode ConvertTraceMode(CfgTraceMode? traceMode)
        {
            if (traceMode != null)
            {
                switch (traceMode.Value)
                {
                    case CfgTraceMode.CFGTMLocal:
                        return AddpTraceMode.Local;
                    case CfgTraceMode.CFGTMBoth:
                        return AddpTraceMode.Both;
                    case CfgTraceMode.CFGTMRemote:
                        return AddpTraceMode.Remote;
                    case CfgTraceMode.CFGTMNoTraceMode:
                        return AddpTraceMode.None;
                    default:
                        return AddpTraceMode.None;
                }
            }

            return AddpTraceMode.None;
        }
    }
}
