using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
    /// <summary>
    /// Interface for Model of 'MyStatisticsWindow'
    /// </summary>
    public interface IMyCallCenterStatisticsPresenter
    {
        /// <summary>
        /// Gets the collection of Statistic Objects.
        /// </summary>
        /// <value>The Statistic Objects.</value>
        ObservableCollection<CallCenterStatistic> ObjectStatistics
        {
            get;
        }

        IMyCallCenterStatisticsView View
        {
            get;
            set;
        }

        /// <summary>
        /// Clears the object statistics.
        /// </summary>
        void ClearObjectStatistics();

        /// <summary>
        /// Updates the object statistics.
        /// </summary>
        /// <param name="isStatisticIdsChanged">if set to <c>true</c> [is statistic ids changed].</param>
        void UpdateObjectStatistics(bool isStatisticIdsChanged);

        /// <summary>
        /// Hides the statistic.
        /// </summary>
        /// <param name="objStat">The objStat.</param>
        void HideStatistic(CallCenterStatistic objStat);

        /// <summary>
        /// Shows the statistic.
        /// </summary>
        /// <param name="objStat">The objStat.</param>
        void ShowStatistic(CallCenterStatistic objStat);

        /// <summary>
        /// Shows all statistics.
        /// </summary>
        void ShowAllStatistics();

        /// <summary>
        /// Shows the warning only.
        /// </summary>
        void ShowWarningOnly();
    }
}
