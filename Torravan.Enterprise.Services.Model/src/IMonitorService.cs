using System;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// Presence of agents and agent groups, read from the statistics server on the channels it
    /// monitors. Status changes of subscribed views reach the handlers given to RegisterEvents.
    /// </summary>
    [EnterpriseService("MonitorService")]
    public interface IMonitorService : IChannelMonitor<IMonitorService>
    {
        IMonitorService RegisterEvents(IClientChannel channel, Action<IEnvelope<IMonitorEventStatus>> handler);

        /// <summary>
        /// Subscribes to the presence of the object and returns its current status.
        /// </summary>
        IMonitorEventStatus SubscribePresenceView(IClientChannel channel, MonitorObjectType objectType, string objectId,
            string tenantName, string tenantPassword, MonitorNotificationMode mode, int frequency);

        IMonitorService UnsubscribePresenceView(IClientChannel channel, MonitorObjectType objectType, string objectId,
            string tenantName, MonitorNotificationMode mode);

        /// <summary>
        /// The current status of the object, without a subscription.
        /// </summary>
        IEnvelope<IMonitorEventStatus> PeekStatus(IClientChannel channel, MonitorObjectType objectType, string objectId,
            string tenantName, string tenantPassword);
    }
}
