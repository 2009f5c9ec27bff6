/*
 * Works through two protocols in a fixed order. On the telephony server it waits for the link to
 * connect, registers DN 5001 and logs the agent in on it. On the statistics server it opens a
 * periodical TotalLoginTime statistic for agent E-101 under tag 1, prints two EventInfo updates
 * and closes the statistic by the same tag. The agent is logged out only after the statistics
 * protocol is closed, so the agent stays logged in for as long as the statistic is open.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;

namespace Torravan.Platform.Example
{
    /// <summary>
    /// Logs an agent (jdoe's login code 5001, employee id E-101) in on its DN on the telephony server, opens its
    /// login time on the statistics server as a periodical statistic and receives it twice, then logs the agent out.
    /// </summary>
    sealed class StatisticsJob : Job
    {
        public StatisticsJob() : base(2) { }

        public override void Run(Endpoint server)
        {
            // The telephony endpoint shares the statistics server's host, with its port lowered by
            // the base Job's Offset: port 7000 with an Offset of 2000 gives 5000.
            var voice = new TServerProtocol(new Endpoint("example", server.Host, server.Port - Offset)) { ClientName = "example" };
            voice.Open(Wait);
            // The link-connected event is not a reply to a request. It is read with Receive before
            // the first request is sent.
            Expect<Voice.Protocols.TServer.Events.EventLinkConnected>(voice.Receive(Wait));
            Expect<Voice.Protocols.TServer.Events.EventRegistered>(voice.Request(
                RequestRegisterAddress.Create("5001", RegisterMode.ModeShare, ControlMode.RegisterDefault, AddressType.DN), Wait));
            var login = Expect<Voice.Protocols.TServer.Events.EventAgentLogin>(voice.Request(
                RequestAgentLogin.Create("5001", AgentWorkMode.ManualIn, null, "5001", null, null, null), Wait));
            Print("{0}: agent {1} on {2}", login.Name, login.AgentID, login.ThisDN);

            var protocol = new StatServerProtocol(server) { ClientName = "example", ClientId = 1 };
            protocol.Open(Wait);
            RequestOpenStatistic open = RequestOpenStatistic.Create(
                StatisticObject.Create("E-101", StatisticObjectType.Agent, "Tenant1"),
                StatisticMetric.Create("TotalLoginTime"),
                Notification.Create(NotificationMode.Periodical, 1, 0));
            // The tag identifies this statistic. Each EventInfo carries it back, and
            // RequestCloseStatistic.Create(1) below must pass the same value to close it.
            open.Tag = 1;
            var opened = Expect<EventStatisticOpened>(protocol.Request(open, Wait));
            Print("{0}: tag {1}", opened.Name, opened.Tag);
            for (int i = 0; i < 2; i++)
            {
                var info = Expect<EventInfo>(protocol.Receive(Wait));
                Print("{0}: tag {1}, TotalLoginTime = {2} s", info.Name, info.Tag, info.IntValue);
            }
            Expect<EventStatisticClosed>(protocol.Request(RequestCloseStatistic.Create(1), Wait));
            protocol.Close(Wait);
            Expect<Voice.Protocols.TServer.Events.EventAgentLogout>(voice.Request(RequestAgentLogout.Create("5001"), Wait));
            voice.Close();
        }
    }
}
