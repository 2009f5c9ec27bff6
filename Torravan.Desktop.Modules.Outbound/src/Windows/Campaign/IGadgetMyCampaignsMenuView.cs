/*
 * Declares a view contract whose single member sets a sort index.
 */
namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
    
        public interface IGadgetMyCampaignsMenuView
        {            
            void SetSortIndex(int iSortIndex);
        }
}
