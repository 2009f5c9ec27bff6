/*
 * Cancels an outbound campaign record through the outbound service, as one step of a command chain
 * that shares the parameters dictionary. Execute first backs off when an earlier step reported a
 * reschedule result or a reschedule timeout. It then takes the chain and record from the
 * "OutboundChain" and "OutboundRecord" entries or, for a preview, from the preview's own chain. It
 * returns false on every normal path, including after a successful cancel, and true only when an
 * exception is caught.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons.Collections;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Cancels the campaign record when a preview was cancelled, or when the record and chain are
    /// supplied directly.
    /// </summary>
    class CancelOutboundChainCommand : OutboundCommand
    {
        public CancelOutboundChainCommand(IUnityContainer container)
            : base(container) { }

        #region ICommand Members
        public override string Name
        {
            get { return "CancelOutboundChainCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("CancelOutboundChainCommand.Execute");
            try
            {
                IRecord rescheduledRecord = null;
                if (parameters.ContainsKey("RescheduledRecord"))
                {

                    rescheduledRecord = parameters.TryGetValue("RescheduledRecord") as IRecord;
                }

                bool? rescheduledRecordError = null;
                if (parameters.ContainsKey("RescheduledRecordError"))
                {

                    // Only null is tested below, so a stored false still counts as an outcome:
                    // RescheduledRecordError = false skips the cancel.
                    rescheduledRecordError = parameters.TryGetValue("RescheduledRecordError") as bool?;
                }

                // Any reschedule outcome, success or error, means the record was already handled,
                // so it is not cancelled.
                if (rescheduledRecord != null || rescheduledRecordError != null)
                {
                    log.Debug("CancelOutboundChainCommand : record rescheduled (or Rescheduled Error)... do not apply Cancel...");
                    return false;
                }

                bool? rescheduledTimeout = parameters.TryGetValue("RescheduledRecordTimeout") as bool?;
                // Only a stored true stops here; false, a missing entry or a value of another type
                // (which the as-cast turns into null) lets the cancel go ahead.
                if (rescheduledTimeout != null && (bool)rescheduledTimeout)
                {
                    log.Debug("CancelOutboundChainCommand : record rescheduled action has timed out... do not apply Cancel...");
                    return false;
                }
                
                // If either value is missing or of another type, the chain is taken from the
                // preview below, and the record too when that chain has records; without a preview
                // both stay as they are and the cancel is skipped.
                IRecord record = parameters.TryGetValue("OutboundRecord") as IRecord;
                IChainRecord chainRecord = parameters.TryGetValue("OutboundChain") as IChainRecord;
                IInteractionPreview preview = parameters.TryGetValue("CommandParameter") as IInteractionPreview;

                // For a preview, the record is cancelled only if the agent flagged it as
                // cancelled.
                if (preview != null && !preview.IsRecordCancelled)
                {
                    return false;
                }

                // Falls back to the first record of the preview's chain; a null chain throws into
                // the catch below.
                if (chainRecord == null || record == null)
                {
                    if (preview != null)
                    {
                        chainRecord = preview.OutboundChainRecord;
                        if (chainRecord.Records != null && chainRecord.Records.Count > 0)
                        {
                            // Count > 0 means MoveNext lands on an element, so Current is the
                            // first record; with three records in the chain only the first is
                            // cancelled. An empty Records leaves record unchanged.
                            IEnumerator<IRecord> _enum = chainRecord.Records.GetEnumerator();
                            _enum.MoveNext();
                            record = _enum.Current;
                        }
                    }
                }

                if (chainRecord != null && record != null && outboundService != null)
                {
                    // A missing chain, record or service is only logged.
                    outboundService.CancelRecord(chainRecord.Device, record, true, null, null);
                }
                else
                {
                    log.Debug("CancelOutboundChainCommand ... no outboundChain or no OutboundRecord or no OutboundService");
                }
                // Returning false after a cancel lets the later commands in the chain run.
                return false;
            }
            catch (Exception exception)
            {
                log.Error("CancelOutboundChainCommand.Execute Exception.", exception);
                // This is the only place that returns true, for example when a preview's
                // OutboundChainRecord is null.
                return true;
            }
        }
        #endregion
    }
}
