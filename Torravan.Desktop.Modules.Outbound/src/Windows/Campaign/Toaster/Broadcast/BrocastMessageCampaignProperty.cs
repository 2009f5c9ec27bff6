/*
 * Holds property-name keys for campaign broadcast messages as string constants. Each constant's
 * value is the same text as its own name, so Id is "Id" and CampaignEvent is "CampaignEvent". Code
 * can therefore use a compile-checked constant wherever that name is expected as a string.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Toaster.Broadcast
{
    internal static class BrocastMessageCampaignProperty
    {
        public const string Id = "Id";
        public const string CampaignName = "CampaignName";
        public const string CampaignDeliveryMode = "CampaignDeliveryMode";
        public const string CampaignDialingMode = "CampaignDialingMode";
        public const string CampaignDescription = "CampaignDescription";
        public const string CampaignEvent = "CampaignEvent";
        public const string Sender = "Sender";
        public const string Priority = "Priority";
        public const string Subject = "Subject";
        public const string FewWords = "FewWords";
        public const string Body = "Body";
        public const string Topic = "Topic";
        public const string Date = "Date";
        public const string MessageType = "MessageType";
        public const string MessageTypeIcon = "MessageTypeIcon";
    };
}
