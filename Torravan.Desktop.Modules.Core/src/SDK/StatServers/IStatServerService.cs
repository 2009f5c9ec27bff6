using System;
using System.Collections;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    /// <summary>
    /// Statistic Value Format
    /// </summary>
    public enum StatisticValueFormat
    {
        /// <summary>
        /// Only Percentage is pinned to 0. The rest follow in order: Number 1, DateTime 2, Duration
        /// 3, Status 4, so inserting a member shifts later values.
        /// </summary>
        Percentage = 0,
        Number,
        DateTime,
        Duration,
        Status,
    }

    /// <summary>
    /// Opens, reads and closes statistics, resolves agents and places, and reports connection and
    /// statistic changes through events. Dispose is declared here, but the interface does not
    /// extend IDisposable, so a using block cannot dispose it. StatServerConnectedEvent is a
    /// ManualResetEvent, so it stays signalled until it is reset. GetCurrentStatServerService may
    /// return another instance than this one.
    /// </summary>
    public interface IStatServerService
    {
        #region StatServer Applications

        /// <summary>
        /// The configuration application of the StatServer in use.
        /// </summary>
        CfgApplication StatServerApplication { get; }

        IProtocol ProtocolStatServer { get; }

        IClientChannel StatServerChannel { get; }

        #region Common

        /// <summary>
        /// Obsolete host and port; StatServerName stays current.
        /// </summary>
        [Obsolete("since 8.1.4")]
        string StatServerHost { get; }

        [Obsolete("since 8.1.4")]
        string StatServerPort { get; }

        string StatServerName { get; }

        /// <summary>
        /// Should return true if stat server is started
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Determine is the initial connection came from constructor
        /// </summary>
        bool IsInitialConnectionOpenning { get; }

        #endregion Common
        #endregion

        /// <summary>
        /// Use to notify that StatServer is connected
        /// </summary>
        System.Threading.ManualResetEvent StatServerConnectedEvent { get; }

        /// <summary>
        /// Determine the filters available for statistics
        /// </summary>
        string[] Filters { get; }

        /// <summary>
        /// Determine the time profiles available for statistics
        /// </summary>
        string[] TimeProfiles { get; }

        /// <summary>
        /// Determine the time ranges available for statistics
        /// </summary>
        string[] TimeRanges { get; }

        /// <summary>
        /// Hashtable that contains all Stat listed in Statistics.xml
        /// Contains the desired Stat ID
        /// </summary>
        Hashtable Statistics { get; }

        /// <summary>
        /// Close the connection to statserver and release ressources
        /// </summary>
        void Close();

        /// <summary>
        /// Open a statistic on the StatServer
        /// </summary>
        /// <param name="stat">DefinedStat</param>
        /// <param name="interval">interval</param>
        /// <param name="frequency">frequency</param>
        void OpenStat(Stat stat, StatisticInterval interval, int frequency);

        /// <summary>
        /// Return a statistic from StatServer
        /// </summary>
        /// <param name="stat">DefinedStat</param>
        EventInfo GetStat(Stat stat);

        /// <summary>
        /// Close a statistic on the StatServer
        /// </summary>
        /// <param name="stat">DefinedStat</param>
        void CloseStat(Stat stat);

        /// <summary>
        /// Return the agent identification corresponding to the given place
        /// </summary>
        /// <param name="placeName">placeName</param>
        /// <param name="tenantName">tenantName</param>
        /// <param name="tenantPassword">tenantPassword</param>
        string GetAgentFromPlace(string placeName, string tenantName, string tenantPassword);

        /// <summary>
        /// Return the place name corresponding to the given agent
        /// </summary>
        /// <param name="agentId">agentId</param>
        /// <param name="tenantName">tenantName</param>
        /// <param name="tenantPassword">tenantPassword</param>
        string GetPlaceFromAgent(string agentId, string tenantName, string tenantPassword);

        /// <summary>
        /// Return a place status Button ON/OFF, Media Card, Login/Logout...
        /// </summary>
        /// <param name="agentId">agentId</param>
        /// <param name="tenantName">tenantName</param>
        /// <param name="tenantPassword">tenantPassword</param>
        PlaceStatus GetStatusFromAgent(string agentId, string tenantName, string tenantPassword);

        /// <summary>
        /// Return the agent identification corresponding to the given Dn
        /// </summary>
        /// <param name="dnName">dnName</param>
        /// <param name="switchName">switchName</param>
        /// <param name="tenantName">tenantName</param>
        /// <param name="tenantPassword">tenantPassword</param>
        CfgPerson GetAgentFromDN(string dnName, string switchName, string tenantName, string tenantPassword);

        /// <summary>
        /// Return a place status Button ON/OFF, Media Card, Login/Logout...
        /// </summary>
        /// <param name="placeGroupId">placeGroupId</param>
        /// <param name="tenantName">tenantName</param>
        /// <param name="tenantPassword">tenantPassword</param>
        PlaceGroup GetStatusFromPlaceGroup(string placeGroupId, string tenantName, string tenantPassword);

        /// <summary>
        /// Returns all agent attributes, correspondiong to the place file. All of them are used in the Dialing Pad CSTA conference.
        /// </summary>
        object GetPlaceFullStatus(string placeName, string tenantName, string tenantPassword);

        /// <summary>
        /// Dispose of all resources
        /// </summary>
        void Dispose();

        /// <summary>
        /// Notify client that a statistic has been opened
        /// </summary>
        event EventHandler<StatOpenedEventArgs> StatisticOpened;

        /// <summary>
        /// Notify client that a statistic has been cleared (StatisticInvalid)
        /// </summary>
        event EventHandler<EventArgs<int>> StatisticInvalid;

        /// <summary>
        /// Notify client that a statistic has become valid (StatisticValid)
        /// </summary>
        event EventHandler<EventArgs<int>> StatisticValid;

        /// <summary>
        /// Notify client that a statistic has been closed
        /// </summary>
        event EventHandler<EventArgs<int>> StatisticClosed;

        /// <summary>
        /// Notify client stat info
        /// </summary>
        event EventHandler<EventArgs<EventInfo>> StatEventInfo;

        /// <summary>
        /// Notify client that an error has occured from StatServer
        /// </summary>
        event EventHandler<StatErrorEventArgs> StatisticError;

        /// <summary>
        /// Notify client that StatServer connection has closed
        /// </summary>
        event EventHandler StatServerConnectionEnded;

        /// <summary>
        /// Notify client that StatServer connection has reopened
        /// </summary>
        event EventHandler StatServerConnectionReopened;

        /// <summary>
        /// Returns the current statserver target (CIC by default)
        /// </summary>
        /// <returns>IStatServerService</returns>
        IStatServerService GetCurrentStatServerService();
    }
}
