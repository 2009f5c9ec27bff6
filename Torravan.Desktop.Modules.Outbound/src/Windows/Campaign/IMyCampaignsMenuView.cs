namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
    /// <summary>
    /// My Campaigns entry of the workspace menu, placed by sort index.
    /// </summary>
    public interface IMyCampaignsMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
