using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views
{
    /// <summary>
    /// Interface for Model of 'MyStatisticsWindow'
    /// </summary>
    public interface IGadgetStatisticsPresenter
    {
        /// <summary>
        /// Keeps the window above other windows when true; it is stored with the other graphical
        /// data.
        /// </summary>
        bool GadgetStatisticsIsTopmost
        {
            get;
            set;
        }
        
        IGadgetStatisticsWindow View
        {
            get; 
            set;
        }

        /// <summary>
        /// Load the statistics recovered from the Statistics Module. 
        /// This function have to be implemented in this class as it contains the Database.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Initializes the possibles actions which the user can take on the DisplayedStatistic.
        /// </summary>
        void InitializePossibles();

        /// <summary>
        /// Releases all event handlers to avoid memory leaks.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Hides the statistics gadget.
        /// </summary>
        void HideStatisticsGadget();

        /// <summary>
        /// Shows the next stat. This is method is used when the KPI is displayed.
        /// </summary>
        void ShowNextStat();

        /// <summary>
        /// Shows the previous stat. This is method is used when the KPI is displayed.
        /// </summary>
        void ShowPreviousStat();

        /// <summary>
        /// Starts the scrolling of stats.
        /// </summary>
        void StartStatsScrolling();

        /// <summary>
        /// Stops the scrolling of stats.
        /// </summary>
        void StopStatsScrolling();

        /// <summary>
        /// Switch to the next KPI or Call Center Statistic which is in alert. This method is used when there is at least ONE KPI OR Call Center Statistic in alert. 
        /// </summary>
        void ShowAlertStats();

        /// <summary>
        /// Display the Call Center Statistics.
        /// </summary>
        void ShowCallCenterStats();

        /// <summary>
        /// Hides the Call Center Statistics.
        /// </summary>
        void HideCallCenterStats();

        /// <summary>
        /// Display the KPIs.
        /// </summary>
        void ShowKPIs();

        /// <summary>
        /// Hides the KPIs.
        /// </summary>
        void HideKPIs();


        /// <summary>
        /// Scroll down the tagged stat. This is method is used when the KPI is tagged and displayed.
        /// </summary>
        void ScrollDownTaggedStat();

        /// <summary>
        /// Scroll up the tagged stat. This is method is used when the KPI is tagged and displayed.
        /// </summary>
        void ScrollUpTaggedStat();

        /// <summary>
        /// Save StatisticsGadget position and topmost values, then the module can load these values next time when user loads this module.
        /// </summary>
        void SaveGraphicalData();

        /// <summary>
        /// Gets a bool indicating whether the stats are being showed in a scrolling way.
        /// </summary>
        bool IsStatsScrolling
        {
            get;
        }       

        /// <summary>
        /// Gets a bool indicating whether it is possible to display My Statistics OR Call Center Statistics. 
        /// </summary>
        bool IsItPossibleToScroll
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to display the next OR the previous tagged stat.
        /// </summary>
        bool IsItPossibleToScrollTaggedStat
        {
            get;
        }

        /// <summary>
        /// Gets the number of tagged stats.
        /// </summary>
        int NbTaggedStats
        {
            get;
        }

        /// <summary>
        /// Gets the number of stats that are in scrolling mode.
        /// </summary>
        int NbScrollingStats
        {
            get;
        }

        /// <summary>
        /// Gets the index of the first tagged statistic that is displayed. 
        /// </summary>
        int IndexStartTaggedStat
        {
            get;
        }

        /// <summary>
        /// Gets the index of the last tagged statistic that is displayed. 
        /// </summary>
        int IndexEndTaggedStat
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to display the KPIs. 
        /// </summary>
        bool IsItPossibleToShowKPIs
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to hide the KPIs. 
        /// </summary>
        bool IsItPossibleToHideKPIs
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to display the Call Center Statistics.
        /// </summary>
        bool IsItPossibleToShowCallCenterStats
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to hide the Call Center Statistics.
        /// </summary>
        bool IsItPossibleToHideCallCenterStats
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to display the Call Center Statistics in the main window. 
        /// </summary>
        bool IsItPossibleToShowCCStatsInMainWindow
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether it is possible to display the KPIs in the main window. 
        /// </summary>
        bool IsItPossibleToShowKPIsInMainWindow
        {
            get;
        }

        /// <summary>
        /// Gets the displayed statistic. 
        ///  Either a KPI or a Call Center Statistic can be displayed. 
        /// </summary>
        StatisticObject DisplayedStatistic
        {
            get;
        }

        /// <summary>
        /// Defines whether or not the DisplayedStatistic is a KPI. If set to FALSE, the DisplayedStatistic is a Call Center Statistic. 
        ///  Either a KPI or a Call Center Statistic can be displayed. 
        /// </summary>
        bool IsKPIDisplayed
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether the tagged stat region is visible.
        ///  The tagged stat region is visible when at least the tagged stat scrolling is possible (see IsItPossibleToScroll). 
        /// </summary>
        bool IsTaggedStatRegionVisible
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether the STAT server has started.
        ///  The STAT server has started when a result different from -1 is returned by any of the STAT server functions. 
        /// </summary>
        bool IsStatServerStarted
        {
            get;
        }

        /// <summary>
        /// Gets the displayed color of the background of the gadget window
        /// </summary>
        SolidColorBrush BackgroundColor
        {
            get;
        }

        /// <summary>
        /// Gets a bool indicating whether there is at least one statistic displayed in alert. The statistic can be either a KPI or a Call Center Statistic.
        ///  If this value is not true, the function ShowAlertStats has no effect.
        /// </summary>
        bool AreThereStatsInAlert
        {
            get;
        }

        /// <summary>
        /// Sets whether or not to show the statistics that are only in alert.
        ///  A KPI is in alert when it is at RED level or at YELLOW level. A Call Center Statistic is in alert when it is in Warning Mode.
        /// </summary>
        bool ShowAlertingStatsOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Set colors of the gadget window
        /// </summary>
        /// <param name="frameworkElement"></param>
        void SetColors(FrameworkElement frameworkElement);
    }
}
