/*
 * Declares the contracts for SIP cluster disaster recovery in three levels. The lowest is a
 * per-data-center object that holds a connection URI, priority, channel and geolocation and steps
 * through candidate URIs. Next is an internal connection checker bound to one data center, which
 * reports through Available and NotAvailable. At the top is a cluster object that picks the
 * current, preferred or next data center for a channel and keeps the last media state. Separate
 * contracts describe one disaster recovery pair element and a primary/backup node set built from a
 * key-value list. The data center, checker and cluster contracts each pair Initialize with
 * Release.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Voice.Model.Agents;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
    #region 1. Level data center
    /// <summary>
    /// Per-data-center contract; Parent links it back to the cluster level, and both events carry
    /// SIPClusterEventArgs.
    /// </summary>
    public interface ISIPClusterDataCenter
    {
        event EventHandler<SIPClusterEventArgs> ConnectionAvailable;
        event EventHandler<SIPClusterEventArgs> ConnectionNotAvailable;

        #region 1. public properties
        ISIPClusterDisasterRecovery Parent { get; set; }
        IMediaVoice mediaVoice { get; set; }

        Uri ConnectionUri{ get; set; }
        int Priority { get; set; }
        CfgApplication SIPServer { get; set; }
        IClientChannel Channel{ get; set; }
        String GeoLocation { get; set; }
        String ActualGeoLocation { get; set; }
        Boolean IsPreferred{ get; set; }
        Boolean IsValid{ get; set; }

        String PrintDataCenter();

        String DN { get; set; }
        Boolean HasIPs { get; }

        Boolean IsInProgress { get; set; }
        #endregion

        /// <summary>
        /// Host and port arrive as separate strings, while priority is an int used to rank this
        /// data center among the others.
        /// </summary>
        void Initialize(IMediaVoice mv, string geolocation, string uri, string port, int priority, string DNOwner);
        void Release();

        #region functional interface

        /// <summary>
        /// Try-pattern: the Boolean result says whether the out parameter holds a next URI, while
        /// SetCurrentUri and GetCurrentUri pin and read the one in use.
        /// </summary>
        Boolean GetNextUri(out string uri);
        Boolean SetCurrentUri(string uri);
        string GetCurrentUri();
        void SetFQDNReconnect();

        /// <summary>
        /// Two checking modes exist; ReleaseSingleLoop is the counterpart of
        /// StartSingleDatacenterConnectionChecking.
        /// </summary>
        void StartConnectionChecking();
        void StartSingleDatacenterConnectionChecking();

        void ReleaseSingleLoop();

        #endregion
    }

    /// <summary>
    /// Initialize binds the checker to one data center, Start and Stop toggle it, and IsOpening is
    /// the only state the caller cannot set.
    /// </summary>
    internal interface ISIPClusterCheckConnection
    {
        event EventHandler<SIPClusterEventArgs> Available;
        event EventHandler<SIPClusterEventArgs> NotAvailable;

        Boolean IsActive { get; set; }
        Boolean IsOpening { get; }
        Boolean IsDirectConnectionRequired { get; set; }
        Boolean SingleLoop { get; set; }

        void Initialize(ISIPClusterDataCenter dc);
        void Release();

        void Start();
        void Stop();

        /// <summary>
        /// The Boolean result reports whether the direct connection attempt succeeded.
        /// </summary>
        Boolean TryToConnectDirect();
    }
    #endregion

    /// <summary>
    /// LoginPresence.
    /// Present  - logged in DN
    /// OtherPresent - logged in another DN
    /// 
    /// </summary>
    public enum LoginPresence
    {
        /// <summary>
        /// Undefined is the first member, so it is the value of an unset LoginPresence.
        /// </summary>
        Undefined,
        NotPresent,
        Present,
        SamePresent,
        OtherPresent,
        OtherDNPresent

    }



    #region 2. levels: cluster DR
    /// <summary>
    /// Cluster-level contract that maps a channel to its current or next data center and its next
    /// URI, and raises ChannelOpened and NoAvailableDataCenter as plain EventHandler events with no
    /// payload.
    /// </summary>
    public interface ISIPClusterDisasterRecovery
    {
        event EventHandler ChannelOpened;

        IMediaVoice mediaVoice { get; set; }

        event EventHandler NoAvailableDataCenter;

        Boolean IsMonolithCluster { get; }
        Boolean IsEnabled { get; set; }
        Boolean IsValid { get; set; }
        void Initialize(String DN, IMediaVoice mv);
        void Release();

        String GetNextUri(IClientChannel channel);
        ISIPClusterDataCenter GetCurrentDataCenter(IClientChannel channel);
        ISIPClusterDataCenter GetPreferredDataCenter();
        ISIPClusterDataCenter GetNextDataCenter(IClientChannel channel);

        void StartConnectionCheck();
        /// <summary>
        /// Takes the data center from which the search for a usable one resumes.
        /// </summary>
        void ContinueSearchFrom(ISIPClusterDataCenter dc);

        #region last media state saving
        /// <summary>
        /// Media state and forward number are kept at cluster level, so they are tied to no single
        /// data center.
        /// </summary>
        IMediaState LastMediaState { get; set; }
        void RememberLastMediaState(IMediaState ms);
        void RememberLastForward(String fw);
        void ResetLastMediaState();

        Boolean EvaluatePresenceOnConnect { get; set; }
        #endregion
    }
    #endregion

    #region a) element:

    /// <summary>
    /// DR pair element interface (a)
    /// </summary>
    public interface ISIPDisasterRecovery
    {
        Boolean IsEnabled { get; set; }
        Boolean IsPreferred { get; set; }
        Boolean IsCurrent { get; set; }

        Boolean HasFailed { get; set; }

        IMediaState LastMediaState { get; set; }
        String PairName { get; set; }
        String ForwardNumber { get; set; }

        String Site { get; set; }

        void RememberLastMediaState(IMediaState ms);

        /// <summary>
        /// Clone returns a separate ISIPDisasterRecovery element carrying the same pair data.
        /// </summary>
        ISIPDisasterRecovery Clone();
        void RememberLastForward(String fw);
        #region memo for reject SwitchOver. These are used for sending requests to DRPairs after SwitchOver.
        String SwitchoverReasonCode { get; set; }
        String SwitchoverAction { get; set; }
        Boolean IsUsed { get; set; }
        #endregion

        Boolean HasStackedCall { get; set; }
    }
    #endregion
    #region 2.2) support interface for SIP 1/2 Cluster
    /// <summary>
    /// Initialize fills HANodes, keyed by string, from a key-value list, and Reset empties it; the
    /// Is* checks take host and port as separate strings.
    /// </summary>
    internal interface ISIPClusterNodeHA
    {
        Dictionary<string, ISIPClusterNode> HANodes { get; }

        void Reset();
        void Initialize(KeyValueCollection kvlist);

        Boolean IsPrimary(String host, String port);
        Boolean IsBackup(String host, String port);
        Boolean IsInsideHA(String host, String port);

        String GetBackupURI();
        String GetPrimaryApplication();
    }

    internal interface ISIPClusterNode
    {
        String URI { get; }
        String SIPServer { get; }
        /// <summary>
        /// IsConfirmed compares the node against the host and port the connection actually reached.
        /// </summary>
        Boolean IsConfirmed(String connectedHost, String connectedPort);
    }

    #endregion

}
