/*
 * A KPI statistic built from an agent's raw result and optional per-agent-group results. Each
 * AgentResult change runs EvaluateKPIForAgent. It parses the value, sets the error or warning
 * state from the inherited thresholds, scores the value as an EvaluationValue percentage between
 * the target and a worst value, and produces AgentEvaluationDisplay. SetResult routes each event
 * through the Stat registered under its id in AssociatedStatistics. Agent stats update the agent
 * result; other stats update the group table that InitGroupResult seeds with "N/A". Error paths
 * blank the agent values and group entries, and switching off the agent or group type flags
 * triggers them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using Torravan.Platform.Configuration.Protocols.Exceptions;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;
using System.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using System.Collections.Generic;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Statistics.KPIs
{
    public class KPI : StatisticObject
    {
        #region Private fields

        /// <summary>
        /// A value of -1 means no worst value on that side; the evaluation tests each one with
        /// &gt;= 0.
        /// </summary>
        private double worstValueLow = -1;
        private double worstValueHigh = -1;
        private double targetValue;
        private double weight;

        /// <summary>
        /// "N/A" means no data yet; evaluation treats it as OK and produces no score.
        /// </summary>
        private string agentResult = "N/A";
        private bool isAgentStatistic = true;
        private bool isAgentGroupStatistic = true;
        private string agentEvaluationDisplay = "N/A";
        private double evaluationValue;
        /// <summary>
        /// Stays null until InitGroupResult creates it.
        /// </summary>
        private Hashtable groupResults;
        private bool calculationForAgentGroup = true;
        private string formattedAgentResult = "";

        private int position;
        #endregion

        /// <summary>
        /// Value of goal for this KPI
        /// </summary>
        public double TargetValue
        {
            get
            {
                return targetValue;
            }
            // No notification and no re-evaluation here; a new target only takes effect at the
            // next AgentResult change.
            set
            {
                if (targetValue != value)
                {
                    targetValue = value;
                }
            }
        }

        public double WorstValueLow
        {
            get
            {
                return worstValueLow;
            }
            set
            {
                if (worstValueLow != value)
                {
                    worstValueLow = value;
                }
            }
        }

        public double WorstValueHigh
        {
            get
            {
                return worstValueHigh;
            }
            set
            {
                if (worstValueHigh != value)
                {
                    worstValueHigh = value;
                }
            }
        }

        public double Weight
        {
            get
            {
                return weight;
            }
            set
            {
                if (weight != value)
                {
                    weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        public KPIEvaluationDisplay EvaluationDisplay
        {
            get;
            set;
        }

        public string FormattedAgentResult
        {
            get
            {
                return formattedAgentResult;
            }
            set
            {
                if (formattedAgentResult != value)
                {
                    formattedAgentResult = value;
                    OnPropertyChanged("FormattedAgentResult");
                }
            }
        }

        public string AgentResult
        {
            get { return agentResult; }
            set
            {
                if (agentResult != value)
                {
                    agentResult = value;

                    // Evaluation runs before the AgentResult notification, so listeners already
                    // see the updated display and flags.
                    EvaluateKPIForAgent();

                    OnPropertyChanged("AgentResult");
                }
            }
        }

        private void EvalAgentForWorstValueHigh(double result)
        {
            // A target at or above the worst high leaves no range and would give a zero or
            // negative divisor. The -1 score marks "no score", which the presenter shows as 0%.
            if (TargetValue >= WorstValueHigh)
            {
                EvaluationValue = -1;
                AgentEvaluationDisplay = FormattedAgentResult;
                return;
            }

            // Example: target 50, worst high 100 and result 75 give (100-75)/(100-50)*100 = 50. A
            // result above the worst high goes negative.
            EvaluationValue = (WorstValueHigh - result) / (WorstValueHigh - TargetValue) * 100;
            
            if (EvaluationDisplay == KPIEvaluationDisplay.Percentage)
            {
                // Formatted to at most two decimals in the current culture, from the field just
                // set through EvaluationValue.
                AgentEvaluationDisplay = string.Format(CultureInfo.CurrentCulture, "{0:0.##}", evaluationValue) + "%";
            }
            else
            {
                AgentEvaluationDisplay = FormattedAgentResult;
            }
        }

        private void EvalAgentForWorstValueLow(double result)
        {
            // Mirror of the high-side guard: a target at or below the worst low leaves no range.
            if (TargetValue <= WorstValueLow)
            {
                EvaluationValue = -1;
                AgentEvaluationDisplay = FormattedAgentResult;
                return;
            }

            // Example: target 80, worst low 20 and result 50 give (50-20)/(80-20)*100 = 50; a
            // result of 80 gives 100.
            EvaluationValue = (result - WorstValueLow) / (TargetValue - WorstValueLow) * 100;
            if (EvaluationDisplay == KPIEvaluationDisplay.Percentage)
            {
                AgentEvaluationDisplay = string.Format(CultureInfo.CurrentCulture, "{0:0.##}", evaluationValue) + "%";
            }
            else
            {
                AgentEvaluationDisplay = FormattedAgentResult;
            }
        }

        private void EvaluateKPIForAgent()
        {
            try
            {
                // Cleared first, so a parse failure leaves an empty display instead of a stale
                // score.
                AgentEvaluationDisplay = "";

                // An empty result, as set by the error paths, returns without touching the flags
                // or the image.
                if (string.IsNullOrEmpty(agentResult))
                {
                    return;
                }

                if (agentResult.Length == 0 || agentResult == "N/A")
                {
                    SetOK();
                    return;
                }

                // Parsed with the invariant culture, so "12.5" works; "12,5" or other text throws
                // FormatException and ends in SetOK.
                double result = double.Parse(agentResult, CultureInfo.InvariantCulture);

                // A negative threshold disables that bound, and errors are tested before warnings,
                // so a value past both counts as an error.
                if (ErrorLevelLow >= 0.0 && result < ErrorLevelLow || ErrorLevelHigh >= (double)0.0 && result > ErrorLevelHigh)
                {
                    SetError();
                }
                else if (WarningLevelLow >= 0.0 && result < WarningLevelLow || WarningLevelHigh >= (double)0.0 && result > WarningLevelHigh)
                {
                    SetWarning();
                }
                else
                {
                    SetOK();
                }

                // With both worst values set, the side is chosen by the result against the target:
                // 90 against target 80 is scored on the high side, 70 on the low side. With only
                // one set, that side is always used.
                if (WorstValueLow >= 0)
                {
                    if (WorstValueHigh >= 0)
                    {
                        if (result >= TargetValue)
                        {
                            EvalAgentForWorstValueHigh(result);
                        }
                        else
                        {
                            EvalAgentForWorstValueLow(result);
                        }
                    }
                    else
                    {
                        EvalAgentForWorstValueLow(result);
                    }
                }
                else
                {
                    if (WorstValueHigh >= 0)
                    {
                        EvalAgentForWorstValueHigh(result);
                    }
                    else
                    {
                        // With no worst value, the display switches to Result mode and shows the
                        // formatted value; EvaluationValue keeps its previous value.
                        EvaluationDisplay = KPIEvaluationDisplay.Result;
                        AgentEvaluationDisplay = FormattedAgentResult;
                    }
                }

                // Updated only after a successful parse; the empty and failure paths leave the
                // automation name as it was.
                AutomationPropertyName = Description + " = " + AgentEvaluationDisplay;
            }
            catch (FormatException)
            {
                SetOK();
            }
            catch (ArgumentNullException)
            {
                SetOK();
            }
            catch (OverflowException)
            {
                SetOK();
            }
        }

        #region Images and error handlers

        private void SetError()
        {
            ImageSource = ALERT_IMAGE;
            IsWarning = IsError = true;
        }

        private void SetWarning()
        {
            ImageSource = WARN_IMAGE;
            IsWarning = true;
            IsError = false;
        }

        private void SetOK()
        {
            ImageSource = EMPTY_IMAGE;
            IsWarning = IsError = false;
        }
        #endregion

        /// <summary>
        /// True if this KPI is calculated for the employee
        /// </summary>
        public bool IsAgentStatistic
        {
            get { return isAgentStatistic; }
            set
            {
                if (isAgentStatistic != value)
                {
                    isAgentStatistic = value;

                    // Turning the agent flag off clears the agent values. It reports a bad-type
                    // error when the group flag is also off or the ShowAgentGroups option is on.
                    if (isAgentStatistic == false)
                    {
                        FormattedAgentResult = "";
                        AgentResult = "";

                        if (isAgentGroupStatistic == false || StatisticsOptions.Default.ShowAgentGroups == true)
                        {
                            FillStatisticError(LanguageDictionary.Current.TranslateFormat("Statistics.KPIView.StatisticWithBadType.TextBlock", "Text", new object[] { StatName }));
                        }
                    }

                    OnPropertyChanged("IsAgentStatistic");
                }
            }
        }

        public bool IsAgentGroupStatistic
        {
            get { return isAgentGroupStatistic; }
            set
            {
                if (isAgentGroupStatistic != value)
                {
                    isAgentGroupStatistic = value;

                    if (isAgentGroupStatistic == false)
                    {
                        // With both flags off, the whole statistic is an error; with only groups
                        // off, just the group entries are blanked.
                        if (isAgentStatistic == false)
                        {
                            FillStatisticError(LanguageDictionary.Current.TranslateFormat("Statistics.KPIView.StatisticWithBadType.TextBlock", "Text", new object[] { StatName }));
                        }
                        else
                        {
                            FillAGErrorMessage("");
                        }
                    }

                    OnPropertyChanged("IsAgentGroupStatistic");
                }
            }
        }

        public string AgentEvaluationDisplay
        {
            get { return agentEvaluationDisplay; }
            set
            {
                if (agentEvaluationDisplay != value)
                {
                    agentEvaluationDisplay = value;
                    OnPropertyChanged("AgentEvaluationDisplay");
                    // Value mirrors AgentEvaluationDisplay, so its change is raised here as well
                    // to keep bindings to Value in step.
                    OnPropertyChanged("Value");
                }
            }
        }

        public string Value { get { return AgentEvaluationDisplay; } }

        public double EvaluationValue
        {
            get
            {
                return evaluationValue;
            }
            set
            {
                if (evaluationValue != value)
                {
                    evaluationValue = value;
                    OnPropertyChanged("EvaluationValue");
                }
            }
        }

        public Hashtable GroupResults
        {
            get
            {
                return groupResults;
            }
        }

        internal int Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;
                }
            }
        }

        public bool CalculationForAgentGroup
        {
            get { return calculationForAgentGroup; }
            set
            {
                if (calculationForAgentGroup != value)
                {
                    calculationForAgentGroup = value;
                    
                    // Turning this off blanks every group entry; this property raises no
                    // notification of its own.
                    if (calculationForAgentGroup == false)
                    {
                        FillAGErrorMessage("");
                    }
                }
            }
        }

        public Dictionary<int, Stat> AssociatedStatistics
        {
            get;
            set;
        }

        internal KPI()
        {
            // The dictionary exists from construction, so SetResult and FillStatisticError can
            // look up ids without a null check.
            AssociatedStatistics = new Dictionary<int,Stat>();
        }

        /// <summary>
        /// Replaces any previous table with one "N/A" entry per group name. Duplicate names
        /// collapse into one key, a change is raised for each group, and an empty list raises none.
        /// </summary>
        public void InitGroupResult(IList<CfgAgentGroup> agentGroupsForAgent)
        {
            groupResults = new Hashtable();
            foreach (CfgAgentGroup ag in agentGroupsForAgent)
            {
                groupResults[ag.GroupInfo.Name] = "N/A";
                OnPropertyChanged("GroupResults");
            }
        }

        public void SetResult(int statId, EventInfo eventInfo)
        {
            // Unknown ids and null entries are ignored.
            if (!AssociatedStatistics.ContainsKey(statId)) return;
            Stat stat = AssociatedStatistics[statId];

            if (stat != null)
            {
                if (stat.StatObjectType == StatisticObjectType.Agent)
                {
                    // The formatted text is set before the raw result because the AgentResult
                    // setter runs the evaluation, which copies FormattedAgentResult into the
                    // display.
                    FormattedAgentResult = stat.FormatStatisticValue(eventInfo);
                    AgentResult = eventInfo.StringValue;

                }
                else
                {
                    SetGroupResult(stat, eventInfo);
                }
            }            
        }

        /// <summary>
        /// Requires InitGroupResult to have run first, because groupResults is otherwise null.
        /// Results for group names not seeded there are dropped.
        /// </summary>
        public void SetGroupResult(Stat stat, EventInfo eventInfo)
        {
            if (groupResults.ContainsKey(stat.ObjectName))
            {
                groupResults[stat.ObjectName] = stat.FormatStatisticValue(eventInfo);
                OnPropertyChanged("GroupResults");
            }
        }

        private void FillAGErrorMessage(string errorMessage)
        {
            if (groupResults != null && groupResults.Count > 0)
            {
                IDictionaryEnumerator enumerator = groupResults.GetEnumerator();
                // The keys are copied first because assigning through the Hashtable indexer during
                // enumeration invalidates the enumerator.
                string[] keys = new string[groupResults.Count];
                int i = 0;
                while (enumerator.MoveNext())
                {
                    keys[i++] = (string)enumerator.Key;
                }
                foreach (string s in keys)
                {
                    groupResults[s] = errorMessage;
                }

                OnPropertyChanged("GroupResults");
            }
        }

        protected override void FillStatisticError(string errorMessage)
        {
            // Setting AgentResult to "" reruns the evaluation, which clears the display and
            // returns early; the group entries are blanked before the base handler records the
            // message.
            FormattedAgentResult = "";
            AgentResult = "";
            AgentEvaluationDisplay = "";
            FillAGErrorMessage("");
            base.FillStatisticError(errorMessage);
        }

        internal void FillStatisticError(int statId, string errorMessage)
        {
            if (!AssociatedStatistics.ContainsKey(statId)) return;
            Stat stat = AssociatedStatistics[statId];

            if (stat != null)
            {
                // Errors for a stat whose IsOpened is true are ignored.
                if (stat.IsOpened)
                {
                    return;
                }

                if (stat.StatObjectType == StatisticObjectType.Agent)
                {
                    // The message replaces the agent's display; EvaluationValue and the error and
                    // warning flags are left unchanged.
                    AgentEvaluationDisplay = errorMessage;

                    AutomationPropertyName = Description + " = " + errorMessage;
                }
                else
                {
                    FillAGErrorMessage(errorMessage);
                }
            }
        }
    }
}
