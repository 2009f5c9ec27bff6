/*
 * Drives a MonitorService over a channel on StatServerStandIn's statistics client and checks the
 * presence it reports. The first test subscribes agent1, checks the snapshot the server encodes,
 * then changes the DN's state and pushes an update. The second test peeks a group's state, and the
 * third unsubscribes and waits for the server to receive the close. Each test gets a fresh server
 * and channel, and Dispose removes the channel before the server closes its client.
 */
using System;
using System.Threading;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services.Model;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// The presence the Team Communicator shows for an agent or a group: the monitor service the
    /// desktop's presence service resolves as "MonitorService", on the statistics channel.
    /// </summary>
    public class PresenceTests : IDisposable
    {
        readonly StatServerStandIn statServer = new StatServerStandIn();
        readonly IClientChannel channel;
        readonly MonitorService monitor = new MonitorService();

        public PresenceTests()
        {
            channel = new Channel("statistics", (IProtocolConfiguration)null, statServer.Client, null);
            monitor.AddChannel(channel);
        }

        public void Dispose()
        {
            monitor.RemoveChannel(channel);
            statServer.Dispose();
        }

        [Fact]
        public void AnAgentsPresenceComesFromTheStatisticsServerAndFollowsItsChanges()
        {
            IMonitorAgentStatus changed = null;
            var received = new ManualResetEvent(false);
            // The handler stores the status before it sets the event, so once WaitOne returns the
            // test can read it.
            monitor.RegisterEvents(channel, e => { changed = e.Body as IMonitorAgentStatus; received.Set(); });

            var status = Assert.IsAssignableFrom<IMonitorAgentStatus>(monitor.SubscribePresenceView(channel, MonitorObjectType.Agent, "agent1",
                "Tenant", "", MonitorNotificationMode.Normal, 0));

            Assert.Equal("agent1", status.AgentID);
            // Capacity 0 and maximum 1 match the first two numbers that Capacity writes after the
            // media name.
            Assert.Equal(0, status.MediaCapacities["voice"]);
            Assert.Equal(1, status.MediaMaxCapacities["voice"]);
            // DN statuses are keyed by DN and switch, here "7001" on "switch1".
            IMonitorMediaStatus dn = status.MediaStatuses["7001@switch1"];
            Assert.Equal(MediaStatus.Ready, dn.Status);
            Assert.Equal("voice", dn.MediaType);
            Assert.Equal(DeviceType.DN, dn.DNType);
            Assert.Equal(DnActions.WaitForNextCall, Assert.Single(dn.MediaActions).Action);
            Assert.Equal(1, status.MediaDnCapacities["7001@switch1"].MediaCapacities["voice"].MediaMaxCapacity);

            // The tuple is immutable but its action array is not, so this changes the DN's last
            // action, which is its reported state, in place.
            statServer.Dns[0].Item3[0] = DnActions.NotReadyForNextCall;
            // The update carries the tag of the agent statistic the subscription opened, so it
            // reaches this agent's status.
            statServer.SendAgentUpdate("agent1");
            Assert.True(received.WaitOne(StatServerStandIn.Wait));
            Assert.Equal("agent1", changed.AgentID);
            Assert.Equal(MediaStatus.NotReady, changed.MediaStatuses["7001@switch1"].Status);
        }

        [Fact]
        public void AGroupsPresenceIsReadFromItsCurrentGroupState()
        {
            IEnvelope<IMonitorEventStatus> peeked = monitor.PeekStatus(channel, MonitorObjectType.AgentGroup, "Support", "Tenant", "");

            var group = Assert.IsAssignableFrom<IMonitorAgentGroupStatus>(peeked.Body);
            Assert.Equal("Support", group.GroupID);
            // The server's default group state, NotReadyForNextCall, must read as NotReady.
            Assert.Equal(AgentGroupStatus.NotReady, group.Status);
        }

        [Fact]
        public void UnsubscribingAnAgentClosesItsStatisticOnTheServer()
        {
            monitor.SubscribePresenceView(channel, MonitorObjectType.Agent, "agent1", "Tenant", "", MonitorNotificationMode.Normal, 0);
            monitor.UnsubscribePresenceView(channel, MonitorObjectType.Agent, "agent1", "Tenant", MonitorNotificationMode.Normal);

            Assert.True(statServer.Closed.WaitOne(StatServerStandIn.Wait));
            // The close must name the same statistic the subscription opened.
            Assert.Equal(statServer.AgentTag, statServer.ClosedTag);
        }
    }
}
