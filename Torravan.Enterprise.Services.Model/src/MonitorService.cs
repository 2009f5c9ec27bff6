/*
 * AddChannel hooks a channel's Received event, and RegisterEvents stores one handler per channel.
 * SubscribePresenceView takes a new tag, records which channel, object type, id and tenant it
 * belongs to, then asks the server to open the statistic. Incoming events are routed by tag back
 * to that record and its channel's handler, after ToStatus turns the message into an agent or
 * group status. UnsubscribePresenceView and RemoveChannel drop the records, after which events for
 * those tags are ignored. Both dictionaries and the tag counter are shared across threads and
 * guarded by one lock on views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;

namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// Presence of agents and agent groups over the statistics server channels it monitors. An agent
    /// is watched through its current target state (media capacities and the state of each DN of its
    /// place), a group through its current group state. Each view is a statistic opened on the
    /// channel's protocol under a tag of its own; the server's later events for that tag reach the
    /// handlers given to RegisterEvents.
    /// </summary>
    public class MonitorService : IMonitorService
    {
        private const string AgentStatistic = "CurrentTargetState";
        private const string GroupStatistic = "CurrentGroupState";
        /// <summary>
        /// A DN type of 3 is reported as an ACD queue. Zero or missing is Unknown, and any other
        /// value is a plain DN.
        /// </summary>
        private const int AcdQueueDnType = 3;

        /// <summary>
        /// Registering again for the same channel replaces the earlier handler.
        /// </summary>
        private readonly Dictionary<IClientChannel, Action<IEnvelope<IMonitorEventStatus>>> handlers = new Dictionary<IClientChannel, Action<IEnvelope<IMonitorEventStatus>>>();
        /// <summary>
        /// Maps each open statistic's tag to the subscription it serves.
        /// </summary>
        private readonly Dictionary<int, View> views = new Dictionary<int, View>();

        /// <summary>
        /// Odd tags only: the desktop's own statistics on the same channel use even ones.
        /// </summary>
        private int lastTag = -1;

        /// <summary>
        /// Kept per tag so an incoming event can be turned into a status for the right object and
        /// sent to its channel's handler.
        /// </summary>
        private class View
        {
            public IClientChannel Channel;
            public MonitorObjectType Type;
            public string Id;
            public string Tenant;
        }

        public IMonitorService AddChannel(IClientChannel channel)
        {
            // Adding the same channel twice subscribes twice, and every event is then processed
            // twice.
            channel.Protocol.Received += Protocol_Received;
            return this;
        }

        /// <summary>
        /// The event is unhooked first, so no new messages from this channel arrive while its
        /// records are removed.
        /// </summary>
        public IMonitorService RemoveChannel(IClientChannel channel)
        {
            channel.Protocol.Received -= Protocol_Received;
            lock (views)
            {
                handlers.Remove(channel);
                // ToList takes the matching tags before any removal. Removing from a dictionary
                // while enumerating it would throw. No close request is sent for these tags.
                foreach (var tag in views.Where(v => v.Value.Channel == channel).Select(v => v.Key).ToList())
                    views.Remove(tag);
            }
            return this;
        }

        public IMonitorService RegisterEvents(IClientChannel channel, Action<IEnvelope<IMonitorEventStatus>> handler)
        {
            lock (views)
                handlers[channel] = handler;
            return this;
        }

        public IMonitorEventStatus SubscribePresenceView(IClientChannel channel, MonitorObjectType objectType, string objectId,
            string tenantName, string tenantPassword, MonitorNotificationMode mode, int frequency)
        {
            int tag;
            lock (views)
            {
                // Allocated under the lock so two concurrent subscribers never get the same tag.
                tag = lastTag += 2;
                // The view is recorded before the request is sent, so an event that arrives before
                // the reply can already be routed.
                views[tag] = new View { Channel = channel, Type = objectType, Id = objectId, Tenant = tenantName };
            }
            RequestOpenStatistic request = RequestOpenStatistic.Create(StatisticObject.Create(objectId, ObjectType(objectType), tenantName, tenantPassword),
                StatisticMetric.Create(Statistic(objectType)), Notification.Create(NotificationMode.Immediate, frequency, 0));
            request.Tag = tag;
            // The reply itself is converted into the first status. It is null if the server could
            // not be reached or sent something that is neither a snapshot nor a group EventInfo.
            return ToStatus(Request(channel, request), objectType, objectId);
        }

        public IMonitorService UnsubscribePresenceView(IClientChannel channel, MonitorObjectType objectType, string objectId,
            string tenantName, MonitorNotificationMode mode)
        {
            List<int> tags;
            lock (views)
            {
                // Every subscription matching channel, type, id and tenant is closed, so
                // subscribing twice to one object needs only one unsubscribe.
                tags = views.Where(v => v.Value.Channel == channel && v.Value.Type == objectType && v.Value.Id == objectId && v.Value.Tenant == tenantName)
                    .Select(v => v.Key).ToList();
                foreach (int tag in tags)
                    views.Remove(tag);
            }
            // The close requests are sent outside the lock. The views are already gone, so late
            // events for these tags are skipped.
            foreach (int tag in tags)
                channel.Protocol.Send(RequestCloseStatistic.Create(tag));
            return this;
        }

        public IEnvelope<IMonitorEventStatus> PeekStatus(IClientChannel channel, MonitorObjectType objectType, string objectId,
            string tenantName, string tenantPassword)
        {
            // This is a one-off read: no tag is assigned and no view is stored, so no later events
            // follow from it.
            IMonitorEventStatus status = ToStatus(Request(channel, RequestGetStatistic.Create(StatisticObject.Create(objectId, ObjectType(objectType), tenantName, tenantPassword),
                StatisticMetric.Create(Statistic(objectType)))), objectType, objectId);
            return status == null ? null : Envelope(status);
        }

        /// <summary>
        /// The server's answer, or null when the server could not be asked.
        /// </summary>
        private static IMessage Request(IClientChannel channel, IMessage request)
        {
            try
            {
                // Only ProtocolException is turned into null. Any other exception reaches the
                // caller.
                return channel.Protocol.Request(request);
            }
            catch (ProtocolException)
            {
                return null;
            }
        }

        private void Protocol_Received(object sender, EventArgs e)
        {
            var args = e as MessageEventArgs;
            IMessage message = args != null ? args.Message : null;
            IEnumerable<int> tags;
            // An EventInfo names its one statistic by tag. A target-state update can serve several
            // open requests at once, and the same message is converted once per listed tag.
            if (message is EventInfo)
                tags = new[] { ((EventInfo)message).Tag };
            else if (message is EventCurrentTargetStateTargetUpdated && ((EventCurrentTargetStateTargetUpdated)message).CurrentTargetStateDelta != null
                && ((EventCurrentTargetStateTargetUpdated)message).CurrentTargetStateDelta.Requests != null)
                tags = ((EventCurrentTargetStateTargetUpdated)message).CurrentTargetStateDelta.Requests.Cast<RequestInfo>().Select(r => r.Tag);
            else
                return;

            foreach (int tag in tags)
            {
                View view;
                Action<IEnvelope<IMonitorEventStatus>> handler = null;
                // The lock covers only the lookups. The handler runs after it is released, so a
                // slow handler does not block subscribing or unsubscribing on other threads.
                lock (views)
                {
                    // Tags not found here belong to other statistics on the channel or to closed
                    // views, and are skipped.
                    if (!views.TryGetValue(tag, out view))
                        continue;
                    handlers.TryGetValue(view.Channel, out handler);
                }
                IMonitorEventStatus status = ToStatus(message, view.Type, view.Id);
                // Events arriving before RegisterEvents for this channel are dropped, because no
                // handler exists yet.
                if (status != null && handler != null)
                    handler(Envelope(status));
            }
        }

        private static IEnvelope<IMonitorEventStatus> Envelope(IMonitorEventStatus status)
        {
            // The cast picks the Header constructor that takes a payload context, with no context
            // given.
            return new Envelope<IMonitorEventStatus>(status, new Header((IPayLoadContext)null));
        }

        private static StatisticObjectType ObjectType(MonitorObjectType objectType)
        {
            return objectType == MonitorObjectType.Agent ? StatisticObjectType.Agent : StatisticObjectType.GroupAgents;
        }

        private static string Statistic(MonitorObjectType objectType)
        {
            return objectType == MonitorObjectType.Agent ? AgentStatistic : GroupStatistic;
        }

        /// <summary>
        /// The status a server message carries: a target state for an agent (snapshot or update),
        /// a group state in the value of an EventInfo for a group; null for any other message.
        /// </summary>
        private static IMonitorEventStatus ToStatus(IMessage message, MonitorObjectType objectType, string objectId)
        {
            // A group status comes only from an EventInfo whose value is an AgentGroup. An agent
            // status comes only from a target-state snapshot or update. Every other pairing gives
            // null.
            if (objectType == MonitorObjectType.AgentGroup)
            {
                var info = message as EventInfo;
                var group = info != null ? info.StateValue as AgentGroup : null;
                return group == null ? null : new GroupState { GroupID = objectId, Status = ToGroupStatus(group.Status) };
            }
            CurrentTargetStateInfo target = null;
            var snapshot = message as EventCurrentTargetStateSnapshot;
            if (snapshot != null && snapshot.CurrentTargetStateSnapshot != null && snapshot.CurrentTargetStateSnapshot.Count > 0)
                target = snapshot.CurrentTargetStateSnapshot[0];
            var updated = message as EventCurrentTargetStateTargetUpdated;
            if (updated != null && updated.CurrentTargetStateDelta != null)
                target = updated.CurrentTargetStateDelta.TargetState;
            return target == null ? null : new AgentState(objectId, target);
        }

        private static AgentGroupStatus ToGroupStatus(int? status)
        {
            // A null status is read as 0. Any value not listed falls to LoggedOut.
            switch ((DnActions)(status ?? 0))
            {
                case DnActions.WaitForNextCall: return AgentGroupStatus.Ready;
                case DnActions.NotReadyForNextCall: return AgentGroupStatus.NotReady;
                case DnActions.AfterCallWork: return AgentGroupStatus.AfterCall;
                case DnActions.CallInbound: return AgentGroupStatus.InboundCall;
                case DnActions.CallInternal: return AgentGroupStatus.InternalCall;
                case DnActions.CallOutbound: return AgentGroupStatus.OutboundCall;
                default: return AgentGroupStatus.LoggedOut;
            }
        }

        private static MediaStatus ToMediaStatus(int? status)
        {
            // Several server states collapse into one media status. For example, ringing counts as
            // inbound talking, dialing as outbound, and hold, consult and off-hook as engaged.
            switch ((DnActions)(status ?? 0))
            {
                case DnActions.WaitForNextCall: return MediaStatus.Ready;
                case DnActions.NotReadyForNextCall:
                case DnActions.LoggedIn: return MediaStatus.NotReady;
                case DnActions.AfterCallWork: return MediaStatus.AfterCallWork;
                case DnActions.BreakType1:
                case DnActions.BreakType2: return MediaStatus.Aux;
                case DnActions.OfflineWorkType2: return MediaStatus.OtherReason;
                case DnActions.CallInbound:
                case DnActions.CallRinging: return MediaStatus.TalkingInbound;
                case DnActions.CallOutbound:
                case DnActions.CallDialing: return MediaStatus.TalkingOutbound;
                case DnActions.CallInternal:
                case DnActions.CallConsult:
                case DnActions.CallOnHold:
                case DnActions.CallUnknown:
                case DnActions.OffHook: return MediaStatus.Engaged;
                default: return MediaStatus.LoggedOut;
            }
        }

        private class GroupState : IMonitorAgentGroupStatus
        {
            public string GroupID { get; set; }
            public AgentGroupStatus Status { get; set; }
        }

        /// <summary>
        /// An agent's target state: the capacities of its place by media, and the state and
        /// capacities of each DN by "DN@switch", as the team lead and team communicator read them
        /// (a multimedia DN is known by its media type, its DN id).
        /// </summary>
        private class AgentState : IMonitorAgentStatus
        {
            public AgentState(string agentId, CurrentTargetStateInfo target)
            {
                AgentID = agentId;
                MediaCapacities = new Dictionary<string, int>();
                MediaMaxCapacities = new Dictionary<string, int>();
                MediaDnCapacities = new Dictionary<string, IMonitorMediaCapacity>();
                MediaStatuses = new Dictionary<string, IMonitorMediaStatus>();
                foreach (MediaCapacityInfo media in Items<MediaCapacityInfo>(target.MediaCapacity))
                {
                    MediaCapacities[media.MediaType] = media.CurrentInteractionsCount ?? 0;
                    MediaMaxCapacities[media.MediaType] = media.MaxInteractionsCount ?? 0;
                }
                foreach (DnStatusEx dn in Items<DnStatusEx>(target.DnStatuses))
                {
                    // The agent's overall status is taken from the first DN in the list only,
                    // because MediaStatuses is empty only before its first entry.
                    if (MediaStatuses.Count == 0)
                        Status = ToGroupStatus(dn.Status);
                    // A multimedia DN is keyed by its DN id alone. A voice DN is keyed by DN and
                    // switch, for example DN 5001 on switch sw1 gives "5001@sw1". A later DN with
                    // the same key replaces the earlier one.
                    string key = (dn.MultiMedia ?? 0) != 0 ? dn.DnId : dn.DnId + "@" + dn.SwitchId;
                    MediaStatuses[key] = new DnState
                    {
                        Status = ToMediaStatus(dn.Status),
                        MediaType = (dn.MultiMedia ?? 0) != 0 ? dn.DnId : "voice",
                        DNType = dn.GswDnTypes == null || dn.GswDnTypes == 0 ? DeviceType.Unknown : dn.GswDnTypes == AcdQueueDnType ? DeviceType.ACDQueue : DeviceType.DN,
                        MediaActions = Items<DnAction>(dn.Actions).ToList()
                    };
                    // A DN without capacity data gets no entry in MediaDnCapacities, while it
                    // still has one in MediaStatuses.
                    if (dn.MediaCapacity != null)
                        MediaDnCapacities[key] = new DnCapacity
                        {
                            MediaCapacities = Items<MediaCapacityInfo>(dn.MediaCapacity).ToDictionary(m => m.MediaType,
                                m => (IMediaCapacityInfo)new Capacity { MediaCapacity = m.CurrentInteractionsCount ?? 0, MediaMaxCapacity = m.MaxInteractionsCount ?? 0 })
                        };
                }
            }

            private static IEnumerable<T> Items<T>(System.Collections.ICollection collection)
            {
                // A missing collection gives an empty sequence, so absent lists produce empty
                // dictionaries instead of failing.
                return collection == null ? Enumerable.Empty<T>() : collection.Cast<T>();
            }

            public string AgentID { get; private set; }
            public AgentGroupStatus Status { get; private set; }
            public IDictionary<string, int> MediaCapacities { get; private set; }
            public IDictionary<string, int> MediaMaxCapacities { get; private set; }
            public IDictionary<string, IMonitorMediaCapacity> MediaDnCapacities { get; private set; }
            public IDictionary<string, IMonitorMediaStatus> MediaStatuses { get; private set; }
        }

        private class DnState : IMonitorMediaStatus
        {
            public MediaStatus Status { get; set; }
            public string MediaType { get; set; }
            public DeviceType DNType { get; set; }
            public IList<DnAction> MediaActions { get; set; }
        }

        private class DnCapacity : IMonitorMediaCapacity
        {
            public IDictionary<string, IMediaCapacityInfo> MediaCapacities { get; set; }
        }

        private class Capacity : IMediaCapacityInfo
        {
            public int MediaCapacity { get; set; }
            public int MediaMaxCapacity { get; set; }
        }
    }
}
