/*
 * Checks how Agent.GetVoiceStatus folds the states of an agent's DNs into one voice presence. Each
 * test edits StatServerStandIn's DN list. VoicePresence then subscribes agent1 through a
 * MonitorService on a channel over that class's already opened client, and hands the reported DN
 * statuses and voice capacities to the agent. xUnit builds a new instance for each test, and with
 * it a new StatServerStandIn whose default DN 7001 is in WaitForNextCall.
 */
using System;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services.Model;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// How the Team Communicator turns the states of an agent's voice DNs, as the statistics server
    /// reports them through the monitor service, into one voice presence.
    /// </summary>
    public class AgentPresenceTests : IDisposable
    {
        readonly StatServerStandIn statServer = new StatServerStandIn();
        readonly IClientChannel channel;
        readonly MonitorService monitor = new MonitorService();

        public AgentPresenceTests()
        {
            channel = new Channel("statistics", (IProtocolConfiguration)null, statServer.Client, null);
            monitor.AddChannel(channel);
        }

        public void Dispose()
        {
            monitor.RemoveChannel(channel);
            statServer.Dispose();
        }

        IWMediaStatus VoicePresence()
        {
            Agent agent = Fixtures.CreateAgent("agent1");
            var status = (IMonitorAgentStatus)monitor.SubscribePresenceView(channel, MonitorObjectType.Agent, "agent1", "Tenant", "", MonitorNotificationMode.Normal, 0);
            return agent.GetVoiceStatus(status.MediaStatuses, agent.GetMediasVoice(status.MediaDnCapacities));
        }

        [Fact]
        public void AReadyDnIsNotOutweighedByANotReadyOneThatFollows()
        {
            // Adds extension 7002, not ready, after the ready default 7001; a single ready DN must
            // still make the agent Ready.
            statServer.Dns.Add(Tuple.Create("7002", 1, new[] { DnActions.NotReadyForNextCall }));

            Assert.Equal(IWMediaStatus.Ready, VoicePresence());
        }

        [Fact]
        public void ADnThatLoggedOutCountsAsLoggedOffWhateverItsState()
        {
            // The reported state is the last action, WaitForNextCall, yet the LoggedOut action
            // before it must decide the result.
            statServer.Dns[0] = Tuple.Create("7001", 1, new[] { DnActions.LoggedOut, DnActions.WaitForNextCall });

            Assert.Equal(IWMediaStatus.LoggedOff, VoicePresence());
        }
    }
}
