/*
 * Rejects an outbound record through the outbound service when a preview interaction ends with its
 * record flagged as rejected. Reject is skipped when an earlier step reported a reschedule outcome
 * or a reschedule timeout in the shared parameters. The record and chain come from
 * "OutboundRecord" and "OutboundChain", or else from the preview's chain record and its first
 * record. If the parameter is not a preview, reject is sent only when both keys are supplied. The
 * step returns false in every case except an exception.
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
    class RejectOutboundChainCommand : OutboundCommand
    {
        public RejectOutboundChainCommand(IUnityContainer container)
            : base(container) { }

        #region ICommand Members
        public override string Name
        {
            get { return "RejectOutboundChainCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("RejectOutboundChainCommand.Execute");
            try
            {                
                // A rescheduled record means the record was handled by rescheduling, so it is not
                // rejected.
                IRecord rescheduledRecord = null;
                if (parameters.ContainsKey("RescheduledRecord"))
                {

                    rescheduledRecord = parameters.TryGetValue("RescheduledRecord") as IRecord;
                }

                // Any stored bool, true or false, counts as a reschedule outcome, because only
                // null is tested below.
                bool? rescheduledRecordError = null;
                if (parameters.ContainsKey("RescheduledRecordError"))
                {
                   
                    rescheduledRecordError = parameters.TryGetValue("RescheduledRecordError") as bool?;
                }
                
                // Either result alone is enough to skip the reject.
                if (rescheduledRecord != null || rescheduledRecordError != null)
                {
                    log.Debug("RejectOutboundChainCommand : record rescheduled (or Rescheduled Error)... do not apply Reject...");
                    return false;
                }

                // A timed-out reschedule also skips the reject, because the record's state is
                // unknown.
                bool? rescheduledTimeout = parameters.TryGetValue("RescheduledRecordTimeout") as bool?;
                if (rescheduledTimeout != null && (bool)rescheduledTimeout)
                {
                    log.Debug("RejectOutboundChainCommand : record rescheduled action has timed out... do not apply Reject...");
                    return false;
                }
                
                IRecord record = parameters.TryGetValue("OutboundRecord") as IRecord;
                IChainRecord chainRecord = parameters.TryGetValue("OutboundChain") as IChainRecord;
                IInteractionPreview preview = parameters.TryGetValue("CommandParameter") as IInteractionPreview;

                // A preview whose record is not flagged rejected is left alone. A non-preview
                // parameter passes this check.
                if (preview != null && !preview.IsRecordRejected)
                {
                    return false;
                }

                // The fallback exists only for previews. It takes the preview's chain record and
                // the first item of its Records.
                if (chainRecord == null || record == null)
                {
                    if (preview != null)
                    {
                        chainRecord = preview.OutboundChainRecord;
                        if (chainRecord.Records != null && chainRecord.Records.Count > 0)
                        {
                            IEnumerator<IRecord> _enum = chainRecord.Records.GetEnumerator();
                            _enum.MoveNext();
                            record = _enum.Current;
                        }
                    }
                }

                // The outbound service is checked too. Reject is sent with the chain's Device and
                // the record.
                if (chainRecord != null && record != null && outboundService != null)
                {
                    outboundService.RejectRecord(chainRecord.Device, record, null, null);
                }
                else
                {
                    log.Debug("RejectOutboundChainCommand ... no outboundChain or no OutboundRecord or no OutboundService");
                }
                // The chain continues whether or not the reject was sent.
                return false;
            }
            catch (Exception exception)
            {
                log.Error("RejectOutboundChainCommand.Execute Exception.", exception);
                return true;
            }
        }
        #endregion
    }
}
