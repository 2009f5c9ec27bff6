/*
 * Models one media channel of an agent: a name and type, an Enterprise client channel and device,
 * identity, device and PST service handles, and a settable media state. It offers agent state
 * calls, logon and logoff variants, forwarding, capacity strings and stored login information. It
 * also has settable flags and counters for reconnects and for restoring a state after being out of
 * service.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

    using Torravan.Enterprise.Agent;
    using Torravan.Enterprise.Model.Channel;
    using Torravan.Enterprise.Model.Device;
    using Torravan.Enterprise.Services;

    public interface IMedia : INotifyPropertyChanged
    {
        string Name { get; set; }

        string LongName { get; }

        IClientChannel Channel { get; set; }

        IDevice Device { get; set; }

        IMediaState MediaState { get; set; }     
     
        bool IsSelected { get; set; }

        bool IsSelectable { get; }        

        IMedia Clone();
            
        IIdentityService IdentityService { get; set; }

        IDeviceService DeviceService { get; set; }

        IPSTService PSTService { get; set; }
        
        void DndOff();

        void DndOn();

        void Ready();

        void NotReady();

        void NotReady(string actionCode);

        void NotReadyAfterCallWork();
            
        void LogOff();

        bool LogOffEx();

        void EmergencyLogoff();

        /// <summary>
        /// LogOn reports success as a bool, while LogOnEx returns a MediaCommandReturn instead.
        /// </summary>
        bool LogOn();

        MediaCommandReturn LogOnEx();

        bool SetForward(string destination);

        bool CancelForward();

        bool IsItCapableAfterCallWork { get; }

        bool IsItCapableDnd { get; }

        bool IsItPossibleAfterCallWork { get; }

        bool IsItPossibleDndOn { get; }

        bool IsItPossibleDndOff { get; }

        bool IsPossibleLogOn { get; }

        bool IsLogOff { get; }

        bool IsOutOfService { get; }

        string LogSet { get; }

        bool IsAvailbleMedia { get; set; }

        /// <summary>
        /// Once set, a ManualResetEvent stays signaled and releases every waiting thread until it
        /// is reset. The property is settable, so code holding an old instance sees no later
        /// signals if the event is replaced.
        /// </summary>
        ManualResetEvent ConnectedEvent { get; set; }

        int Attemps { get; set; }

        bool IsItSelfBackupServer { get; set; }                      

        string Type { get; }

        IList<string> MediaCapacities { get; }

        /// <summary>
        /// Capacities are plain strings; IsMediaCapacities takes an array of them, alongside the
        /// single-value check.
        /// </summary>
        bool IsMediaCapacity(string capacity);

        bool IsMediaCapacities(string[] capacities);

        void AddMediaCapacity(string capacity);

        void RemoveMediaCapacity(string capacity);

        /// <summary>
        /// The type is fully qualified because a bare IAgent in this namespace resolves to the
        /// desktop agent interface.
        /// </summary>
        Torravan.Enterprise.Agent.IAgent EntrepriseAgent { get; set; }

        void StoreLoginInformation();

        void StoreTechnicalLoginInformation();

        bool IsPromptInformation { get; }

        bool IsNeedToConfirmLoginInformation { get; }

        IDictionary<string, object> LoginInformation { get; }

        bool IsSameLoginInformation(IMedia media);

        bool IsSIPMedia { get; set; }

        bool AskReload { get; }

        void Initialize();

        void Release();  

        bool Reservation();

        AgentStateType InitMediaState { get; set; }

        bool IsEnabledToRestoreLastMediaState { get; set; }

        IMediaState LastMediaStateBeforeOutOfService { get; set; }

        bool IsAgentOwner{ get; }

        bool IsEmergencyLogon { get; set; }

        bool IsReleased { get; }

        string LogOnSource { get; set; }
    }
}
