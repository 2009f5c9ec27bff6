/*
 * View contract for the KPI window, paired with IMyStatisticsPresenter through the read-write
 * Model property; it also takes on IMin's contract and raises property-change notifications. Its
 * members add and remove agent groups by name, add columns at run time from a name, a data-binding
 * path and a display name, and build and update the KPI context menu.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Statistics.KPIs.Views
{
    /// <summary>
    /// Interface for View of 'MyStatisticsWindow'
    /// </summary>
    public interface IMyStatisticsView : IMin, INotifyPropertyChanged
    {
        IMyStatisticsPresenter Model
        {
            get; 
            set;
        }

        void AddAgentGroup(string agentGroupName);

        void DeleteAgentGroup(string agentGroupName);

        void AddDinamycColumn(string columnName, string dataBinding, string columnDisplayName);

        void FillKPIContextMenu();

        void UpdateKPIContextMenu();

        void CheckKPIMenuItem(string kpiDescription, bool isChecked);

        void AddKPIMenuItem(KPI kpi);

        void RemoveKPIMenuItem(KPI kpi);

        void CalcMinSize();
    }
}
