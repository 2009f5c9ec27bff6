/*
 * Ends monitoring of one target. It finds the mode the target was monitored in, removes the target
 * from the team lead configuration's monitored list, and publishes a public alert naming the
 * agent, worded for either coaching or silent monitoring. The mode is read before the removal call
 * so that it comes from the entry being removed. Returns true only when the configuration resolves
 * to null, and false on every other path, including a null dictionary and exceptions.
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
using System.Collections.ObjectModel;


namespace Torravan.Desktop.Modules.TeamLead
{
    internal class StopMonitorCommand : TeamLeadCommand
    {
        public StopMonitorCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override string Name
        {
            get
            {
                return "StopMonitorCommand";
            }
        }

        #region Execute
        

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            
            try
            {
                log.Info("StopMonitorCommand");

                if (parameters == null)
                    return false;

                ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                var destination = parameters.TryGetValue("Destination") as string;
                var agentName = parameters.TryGetValue("AgentName") as string;
                // Same fallback as MonitorAllInteractionsCommand: an empty or missing AgentName is
                // replaced by the destination in the alert.
                if (String.IsNullOrEmpty(agentName))
                    agentName = destination;
                
                // This is resolved before the configuration null check, so it is fetched even on
                // the error path.
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();

                if (teamLeadConfig != null)
                {
                    ObservableCollection<ITeamLeadObject> lstAgtLst = teamLeadConfig.GetListObjectMonitored();
                    // Defaults to Mute, so a destination not found in the list produces the
                    // silent-monitoring alert.
                    SupervisionVisibility monitoringMode = SupervisionVisibility.Mute;
                    foreach (ITeamLeadObject tlObj in lstAgtLst)
                    {
                        // The match is an exact, case-sensitive Name comparison, and the first
                        // match wins. For example, an entry "5001" with mode Coach leads to the
                        // coaching end alert.
                        if (destination == tlObj.Name)
                        {
                            monitoringMode = tlObj.MonitoringStartMode;
                            break;
                        }
                    }
                    // The removal runs whether or not a matching entry was found, and the alert is
                    // published either way.
                    teamLeadConfig.RemoveToListObjectMonitored(destination, parameters.TryGetValue("nameType") as string);
                    // Coach gives the end-of-coaching alert. Mute or any other mode gives the
                    // end-of-silent-monitoring alert. Both pass agentName as the only parameter.
                    if (monitoringMode == SupervisionVisibility.Coach)
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Public)
                        {
                            Id = "TeamLead.Supervision.EndActiveCoaching",
                            Target = "Text",
                            Parameters = new object[] { agentName }
                        });
                    }
                    else
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Public)
                        {
                            Id = "TeamLead.Supervision.EndActiveSilentMonitoring",
                            Target = "Text",
                            Parameters = new object[] { agentName}
                        });
                    }
                    return false;
                }
                else
                {
                    // This is the only path that returns true.
                    log.Error("StopMonitorCommand error - TeamLeadConfig is null");
                    return true;
                }

                
            }
            catch (Exception ex)
            {
                // The exception is logged by message only, and false is returned as on the success
                // path.
                log.ErrorFormat("StopMonitorCommand Exception {0}", ex.Message);
                return false;
            }
        }

        #endregion
    }
}
