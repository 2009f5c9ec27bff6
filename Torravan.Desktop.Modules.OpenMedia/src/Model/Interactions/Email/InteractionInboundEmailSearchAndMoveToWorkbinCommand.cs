/*
 * Moves an email interaction to the agent's in-progress email workbin by running the
 * "InteractionEmailMoveToWorkbin" chain of command, and writes the outcome to
 * parameters["Result"]. An explicit false from the chain, or any exception, sets Result to false
 * and makes Execute return true. Otherwise Result is true and Execute returns false, which also
 * happens when no chain with that name is registered.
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
    class InteractionInboundEmailSearchAndMoveToWorkbinCommand : MediaEmailCommand
    {
        public InteractionInboundEmailSearchAndMoveToWorkbinCommand(IUnityContainer container) : base(container) { }

        public override string Name
        {
            get { return "InteractionInboundEmailSearchAndMoveToWorkbinCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            try
            {
                log.Debug("InteractionInboundEmailSearchAndMoveToWorkbinCommand");

                ICommandManager commandManager = container.Resolve<ICommandManager>();
                IChainOfCommand moveToWorkbinChainOfCommand = commandManager.GetChainOfCommandByName("InteractionEmailMoveToWorkbin");
                if (moveToWorkbinChainOfCommand != null)
                {
                    // The chain works on a copy of the caller's parameters, so the workbin keys
                    // set here never appear in the caller's dictionary, and the chain's own Result
                    // is read back from the copy.
                    Dictionary<string, object> argsForMoveToWorkbinChainOfCommand = new Dictionary<string, object>(parameters);
                    argsForMoveToWorkbinChainOfCommand["WorkbinId"] = WorkbinsOptions.Default.GetInProgressWorkbinId("email");
                    argsForMoveToWorkbinChainOfCommand["WorkbinOptionName"] = WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email");
                    // Only this in-progress variant asks the chain to run in the background; the
                    // draft variant omits the flag.
                    argsForMoveToWorkbinChainOfCommand["BackgroundChainExecution"] = "true";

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
                log.ErrorFormat("InteractionInboundEmailSearchAndMoveToWorkbinCommand exception : {0}", e.ToString());
                return true;
            }
            parameters["Result"] = true;

            return false;
        }
    }
}
