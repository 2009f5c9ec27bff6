/*
 * Callback signature that receives one agent's monitored status.
 */
using Torravan.Enterprise.Services.Model;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    public delegate void AgentPresenceMethodDelegate(IMonitorAgentStatus agentStatus);
}
