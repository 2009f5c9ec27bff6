/*
 * Checks whether an email interaction can be moved to the draft email workbin by running the
 * "InteractionPossibleToMoveToWorkbin" chain with that workbin's id and option name. The answer is
 * written to parameters["Result"]. It is false, with Execute returning true, when the chain
 * explicitly answers false or anything throws. It is true, with Execute returning false, in every
 * other case, including when no such chain is registered.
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
    class IsOutboundEmailWorkbinDefinedCommand : MediaEmailCommand
    {
        public IsOutboundEmailWorkbinDefinedCommand(IUnityContainer container) : base(container) { }

        public override string Name
        {
            get { return "IsOutboundEmailWorkbinDefinedCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            try
            {
                log.Info("IsOutboundEmailWorkbinDefinedCommand");

                // The draft workbin is looked up before the chain is resolved, so an exception
                // from the options lookup also ends in Result false.
                string wbId = WorkbinsOptions.Default.GetDraftWorkbinId("email");
                string wbOptionName = WorkbinsOptions.Default.GetDraftWorkbinOptionName("email");

                ICommandManager commandManager = container.Resolve<ICommandManager>();
                IChainOfCommand isMoveToWorkbinPossibleChainOfCommand = commandManager.GetChainOfCommandByName("InteractionPossibleToMoveToWorkbin");
                if (isMoveToWorkbinPossibleChainOfCommand != null)
                {
                    // The chain receives a copy of the caller's parameters, so the added workbin
                    // keys stay out of the caller's dictionary.
                    Dictionary<string, object> argsForIsMoveToWorkbinPossibleChainOfCommand = new Dictionary<string, object>(parameters);
                    argsForIsMoveToWorkbinPossibleChainOfCommand["WorkbinId"] = wbId;
                    argsForIsMoveToWorkbinPossibleChainOfCommand["WorkbinOptionName"] = wbOptionName;

                    isMoveToWorkbinPossibleChainOfCommand.Execute(argsForIsMoveToWorkbinPossibleChainOfCommand);

                    // Only an explicit false means the move is not possible. A missing Result, or
                    // a value that is not a bool, falls through to true.
                    bool? resultArg = argsForIsMoveToWorkbinPossibleChainOfCommand.TryGetValue("Result") as bool?;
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
            catch (Exception e)
            {
                parameters["Result"] = false;
                log.ErrorFormat("IsOutboundEmailWorkbinDefinedCommand exception : {0}", e.ToString());
                return true;
            }
            // Reached when the chain allowed the move, gave no boolean answer, or is not
            // registered.
            parameters["Result"] = true;

            return false;
        }
    }
}
