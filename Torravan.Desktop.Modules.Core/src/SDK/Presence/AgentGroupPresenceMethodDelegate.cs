/*
 * Callback signature that receives an agent group's monitored status.
 */
using Torravan.Enterprise.Services.Model;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    public delegate void AgentGroupPresenceMethodDelegate(IMonitorAgentGroupStatus agentGroupStatus);
}
