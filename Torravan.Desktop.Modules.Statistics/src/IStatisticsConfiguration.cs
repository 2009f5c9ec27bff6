using System.Collections.Generic;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Statistics
{    
    /// <summary>
    /// This interface is a common reference to read/write the Statistics Configuration.
    /// </summary>
    internal interface IStatisticsConfiguration
    {
        /// <summary>
        /// Contains all the KPIs that are displayed on the view called My Statistic.
        /// </summary>
        List<KPI> KPIsInMainView
        {
            // The main-view list and the gadget list are separate, so the same KPI can appear in
            // one view and not in the other.
            get;
        }

        /// <summary>
        /// Contains all the KPIs that are displayed on the gadget MyStatisticsWindow.
        /// </summary>
        List<KPI> KPIsInGadgetView
        {
            get;
        }

        /// <summary>
        /// Contains all the [displayed] Statistics that are displayed on the view called MyCallCenterStatistics.
        /// </summary>
        List<CallCenterStatistic> CCStatsInMainView
        {
            get;
        }

        /// <summary>
        /// Contains all the [displayed] statistics that are displayed on the gadget MyStatisticsWindow. 
        /// </summary>
        List<CallCenterStatistic> CCStatsInGadgetView
        {
            get;
        }

        /// <summary>
        /// Contains the CfgAgentGroup objects in which the agent to whom this Module is attached belongs. 
        /// </summary>
        List<CfgAgentGroup> AgentGroupsForAgent
        {
            // Only groups that contain the agent this module is attached to.
            get;
        }

        /// <summary>
        /// Gets a specific KPI following its STATID.
        /// </summary>
        /// <param name="statId">The STATID of the KPI to be retreived.</param>
        /// <returns>The KPI corresponding to the STATID</returns>
        KPI GetKPIForStatId(int statId);

        /// <summary>
        /// Gets a specific CallCenterStatistic following its STATID.
        /// </summary>
        /// <param name="statId">The STATID of the CallCenterStatistic to be retreived.</param>
        /// <returns>The CallCenterStatistic corresponding to the STATID</returns>
        CallCenterStatistic GetCCStatForStatId(int statId);

        /// <summary>
        /// Calls the function to ask for the values of the KPIs that are defined in the PANEL and PRIMARY VIEW. 
        /// </summary>
        void UpdateKPIStatistics();

        /// <summary>
        /// Calls the function to ask for the values of the KPIs that are defined in the PANEL and PRIMARY VIEW. This function must be used when the KPI list has changed.
        /// </summary>
        void ReloadKPIStatistics();

        /// <summary>
        /// Calls the function to ask for the values of the Call Center Statistics that are defined in the PANEL and PRIMARY VIEW. 
        /// </summary>
        void UpdateCallCenterStatistics();

        /// <summary>
        /// Calls the function to ask for the values of the Call Center Statistics that are defined in the PANEL and PRIMARY VIEW. This function must be used when the Call Center Statistic list has changed.
        /// </summary>
        void ReloadCallCenterStatistics();

        /// <summary>
        /// Calls the function to ask for the values of the KPIs and Call Center Statistics that are defined in the PANEL and GADGET VIEW.
        /// </summary>
        void UpdateGadgetStatistics();
    }
}
