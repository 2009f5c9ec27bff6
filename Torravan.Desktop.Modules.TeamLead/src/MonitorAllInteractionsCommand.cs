/*
 * Starts monitoring a target. It reads which media to watch and the monitoring mode from the
 * parameters, adds the target to the team lead configuration's monitored list, and then publishes
 * a public alert naming the agent and the media. Nothing happens when parameters is null, when the
 * "TeamLeadConfig" registration resolves to null, or when neither medium is requested. Every path
 * returns false, including the exception path.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Desktop.Modules.TeamLead.Model;
using System.Collections;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Tomers.WPF.Localization;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.TeamLead
{
    internal class MonitorAllInteractionsCommand : TeamLeadCommand
    {
        public MonitorAllInteractionsCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override string Name
        {
            get
            {
                return "MonitorAllInteractionsCommand";
            }
        }

        #region Execute


        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            
            try
            {
                log.Info("MonitorAllInteractionsCommand");

                if (parameters == null)
                    return false;


                // Uses the named "TeamLeadConfig" registration, which is also what the stop and
                // remove commands resolve to edit the monitored list.
                ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");

                if (teamLeadConfig != null)
                {
                    bool voiceMonitored = false;
                    bool chatMonitored = false;
                    string strVoiceMonitored = parameters.TryGetValue("VoiceMonitored") as string;
                    string strChatMonitored = parameters.TryGetValue("ChatMonitored") as string;
                    // Only the exact lowercase string "true" sets a flag. "True", a boxed boolean,
                    // or a missing key all count as false.
                    voiceMonitored = (strVoiceMonitored == "true");
                    chatMonitored = (strChatMonitored == "true");

                    string strMediaType = String.Empty;
                    // With neither medium requested, nothing is added to the list and no alert is
                    // sent.
                    if (chatMonitored == false && voiceMonitored == false)
                        return false;

                    // Picks the localized media label for the alert: voice and chat, or voice
                    // only, or otherwise chat only, which is reached only when chat is true.
                    if (voiceMonitored == true)
                    {
                        if (chatMonitored == true)
                            strMediaType = LanguageDictionary.Current.Translate<string>("TeamLead.Supervision.VoiceAndChatMonitoring", "Text");
                        else
                            strMediaType = LanguageDictionary.Current.Translate<string>("TeamLead.Supervision.VoiceMonitoring", "Text");
                    }
                    else
                        strMediaType = LanguageDictionary.Current.Translate<string>("TeamLead.Supervision.ChatMonitoring", "Text");

                    var destination = parameters.TryGetValue("Destination") as string;
                    string destinationDN = parameters.TryGetValue("DestinationDN") as string;
                    string locationDestinationDN = parameters.TryGetValue("LocationDestinationDN") as string;
                    string agentName = parameters.TryGetValue("AgentName") as string;
                    // The alert falls back to the destination when no display name is given. For
                    // example, AgentName "" with Destination "5001" shows "5001".
                    if (String.IsNullOrEmpty(agentName))
                        agentName = destination;

                    // A missing value, or one that is not a SupervisionVisibility, becomes null
                    // and defaults to Mute, so silent monitoring applies unless a mode is passed
                    // explicitly.
                    SupervisionVisibility? monitorMode = parameters.TryGetValue("MonitorMode") as SupervisionVisibility?;
                    if (monitorMode == null)
                        monitorMode = SupervisionVisibility.Mute;

                    // The list entry is added before any alert is built, so an exception here
                    // reaches the catch and no alert is published. Null destination, name type or
                    // DNs are passed through as they are.
                    teamLeadConfig.AddToListObjectMonitored(destination, parameters.TryGetValue("nameType") as string, 1, 0, voiceMonitored, destinationDN, locationDestinationDN, chatMonitored, monitorMode.Value);

                    #region Alerts
                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    
                    // Coach mode produces the active-coaching alert. Mute and any other mode
                    // produce the silent-monitoring alert. Both take the agent name and the media
                    // label as parameters.
                    if (monitorMode == SupervisionVisibility.Coach)
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Public)
                        {
                            Id = "TeamLead.Supervision.ActiveCoaching",
                            Target = "Text",
                            Parameters = new object[] { agentName, strMediaType }
                        });
                    }
                    else
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Public)
                        {
                            Id = "TeamLead.Supervision.ActiveSilentMonitoring",
                            Target = "Text",
                            Parameters = new object[] { agentName, strMediaType }
                        });
                    }

                    #endregion
                }

                return false;

            }
            catch (Exception ex)
            {
                // Only the exception's message is logged. The exception is not rethrown, and the
                // caller still gets false.
                log.ErrorFormat("MonitorAllInteractionsCommand Exception {0}", ex.Message);
                return false;
            }
        }

        #endregion
    }
}
