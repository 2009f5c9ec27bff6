/*
 * Menu view contract with a single member that receives an integer sort index.
 */
namespace Torravan.Desktop.Modules.Statistics.KPIs.Views
{
    public interface IMyStatisticsMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
