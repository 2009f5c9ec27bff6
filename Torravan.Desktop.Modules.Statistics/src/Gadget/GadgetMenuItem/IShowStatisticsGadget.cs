/*
 * Internal contract whose only member receives an integer sort index.
 */
namespace Torravan.Desktop.Modules.Statistics.Gadget.GadgetMenuItem
{
    internal interface IShowStatisticsGadget
    {
        void SetSortIndex(int iSortIndex);
    }
}
