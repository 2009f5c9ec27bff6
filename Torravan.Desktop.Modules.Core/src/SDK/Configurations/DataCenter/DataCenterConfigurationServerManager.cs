/*
 * Keeps a list of data-center configuration server entries, each a location name with a URL, and
 * saves that list in per-user local options. InitialzeConfigurationInformation rebuilds the list
 * from those saved options. RefreshConfigurationInformation rebuilds it from the configuration
 * applications found on the connected server, then writes it back together with an ADDP connection
 * string, which GetAddpConfiguration later returns. GetNextLocation, ResetNextLocation and
 * GetCurrentLocation walk the list through one shared enumerator; both rebuild methods discard it.
 * Several members lock on the list object itself.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter
{  
    /// <summary>
    /// Implements IDataCenterConfigurationServerManager.
    /// </summary>
    internal class DataCenterConfigurationServerManager : IDataCenterConfigurationServerManager
    {
        /// <summary>
        /// Prefix put in front of every log message written by this class.
        /// </summary>
        private const string LogSet = "[Cluster][Config]";
        /// <summary>
        /// Local-user option keys, filled in with the application name. The first holds the
        /// comma-separated location list, the second the URL of one location (its second
        /// placeholder is the location), and the third the ADDP connection string saved during a
        /// refresh.
        /// </summary>
        private const string DataCenterConfigurationServeLocationsFormat = "data-center.{0}.configuration-server.locations";
        private const string DataCenterConfigurationServeLocationFormat = "data-center.{0}.configuration-server.{1}";
        private const string DataCenterConfigurationServeAddpFormat = "data-center.{0}.configuration-server.addp";

        /// <summary>
        /// The container
        /// </summary>
        private IUnityContainer container;
        /// <summary>
        /// The log
        /// </summary>
        private ILogger log;
        /// <summary>
        /// The configuration service
        /// </summary>
        private IConfigurationService configurationService;
        /// <summary>
        /// The protocol manager service
        /// </summary>
        private IProtocolManagerService protocolManagerService;
        /// <summary>
        /// The host helper
        /// </summary>
        private IHostHelper hostHelper;
        /// <summary>
        /// The enumerator
        /// </summary>
        IEnumerator<IDataCenterConfigurationServer> enumerator;

        /// <summary>
        /// Gets or sets the data center configuration servers.
        /// </summary>
        /// <value>The data center configuration servers.</value>
        private IList<IDataCenterConfigurationServer> DataCenterConfigurationServers
        {
            // The list is also the lock object for IsEnabled, the refresh, IsAlone and the
            // enumerator methods, so it is created once in the constructor and never replaced.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCenterConfigurationServerManager"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="log">The log.</param>
        public DataCenterConfigurationServerManager(IUnityContainer container, ILogger log, IHostHelper hostHelper)
        {
            this.container = container;

            //protocolManagerService
            protocolManagerService = container.Resolve<IProtocolManagerService>("configServer");
            this.hostHelper = hostHelper;

            // Its ApplicationName is part of every local option key this class reads or writes,
            // and its connection state decides whether a refresh queries the server.
            configurationService = container.Resolve<IConfigurationService>();
            this.log = log.CreateChildLogger("DataCenterConfigurationServerManager");

            // Created before any member can lock on it, since lock would throw on a null
            // reference.
            DataCenterConfigurationServers = new List<IDataCenterConfigurationServer>();
        }

        /// <summary>
        /// Returns true if IDataCenterConfigurationServerManager is Enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool IsEnabled
        {
            get
            {
                // Enabled simply means at least one entry was loaded, either from local options or
                // by a refresh.
                lock (DataCenterConfigurationServers)
                {
                    if (DataCenterConfigurationServers.Count > 0)
                        return true;

                    return false;
                }
            }
        }


        /// <summary>
        /// Passed to the protocol manager when a refresh picks the primary port and the backup
        /// configuration of each configuration server application.
        /// </summary>
        public PortMode ConfigServerPortMode
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the configuration information, read configuration from local file
        /// </summary>
        public void InitialzeConfigurationInformation()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat(LogSet + " InitialzeConfigurationInformation");

            // Rebuilding starts from an empty list. The enumerator is dropped because a List
            // enumerator throws on MoveNext once its list has changed; the next GetNextLocation or
            // ResetNextLocation creates a fresh one.
            DataCenterConfigurationServers.Clear();

            if (enumerator != null)
            {
                enumerator.Dispose();
                enumerator = null;
            }

            // The saved value is a comma list. For example, "A,,B" yields locations A and B,
            // because RemoveEmptyEntries drops the empty item between them.
            var strLocation = CoreOptions.Default.GetConfigLocalUser(string.Format(DataCenterConfigurationServeLocationsFormat, configurationService.ApplicationName));

            if (string.IsNullOrEmpty(strLocation) == false)
            {

                string[] SipClusterDataCenterLocations = strLocation.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (SipClusterDataCenterLocations != null)
                {
                    foreach (var item in SipClusterDataCenterLocations)
                    {
                        // Each location's URL sits under its own key. A location without a URL is
                        // only logged as a warning and gets no entry.
                        var url = CoreOptions.Default.GetConfigLocalUser(string.Format(DataCenterConfigurationServeLocationFormat, configurationService.ApplicationName, item));

                        if (string.IsNullOrEmpty(url) == false)
                        {

                            if (log.IsInfoEnabled)
                                log.InfoFormat(LogSet + " Find Location:{0} with URL:'{1}'", item, url);

                            var point = container.Resolve<IDataCenterConfigurationServer>();
                            point.Location = item;
                            point.URL = url;

                            DataCenterConfigurationServers.Add(point);

                        }
                        else
                        {
                            if (log.IsWarnEnabled)
                                log.WarnFormat(LogSet + " Find Location:{0} but not corresponding URL", item);
                        }
                    }
                }
            }
        }

        public void RefreshConfigurationInformation()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat(LogSet + " RefreshConfigurationInformation");

            lock (DataCenterConfigurationServers)
            {
                // The configured locations come from core options, not from the saved local list,
                // and their order decides which location an application is matched to.
                string[] SipClusterDataCenterLocations = CoreOptions.Default.SipClusterDataCenterLocations;

                // When no locations are configured, the else branch empties the list. Nothing is
                // then written back to local options, so the saved values stay as they were.
                if (SipClusterDataCenterLocations != null && SipClusterDataCenterLocations.Length > 0)
                {
                    // If the server is not connected, or the query returns null, the list is left
                    // untouched.
                    if (configurationService.IsConnected)
                    {
                        var collection = this.configurationService.RetrieveMultipleObjects<CfgApplication>(new CfgApplicationQuery()
                        {
                            AppType = CfgAppType.CFGSCE
                        });

                        if (collection != null)
                        {
                            // All current entries are marked unavailable. Matches found below are
                            // added as new entries with IsAvailable true, and the old ones are
                            // removed after the loop.
                            foreach (var item in DataCenterConfigurationServers)
                                item.IsAvailable = false;

                            foreach (CfgApplication application in collection)
                            {
                                if (application.Options != null)
                                {
                                    // Only applications with a non-empty "interaction-workspace"
                                    // options section count. A location matches when that section
                                    // has the key "data-center.{location}.location".
                                    var coll = application.Options.GetAsKeyValueCollection("interaction-workspace");
                                    if (coll != null && coll.AllKeys.Length > 0)
                                    {
                                        // first stays true only while the first configured
                                        // location is being checked. So the ADDP setting is saved
                                        // only by an application that matches the first location:
                                        // with locations [A, B], an application naming A saves it,
                                        // while one naming only B does not.
                                        bool first = true;

                                        foreach (string location in SipClusterDataCenterLocations)
                                        {
                                            if (coll.AllKeys.Contains(string.Format("data-center.{0}.location", location)))
                                            {
                                                if (log.IsDebugEnabled)
                                                    log.DebugFormat(LogSet + " Find location {0} in application {1}", location, application.Name);

                                                if (first)
                                                {
                                                    // Picks the connection whose XML appServerDBID value
                                                    // equals this application's DBID. SingleOrDefault
                                                    // gives null when none matches, which turns into an
                                                    // empty string and resets the saved setting. It
                                                    // throws if more than one matches.
                                                    var addp = this.configurationService.ConnectedApplications.Where(x => x.ToXml().Element(x.ToXml().Name.Namespace + "appServerDBID").Attribute("value").Value.Equals(application.DBID.ToString())).SingleOrDefault();
                                                    var addpString = this.ConvertCfgConnInfoToString(addp);

                                                    if (log.IsDebugEnabled)
                                                    {
                                                        if (!string.IsNullOrEmpty(addpString))
                                                            log.DebugFormat(LogSet + " Save addp setting '{0}'", addpString);
                                                        else
                                                            log.DebugFormat(LogSet + " Reset addp setting");
                                                    }
                                                    CoreOptions.Default.SetConfigLocalUser(string.Format(DataCenterConfigurationServeAddpFormat, configurationService.ApplicationName), addpString);
                                                }

                                                // The URL is built from the host record of the
                                                // application's server info, so an application
                                                // without a resolvable host yields no entry.
                                                IServerHost host = hostHelper.GetHost(application.ServerInfo.Host);

                                                if (host != null)
                                                {
                                                    var port = protocolManagerService.GetPort(application, ConfigServerPortMode);

                                                    var url = "tcp://" + host.Name + ":" + port + "/" + configurationService.ApplicationName;
                                                    string backupPorts = protocolManagerService.BackupConfiguration(application, ConfigServerPortMode);

                                                    // Backup ports are stored under
                                                    // "login.backup.{host}:{port}", keyed by the same
                                                    // host and port as the primary URL.
                                                    if (!string.IsNullOrEmpty(backupPorts))
                                                        CoreOptions.Default.SetConfigBackupServer("login.backup." + host.Name + ":" + port, backupPorts);

                                                    IDataCenterConfigurationServer point = container.Resolve<IDataCenterConfigurationServer>();
                                                    point.Location = location;
                                                    point.URL = url;
                                                    point.IsAvailable = true;

                                                    DataCenterConfigurationServers.Add(point);
                                                    log.InfoFormat(LogSet + " Loction:'{0}' is available, {1}", location, point);



                                                    // Both branches stop at the first matching location,
                                                    // so each application adds at most one entry. An
                                                    // application whose host is unknown adds none, even
                                                    // if later locations would match.
                                                    break;
                                                }
                                                else
                                                {
                                                    log.WarnFormat(LogSet + " It is not possible to define the Host of application:'{0}'", application.Name);
                                                    break;
                                                }
                                            }
                                            // Reached only by locations that did not match,
                                            // because every match leaves the loop through a break
                                            // above.
                                            first = false;
                                        }
                                    }
                                }
                            }

                            // The loop runs over a copy because removing items from a List while
                            // enumerating it directly would throw.
                            var listdata = DataCenterConfigurationServers.ToList<IDataCenterConfigurationServer>();
                            foreach (var item in listdata)
                            {
                                if (!item.IsAvailable)
                                {
                                    log.InfoFormat(LogSet + " Loction:'{0}' is not available, {1}", item.Location, item);
                                    DataCenterConfigurationServers.Remove(item);
                                }
                            }
                        }
                    }
                }
                else
                    DataCenterConfigurationServers.Clear();
            }

            // Done after every refresh, outside the lock, because the list may have changed and an
            // old enumerator would then throw.
            if (enumerator != null)
            {
                enumerator.Dispose();
                enumerator = null;
            }

            // Update local configuration
            if (DataCenterConfigurationServers.Count > 0)
            {
                // Joins the locations in list order, so entries A and B give "A,B", and writes
                // each URL under its own key. When the list is empty this block is skipped and the
                // saved options keep their old values.
                string strLocations = "";

                foreach (IDataCenterConfigurationServer item in DataCenterConfigurationServers)
                {
                    if (!string.IsNullOrEmpty(strLocations))
                        strLocations = strLocations + "," + item.Location;
                    else
                        strLocations = item.Location;

                    CoreOptions.Default.SetConfigLocalUser(string.Format(DataCenterConfigurationServeLocationFormat, configurationService.ApplicationName, item.Location), item.URL);
                }

                CoreOptions.Default.SetConfigLocalUser(string.Format(DataCenterConfigurationServeLocationsFormat, configurationService.ApplicationName), strLocations);
            }
        }

        public string GetAddpConfiguration()
        {
            // Returns what the last refresh saved, which is empty when it reset the setting.
            return CoreOptions.Default.GetConfigLocalUser(string.Format(DataCenterConfigurationServeAddpFormat, configurationService.ApplicationName));
        }

        /// <summary>
        /// True when there are no entries, or exactly one whose URL equals url. False with two or
        /// more entries, or with a single entry holding another URL.
        /// </summary>
        public bool IsAlone(string url)
        {
            lock (DataCenterConfigurationServers)
            {
                if (DataCenterConfigurationServers.Count == 0)
                    return true;

                if (DataCenterConfigurationServers.Count > 1)
                    return false;

                if (DataCenterConfigurationServers[0].URL == url)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rewinds the shared walk so that the next GetNextLocation returns the first entry's URL.
        /// </summary>
        public void ResetNextLocation()
        {
            lock (DataCenterConfigurationServers)
            {
                if (enumerator == null)
                {
                    enumerator = DataCenterConfigurationServers.GetEnumerator();
                }

                enumerator.Reset();
            }
        }

        /// <summary>
        /// Returns the URL of the next entry in list order, or "" once the walk passes the end. It
        /// keeps returning "" until ResetNextLocation or a rebuild starts the walk over.
        /// </summary>
        public string GetNextLocation()
        {
            lock (DataCenterConfigurationServers)
            {
                if (enumerator == null)
                {
                    enumerator = DataCenterConfigurationServers.GetEnumerator();
                    enumerator.Reset();
                }

                if (enumerator.MoveNext() == false)
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat(LogSet + " Next Location:cend of Loop");

                    return "";
                }

                if (log.IsDebugEnabled)
                    log.DebugFormat(LogSet + " Next Location:'{0}", enumerator.Current.Location);

                return enumerator.Current.URL;
            }
        }

        /// <summary>
        /// Reads the shared enumerator without taking the lock. It gives the location of the entry
        /// last returned by GetNextLocation, or "" when there is no enumerator or no current entry.
        /// </summary>
        public string GetCurrentLocation()
        {
            if (enumerator != null && enumerator.Current != null)
                return enumerator.Current.Location;
            return "";
        }

        private string ConvertCfgConnInfoToString(CfgConnInfo theCfgConnInfo)
        {
            // Only an ADDP connection with at least one positive timeout gives a non-empty string.
            // Any other protocol, or a null connection, gives "" without logging.
            if (theCfgConnInfo != null && "addp".Equals(theCfgConnInfo.ConnProtocol))
            {
                // For example, a remote timeout of 10 and a local timeout of 0 give
                // "protocol=addp,x-addp-active=true,addp-remote-timeout=10,addp-trace={mode}", and
                // the local timeout is logged as OFF.
                if (theCfgConnInfo.TimoutRemote > 0 || theCfgConnInfo.TimoutLocal > 0)
                {
                    var result = "";
                    result = string.Format("{0}={1}", "protocol", "addp");
                    result += string.Format(",{0}=true", "x-addp-active");

                    string remote = "OFF";
                    if (theCfgConnInfo.TimoutRemote > 0)
                    {
                        var value = theCfgConnInfo.TimoutRemote; remote = value.ToString();
                        result += string.Format(",{0}={1}", "addp-remote-timeout", remote);
                    }

                    string local = "OFF";
                    if (theCfgConnInfo.TimoutLocal > 0)
                    {
                        var value = theCfgConnInfo.TimoutLocal; local = value.ToString();
                        result += string.Format(",{0}={1}", "addp-timeout", local);
                    }

                    // The trace mode text comes from the protocol manager's conversion of the
                    // connection's Mode.
                    string mode = protocolManagerService.ConvertTraceMode(theCfgConnInfo.Mode);
                    result += string.Format(",{0}={1}", "addp-trace", mode);

                    log.InfoFormat(LogSet + " Configuration Server, Use Addp Connection Mode, Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}", local, remote, mode);

                    return result;
                }

                // Reached for an ADDP connection whose timeouts are both zero or less, which
                // yields "".
                log.ErrorFormat(LogSet + " ConvertCfgConnInfoToString Server, Addp Connection is not correctly configured");
            }

            return "";
        }
    }
}
