/*
 * String keys that name the gadget single-stat view and the tag and untag statistic actions.
 */
namespace Torravan.Desktop.Modules.Statistics.Gadget
{
    public abstract class GadgetSingleStatisticEvents
    {
        public const string GadgetView = "GadgetView";
    }

    public abstract class ActionGenericStat
    {
        public const string UntagStat = "UntagStat";
        public const string TagStat = "TagStat";
    }
}
