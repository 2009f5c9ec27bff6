/*
 * Turns a cluster application record from configuration into a summary of the servers it connects
 * to, plus Addp and IP-version transport settings read from one connection entry. Initialize must
 * run first. It fills the connection collections, gets site and retry delay through a lazily
 * resolved connection helper, and parses the connection entry. The lookup methods and
 * TraceInformation only read the state that Initialize leaves behind, filtering or formatting the
 * connected applications by type or DBID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
	#region ClusterApplication
	internal class ClusterApplication : IClusterApplication, IAddpInformation, IIPInformation
	{
        #region Fields
        private readonly IUnityContainer container;
        /// <summary>
        /// Raw connection entries of the cluster. This is null until Initialize assigns it, so
        /// members that enumerate it need Initialize to have run first.
        /// </summary>
        private ICollection<CfgConnInfo> connectedApplications;
        /// <summary>
        /// Holds only the connected applications whose AppServer is non-null. It is cleared and
        /// refilled on each Initialize.
        /// </summary>
        private List<CfgApplication> readableConnectedApplications;
        private Torravan.Platform.Commons.Logging.ILogger log;
        private IConnectionHelper connectionHelper;
        #endregion

        public ClusterApplication(ILogger log, IUnityContainer container)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ClusterApplication");
            this.readableConnectedApplications = new List<CfgApplication>();
        }

        #region Properties

        public string Name { get; private set; }
        public string Site { get; private set; }
        public string EnvironmentName { get; private set; }
        public int RetryDelay { get; set; }
        public int DBID { get; private set; }

        public bool UseAddp { get; set; }
        public string AddpTimeoutLocal { get; set; }
        public string AddpTimeoutRemote { get; set; }
        public AddpTraceMode AddpTraceMode { get; set; }
        public string IPVersion { get; private set; }
        public string IPVersionSource { get; private set; }
        #endregion


        /// <summary>
        /// Resolved from the Unity container on first read and then cached, so the container is
        /// only touched once Initialize first needs the site or retry delay.
        /// </summary>
        private IConnectionHelper ConnectionHelper
        {
            get
            {
                if (this.connectionHelper == null)
                {
                    this.connectionHelper = container.Resolve<IConnectionHelper>();
                }
                return this.connectionHelper;
            }
        }

        public void Initialize(CfgApplication clusterApp,CfgConnInfo theCfgConnInfo)
        {
            // Clearing first keeps a repeated Initialize from appending a second copy of the
            // previous cluster's applications.
            this.readableConnectedApplications.Clear();
            this.connectedApplications = clusterApp.AppServers;
            foreach (CfgConnInfo connInfo in this.connectedApplications)
            {
                var app = connInfo.AppServer;
                if (app != null)
                {
                    this.readableConnectedApplications.Add(app);
                }
            }
            this.DBID = clusterApp.DBID;
            this.Site = this.ConnectionHelper.Site(clusterApp);
            this.RetryDelay = this.ConnectionHelper.RetryDelay(clusterApp);
            Name = clusterApp.Name;
            // Falls back on the DBID when the record has no name, e.g. DBID 42 gives
            // 'Site_Unknown_42', so log and trace lines always name the cluster.
            if (string.IsNullOrEmpty(Name))
            {
                Name = string.Format("Site_Unknown_{0}", this.DBID);
            }

            if (theCfgConnInfo != null)
            {
                if (theCfgConnInfo.TransportParams != null)
                {
                    log.InfoFormat("Find Transport Params '{0}', '{1}'", theCfgConnInfo.TransportParams, Name);
                    // Parameters are ';'-separated key=value pairs, and empty segments from
                    // doubled or trailing separators are dropped.
                    var transportParams = theCfgConnInfo.TransportParams.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                    if (transportParams != null)
                    {
                        foreach (string str in transportParams)
                        {
                            var tp = str.Split(new char[] { '=' });
                            // Only exact key=value pairs count, and only when IPv6 support is
                            // enabled in the core options; 'a=b=c' splits into three parts and is
                            // skipped.
                            if (tp != null && tp.Length == 2 && CoreOptions.Default.IsEnabledIPv6)
                            {
                                // The key match is exact and case-sensitive, while the value is
                                // lower-cased and trimmed before it is compared with the two
                                // supported orderings. Any other value leaves IPVersion as it was.
                                if ("ip-version" == tp[0])
                                {
                                    var ipversion = tp[1];
                                    if (ipversion != null)
                                    {
                                        ipversion = ipversion.ToLowerInvariant().Trim();
                                        if (CoreOptions.IpVersion6_4 == ipversion)
                                        {
                                            IPVersion = CoreOptions.IpVersion6_4;
                                        }
                                        if (CoreOptions.IpVersion4_6 == ipversion)
                                        {
                                            IPVersion = CoreOptions.IpVersion4_6;
                                        }
                                        if (!string.IsNullOrEmpty(IPVersion))
                                        {
                                            log.InfoFormat("Blala");
                                        }

                                    }
                                }
                            }
                        }
                    }
                }


                // Addp settings apply only when the protocol is exactly 'addp', compared
                // case-sensitively.
                if ("addp".Equals(theCfgConnInfo.ConnProtocol))
                {
                    log.InfoFormat("Use Addp Connection Mode, Cluster:'{0}'", Name);
                    // A timeout of zero or less is reported as 'OFF'. For example, local 0 and
                    // remote 30 give Local 'OFF' and Remote '30'.
                    AddpTimeoutLocal = "OFF";
                    if (theCfgConnInfo.TimoutLocal > 0)
                    {
                        AddpTimeoutLocal = theCfgConnInfo.TimoutLocal.ToString();
                    }
                    AddpTimeoutRemote = "OFF";
                    if (theCfgConnInfo.TimoutRemote > 0)
                    {
                        AddpTimeoutRemote = theCfgConnInfo.TimoutRemote.ToString();
                    }
                    // When both timeouts are off the method returns early. UseAddp is not set and
                    // AddpTraceMode is not assigned, though both 'OFF' strings stay assigned.
                    if (AddpTimeoutRemote == "OFF" && AddpTimeoutLocal == "OFF")
                    {
                        log.ErrorFormat("Addp Connection is not correctly configured Cluster '{0}'", Name);
                        return;
                    }
                    this.UseAddp = true;
                    AddpTraceMode = ConvertTraceMode(theCfgConnInfo.Mode);
                    log.InfoFormat("Use Addp Connection Mode, Cluster:'{3}', Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}", AddpTimeoutLocal, AddpTimeoutRemote, AddpTraceMode, Name);
                }
            }

        }

        public IList<CfgApplication> ReadableConnectedApplications
        {
            get { return readableConnectedApplications; }
        }

        public ICollection<CfgConnInfo> ConnectedApplications
        {
            get { return connectedApplications; }
        }

        /// <summary>
        /// Checks only readable applications, so connection entries without an AppServer never
        /// match.
        /// </summary>
        public bool IsAvailableConnection(Torravan.Platform.Configuration.Protocols.Types.CfgAppType cfgAppType)
        {
            foreach (var readableConnectedApplication in ReadableConnectedApplications)
            {
                if (cfgAppType == readableConnectedApplication.Type)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new list on each call, which is empty when no readable application has the
        /// type.
        /// </summary>
        public IList<CfgApplication> GetApplication(Torravan.Platform.Configuration.Protocols.Types.CfgAppType cfgAppType)
        {
            IList<CfgApplication> result = new List<CfgApplication>();
            foreach (var readableConnectedApplication in ReadableConnectedApplications)
            {
                if (cfgAppType == readableConnectedApplication.Type)
                    result.Add(readableConnectedApplication);
            }
            return result;
        }
        #region Interface Implementation

        /// <summary>
        /// Defines trace information in a string
        /// </summary>
        /// <returns>Return the trace information</returns>
        public string TraceInformation()
        {
            var info = new System.Text.StringBuilder();
            // Keyed by DBID; readable applications sharing a DBID give a single entry.
            var applications = new Hashtable();
            info.AppendFormat("\tName:'{0}'\n", Name);
            info.AppendFormat("\tSite:'{0}'\n", Site);
            if (UseAddp)
            {
                info.AppendFormat("\t\t\tAddp:Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}\n", AddpTimeoutLocal,
                                  AddpTimeoutRemote, AddpTraceMode);
            }
            if (!string.IsNullOrEmpty(IPVersion))
            {
                info.AppendFormat("\t\t\tIPVersion:{0}\n", IPVersion);
            }
            // A RetryDelay of zero is left out of the trace.
            if (RetryDelay != 0)
            {
                info.AppendFormat("\t\t\tRetry:{0}\n", RetryDelay);
            }
            foreach (CfgApplication application in ReadableConnectedApplications)
            {
                applications[application.DBID] = string.Format("\t\t\tApplication:{0,-35} Type:{1,-20} DBID:{2}", application.Name, application.Type.ToString(), application.DBID);                
            }
            foreach (CfgConnInfo connInfo in ConnectedApplications)
            {
                // A connection whose app server DBID is null maps to key 0. Entries with no
                // matching readable application fall back on the connection's own ToString.
                var number = (int?)connInfo.GetAppServerDBID() ?? 0;
                if (applications.ContainsKey(number))
                {
                    info.AppendFormat("{0} ConnProtocol:{1,-6}\n", (string)applications[number], connInfo.ConnProtocol);
                }
                else
                {
                    info.AppendFormat("\t\t\tApplication:{0}\n", connInfo.ToString());
                }
            }

            return info.ToString();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A null or unrecognised mode maps to None, so Addp tracing defaults to off.
        /// </summary>
        private static AddpTraceMode ConvertTraceMode(CfgTraceMode? traceMode)
        {
            if (traceMode != null)
            {
                switch (traceMode.Value)
                {
                    case CfgTraceMode.CFGTMNoTraceMode:
                        return AddpTraceMode.None;
                    case CfgTraceMode.CFGTMLocal:
                        return AddpTraceMode.Local;
                    case CfgTraceMode.CFGTMRemote:
                        return AddpTraceMode.Remote;
                    case CfgTraceMode.CFGTMBoth:
                        return AddpTraceMode.Both;
                    default:
                        return AddpTraceMode.None;
                }
            }
            return AddpTraceMode.None;
        }
        #endregion
    }
	#endregion
}
