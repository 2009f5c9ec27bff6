/*
 * Stops every monitoring session recorded in the team lead configuration. For each monitored entry
 * it ends voice monitoring by DN and location DN, and chat monitoring by the entry's name. An
 * entry flagged for both media gets both calls. Returns false on success and on failure.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using System.Collections;
using System.Collections.ObjectModel;


namespace Torravan.Desktop.Modules.TeamLead
{
    internal class StopAllMonitoringCommand : TeamLeadCommand
    {
        public StopAllMonitoringCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override string Name
        {
            get
            {
                return "StopAllMonitoringCommand";
            }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            try
            {
                log.Info("StopAllMonitoringCommand");

                #region Stop monitoring
                // Resolves ITeamLeadService from the container into a local variable, which hides
                // the inherited field of the same name for the rest of the method.
                ITeamLeadService teamLeadService = container.Resolve<ITeamLeadService>();
                ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                // If the configuration or its list is null, the dereference or the foreach throws
                // inside the try and control ends in the catch.
                ObservableCollection<ITeamLeadObject> lstMonitoredObjList = teamLeadConfig.GetListObjectMonitored();
                
                foreach (ITeamLeadObject tlObj in lstMonitoredObjList)
                {
                    if(tlObj.IsMonitoredVoice)
                    {
                        // The interaction argument is null, so the voice session is identified
                        // only by the entry's DN and location DN.
                        teamLeadService.StopMonitoring(null, tlObj.MonitoredVoiceDN, tlObj.LocationMonitoredDN);
                    }
                    if(tlObj.IsMonitoredChat)
                    {
                        // Chat sessions are identified by the entry's name rather than by an
                        // interaction object.
                        teamLeadService.StopMonitoring(null, tlObj.Name);
                    }
                }
                
                #endregion
            }
            catch (Exception e)
            {
                // An exception ends the loop, so entries after the failing one are not stopped.
                log.ErrorFormat("StopMonitorCommand Exception {0}", e.Message);
                return false;
            }
            
            return false;
        }

    }
}
