/*
 * Closes an SMS interaction whose join failed by leaving it through the open-media service.
 * Execute acts only when the interaction is online, not idle, and its join state is
 * NoConnectionEstablished. It first records a CloseInteraction context with state DestroyRequest
 * under the correlator data in the context manager, then calls LeaveInteraction with that
 * correlator data. It returns true whenever it acted or an exception was caught, and false when
 * the state check does not match.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Command exit an interaction JOIN ISSUE SMS (to client)
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    internal class InteractionSmsExitJoinIssue : InteractionSmsCommand
    {
        public InteractionSmsExitJoinIssue(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("InteractionSmsExitJoinIssue");

            // A missing CommandParameter leaves interactionSms null; the property reads in the
            // condition then throw, the catch logs it and the method returns true.
            var interactionSms = parameters.TryGetValue("CommandParameter") as IInteractionSms;
            try
            {
                if ((interactionSms.IsOnline) && (!interactionSms.IsIdle) && (interactionSms.StatusActionJoin == StateActionJoin.NoConnectionEstablished))
                {
                    string correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                    InteractionOpenMedia.CommandInteractionOpenMediaContext context = new InteractionOpenMedia.CommandInteractionOpenMediaContext
                                                                                          {
                                                                                              State = InteractionStateType.DestroyRequest,
                                                                                              Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
                                                                                          };
                    // The correlator data returned by AddContext replaces the value read from the
                    // parameters, and it is the value LeaveInteraction receives.
                    correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", context);

                    if (gr.IsDebugEnabled)
                    {
                        gr.DebugFormat("Request CloseInteraction Command {0} , correlatorData:{1}",
                             interactionSms,
                             correlatorData);
                    }
                    gr.InfoFormat("InteractionSmsExitJoinIssue calls LeaveInteraction {0}", interactionSms);
                    IEnvelope <IOpenMediaInteraction> interactionEvent = openMediaService.LeaveInteraction(
                        interactionSms.EntrepriseOpenMediaInteractionCurrent,
                        parameters.TryGetValue("Reason") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                        parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                        timeout,
                        correlatorData);

                   // A null envelope is logged and still reported with true.
                   if (interactionEvent == null)
                   {
                        gr.WarnFormat("LeaveInteraction failed, {0}", interactionSms);
                        return true;
                   }

                   ////////////////////////////////////////////////////////////////////////////
                   // 'ESDK MANAGE WARNING' step
                   if ((interactionEvent.Header != null) && (interactionEvent.Header.CurrentContext.msg != null))
                   {                     
                       // Both EventError and ErrorEvent count as failures. They return true just
                       // like success, so the outcome shows only in the log.
                       if ((interactionEvent.Header.CurrentContext.msg.Name == "EventError") || (interactionEvent.Header.CurrentContext.msg.Name == "ErrorEvent")) 
                       {  
                           gr.WarnFormat("LeaveInteraction returns an error,{0}", interactionSms);
                           return true;
                       } 
                   }
                   ////////////////////////////////////////////////////////////////////////////

                   return true;
                }
               
                // The interaction is not in the failed-join state, so nothing is sent and false is
                // returned.
                return false;
            }
            catch (System.Exception e)
            {
                gr.Error("InteractionSmsExitJoinIssue, Exception " + interactionSms, e);
                return true;
            } 
        }

    }
}
