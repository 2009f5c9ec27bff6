using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views
{
    /// <summary>
    /// Window that hosts the gadget; the presenter drives it through Model.
    /// </summary>
    public interface IGadgetStatisticsWindow : IView
    {
        IGadgetStatisticsPresenter Model
        {
            get;
            set;
        }

        /// <summary>
        /// Shows the statistics in scrolling way.
        /// </summary>
        void ApplyStoryboard();
    }
}
