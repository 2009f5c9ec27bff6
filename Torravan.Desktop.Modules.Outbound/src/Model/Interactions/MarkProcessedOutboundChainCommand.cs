/*
 * Marks an interaction's outbound chain as processed through the outbound record view model kept
 * in the interaction's UserData. Earlier steps leave flags in the shared parameters dictionary,
 * and this step reads them in a fixed order: clean-up, "DoNotCall", the reschedule results, then
 * the reschedule timeout. Any one of them can end the step early with false. For a preview
 * interaction, marking only happens when a reschedule produced a record or an error value. A
 * failed mark is only logged. Only an exception returns true.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class MarkProcessedOutboundChainCommand : OutboundCommand
    {
        public MarkProcessedOutboundChainCommand(IUnityContainer container)
            : base(container) { }

        #region ICommand Members
        /// <summary>
        /// Returns the class name as a fixed string.
        /// </summary>
        public override string Name
        {
            get { return "MarkProcessedOutboundChainCommand"; }
        }



        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("MarkProcessedOutboundChainCommand.Execute");

            bool? interactionCleanUp = parameters.TryGetValue("InteractionCleanUp") as bool?;
            if (interactionCleanUp != null && ((bool)interactionCleanUp) == true)
            {
                log.Debug("MarkProcessedOutboundChainCommand : InteractionCleanUp set, so do nothing");
                return false;
            }

            // DoNotCallOutboundChainCommand sets "DoNotCall" in the same dictionary after marking
            // the record. When it is true, marking processed is skipped.
            bool? doNotCall = parameters.TryGetValue("DoNotCall") as bool?;
            if (doNotCall != null && ((bool)doNotCall) == true)
            {
                log.Debug("MarkProcessedOutboundChainCommand : DoNotCall = true... Do not call MarkProcessed");
                return false;
            }
            try
            {
                IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
                if (interaction == null || !interaction.HasOutboundChainRecord)
                {

                    return false;
                }

                // A key that holds something other than an IRecord yields null, the same as an
                // absent key.
                IRecord rescheduledRecord = null;
                if (parameters.ContainsKey("RescheduledRecord"))
                {       
                    rescheduledRecord = parameters.TryGetValue("RescheduledRecord") as IRecord;
                }

                // Only null is tested below. A stored bool counts as a reported reschedule outcome
                // whether it is true or false.
                bool? rescheduledRecordError = null;
                if (parameters.ContainsKey("RescheduledRecordError"))
                {
                    rescheduledRecordError = parameters.TryGetValue("RescheduledRecordError") as bool?;
                }

                // The same CommandParameter is read again as a preview. Example: a preview with
                // neither reschedule key returns false without marking. A non-preview interaction
                // always passes this check.
                IInteractionPreview preview = parameters.TryGetValue("CommandParameter") as IInteractionPreview;
                if (preview != null && rescheduledRecord == null && rescheduledRecordError == null)
                {
                    log.Debug("[.Outbound.] MarkProcessedOutboundChainCommand : InteractionPreview Not Rescheduled (Nor Reschedule Error)... Do not call MarkProcessed");
                    return false;
                }

                // The timeout check applies to previews and non-previews alike.
                bool? rescheduledTimeout = parameters.TryGetValue("RescheduledRecordTimeout") as bool?;
                if (rescheduledTimeout != null && (bool)rescheduledTimeout)
                {
                    log.Debug("[.Outbound.] MarkProcessedOutboundChainCommand : record rescheduled action has timed out... do not apply MarkProcessed...");
                    return false;
                }

                log.Debug("[.Outbound.] MarkProcessedOutboundChainCommand :Interaction Not Preview OR Preview And Rescheduled... call MarkProcessed");
                // The view model receives the interaction, both reschedule results and the
                // "ChainOfCommandName" entry. That entry is null when it is absent or is not a
                // string.
                IOutboundRecordViewModel outboundRecordViewModel = interaction.UserData.TryGetValue("OutboundRecordViewModel") as IOutboundRecordViewModel;
                if (outboundRecordViewModel != null)
                {
                    bool success = outboundRecordViewModel.MarkProcessedOutboundChain(interaction, rescheduledRecord, rescheduledRecordError, parameters.TryGetValue("ChainOfCommandName") as string);
                    // Success or failure is only logged, and the chain continues either way.
                    if (success)
                    {
                        log.Debug("MarkProcessedOutboundChain success");
                    }
                    else
                    {
                        log.Debug("MarkProcessedOutboundChain failed");
                    }
                }
                else
                {
                    log.Debug("MarkProcessedOutboundChainCommand ... no outboundRecordViewModel in UserData");
                }
                // Every path that gets past the early exits ends here with false, including the
                // case with no view model.
                return false;
            }
            catch (Exception exception)
            {
                // Exceptions raised in this block, including those from the view model call, are
                // logged and return true.
                log.Error("MarkProcessedOutboundChainCommand.Execute Exception.", exception);
                return true;
            }
        }
        #endregion
    }
}
