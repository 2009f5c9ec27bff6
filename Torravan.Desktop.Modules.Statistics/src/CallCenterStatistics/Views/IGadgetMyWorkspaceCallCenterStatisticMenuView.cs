/*
 * Menu view contract whose only member receives an integer sort index.
 */
namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
    public interface IGadgetMyWorkspaceCallCenterStatisticMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
