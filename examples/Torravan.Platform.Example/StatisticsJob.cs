using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;

namespace Torravan.Platform.Example
{
    /// <summary>Opens an agent statistic on the statistics server and receives its value.</summary>
    sealed class StatisticsJob : Job
    {
        public StatisticsJob() : base(2) { }

        public override void Run(Endpoint server)
        {
            var protocol = new StatServerProtocol(server) { ClientName = "example", ClientId = 1 };
            protocol.Open(Wait);
            RequestOpenStatistic open = RequestOpenStatistic.Create(
                StatisticObject.Create("agent1", StatisticObjectType.Agent, "Tenant1"),
                StatisticMetric.Create("TotalLoginTime"),
                Notification.Create(NotificationMode.Immediate, 0, 0));
            open.Tag = 1;
            var opened = Expect<EventStatisticOpened>(protocol.Request(open, Wait));
            Print("{0}: tag {1}", opened.Name, opened.Tag);
            var info = Expect<EventInfo>(protocol.Receive(Wait));
            Print("{0}: tag {1}, {2} = {3}", info.Name, info.Tag, info.StringValue, info.IntValue);
            protocol.Close(Wait);
        }
    }
}
