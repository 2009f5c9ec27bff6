/*
 * Presenter contract for a gadget view of one statistic: it is linked to its IGadgetSingleStatView
 * through the read-write View property, holds the StatisticObject shown, exposes settable tag and
 * untag flags, and offers Unload and SetColors.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat
{
    /// <summary>
    /// Interface for Model of 'MyStatisticsWindow'
    /// </summary>
    public interface IGadgetSingleStatPresenter
    {
        IGadgetSingleStatView View
        {
            get; 
            set;
        }
        
        StatisticObject ObjectStat
        {
            get;
            set;
        }

        void Unload();

        bool IsItPossibleToTagStat
        {
            get;
            set; 
        }

        bool IsItPossibleToUntagStat
        {
            get;
            set; 
        }

        void SetColors(FrameworkElement frameworkElement);
    }
}
