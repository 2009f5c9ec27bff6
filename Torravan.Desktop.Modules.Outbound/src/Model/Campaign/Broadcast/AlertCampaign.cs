using System;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast
{
    /// <summary>
    /// The alert class for campaign events
    /// </summary>
    public class AlertCampaign : Alert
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
        /// Alert type identifier string
        /// </summary>
        public override string Type
        {
            // Shares its type string with BroadcastMessageCampaign, so alerts and broadcast
            // messages for campaigns are keyed the same way.
            get { return "BroadcastMessageCampaign"; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="section">Section the alert belongs to</param>
        /// <param name="campaign">The campaign</param>
        /// <param name="campaignEvent">Event type</param>
        public AlertCampaign(string section, ICampaign campaign, string campaignEvent)
        {
            Section = section;
            // Campaign alerts are always raised at Information severity; Section decides where
            // they appear.
            Severity = SeverityType.Information;
            Campaign  = campaign;
            CampaignEvent = campaignEvent;
        }

    } // class AlertCampaign

}
