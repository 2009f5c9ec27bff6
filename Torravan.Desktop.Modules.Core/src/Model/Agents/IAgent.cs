/*
 * Models the desktop agent: its configuration identity (person, tenant, formatted agent and
 * application), the lifecycle calls Load, Unload, Initialize and Release, authentication, login
 * and logon calls, and state changes such as Ready, NotReady and DND. Media are reached by a
 * capacity string or as the first voice, IM and email media. Events announce initialization,
 * release, login, logon and logoff.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    using Torravan.Desktop.Modules.Core.DisplayFormat;
    using Torravan.Desktop.Modules.Core.SDK.Configurations;
    using Torravan.Enterprise.Agent;
    using Torravan.Enterprise.Model.ServiceModel;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

    /// <summary>
    /// Unknown is the first member, with value 0, so a default or unset DndStatus reads as Unknown
    /// rather than as on or off.
    /// </summary>
    public enum DndStatus
    {
        Unknown,
        DndOn,
        DndOff
    }

    /// <summary>
    /// Raises PropertyChanged through INotifyPropertyChanged, so subscribers can observe changes to
    /// its properties.
    /// </summary>
    public interface IAgent : INotifyPropertyChanged
    {
        IMyAgentState MyState { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        IPlace Place { get; set; }

        CfgPerson ConfPerson { get; }

        CfgTenant Tenant { get; }

        IFormattedCfgAgent FormattedAgent { get; }

        IFormattedCfgApplication FormattedApplication { get; }

        bool IsLoaded { get; }

        bool MustReload { get; }

        bool AskReload { get; }

        bool IsInitialized { get; }

        IList<CfgActionCode> NotReadyActionCodes { get; }

        void Load();

        void Unload();

        void Initialize();

        void Release();

        void EmergencyRelease(bool unLoadPlace);

        void EmergencyReleaseMedia(IMedia media);

        void Login();

        /// <summary>
        /// This is marked Obsolete, so callers get a compiler warning. AuthenticateEx returns an
        /// IConfigurationServerResponse instead of a plain string.
        /// </summary>
        [Obsolete("Since 8.5")]
        string Authenticate();

        IConfigurationServerResponse AuthenticateEx();

        IConfigurationServerResponse ChangePassword(string oldPassword, string newPassword);

        void LogOn();

        void LogOff();

        /// <summary>
        /// LogOffEx reports its outcome as a bool, while LogOff returns nothing.
        /// </summary>
        bool LogOffEx();

        void LogEmergencyLogOff();

        void Ready();

        void NotReady();

        void NotReady(bool isForced);

        void NotReady(string actionCode);

        /// <summary>
        /// NotReady has four overloads, which combine an optional action code string with an
        /// optional isForced flag.
        /// </summary>
        void NotReady(string actionCode, bool isForced);

        void DndOn();

        void DndOff();

        void NotReadyAfterCallWork();

        bool IsItCapableForward { get; }

        bool IsItCapableAfterCallWork { get; }

        bool IsItCapableDnd { get; }

        IMedia FirstMediaVoice { get; }

        IMedia FirstMediaIM { get; }

        IMedia FirstMediaEmail { get; }

        void UpdateMediaOnPlace(ObservableCollection<IMedia> updateMediaList);

        bool HasMediaCapacity(string capacity);

        IList<IMedia> GetAvailableMedia(string capacity);

        event EventHandler MediaCapacityChangedEvent;
        
        bool IsCapableMedia(string capacity);

        /// <summary>
        /// The session length is a TimeSpan, while both start dates are exposed as strings.
        /// </summary>
        TimeSpan SessionDuration { get; }

        string SessionStartDate { get; }

        string SessionShortTimeStartDate { get; }
      
        IEnterpriseServiceProvider EntrepriseService { get; }

        List<string> LoginQueues { get; }

        List<string> LoginDNs { get; }

        List<CfgAgentGroup> AgentGroupsForAgent { get; }

        List<CfgAgentGroup> MonitoredAgentGroups { get; }

        List<CfgPerson> MonitoredCfgPersonAgents { get; }

        List<string> MonitoredAgents { get; }

        IList<IMediaExtension> MediaExtensions { get; }

        void LoadMediaExtension();

        string LastAuthenticationTime { get; }

        /// <summary>
        /// The fully qualified name is required: inside this namespace, a bare IAgent resolves to
        /// this interface and not to the Enterprise agent type brought in by the using directive.
        /// </summary>
        Torravan.Enterprise.Agent.IAgent EnterpriseAgent { get; }

        Torravan.Enterprise.Agent.IAgent UpdateEnterpriseAgentWithConfig(Torravan.Enterprise.Agent.IAgent agentEsdk);

        event EventHandler Initialized;

        event EventHandler ReleaseStarting;

        event EventHandler Released;

        event EventHandler LoggedIn;

        event EventHandler LoggedOn;

        event EventHandler LoggedOff;

        bool IsItPossibleToChangePassword { get; }
    }
}
