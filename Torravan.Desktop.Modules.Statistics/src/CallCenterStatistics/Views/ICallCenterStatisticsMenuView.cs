namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
    /// <summary>
    /// Main-view menu item that opens the call center statistics panel.
    /// </summary>
    public interface ICallCenterStatisticsMenuView
    {
    }
}
