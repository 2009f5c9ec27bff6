using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Statistics.KPIs.Views
{
    /// <summary>
    /// Interface for Model of 'MyStatisticsWindow'
    /// </summary>
    public interface IMyStatisticsPresenter
    {
        /// <summary>
        /// The KPIs bound to the main view; hiding a KPI changes what is displayed, not the
        /// configuration.
        /// </summary>
        ObservableCollection<KPI> KPIs
        {
            get;
        }

        IMyStatisticsView View
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();


        /// <summary>
        /// Clears the KPIs.
        /// </summary>
        void ClearKPIs();

        /// <summary>
        /// Updates the KPIs.
        /// </summary>
        void UpdateKPIs();

        /// <summary>
        /// Updates the agent group.
        /// </summary>
        /// <param name="agentGroupId">The agent group id.</param>
        /// <param name="addedAgents">The added agents.</param>
        /// <param name="deletedAgents">The deleted agents.</param>
        void UpdateAgentGroup(int agentGroupId, IList<int> addedAgents, IList<int> deletedAgents);

        /// <summary>
        /// Adds the agent group.
        /// </summary>
        /// <param name="confAgentGroup">The conf agent group.</param>
        void AddAgentGroup(CfgAgentGroup confAgentGroup);

        /// <summary>
        /// Deletes the agent group.
        /// </summary>
        /// <param name="agentGroupId">The agent group id.</param>
        void DeleteAgentGroup(int agentGroupId);

        /// <summary>
        /// Hides the KPI.
        /// </summary>
        /// <param name="kpi">The kpi.</param>
        void HideKPI(KPI kpi);

        /// <summary>
        /// Shows the KPI.
        /// </summary>
        /// <param name="kpi">The kpi.</param>
        void ShowKPI(KPI kpi);

        /// <summary>
        /// Shows all KPIs.
        /// </summary>
        void ShowAllKPIs();

        /// <summary>
        /// Shows the warning only.
        /// </summary>
        void ShowWarningOnly();
    }
}
