/*
 * Declares the campaign broadcast toaster content view contract, exposing its
 * IToasterBroadcastMessageCampaignContentViewModel through a settable Model property.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Toaster.Broadcast
{
    public interface IToasterBroadcastMessageCampaignContentView : IView
    {
        IToasterBroadcastMessageCampaignContentViewModel Model { get; set; }
    }
} 
