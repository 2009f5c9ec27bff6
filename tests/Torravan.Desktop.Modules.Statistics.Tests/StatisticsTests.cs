using System;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Xunit;

namespace Torravan.Desktop.Modules.Statistics.Tests
{
    public class StatisticsTests
    {
        /// <summary>A KPI on the agent's statistic, as the module subscribes it: target 20, worst value 60.</summary>
        static KPI Kpi(out GenericStat stat)
        {
            // The module builds its KPIs itself (internal constructor), from the KPI's options.
            var kpi = (KPI)Activator.CreateInstance(typeof(KPI), true);
            kpi.TargetValue = 20;
            kpi.WorstValueHigh = 60;
            kpi.EvaluationDisplay = KPIEvaluationDisplay.Percentage;
            stat = new GenericStat("Tenant", null, "agent1", "AverageHandlingTime", StatisticObjectType.Agent, "Default", "", "", "");
            stat.StatValueFormat = StatisticValueFormat.Number;
            kpi.AssociatedStatistics.Add(stat.StatId, stat);
            return kpi;
        }

        static EventInfo Info(int tag, string value)
        {
            EventInfo info = EventInfo.Create();
            info.Tag = tag;
            info.StringValue = value;
            return info;
        }

        [Fact]
        public void AnOpenedAgentStatisticShowsItsValueInTheKpi()
        {
            GenericStat stat;
            KPI kpi = Kpi(out stat);

            var open = stat.OpenStat(NotificationMode.Periodical, 10);
            Assert.Equal(stat.StatId, open.Tag);
            Assert.Equal("agent1", open.StatisticObject.ObjectId);

            kpi.SetResult(stat.StatId, Info(stat.StatId, "30"));

            Assert.Equal("30", kpi.AgentResult);
            Assert.Equal(75, kpi.EvaluationValue);
            Assert.Equal(string.Format("{0:0.##}%", 75.0), kpi.AgentEvaluationDisplay);
        }

        [Fact]
        public void AValueOfAnotherStatisticLeavesTheKpiAlone()
        {
            GenericStat stat;
            KPI kpi = Kpi(out stat);

            kpi.SetResult(stat.StatId + 1, Info(stat.StatId + 1, "30"));

            Assert.Equal("N/A", kpi.AgentResult);
            Assert.Equal("N/A", kpi.AgentEvaluationDisplay);
        }

        [Fact]
        public void AKpiWhoseTargetIsNotBelowItsWorstValueIsNotScored()
        {
            GenericStat stat;
            KPI kpi = Kpi(out stat);
            kpi.TargetValue = 60;

            kpi.SetResult(stat.StatId, Info(stat.StatId, "30"));

            Assert.Equal(-1, kpi.EvaluationValue);
            Assert.Equal(kpi.FormattedAgentResult, kpi.AgentEvaluationDisplay);
        }
    }
}
