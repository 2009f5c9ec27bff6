/*
 * View contract for one gadget statistic, linked back to its presenter through Model and redrawn
 * by Refresh.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat
{
    public interface IGadgetSingleStatView : IView
    {
        IGadgetSingleStatPresenter Model
        {
            get;
            set;
        }
        
        void Refresh();
    }
}
