/*
 * Contract for the agent's place on the interaction server channel, implemented by
 * AgentMultimedia. The caller sets the services, agent and channel as properties, and
 * RegisterDevicePlace then binds the place device. LogOn, LogOnEx and LogOff change the logged-in
 * state, and AgentEvent tracks the state reported by the server. Changes surface as PlaceLoggedOn,
 * PlaceLoggedOff and PlaceOutOfService and as property change notifications.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    public interface IAgentMultimedia : INotifyPropertyChanged
    {
        IAgent EntrepriseAgent { get; set; }
        IDevice DevicePlace { get; }
        IIdentityService IdentityService { get; set; }
        IDeviceService DeviceService { get; set; }
        IChannelService ChannelService { get; set; }
        IClientChannel Channel { get; set; }

        bool ContainDevice(IDevice device);
        /// <summary>
        /// In AgentMultimedia this is just LogOnEx().IsSuccess, so the error code is lost.
        /// </summary>
        bool LogOn();
        /// <summary>
        /// AgentMultimedia fills ErrorCode from the chain's "RootCauseError" entry on failure.
        /// Whether the logon succeeds or not, it releases LogOnMutex if the calling thread holds
        /// it.
        /// </summary>
        MediaCommandReturn LogOnEx();
        AgentStateType InitMediaState { get; set; }
        void EmergencyLogOff();
        bool LogOff();
        void AgentEvent(IEnvelope<IAgent> eventAgent);
        void DeviceEvent(IEnvelope<IDevice> eventDevice);
        /// <summary>
        /// AgentMultimedia returns false without binding anything when the device, the agent, the
        /// identity service or the device service is null.
        /// </summary>
        bool RegisterDevicePlace(IDevice devicePlace);
        bool UnregisterDevicePlace();
        IMediaState MediaState { get; set; }
        bool IsLoggedIn { get; }
        bool IsLoggedOut { get; }

        event EventHandler<EventArgs<IDevice>> PlaceLoggedOn;
        event EventHandler<EventArgs<IDevice>> PlaceLoggedOff;
        event EventHandler<EventArgs<IDevice>> PlaceOutOfService;

        bool IsLoggingInProgress { get; set; }
        string Mode { get; set; }
        Mutex LogOnMutex { get; }
        int ProxyClientId { get; }
        bool IsOutOfService { get; }
        /// <summary>
        /// True when a place device is still kept after UnregisterDevicePlace but is no longer
        /// bound.
        /// </summary>
        bool IsUnBoundDevice { get; }
        bool IsEservicesDisconnectOnLogoffMode { get; }
        bool IsRestoringInteraction { get; set; }
        /// <summary>
        /// LogOnEx passes this as the "DnDOn" parameter and then resets it to false, so one request
        /// affects one logon only.
        /// </summary>
        bool IsRequestedDndOnByChannel { get; set; }
        string ResotreInteractionCorrelatorData { get; set; }
    }
}
