using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Toaster.Broadcast
{
    /// <summary>
    /// Item model for Toaster Campaigns Message
    /// </summary>
    public interface IToasterBroadcastMessageCampaignContentViewModel
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        IBroadcastMessageCampaign Message { get; set; }

        /// <summary>
        /// Gets or sets the img campaign event.
        /// </summary>
        /// <value>The img campaign event.</value>
        string ImgCampaignEvent { get; set; }

        /// <summary>
        /// Gets or sets the campaign event.
        /// </summary>
        /// <value>The campaign event.</value>
        string CampaignEvent { get; set; }

        /// <summary>
        /// Gets or sets the delivery mode.
        /// </summary>
        /// <value>The campaign delivery mode.</value>
        string CampaignDeliveryMode { get; set; }

        /// <summary>
        /// Gets or sets the campaign dialing mode.
        /// </summary>
        /// <value>The campaign dialing mode.</value>
        string CampaignDialingMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [get record enabled].
        /// </summary>
        /// <value><c>true</c> if [get record enabled]; otherwise, <c>false</c>.</value>
        bool GetRecordEnabled { get; set; }

        /// <summary>
        /// Gets the get preview record command.
        /// </summary>
        /// <value>The get preview record command.</value>
        IChainOfCommand GetPreviewRecordCommand { get; }

        /// <summary>
        /// Gets the color of the priority.
        /// </summary>
        /// <value>The color of the priority.</value>
        SolidColorBrush PriorityColor { get; }

        /// <summary>
        /// Gets the message priority.
        /// </summary>
        /// <value>The message priority.</value>
        string MessagePriority { get; }

        /// <summary>
        /// Gets the message type display name.
        /// </summary>
        /// <value>The message type display name.</value>
        string MessageTypeDisplayName { get; }
    }
}
