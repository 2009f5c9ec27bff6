using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Send automatic reply for Interaction Sms.
    /// This command executed on the inbound interaction.
    /// Previos steps:
    /// 1. InteracionSmsWorkflow.InitReplyParameters
    /// 2. InteracionSmsWorkflow.PageSmsReply
    ///     --> 
    /// 3. InteracionSmsParentToWorkbinWithCompletedStatus.
    /// 4. InteractionWorkitemSmsWorkflow.MonitorInteractionReady
    /// 5. (if InteractionState.Ready) InteractionWorkitemSmsWorkflow.NonStartedInteractionToCloseIt
    ///     --> InteractionWorkitemSmsWorkflow.MonitorChangedStatePerInteraction
    /// 6. (if workbin = -1) Close interaction
    ///    (if workbin > -1) InteractionWorkitemSmsWorkflow.InteractionToWorkbin    
    /// 
    /// According to the consolidated high level design the Sms message should be sent right after writing to the database and passing out from the routing point of view
    /// </summary>
    [ElementOfCommand(parameters =
        @"CommandParameter: Torravan.Enterprise.Model.Interaction.ISMSInteraction|
				OutboundQueue: System.String|
				Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
				Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
				CorrelatorData: System.String")]
    internal class InteractionSmsPageModeSilentSend : InteractionSmsCommand
    {
        /// <summary>
        /// Injected so the ReplySended context goes into the shared context store.
        /// </summary>
        private IContextManager contextManager;

        public InteractionSmsPageModeSilentSend(IUnityContainer container, IContextManager contextManager) 
            : base(container)
        {
            this.contextManager = contextManager;
        }

        /// <summary>
        /// Send automatic reply for Interaction Sms
        /// </summary>
        /// <param name="parameters">
        ///     CommandParameter: ISMSInteraction
        ///     OutboundQueue: String
        ///     Reason: KeyValueCollection
        ///     Extensions: KeyValueCollection
        ///     CorrelatorData: String
        /// </param>
        /// <param name="progressUpdater"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Sends the reply SMS silently. The ReplySended context tags the send event so the
            // monitor can tell it apart from other SMS events.
            _log.Info("InteractionSmsPageModeSilentSend");
            
            ISMSInteraction interaction = parameters.TryGetValue("CommandParameter") as ISMSInteraction;
            String correlatorData = parameters.TryGetValue("CorrelatorData") as String;

            // Add context for the reply sent event.
            correlatorData = contextManager.AddContext(
                correlatorData,
                "SilentWorkflowSmsContext",
                new SilentWorkflowSmsContext
                {
                    Command = CommandSmsContextCommand.ReplySended
                });

            // The send is asynchronous, and its result arrives as an event matched through the
            // correlator data. Only a synchronous exception is treated as failure here.
            try
            {
                // The queue, reason and extensions come straight from parameters. A missing entry
                // is passed as null.
                smsService.SendSms(
                    interaction,
                    parameters.TryGetValue("OutboundQueue") as string,
                    parameters.TryGetValue("Reason") as KeyValueCollection,
                    parameters.TryGetValue("Extensions") as KeyValueCollection,
                    false,
                    timeout,
                    correlatorData);
            }
            catch (Exception x)
            {
                _log.Error("InteractionSmsPageModeSilentSend SendSms, Exception", x);
                return true;
            }


            return false;
        }
    }
}
