/*
 * Turns an alert into a campaign broadcast message, but only when the alert's type string is
 * "BroadcastMessageCampaign" and the object really is an AlertCampaign; any other alert yields
 * null. The message object comes from the container and is filled from the alert's fields. It
 * takes the current agent's user name as its topic, a fixed immediate priority, and a sender label
 * looked up in the localization dictionary from a fixed key. A timestamp that cannot be parsed is
 * replaced by the local current time, so a message is still returned.
 */
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast
{
	class BroadcastManagerMessageCampaignExtension : IBroadcastManagerMessageExtension
    {
        private readonly IObjectContainer container;

        public BroadcastManagerMessageCampaignExtension(IObjectContainer container)
        {
            this.container = container;
        }

        #region Implementation of IBroadcastManagerMessageExtension

        public IBroadcastMessage CreateMessage(Alert alert)
        {
            // Both checks must pass: the type string alone is not enough, because the cast below
            // returns null for any other runtime type, and then null is returned.
            if (alert.Type == "BroadcastMessageCampaign")
            {
                var alertCampaign = alert as AlertCampaign;
                if (alertCampaign != null)
                {
                    return CreateBroadcastMessageCampaign(alertCampaign);
                }
            }
            return null;
        }

        #endregion

        private IBroadcastMessageCampaign CreateBroadcastMessageCampaign(AlertCampaign alertCampaign)
        {
            // The agent and the message are both resolved from the container on every call, so
            // each alert produces its own message instance.
            var agent = container.Resolve<IAgent>();
            
            IBroadcastMessageCampaign broadcastMessageCampaign = container.Resolve<IBroadcastMessageCampaign>();
            broadcastMessageCampaign.Campaign = alertCampaign.Campaign;
            broadcastMessageCampaign.CampaignEvent = alertCampaign.CampaignEvent;
            broadcastMessageCampaign.Subject = alertCampaign.Message;
            broadcastMessageCampaign.Priority = BroadcastMessagePriority.Immediate;
            try
            {
                // "G" is the general date/long time pattern of the current thread's culture, so a
                // timestamp written under a different culture can fail here and fall into the
                // catch.
                broadcastMessageCampaign.Date = DateTime.ParseExact(alertCampaign.TimeStamp, "G",
                                        System.Threading.Thread.CurrentThread.CurrentCulture);
                
            }
            catch (Exception e)
            {
                // Any parse failure, including a null timestamp, is only written to the console.
                // The date then falls back to local now instead of stopping message creation.
                Console.WriteLine("DateTime.ParseExact , Exception {0}", e);
                broadcastMessageCampaign.Date = DateTime.Now;
            }
            broadcastMessageCampaign.Topic = agent.UserName;
            broadcastMessageCampaign.MessageType = "Campaign";
            broadcastMessageCampaign.Body = "";

            broadcastMessageCampaign.SubjectKey = alertCampaign.Id;
            broadcastMessageCampaign.SubjectTarget = alertCampaign.Target;
            broadcastMessageCampaign.SubjectParameters = alertCampaign.Parameters;
            broadcastMessageCampaign.SenderKey = "Outbound.Campaign.BroadcastMessage.CampaignSender";
            broadcastMessageCampaign.SenderTarget = "Text";
            // This must run after SenderKey and SenderTarget are assigned, because it reads them
            // back from the message to build the translated sender text.
            broadcastMessageCampaign.Sender = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat(
                broadcastMessageCampaign.SenderKey, broadcastMessageCampaign.SenderTarget);

            return broadcastMessageCampaign;
        }
    }
}
