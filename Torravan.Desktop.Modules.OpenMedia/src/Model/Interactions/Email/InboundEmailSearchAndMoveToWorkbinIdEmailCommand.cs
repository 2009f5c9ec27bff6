/*
 * Moves an inbound email into the agent's in-progress email workbin by handing the work to the
 * InteractionManagementMoveToWorkbinById chain, with the agent's employee ID as the destination
 * parameter. Execute stops early when the move-on-reply option is off, when no email ID is given,
 * or when the source workbin ID and parameter already match the destination. Otherwise it copies
 * the incoming parameters, adds DestinationId and DestinationParameter, and runs the chain. It
 * then reports the outcome through the Result entry of the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Contact;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    [ElementOfCommandAttribute(parameters = @"CommandParameter: System.String")]
    internal class InboundEmailSearchAndMoveToWorkbinIdEmailCommand : InteractionEmailCommand
    {
        public InboundEmailSearchAndMoveToWorkbinIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override string Name
        {
            get
            {
                return "InboundEmailSearchAndMoveToWorkbinIdEmailCommand";
            }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // With the option off it returns false and leaves parameters["Result"] unset.
            if (!OpenMediaOptions.Default.EmailMoveInboundToInProgressWorkbinOnReply)
            {
                log.Debug("InboundEmailSearchAndMoveToWorkbinIdEmailCommand : EmailMoveInboundToInProgressWorkbinOnReply is false do not move inbound e-mail!");
                return false;
            }

            // A value that is not a string becomes null through the as-cast and is treated the
            // same as a missing ID.
            string inboundEmailId = parameters.TryGetValue("CommandParameter") as string;
            if (string.IsNullOrEmpty(inboundEmailId))
            {
                log.Error("InboundEmailSearchAndMoveToWorkbinIdEmailCommand : inboundEmailId in CommandParameter is null or empty ");
                return true;
            }

            string wbDestinationId = WorkbinsOptions.Default.GetInProgressWorkbinId("email");

            string wbDestinationParam = null;
            // Without an agent or a configuration person the destination parameter stays null, so
            // the already-in-place check below cannot match.
            if (Agent != null && Agent.ConfPerson != null)
            {
                wbDestinationParam = Agent.ConfPerson.EmployeeID;
            }

            // Either source value may be absent; a null here fails the comparison below and the
            // move is attempted.
            string wbFromParam = parameters.TryGetValue("WorkbinParameter") as string;

            string wbFromId = parameters.TryGetValue("WorkbinId") as string;

            // All four conditions must hold. For example, destination 'wbA'/'E123' with source
            // 'wbA'/'E123' skips the move, while source 'wbA'/'E999' goes ahead. An empty
            // destination never counts as a match.
            if (!string.IsNullOrEmpty(wbDestinationId) 
                && wbDestinationId == wbFromId
                && !string.IsNullOrEmpty(wbDestinationParam) 
                && wbDestinationParam == wbFromParam)
            {
                log.Debug("InboundEmailSearchAndMoveToWorkbinIdEmailCommand : inbound email is currently in the email in-progress workbin... nothing to do... keep it in place!"); 
                return false;
            }
            log.Debug("InboundEmailSearchAndMoveToWorkbinIdEmailCommand : wbFromId = " + wbFromId 
                      + ", wbFromParam = " + wbFromParam
                      + " move inbound email to wbDestinationId = " + wbDestinationId
                      + ", wbDestinationParam = " + wbDestinationParam);

            try
            {
                log.Debug("InboundEmailSearchAndMoveToWorkbinIdEmailCommand");

                var commandManager = container.Resolve<ICommandManager>();
                var command = commandManager.GetChainOfCommandByName("InteractionManagementMoveToWorkbinById");

                if (command != null)
                {
                    // The chain gets a copy, so its keys stay out of the caller's dictionary; only
                    // a false Result is carried back below.
                    var context = new Dictionary<string, object>(parameters);
                    context["DestinationId"] = wbDestinationId;
                    context["DestinationParameter"] = wbDestinationParam;
                    command.Execute(context);
                    // Only an explicit boolean false counts as failure; a missing or non-boolean
                    // Result falls through to the success path at the end.
                    if(context.TryGetValue("Result") is bool? 
                       && (bool?)context.TryGetValue("Result") == false)
                    {
                        parameters["Result"] = false;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from resolving or running the chain is reported like a chain
                // failure: Result false and a true return.
                parameters["Result"] = false;
                log.ErrorFormat("InboundEmailSearchAndMoveToWorkbinIdEmailCommand exception : {0}", ex.ToString());
                return true;
            }
            // Also reached when no chain of that name is registered, so a missing chain still
            // reports success.
            parameters["Result"] = true;
            return false;
        }
    }
}
