using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
    /// <summary>
    /// Interface for View of 'MyCallCenterStatistics'
    /// </summary>
    public interface IMyCallCenterStatisticsView : IMin, INotifyPropertyChanged
    {
        IMyCallCenterStatisticsPresenter Model
        {
            get; 
            set;
        }

        /// <summary>
        /// Fills the statistic context menu.
        /// </summary>
        void FillStatisticContextMenu();

        /// <summary>
        /// Updates the statistic context menu.
        /// </summary>
        void UpdateStatisticContextMenu();

        /// <summary>
        /// Checks the statistic menu item.
        /// </summary>
        /// <param name="statisticDescription">The statistic description.</param>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        void CheckStatisticMenuItem(string statisticDescription, bool isChecked);

        /// <summary>
        /// Adds the statistic menu item.
        /// </summary>
        /// <param name="objStat">The objStat.</param>
        void AddStatisticMenuItem(CallCenterStatistic objStat);

        /// <summary>
        /// Removes the statistic menu item.
        /// </summary>
        /// <param name="objStat">The objStat.</param>
        void RemoveStatisticMenuItem(CallCenterStatistic objStat);

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Saves the graphical information.
        /// </summary>
        void SaveGraphicalInformation();

        /// <summary>
        /// Calculates the MIN size.
        /// </summary>
        void CalcMinSize();

    }
}
