/*
 * Answers whether an employee can be monitored: the ID in "CommandParameter" goes to the team lead
 * service, and the answer is written back into the same dictionary under "IsItPossibleToMonitor"
 * as an output value.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.TeamLead.Model;


namespace Torravan.Desktop.Modules.TeamLead
{
    [ElementOfCommand(parameters = "CommandParameter: System.String (employeeID)|\r\n\t\t\tIsItPossibleToMonitor:System.Boolean, output parameter")]
    internal class IsItPossibleToMonitorCommand : TeamLeadCommand
    {
        public IsItPossibleToMonitorCommand(IUnityContainer container, ITeamLeadService teamLeadService) : base(container, teamLeadService)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("IsItPossibleToMonitorCommand");

            string id = parameters.TryGetValue("CommandParameter") as string;

            // Callers read the answer from this entry after Execute returns, since the return
            // value is always false.
            parameters["IsItPossibleToMonitor"] = teamLeadService.IsItPossibleToMonitor(id);

            return false;
        }
    }
}
