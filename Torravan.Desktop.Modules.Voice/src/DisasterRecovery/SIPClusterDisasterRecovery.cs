/*
 * Manages failover of a voice connection across an ordered list of SIP data center locations.
 * Initialize builds one data center object per configured location, where the position in the list
 * is its priority and the first location is preferred, and subscribes to each one's availability
 * events. When a data center reports its connection lost, it is recorded as failed and the next
 * candidate starts connection checking. If that candidate has already failed,
 * NoAvailableDataCenter is raised and the same candidate is retried after a configured delay. When
 * a channel connects, the failed list and pending retry are cleared and ChannelOpened is raised.
 * The last media state and forward number are also kept here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core;
using System.Threading;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
    internal class SIPClusterDisasterRecovery : ISIPClusterDisasterRecovery
    {
        public event EventHandler ChannelOpened;
        /// <summary>
        /// Raised when the next candidate chosen after a failure has already failed, meaning the
        /// whole chain has been tried since the last successful connection.
        /// </summary>
        public event EventHandler NoAvailableDataCenter;
        public IMediaVoice mediaVoice { get; set; }
        /// <summary>
        /// Keyed by location name; filled only by Initialize, so it is empty until then.
        /// </summary>
        private Dictionary<string, ISIPClusterDataCenter> DataCenters { get; set; }
        public IMediaState LastMediaState { get; set; }
        public bool IsMonolithCluster { get; private set; }
        public string ForwardNumber { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// Data centers that reported a lost connection since the last successful connection; each
        /// appears at most once.
        /// </summary>
        private IList<ISIPClusterDataCenter> DataCentersFailed { get; set; }

        /// <summary>
        /// Returns null both when no data center owns the channel and when the owning data center
        /// has no next URI.
        /// </summary>
        public string GetNextUri(IClientChannel channel)
        {
            foreach (string dataCenterKey in DataCenters.Keys)
            {
                ISIPClusterDataCenter dc = DataCenters[dataCenterKey];
                if (dc.Channel == channel)
                {
                    string uri;
                    if (!dc.GetNextUri(out uri))
                        return null;
                    return uri;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts with failover disabled, no data centers, and a default media state of not ready
        /// after call work with DND off.
        /// </summary>
        public SIPClusterDisasterRecovery(IUnityContainer container, IDataCenterHelper dataCenterHelper)
        {
            IsEnabled = false;
            DataCenters = new Dictionary<string, ISIPClusterDataCenter>();
            DataCentersFailed = new List<ISIPClusterDataCenter>();
            this.container = container;
            this.dataCenterHelper = dataCenterHelper;
            EvaluatePresenceOnConnect = true;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("SIPClusterDisasterRecovery");
            IsMonolithCluster = false;
            // This instance is kept for the object's lifetime; RememberLastMediaState and
            // ResetLastMediaState change its fields rather than replace it.
            LastMediaState = container.Resolve<IMediaState>();
            LastMediaState.ActionCode = "";
            LastMediaState.DndStatus = DndStatus.DndOff;
            LastMediaState.State = Status.NotReadyAfterCallWork;
            LastMediaState.IsActive = true;
            ForwardNumber = "";
        }
        private void MoveNextDCLoopCallBack(Object state)
        {
            if (log.IsDebugEnabled)
                log.Debug("[Cluster] TimerCallBack");
        }

        /// <summary>
        /// Channels are compared by reference; null is returned when no data center owns the
        /// channel.
        /// </summary>
        public ISIPClusterDataCenter GetCurrentDataCenter(IClientChannel channel)
        {
            foreach (string dataCenterKey in DataCenters.Keys)
            {
                ISIPClusterDataCenter dc = DataCenters[dataCenterKey];
                if (dc.Channel == channel)
                    return dc;
            }
            return null;
        }
        /// <summary>
        /// Initialize must have run, and the first configured location must have been added, or the
        /// dictionary indexer throws.
        /// </summary>
        public ISIPClusterDataCenter GetPreferredDataCenter()
        {
            return DataCenters[locations[0]];
        }

        /// <summary>
        /// Two passes: the location right after the given one is tried first, then every location
        /// from the start of the list, which can include the given location itself. For example,
        /// with [A, B, C] and location C, the first pass finds nothing after C, and the second
        /// returns A if it is valid and has IPs.
        /// </summary>
        private ISIPClusterDataCenter GetNextDataCenter(string location)
        {
            // serch after location
            for (int i = 0; i < locations.Length; i++)
            {
                if (locations[i] == location && i < locations.Length - 1)
                {
                    if (DataCenters.ContainsKey(locations[i + 1]) && DataCenters[locations[i + 1]].IsValid)
                    {
                        // The FQDN is re-resolved before HasIPs is checked, so a candidate whose
                        // host name resolves to no address is skipped.
                        DataCenters[locations[i + 1]].SetFQDNReconnect();
                        if (DataCenters[locations[i + 1]].HasIPs)
                            return DataCenters[locations[i + 1]];
                    }
                }

            }
            // serch from beginning 
            for (int i = 0; i < locations.Length; i++)
            {
                // The same re-resolution happens here, so a location skipped in the first pass is
                // resolved again in the second.
                if (DataCenters.ContainsKey(locations[i]) && DataCenters[locations[i]].IsValid)
                {
                    DataCenters[locations[i]].SetFQDNReconnect();
                    if (DataCenters[locations[i]].HasIPs)
                        return DataCenters[locations[i]];
                }
            }

            return null;
        }
        /// <summary>
        /// Walks forward by priority from the current data center and returns the first valid one,
        /// ignoring IPs. For example, with [A, B, C], when B (priority 1) fails, C is checked; if C
        /// is invalid or missing, A is returned.
        /// </summary>
        public ISIPClusterDataCenter GetNextDataCenter(IClientChannel channel)
        {
            foreach (string dataCenterKey in DataCenters.Keys)
            {
                ISIPClusterDataCenter dc = DataCenters[dataCenterKey];
                if (dc.Channel == channel)
                {
                    int priority = dc.Priority;
                    int i;

                    int dataCenterCount = locations.Length - 1;

                    // dataCenterCount is the last index, so this is true only when a higher index
                    // exists; the last location goes straight to the fallback.
                    if (priority <= dataCenterCount - 1)
                    {
                        for (i = priority + 1; i <= dataCenterCount; i++)
                        {
                            if (DataCenters.ContainsKey(locations[i]) && DataCenters[locations[i]].IsValid)
                            {
                                log.DebugFormat("[Cluster]Switchover found reserverd location {0}", locations[i]);
                                return DataCenters[locations[i]];
                            }
                        }
                    }
                    log.DebugFormat("[Cluster]Switchover reached end of locations list now back to preferred location {0}", locations[0]);
                    // The fallback to the preferred location does not check IsValid.
                    return DataCenters.ContainsKey(locations[0]) ? DataCenters[locations[0]] : null;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the location list before the null checks, so locations is set even when mv or DN
        /// is null and no data centers are built.
        /// </summary>
        public void Initialize(string DN, IMediaVoice mv)
        {
            IConfigurationService cs = container.Resolve<IConfigurationService>();
            locations = CoreOptions.Default.SipClusterDataCenterLocations;
            mediaVoice = mv;
            if (mv == null || DN == null) return;
            CfgApplication serverDesription = mv.TServer;
            IsMonolithCluster = CoreOptions.Default.IsSipClusterDataCenterModeMonolithic();
            if (locations.Length == 0)
            {
                log.ErrorFormat("DisasterRecovery initialize failed , the option {0} is empty", "sip-cluster.data-center-locations");
                return;
            }
            if (serverDesription != null && serverDesription.Type == CfgAppType.CFGTServer)
            {
                // Data centers are built only when the T-Server application has an
                // "interaction-workspace" options section.
                if (serverDesription.Options.Contains("interaction-workspace"))
                {
                    int priority = 0;
                    string dcSipServerUri = null;
                    foreach (string loc in locations)
                    {
                        string ld = dataCenterHelper.GetLocationInformation(serverDesription, loc);
                        IDataCenterEndPoint de = dataCenterHelper.GetEndPoint(ld);
                        dcSipServerUri = null;
                        if (de != null)
                        {
                            dcSipServerUri = string.Format("tcp://{0}:{1}", de.HostName, de.Port);
                            if (!DataCenters.ContainsKey(loc))
                            {
                                log.DebugFormat("[Cluster] Adding Datacenter {0}({1}) to the Chain under {2} priority", loc, dcSipServerUri, priority);

                                ISIPClusterDataCenter dc = container.Resolve<ISIPClusterDataCenter>();
                                dc.Parent = this;
                                // The counter goes up for every configured location, so the
                                // priority always equals the location's index in the list.
                                dc.Initialize(mediaVoice, loc, dcSipServerUri, de.Port.ToString(), priority, DN);
                                log.DebugFormat("[Cluster]Event ++ handler for Event dc.ConnectionAvailable for {0}", dc.GeoLocation);
                                // Both handlers are attached before the data center is added, so
                                // every stored data center reports to this object.
                                dc.ConnectionAvailable += Dct_ConnectionAvailable;
                                log.DebugFormat("[Cluster]Event ++ handler for Event dc.ConnectionNotAvailable for {0}", dc.GeoLocation);
                                dc.ConnectionNotAvailable += Dct_ConnectionNotAvailable;
                                DataCenters.Add(loc, dc);
                            }
                            else
                            {
                                log.ErrorFormat("[Cluster]ConfigurationError datacenter {0} defined more than once", loc);
                            }

                        }
                        else
                        {
                            log.ErrorFormat("[Cluster]ConfigurationError datacenter {0} Sip server Uri not defined", loc);
                        }
                        priority++;
                    }
                    PrintDatacenters();
                    // Only the first configured location can be marked preferred. If it was
                    // skipped, no data center is marked.
                    if ((locations.Length > 0) && DataCenters.ContainsKey(locations[0]))
                        DataCenters[locations[0]].IsPreferred = true;
                }
                PrintDatacenters();
            }
        }

        /// <summary>
        /// Stops and disposes any pending retry timer first, so it cannot start checking on a data
        /// center after that data center is released.
        /// </summary>
        public void Release()
        {
            if (timerMoveNextDCLoop != null)
            {
                timerMoveNextDCLoop.Change(-1, -1);
                timerMoveNextDCLoop.Dispose();
                timerMoveNextDCLoop = null;
            }
            foreach (string dataCenterKey in DataCenters.Keys)
            {
                ISIPClusterDataCenter dc = DataCenters[dataCenterKey];
                dc.Release();
            }
        }

        private void OnNoAvailableDataCenter()
        {
            if (NoAvailableDataCenter != null)
                NoAvailableDataCenter(this, new EventArgs());
        }


        /// <summary>
        /// Works with either a channel or, when the channel is null, the data center carried in the
        /// event arguments.
        /// </summary>
        void Dct_ConnectionNotAvailable(object sender, SIPClusterEventArgs e)
        {
            IClientChannel channel = e.Channel;
            ISIPClusterDataCenter currentDataCenter = null;
            if (e.Channel != null)
                currentDataCenter = GetCurrentDataCenter(channel);
            else
                currentDataCenter = e.DataCenter;

            if (currentDataCenter != null)
            {
                // The check keeps the failed list free of duplicates when the same data center
                // reports several times.
                if (!DataCentersFailed.Contains(currentDataCenter))
                    DataCentersFailed.Add(currentDataCenter);
            }
            if (channel != null)
                log.DebugFormat("[Cluster]Event FIRED Event dc.ConnectionNotAvailable on {0}", channel.Protocol.Endpoint.Uri.ToString());
            else
                log.DebugFormat("[Cluster]Event FIRED Event dc.ConnectionNotAvailable on {0}", e.DataCenter.GeoLocation);

            ISIPClusterDataCenter dc = null;
            // With a channel, the next data center is chosen by priority and validity only.
            // Without one, it is chosen by location and must also resolve to IPs.
            if (channel != null)
                dc = GetNextDataCenter(channel);
            else if (currentDataCenter != null)
                dc = GetNextDataCenter(currentDataCenter.GeoLocation);

            if (dc != null)
            {
                // The chosen candidate has already failed in this round, so every reachable
                // location has been tried.
                if (DataCentersFailed.Contains(dc))
                {

                    // tried all , configuration is broken
                    OnNoAvailableDataCenter();
                    // Clearing here makes the next round start fresh, so the event is raised once
                    // per full pass through the chain.
                    DataCentersFailed.Clear();

                    if (timerMoveNextDCLoop != null)
                    {
                        timerMoveNextDCLoop.Change(-1, -1);
                        timerMoveNextDCLoop.Dispose();
                    }
                    // Replaces any earlier retry timer, so at most one retry is pending.
                    timerMoveNextDCLoop = new Timer((stateObject) =>
                    {

                        if (log.IsDebugEnabled)
                            log.DebugFormat("[Cluster] TimerCallback DC[location:{0}]", dc.GeoLocation);

                        // A Timer built with only a callback passes itself as the state object, so
                        // this stops the timer from inside its own callback.
                        Timer timer = stateObject as Timer;
                        if (timer != null)
                            timer.Change(-1, -1);

                        if (dc != null)
                        {
                            if (log.IsDebugEnabled)
                                log.DebugFormat("[Cluster] TimerCallback DC[location:{0}] StartConnectionChecking", dc.GeoLocation);
                            dc.StartConnectionChecking();
                        }

                    });
                    // ClusterDRTimeout is in seconds. A period of 0 fires the callback once, for
                    // example a value of 30 gives one retry after 30000 ms.
                    timerMoveNextDCLoop.Change(CoreOptions.Default.ClusterDRTimeout * 1000, 0);
                }
                else
                {
                    // The candidate has not failed yet in this round, so it is tried at once with
                    // no delay.
                    dc.StartConnectionChecking();
                }

            }
            else
                log.Warn("Dct_ConnectionNotAvailable next DataCenter is null");
        }




        /// <summary>
        /// Any pending retry is paused here but not disposed. Release or the next full failure
        /// disposes it.
        /// </summary>
        void Dct_ConnectionAvailable(object sender, SIPClusterEventArgs e)
        {
            if (timerMoveNextDCLoop != null)
                timerMoveNextDCLoop.Change(-1, -1);
            IClientChannel channel = e.Channel;
            // Returns before the failed list is cleared, so an event without a channel leaves the
            // failure round in progress.
            if (channel == null) return;
            DataCentersFailed.Clear();
            ISIPClusterDataCenter dc = GetCurrentDataCenter(channel);
            if (dc != null)
                log.DebugFormat("[Cluster]Event FIRED Event dc.ConnectionAvailable on {0} FORCED from DC {1}", dc.ActualGeoLocation, dc.GeoLocation);
            if (ChannelOpened != null)
            {
                ConnectionAvailableEventArgs args;
                if (dc != null)
                    args = new ConnectionAvailableEventArgs(dc.IsPreferred, dc.GeoLocation, dc.ActualGeoLocation);
                else
                    args = new ConnectionAvailableEventArgs(false, "Unknown", "Unknown");

                if (channel != null)
                    log.DebugFormat("[Cluster]Event FIRED Event ConnectionRestored on channel{0}", channel.Protocol.Endpoint.Uri.ToString());
                // The channel is passed as the sender. When it belongs to no known data center,
                // both locations are reported as "Unknown" and it is not preferred.
                ChannelOpened(e.Channel, args);
            }
        }

        /// <summary>
        /// Writes nothing unless debug logging is enabled.
        /// </summary>
        private void PrintDatacenters()
        {
            if (log.IsDebugEnabled)
            {
                foreach (string dataCenterKey in DataCenters.Keys)
                {
                    ISIPClusterDataCenter dc = DataCenters[dataCenterKey];
                    if (dc.IsValid)
                        log.DebugFormat("[Cluster]DC:{0}\n{1}", dataCenterKey, dc.PrintDataCenter());
                    else
                        log.DebugFormat("[Cluster]DC:{0} is invalid", dataCenterKey);
                }
            }
        }

        /// <summary>
        /// Always begins with the preferred location, whatever was connected before.
        /// </summary>
        public void StartConnectionCheck()
        {
            GetPreferredDataCenter().StartConnectionChecking();
        }

        public bool EvaluatePresenceOnConnect { get; set; }

        public void ContinueSearchFrom(ISIPClusterDataCenter dc)
        {
            dc.StartConnectionChecking();
        }
        public void RememberLastForward(string fw)
        {
            ForwardNumber = fw;
        }

        /// <summary>
        /// Copies values into the kept instance, so later changes to ms do not affect the
        /// remembered state.
        /// </summary>
        public void RememberLastMediaState(IMediaState ms)
        {
            LastMediaState.ActionCode = ms.ActionCode;
            LastMediaState.State = ms.State;
            LastMediaState.DndStatus = ms.DndStatus;
            LastMediaState.IsActive = ms.IsActive;
        }

        /// <summary>
        /// Sets DND to Unknown, unlike the constructor's DndOff, and leaves IsActive unchanged.
        /// </summary>
        public void ResetLastMediaState()
        {
            log.Debug("[Cluster][DisasterRecovery]ResetState ");
            LastMediaState.State = Status.NotReadyAfterCallWork;
            LastMediaState.ActionCode = "";
            LastMediaState.DndStatus = DndStatus.Unknown;
            ForwardNumber = "";
        }

        private IUnityContainer container;
        private IDataCenterHelper dataCenterHelper;
        private ILogger log;
        /// <summary>
        /// Ordered location names. The index of each name is its data center's priority, and index
        /// 0 is the preferred location.
        /// </summary>
        private string[] locations;
        /// <summary>
        /// Single pending retry timer created after a full failed pass.
        /// </summary>
        private Timer timerMoveNextDCLoop;
    }
}
