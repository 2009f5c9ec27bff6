/*
 * Contract for presence monitoring over a stat server channel: one-shot reads and subscriptions
 * for agents, agent groups, queues, interaction queues and routing points, plus an event raised
 * when that connection is closed and reopened. Each subscription takes a callback delegate and is
 * undone by a matching Unsubscribe method returning a bool. Agents and agent groups are
 * unsubscribed by name plus tenant, while queues, interaction queues and routing points are
 * unsubscribed by name alone.
 */
using System;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Model;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    public interface IPresenceService
    {
        #region Public Members
        #region Properties
        /// <summary>
        /// Exposes the stat server channel and monitor service behind the presence data so callers
        /// can reach them directly.
        /// </summary>
        IClientChannel StatServerChannel { get; }

        IMonitorService PamService { get; }

        /// <summary>
        /// Get the text statistic for Agent Queue
        /// </summary>
        string QueuePresenceStatisticText { get; }
        /// <summary>
        /// Get the text statistic for InteractionQueue Type Queues
        /// </summary>
        string InteractionQueuePresenceStatisticText { get; }
        /// <summary>
        /// Get the text statistic for RoutingPoint Queues
        /// </summary>
        string RoutingPointPresenceStatisticText { get; }

        bool IsAvailable { get; }

        #endregion
        #region Methods

        #region Agent
        IMonitorAgentStatus GetAgentStatus(string employeeId, string tenantName, string tenantPwd);

        IMonitorAgentStatus GetAgentStatus(string employeeId, string tenantName, string tenantPwd, AgentPresenceMethodDelegate apmd);

        /// <summary>
        /// Returns the current agent status as well as taking the callback, unlike the queue and
        /// routing point Subscribe methods, which return void.
        /// </summary>
        IMonitorAgentStatus SubscribeAgentStatus(string employeeId, string tenantName, string tenantPwd, AgentPresenceMethodDelegate apmd);

        bool UnsubscribeAgentStatus(string employeeId, string tenantName);
        #endregion

        #region AgentGroup
        IMonitorAgentGroupStatus GetAgentGroupStatus(string agentGroupName, string tenantName, string tenantPwd);

        /// <summary>
        /// Agent groups have no separate subscribe method; this one call both returns the status
        /// and takes the callback.
        /// </summary>
        IMonitorAgentGroupStatus GetAndSubscribeAgentGroupStatus(string agentGroupName, string tenantName, string tenantPwd, AgentGroupPresenceMethodDelegate agpmd);

        bool UnsubscribeAgentGroupStatus(string agentGroupName, string tenantName);
        #endregion

        #region Queue
        /// <summary>
        /// Queues and interaction queues have separate getters but return the same
        /// ObjectStatisticPresence type.
        /// </summary>
        ObjectStatisticPresence GetQueueStatus(string queueName, string tenantName, string tenantPwd);

        ObjectStatisticPresence GetInteractionQueueStatus(string queueName, string tenantName, string tenantPwd);

        void SubscribeQueueStatus(string queueName, string tenantName, string tenantPwd, ObjStatPresenceMethodDelegate qpmd);

        bool UnsubscibeQueueStatus(string queueName);

        void SubscribeInteractionQueueStatus(string queueName, string tenantName, string tenantPwd, ObjStatPresenceMethodDelegate qpmd);

        bool UnsubscibeInteractionQueueStatus(string queueName);
        #endregion

        #region RoutingPoint
        ObjectStatisticPresence GetRoutingPointStatus(string routingPointName, string tenantName,string tenantPwd);

        void SubscribeRoutingPointStatus(string routingPointName, string tenantName, string tenantPwd,ObjStatPresenceMethodDelegate rpmd);

        bool UnsubscribeRoutingPointStatus(string routingPointName);
        #endregion

        #endregion
        #region Events
        /// <summary>
        /// Informs that the connection to stat server is closed and reopened.
        /// </summary>
        event EventHandler StatServerSwitchedOver;
        #endregion
        #endregion
    }
}
