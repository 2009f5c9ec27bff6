/*
 * Menu view contract whose only member receives an integer sort index.
 */
namespace Torravan.Desktop.Modules.Statistics.KPIs.Views
{
    public interface IGadgetMyStatisticsMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
