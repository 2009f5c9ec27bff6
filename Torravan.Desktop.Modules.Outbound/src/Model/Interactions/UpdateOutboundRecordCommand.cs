/*
 * Passes the outcome of a record reschedule to the outbound record view model kept in the
 * interaction's UserData, as one step of a command chain that shares the parameters dictionary.
 * The guards run in a fixed order: interaction cleanup, the "DoNotCall" flag set by
 * DoNotCallOutboundChainCommand, the presence of a reschedule record or error, then a reschedule
 * timeout; any of them ends the step with false. Only an exception inside the try block returns
 * true, because the guards before it lie outside the catch.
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
    /// <summary>
    /// Pushes a rescheduled record to the outbound record view model. It runs only when a
    /// reschedule happened or failed.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class UpdateOutboundRecordCommand : OutboundCommand
    {
        public UpdateOutboundRecordCommand(IUnityContainer container)
            : base(container) { }

        #region ICommand Members
        public override string Name
        {
            get { return "UpdateRecordCommand"; }
        }

       

        /// <summary>
        /// Example: parameters holding RescheduledRecord = r and no timeout, for an interaction
        /// with a chain record and a view model, lead to UpdateRecord(r) and a false return.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpdateOutboundRecordCommand.Execute");

            // Cleanup and do-not-call both take precedence over updating the record.
            bool? interactionCleanUp = parameters.TryGetValue("InteractionCleanUp") as bool?;
            if (interactionCleanUp != null && ((bool)interactionCleanUp) == true)
            {
                log.Debug("UpdateOutboundRecordCommand : InteractionCleanUp set, so do nothing");
                return false;
            }

            bool? doNotCall = parameters.TryGetValue("DoNotCall") as bool?;
            if (doNotCall != null && ((bool)doNotCall) == true)
            {
                log.Debug("UpdateOutboundRecordCommand : DoNotCall = true... Do not call Update");
                return false;
            }
            
            IRecord rescheduledRecord = null;
            if (parameters.ContainsKey("RescheduledRecord"))
            {

                // The as-cast turns a stored value that is not an IRecord into null, so it is
                // treated like an absent entry.
                rescheduledRecord = parameters.TryGetValue("RescheduledRecord") as IRecord;                
            }

            bool? rescheduledRecordError = null;
            if (parameters.ContainsKey("RescheduledRecordError"))
            {                
                // Only null is tested below, so a stored false still counts as a reschedule
                // outcome and lets the update go ahead.
                rescheduledRecordError = parameters.TryGetValue("RescheduledRecordError") as bool?;
            }

            // With no reschedule outcome at all, the record is finished by
            // MarkProcessedOutboundChainCommand instead.
            if (rescheduledRecord == null && rescheduledRecordError == null)
            {
                log.Debug("UpdateOutboundRecordCommand : no rescheduled record... do not apply UpdateRecord... it will be done through MarkProcessed!");
                return false;
            }

            // A timed-out reschedule leaves the record untouched.
            bool? rescheduledTimeout = parameters.TryGetValue("RescheduledRecordTimeout") as bool?;
            // Only a stored true stops here; false or a missing entry continues to the update.
            if (rescheduledTimeout != null && (bool)rescheduledTimeout)
            {
                log.Debug("UpdateOutboundRecordCommand : record rescheduled action has timed out... do not apply UpdateRecord...");
                return false;
            }
         
            try
            {
                IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
                // Interactions without an outbound chain record are skipped without error, and the
                // chain continues.
                if (interaction == null || !interaction.HasOutboundChainRecord)
                {

                    return false;
                }
                             
                // A null UserData throws here, and the catch turns that into a true return.
                IOutboundRecordViewModel outboundRecordViewModel = interaction.UserData.TryGetValue("OutboundRecordViewModel") as IOutboundRecordViewModel;
                if (outboundRecordViewModel != null)
                {
                    // When only the reschedule error flag is set, rescheduledRecord is null at
                    // this point and is passed on as null.
                    outboundRecordViewModel.UpdateRecord(rescheduledRecord);
                }
                else
                {
                    log.Debug("UpdateOutboundRecordCommand ... no outboundRecordViewModel in UserData");
                }
                // Returning false after the update, or after a missing view model, lets later
                // commands run.
                return false;
            }
            catch (Exception exception)
            {
                log.Error("UpdateOutboundRecordCommand.Execute Exception.", exception);
                // After logging, any failure inside the try returns true, the value the chain's
                // commands use to stop the rest of the chain.
                return true;
            }
        }
        #endregion
    }
}
