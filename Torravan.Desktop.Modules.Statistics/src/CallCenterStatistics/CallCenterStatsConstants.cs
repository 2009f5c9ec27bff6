/*
 * String keys that name the call center statistic gadget view and the action that hides a
 * statistic.
 */
namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics
{
    public abstract class CallCenterStatView
    {
        public const string GadgetView = "CallCenterStatisticGadgetView";
    }

    public abstract class ActionGenericStat
    {
        public const string HideStat = "HideStat";
    }
}
