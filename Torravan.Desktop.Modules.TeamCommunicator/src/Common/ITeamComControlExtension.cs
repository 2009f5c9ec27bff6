/*
 * Contract for an extension that creates or removes a panel control and returns the actions
 * requested for a capacity, target and context.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.TeamCommunicator.Common
{
    public interface ITeamComControlExtension
    { 
        bool CreatePanelControl();

        bool RemovePanelControl();

        IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context);
    }
}
