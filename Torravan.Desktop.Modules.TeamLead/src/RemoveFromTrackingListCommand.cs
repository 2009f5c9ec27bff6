/*
 * Removes one entry from the team lead configuration's monitored list, identified by the
 * "Destination" and "nameType" parameters. Unlike StopMonitorCommand, it publishes no alert. It
 * returns false on every path, including a null dictionary, a null configuration and an exception.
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


namespace Torravan.Desktop.Modules.TeamLead
{
    internal class RemoveFromTrackingListCommand : TeamLeadCommand
    {
        public RemoveFromTrackingListCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override string Name
        {
            get
            {
                return "RemoveFromTrackingListCommand";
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


                // Resolves the same named registration that MonitorAllInteractionsCommand uses to
                // add entries.
                ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");

                if (teamLeadConfig != null)
                {
                    // When either key is missing, null is passed in its place.
                    teamLeadConfig.RemoveToListObjectMonitored(
                         parameters.TryGetValue("Destination") as string, parameters.TryGetValue("nameType") as string);
                }

                return false;

            }
            catch (Exception ex)
            {
                // The exception is logged by its message only and is not rethrown.
                log.ErrorFormat("StopMonitorCommand Exception {0}", ex.Message);
                return false;
            }
        }

        #endregion
    }
}
