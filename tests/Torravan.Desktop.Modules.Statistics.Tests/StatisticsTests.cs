/*
 * Runs the statistics module's KPI against a real reporting-library client that talks over
 * loopback to a ServerChannel playing the statistics server. The constructor opens the server on a
 * free port, then connects and registers a client to it. Each test opens one statistic through
 * Open, hands the returned EventInfo to a KPI built by Kpi, and checks what the KPI shows. Dispose
 * closes the client before the server, and xUnit builds a new instance for every test, so no
 * server or connection is shared between tests.
 */
using System;
using System.Collections;
using System.Net;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Xunit;

namespace Torravan.Desktop.Modules.Statistics.Tests
{
    /// <summary>
    /// A statistics server played by a ServerChannel of the reporting library on 127.0.0.1: it
    /// registers the client and answers an opened statistic with its value, 30 for an agent, 4 for a group.
    /// </summary>
    public class StatisticsTests : IDisposable
    {
        /// <summary>
        /// Upper bound for opening and closing the client and for each request's round trip.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        readonly ServerChannel server;
        readonly StatServerProtocol client;

        public StatisticsTests()
        {
            // Port 0 lets the operating system pick a free port; the real one is read from
            // LocalEndPoint only after Open has bound the socket.
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new ServerFactory { ProtocolData = 3 });
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply;
                // Only an opened statistic gets a value; every other request gets the generic
                // reply in the else branch, and that includes the client's registration during
                // client.Open.
                var open = request as RequestOpenStatistic;
                if (open != null)
                {
                    EventInfo info = EventInfo.Create();
                    // Echoing the request's tag lets Open check that the value belongs to the
                    // statistic it opened.
                    info.Tag = open.Tag;
                    info.StringValue = open.StatisticObject.ObjectType == StatisticObjectType.Agent ? "30" : "4";
                    reply = info;
                }
                else
                {
                    reply = Generic(11, "IntValue", typeof(int), "25", "StringValue", typeof(string), "26");
                    reply["IntValue"] = 3;
                    reply["StringValue"] = "stand-in";
                }
                // Copying the request's reference id onto the reply lets the client pair the reply
                // with the Request call it answers.
                reply["ReferenceId"] = request["ReferenceId"];
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            // Connects to whichever port the server was given; ClientName and ClientId go out in
            // the registration that ServerFactory decodes.
            client = new StatServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { ClientName = "desktop", ClientId = 5 };
            client.Open(Wait);
        }

        public void Dispose()
        {
            client.Close(Wait);
            server.Close();
            server.Dispose();
        }

        /// <summary>The library keeps its registration messages internal: the server reads and writes them as generic ones.</summary>
        sealed class ServerFactory : StatServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                // Request id 1024 is read as a generic message with ClientName and ClientId
                // attributes; every other id is left to the library's own decoding.
                return id == 1024 ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35") : base.CreateRequest(id);
            }
        }

        static IMessage Generic(int id, params object[] attributes)
        {
            // Every generic message carries ReferenceId, which is also named as its reference
            // attribute so that replies can be paired with requests.
            var info = new Hashtable { { "ReferenceId", new AttributeInfo(typeof(int), "REQ_ID", "2") } };
            // Attributes come in triples of name, type and attribute tag, so ("IntValue",
            // typeof(int), "25") adds an int attribute IntValue; a count that is not a multiple of
            // three makes i + 1 or i + 2 run past the array and throw.
            for (int i = 0; i < attributes.Length; i += 3)
                info[attributes[i]] = new AttributeInfo((Type)attributes[i + 1], (string)attributes[i], (string)attributes[i + 2]);
            return ProtocolUnknownMessage.Create(id, info, "ReferenceId", StatServerProtocol.Description);
        }

        /// <summary>A KPI on a statistic, as the module subscribes it: target 20, worst value 60.</summary>
        static KPI Kpi(GenericStat stat)
        {
            // The module builds its KPIs itself (internal constructor), from the KPI's options.
            var kpi = (KPI)Activator.CreateInstance(typeof(KPI), true);
            // With target 20 and worst value 60, a value of 30 lies 30 of the 40 steps from the
            // worst value toward the target, which is the 75 the agent test expects.
            kpi.TargetValue = 20;
            kpi.WorstValueHigh = 60;
            kpi.EvaluationDisplay = KPIEvaluationDisplay.Percentage;
            stat.StatValueFormat = StatisticValueFormat.Number;
            // The KPI is tied only to this statistic id, so a value arriving under any other id
            // has no statistic to belong to.
            kpi.AssociatedStatistics.Add(stat.StatId, stat);
            return kpi;
        }

        static GenericStat Stat(string objectId, StatisticObjectType type)
        {
            return new GenericStat("Tenant", null, objectId, "CurrentNumber", type, "Default", "", "", "");
        }

        /// <summary>Opens the statistic on the server; its value comes back tagged with the statistic's id.</summary>
        EventInfo Open(GenericStat stat)
        {
            // Fails unless the reply within Wait is an EventInfo; since the server copies the
            // request's tag, the equality check shows that OpenStat tagged the request with
            // StatId.
            var info = Assert.IsAssignableFrom<EventInfo>(client.Request(stat.OpenStat(NotificationMode.Periodical, 10), Wait));
            Assert.Equal(stat.StatId, info.Tag);
            return info;
        }

        [Fact]
        public void AnAgentStatisticOpenedOnTheServerShowsItsValueInTheKpi()
        {
            GenericStat stat = Stat("agent1", StatisticObjectType.Agent);
            KPI kpi = Kpi(stat);

            kpi.SetResult(stat.StatId, Open(stat));

            Assert.Equal("30", kpi.AgentResult);
            Assert.Equal(75, kpi.EvaluationValue);
            // Formatting the expected text at run time keeps it in the current culture's number
            // format.
            Assert.Equal(string.Format("{0:0.##}%", 75.0), kpi.AgentEvaluationDisplay);
        }

        [Fact]
        public void AGroupValueNeitherChangesTheAgentResultNorAddsAGroupTheKpiWasNotSetUpFor()
        {
            GenericStat stat = Stat("group1", StatisticObjectType.GroupAgents);
            KPI kpi = Kpi(stat);
            // An empty group list sets the KPI up for no group at all, so a group value has no
            // group to be added to.
            kpi.InitGroupResult(new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgAgentGroup[0]);

            kpi.SetResult(stat.StatId, Open(stat));

            // The agent result keeps "N/A" because the value came from a group statistic.
            Assert.Equal("N/A", kpi.AgentResult);
            Assert.Empty(kpi.GroupResults);
        }

        [Fact]
        public void AValueOfAnotherStatisticLeavesTheKpiAlone()
        {
            GenericStat stat = Stat("agent1", StatisticObjectType.Agent);
            KPI kpi = Kpi(stat);

            // The value arrives under an id the KPI was never given, so it must leave the KPI
            // untouched.
            kpi.SetResult(stat.StatId + 1, Open(Stat("agent1", StatisticObjectType.Agent)));

            Assert.Equal("N/A", kpi.AgentResult);
            Assert.Equal("N/A", kpi.AgentEvaluationDisplay);
        }

        [Fact]
        public void AKpiWhoseTargetIsNotBelowItsWorstValueIsNotScored()
        {
            GenericStat stat = Stat("agent1", StatisticObjectType.Agent);
            KPI kpi = Kpi(stat);
            // The target now equals the worst value of 60, which leaves no range to score within.
            kpi.TargetValue = 60;

            kpi.SetResult(stat.StatId, Open(stat));

            // -1 marks an unscored KPI, and the evaluation display falls back to the formatted raw
            // result.
            Assert.Equal(-1, kpi.EvaluationValue);
            Assert.Equal(kpi.FormattedAgentResult, kpi.AgentEvaluationDisplay);
        }
    }
}
