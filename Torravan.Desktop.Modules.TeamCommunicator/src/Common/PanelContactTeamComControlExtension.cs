/*
 * Team communicator control extension that keeps the view manager it is given and adds no panel:
 * CreatePanelControl and RemovePanelControl report false, and RequestActions returns a new empty
 * list for any capacity, target and context.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.TeamCommunicator.Common
{
    public class PanelContactTeamComControlExtension : ITeamComControlExtension
    {
        private readonly IViewManager viewManager;

        public PanelContactTeamComControlExtension(IViewManager viewManager)
        {
            this.viewManager = viewManager;
        }

        public bool CreatePanelControl()
        {
            return false;
        }

        public bool RemovePanelControl()
        {
            return false;
        }

        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            return new List<RequestedAction>();
        }
    }

}
