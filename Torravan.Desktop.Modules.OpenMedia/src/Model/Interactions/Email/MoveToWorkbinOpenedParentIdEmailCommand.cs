using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Core;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Chain-of-command step that moves an open inbound parent email to the in-progress email
    /// workbin before a reply is built.
    /// </summary>
    [ElementOfCommand(parameters = "ParentId: System.String")]
    class MoveToWorkbinOpenedParentIdEmailCommand : InteractionEmailCommand
    {
        public MoveToWorkbinOpenedParentIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns true to halt the chain of command,
        /// false to continue with the next item in the chain of command.
        /// </summary>
        /// <param name="progressUpdater">
        /// The Item allows you to report of progress of your command.
        /// Remember that when a command is executed Asynchronously a animated 
        /// wheel shows up in the interaction item to give visual feedback to the user that 
        /// indicates the progress being made.
        /// </param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("MoveToWorkbinOpenedParentIdEmailCommand");
            string isCreatedFromResendActionString = parameters.TryGetValue("IsCreatedFromResendAction") as string;
            // Lowercased before comparing, so "True" and "TRUE" also skip the move.
            if ((isCreatedFromResendActionString != null) && (isCreatedFromResendActionString.ToLower().Equals("true")))
            {
                log.DebugFormat("MoveToWorkbinOpenedParentIdEmailCommand: selected interaction is an email created from Resend Action : do not move parent in workbin!");
                // continue with next actions in the chain
                return false;
            }
            string parentEmailId = parameters.TryGetValue("ParentId") as string;
            // Unlike the draft check, a missing parent id halts the whole chain here.
            if (string.IsNullOrEmpty(parentEmailId))
            {
                log.Debug("MoveToWorkbinOpenedParentIdEmailCommand : parentEmailId in ParentId is null or empty ");
                // halt chain of commands
                return true;
            }
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            if (interactionManager != null)
            {
                IInteraction interaction = interactionManager.GetInteractionByEntrepriseId(parentEmailId);
                // A parent that is not open in the interaction manager has nothing to move, so the
                // chain continues.
                if (interaction == null)
                {
                    log.Warn("MoveToWorkbinOpenedParentIdEmailCommand parent not found in interactionManager... parent is not opened... no parent inbound email to move to workbin!");
                    // continue with next actions in the chain
                    return false;
                }
                else
                {
                    IInteractionInboundEmail parentEmail = interaction as IInteractionInboundEmail;
                    // Only inbound emails are moved; any other interaction type is left where it
                    // is.
                    if (parentEmail == null)
                    {
                        log.Warn("MoveToWorkbinOpenedParentIdEmailCommand... parent is not an IInteractionInboundEmail... do not move it to workbin!");
                        // continue with next actions in the chain
                        return false;
                    }

                    ICommandManager commandManager = container.Resolve<ICommandManager>();
                    if (commandManager != null)
                    {
                        IChainOfCommand chainOfCommandOptionsApply = commandManager.GetChainOfCommandByName("InteractionEmailMoveToWorkbin");
                        if (chainOfCommandOptionsApply != null)
                        {
                            //send the command for asynchronous execution
                            Utils.ExecuteAsynchronousCommand(chainOfCommandOptionsApply,
                                new Dictionary<string, object>()
                                    { 
                                        { "CommandParameter", parentEmail },
                                        { "WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email") },
                                        { "WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email") },
                                        { "BackgroundChainExecution", "true" }
                                    }
                                );
                        }
                    }
                }
            }
            // continue with next actions in the chain
            return false;
        }
    }
}
