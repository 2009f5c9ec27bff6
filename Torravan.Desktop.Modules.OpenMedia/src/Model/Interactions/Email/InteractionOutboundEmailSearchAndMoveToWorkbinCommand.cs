/*
 * Moves an email interaction to the agent's draft email workbin through the
 * "InteractionEmailMoveToWorkbin" chain of command, and writes the outcome to
 * parameters["Result"]. An explicit false from the chain, or any exception, sets Result to false
 * and makes Execute return true. Otherwise, including when the chain is not registered, Result is
 * true and Execute returns false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;



namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Expected Parameters:
    /// - CommandParameter : IInteractionEmail
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionEmail")]
    class InteractionOutboundEmailSearchAndMoveToWorkbinCommand : MediaEmailCommand
    {
        public InteractionOutboundEmailSearchAndMoveToWorkbinCommand(IUnityContainer container) : base(container) { }

        public override string Name
        {
            get { return "InteractionOutboundEmailSearchAndMoveToWorkbinCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            try
            {
                log.Debug("InteractionOutboundEmailSearchAndMoveToWorkbinCommand");

                ICommandManager commandManager = container.Resolve<ICommandManager>();
                IChainOfCommand moveToWorkbinChainOfCommand = commandManager.GetChainOfCommandByName("InteractionEmailMoveToWorkbin");
                if (moveToWorkbinChainOfCommand != null)
                {
                    // A copy of the caller's parameters carries the draft workbin id and option
                    // name, so the caller's dictionary gains only the final Result.
                    Dictionary<string, object> argsForMoveToWorkbinChainOfCommand = new Dictionary<string, object>(parameters);
                    argsForMoveToWorkbinChainOfCommand["WorkbinId"] = WorkbinsOptions.Default.GetDraftWorkbinId("email");
                    argsForMoveToWorkbinChainOfCommand["WorkbinOptionName"] = WorkbinsOptions.Default.GetDraftWorkbinOptionName("email");

                    moveToWorkbinChainOfCommand.Execute(argsForMoveToWorkbinChainOfCommand);

                    // Only an explicit false counts as failure. A missing Result, or a value that
                    // is not a bool, is treated as success.
                    bool? resultArg = argsForMoveToWorkbinChainOfCommand.TryGetValue("Result") as bool?;
                    if (resultArg != null)
                    {
                        if (resultArg == false)
                        {
                            parameters["Result"] = false;
                            return true;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                parameters["Result"] = false;
                log.ErrorFormat("InteractionOutboundEmailSearchAndMoveToWorkbinCommand exception : {0}", e.ToString());
                return true;
            }

            parameters["Result"] = true;
            return false;
        }
    }
}
