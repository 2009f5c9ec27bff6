/*
 * Opens the team communicator popup that matches the ActionTarget parameter. Execute hands the
 * whole parameter dictionary to one of the manager's popup methods, logs any exception instead of
 * throwing it, and returns false in every case.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    [ElementOfCommand(parameters = "ActionTarget: Torravan.Desktop.Modules.Windows.Interactions.ActionTarget")]
    class OpenTeamCommunicatorInteraction : TCCommand
    {
        private readonly ITeamCommunicatorManager teamCommunicatorManager;
                
        public OpenTeamCommunicatorInteraction(IUnityContainer container, ITeamCommunicatorManager teamCommunicatorManager, IAgent agent)
            : base(container, agent)
        {
            this.teamCommunicatorManager = teamCommunicatorManager;
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            try
            {
                log.Info("OpenTeamCommunicatorInteraction");

                if (parameters != null)
                {
                    // The cast unboxes the stored value. If that value is null or not an
                    // ActionTarget, the cast throws, the catch logs it and no popup opens.
                    var actionTarget = (ActionTarget)parameters.TryGetValue("ActionTarget");
                    if (actionTarget == ActionTarget.Email)
                    {
                         teamCommunicatorManager.OpenPopupForEmailAddressSelection(parameters);
                    }
                    else if ((actionTarget == ActionTarget.Workbin) || (actionTarget == ActionTarget.Case))
	                {
                        teamCommunicatorManager.OpenPopupForActionFromWorkbin(parameters );
                    }
                    else if (actionTarget == ActionTarget.Interactions)
	                {
                        teamCommunicatorManager.OpenPopupForInteractionSearch(parameters );
                    }
                    else
                    {
                        // Any other target falls back to the general popup, with a null second
                        // argument.
                        teamCommunicatorManager.OpenPopup(parameters, null);
                    }
                }
                else
                {
                    // With no parameters, the general popup is opened and given a null dictionary.
                    teamCommunicatorManager.OpenPopup(parameters, null);
                }
            }
            catch (Exception dirEx)
            {
                // Only the message is logged, and the caller gets false whether or not a popup
                // opened.
                log.ErrorFormat("OpenTeamCommunicatorInteraction Exception {0}", dirEx.Message);
            }
            return false;
        }
    }
}
