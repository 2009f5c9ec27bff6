using System;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast
{
    /// <summary>
    /// Message class for Broadcast
    /// </summary>
    class BroadcastMessageCampaign : BroadcastMessageSystem, IBroadcastMessageCampaign
    {
        /// <summary>
        /// Campaign
        /// </summary>
        public ICampaign Campaign { get; set; }

        /// <summary>
        /// Event type
        /// </summary>
        public string CampaignEvent { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        public override string Type
        {
            // Must match AlertCampaign.Type so both campaign message kinds share one type
            // identifier.
            get { return "BroadcastMessageCampaign"; }
        }

        /// <summary>
        /// Creation of composite UI
        /// </summary>
        public override bool CreateBreadcastMessageItem
        {
            // False, so campaign broadcasts carry data only and no broadcast message UI item is
            // created for them.
            get { return false; }
        }

    } // class BroadcastMessageCampaign
}
