/*
 * Turns a key/value list into an empty message object of the matching type, wrapped in a fresh
 * root unmarshal context. Resolve checks three keys in a fixed order. A known GSW_USER_EVENT value
 * picks an event class and returns at once. Otherwise a GSW_AGENT_REQ_TYPE value picks a request
 * class, and then the mere presence of GSW_ERROR swaps in an ErrorMessage.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;



namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    internal class OutboundDesktopResolver : IResolver
    {
        /// <summary>
        /// Nothing to set up: each Resolve call creates its own context, so the instance carries no
        /// state from one call to the next.
        /// </summary>
        public OutboundDesktopResolver()
        {
            
        }

        public UnmarshalContext Resolve(string key, KeyValueCollection kvlist)
        {
            // A new root context is built on every call, so an object chosen in one call cannot
            // carry over into another.
            UnmarshalContext context = UnmarshalContext.CreateRootContext();

            string userevent = kvlist.GetAsString("GSW_USER_EVENT");

            // Matching is exact and case-sensitive, as a C# string switch compares ordinally. For
            // example, "PreviewRecord" yields a PreviewRecord, while "previewrecord", a null value
            // or any unlisted name falls through with CurrentObject untouched.
            switch (userevent)
            {
                case "CampaignLoaded":
                    context.CurrentObject = new CampaignLoaded();
                    break;
                case "CampaignUnloaded":
                    context.CurrentObject = new CampaignUnloaded();
                    break;
                case "CampaignStarted":
                    context.CurrentObject = new CampaignStarted();
                    break;
                case "CampaignStopped":
                    context.CurrentObject = new CampaignStopped();
                    break;
                case "CampaignModeChanged":
                    context.CurrentObject = new CampaignModeChanged();
                    break;
                case "PreviewDialingModeStartAcknowledge":
                    context.CurrentObject = new PreviewDialingModeStartAcknowledge();
                    break;
                case "PreviewDialingModeOverAcknowledge":
                    context.CurrentObject = new PreviewDialingModeOverAcknowledge();
                    break;
                case "PreviewRecord":
                    context.CurrentObject = new PreviewRecord();
                    break;
                case "PreviewRecordEmpty":
                    context.CurrentObject = new PreviewRecordEmpty();
                    break;
                case "UpdateCallCompletionStatsAcknowledge":
                    context.CurrentObject = new UpdateCallCompletionStatsAcknowledge();
                    break;
                case "RecordProcessedAcknowledge":
                    context.CurrentObject = new RecordProcessedAcknowledge();
                    break;
                case "RecordRejectAcknowledge":
                    context.CurrentObject = new RecordRejectAcknowledge();
                    break;
                case "RecordCancelAcknowledge":
                    context.CurrentObject = new RecordCancelAcknowledge();
                    break;
                case "RecordRescheduleAcknowledge":
                    context.CurrentObject = new RecordRescheduleAcknowledge();
                    break;
                case "ScheduledRecordRescheduleAcknowledge":
                    context.CurrentObject = new ScheduledRecordRescheduleAcknowledge();
                    break;
                case "ScheduledCall":
                    context.CurrentObject = new ScheduledCall();
                    break;
                case "DoNotCallAcknowledge":
                    context.CurrentObject = new DoNotCallAcknowledge();
                    break;
                case "ChainedRecord":
                    context.CurrentObject = new ChainedRecord();
                    break;
                case "ChainedRecordsDataEnd":
                    context.CurrentObject = new ChainedRecordsDataEnd();
                    break;
                case "RecordCancel":
                    context.CurrentObject = new RecordCancel();
                    break;
                case "AddRecordAcknowledge":
                    context.CurrentObject = new AddRecordAcknowledge();
                    break;
                case "LogOutTime":
                    context.CurrentObject = new LogOutTime();
                    break;
                case "LogOutAcknowledge":
                    context.CurrentObject = new LogOutAcknowledge();
                    break;
                case "CampaignGroupAssigned":
                    context.CurrentObject = new CampaignGroupAssigned();
                    break;
            }

            // A recognised user event wins outright and neither GSW_AGENT_REQ_TYPE nor GSW_ERROR
            // is read. So a list carrying both GSW_USER_EVENT=CampaignStarted and a GSW_ERROR
            // entry still yields CampaignStarted.
            if (context.CurrentObject != null)
            {
                return context;
            }

            string requestType = kvlist.GetAsString("GSW_AGENT_REQ_TYPE");
            // Request names are examined only when no user event matched. This switch may also
            // leave CurrentObject unset, and the error check below runs either way.
            switch (requestType)
            {
                case "PreviewDialingModeStart":
                    context.CurrentObject = new PreviewDialingModeStart();
                    break;
                case "PreviewDialingModeOver":
                    context.CurrentObject = new PreviewDialingModeOver();
                    break;
                case "PreviewRecordRequest":
                    context.CurrentObject = new PreviewRecordRequest();
                    break;
                case "UpdateCallCompletionStats":
                    context.CurrentObject = new UpdateCallCompletionStats();
                    break;
                case "RecordProcessed":
                    context.CurrentObject = new RecordProcessed();
                    break;
                case "RecordReject":
                    context.CurrentObject = new RecordReject();
                    break;
                case "RequestRecordCancel":
                    context.CurrentObject = new RequestRecordCancel();
                    break;
                case "RecordReschedule":
                    context.CurrentObject = new RecordReschedule();
                    break;
                case "ScheduledRecordReschedule":
                    context.CurrentObject = new ScheduledRecordReschedule();
                    break;
                case "DoNotCall":
                    context.CurrentObject = new DoNotCall();
                    break;
                case "ChainedRecordRequest":
                    context.CurrentObject = new ChainedRecordRequest();
                    break;
                case "AddRecord":
                    context.CurrentObject = new AddRecord();
                    break;
                case "LogOut":
                    context.CurrentObject = new LogOut();
                    break;
            }

            // Only presence matters: any non-null value under GSW_ERROR replaces whatever the
            // request switch chose. For example, GSW_AGENT_REQ_TYPE=RecordReject together with
            // GSW_ERROR gives an ErrorMessage, not a RecordReject.
            object error = kvlist.Get("GSW_ERROR");
            if (error != null)
            {
                context.CurrentObject = new ErrorMessage();
            }

            // With no matching name and no GSW_ERROR entry, the context is returned without any
            // object assigned by this method.
            return context;
        }

    }
}
