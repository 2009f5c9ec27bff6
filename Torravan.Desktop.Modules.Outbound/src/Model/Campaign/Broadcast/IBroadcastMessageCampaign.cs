using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast
{
    /// <summary>
    /// Broadcast message tied to a campaign. CampaignEvent holds the event as a string.
    /// </summary>
    public interface IBroadcastMessageCampaign : IBroadcastMessageSystem, IBroadcastMessage
    {
        /// <summary>
        /// Gets or sets the campaign.
        /// </summary>
        ICampaign Campaign { get; set; }

        /// <summary>
        /// Gets or sets the campaign event.
        /// </summary>
        string CampaignEvent { get; set; }
    }
}
