/*
 * Declares the contract for one device-backed media and the contract for an open media channel.
 * The channel contract adds identity, place name, the interaction server application and a link to
 * the shared agent place. The agent place passes agent and device events on to it.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    public interface IDeviceMultimedia
    {
        IDevice Device { get; set; }
        IMediaState MediaState { get; set; }
        void DeviceEvent(IEnvelope<IDevice> eventDevice);
    }

    public interface IMediaOpenMedia : IMedia, INotifyPropertyChanged
    {
        string Identity { get; set; }
        string PlaceName { get; set; }
        CfgApplication InteractionServer { get; set; }
        void AgentEvent(IEnvelope<IAgent> eventAgent);
        void DeviceEvent(IEnvelope<IDevice> eventDevice);
        /// <summary>
        /// AgentMultimedia implements this; its ContainDevice checks a device's name against the
        /// place device's Group.
        /// </summary>
        IAgentMultimedia AgentMultimedia { get; set; }
        event EventHandler<ForcedChannelStatusEventArgs> ForcedChannelStatusEvent;
    }
}
