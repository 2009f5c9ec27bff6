/*
 * Turns outbound desktop protocol messages into KeyValueCollections. Marshal(object) tests the
 * runtime type and hands off to one typed overload per message, which writes a name key and then
 * each non-null property under its GSW_ key. Events carry their class name under GSW_USER_EVENT
 * and requests carry it under GSW_AGENT_REQ_TYPE, and Create turns that same name back into an
 * empty instance of the matching class. FillActions registers one action per key on the inherited
 * actions collection, in the order each overload writes its keys, plus a default action for
 * exactly those messages whose overload merges OtherFields. Adding a message means updating the
 * registrations, the dispatch chain, a new overload and the Create switch together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Collections.Binding;
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// Contains a factory mechanism for marshalling conversion between every single
    /// event and request of a protocol and the presentation
    /// object returned by a marshalling operation.
    /// </summary>
    public class OutboundDesktopFactory : AbstractBindingFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutboundDesktopFactory"/> class.
        /// </summary>
        public OutboundDesktopFactory()
            : base(new OutboundDesktopResolver())
        {
        }

        /// <summary>
        /// Provides the actions to process outbound events and requests.
        /// </summary>
        protected override void FillActions()
        {

            // Registrations are grouped by message, each group listing one action per key that
            // message carries. Groups that end with AddDefaultAction also supply a fallback action
            // for keys not listed.
            actions.Add("GSW_ERROR_NUMBER", new ErrorMessageGSW_ERROR_NUMBERAction());
            // ErrorMessage's group starts with GSW_ERROR_NUMBER rather than a name key. This
            // matches its overload, which writes no GSW_USER_EVENT and puts the error number ahead
            // of the error text.
            actions.Add("GSW_ERROR", new ErrorMessageGSW_ERRORAction());
            // Default actions are registered for exactly the messages whose Marshal overload
            // merges OtherFields: ErrorMessage, PreviewDialingModeStartAcknowledge,
            // PreviewDialingModeOverAcknowledge, PreviewRecord,
            // UpdateCallCompletionStatsAcknowledge, RecordProcessedAcknowledge,
            // RecordRejectAcknowledge, RecordCancelAcknowledge, both reschedule acknowledges,
            // ScheduledCall, DoNotCallAcknowledge, ChainedRecord, AddRecordAcknowledge,
            // LogOutAcknowledge, UpdateCallCompletionStats, RecordProcessed and AddRecord. If an
            // overload gains or drops OtherFields, add or remove the matching AddDefaultAction
            // here so the two stay in step.
            actions.AddDefaultAction(new ErrorMessageDefaultAction());
            // The six campaign events share one core key set. CampaignLoaded, CampaignUnloaded and
            // CampaignGroupAssigned differ from Started, Stopped and ModeChanged only in lacking
            // GSW_CAMPAIGN_MODE. None of the six registers a default action, and none of their
            // overloads merges OtherFields.
            actions.Add("GSW_USER_EVENT", new CampaignLoadedGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new CampaignLoadedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new CampaignLoadedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CAMPAIGN_DESCRIPTION", new CampaignLoadedGSW_CAMPAIGN_DESCRIPTIONAction());
            actions.Add("GSW_CAMPAIGN_GROUP_NAME", new CampaignLoadedGSW_CAMPAIGN_GROUP_NAMEAction());
            actions.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", new CampaignLoadedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction());
            // From here on, the same key strings recur in group after group, each time paired with
            // another message's action class. The groups follow the same message order as the
            // Marshal dispatch chain and the Create switch.
            actions.Add("GSW_USER_EVENT", new CampaignUnloadedGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new CampaignUnloadedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new CampaignUnloadedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CAMPAIGN_DESCRIPTION", new CampaignUnloadedGSW_CAMPAIGN_DESCRIPTIONAction());
            actions.Add("GSW_CAMPAIGN_GROUP_NAME", new CampaignUnloadedGSW_CAMPAIGN_GROUP_NAMEAction());
            actions.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", new CampaignUnloadedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction());
            actions.Add("GSW_USER_EVENT", new CampaignStartedGSW_USER_EVENTAction());
            // GSW_CAMPAIGN_MODE comes second in the Started, Stopped and ModeChanged groups, right
            // after the name key. That is where their overloads write the converted campaign mode.
            actions.Add("GSW_CAMPAIGN_MODE", new CampaignStartedGSW_CAMPAIGN_MODEAction());
            actions.Add("GSW_APPLICATION_ID", new CampaignStartedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new CampaignStartedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CAMPAIGN_DESCRIPTION", new CampaignStartedGSW_CAMPAIGN_DESCRIPTIONAction());
            actions.Add("GSW_CAMPAIGN_GROUP_NAME", new CampaignStartedGSW_CAMPAIGN_GROUP_NAMEAction());
            actions.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", new CampaignStartedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction());
            actions.Add("GSW_USER_EVENT", new CampaignStoppedGSW_USER_EVENTAction());
            actions.Add("GSW_CAMPAIGN_MODE", new CampaignStoppedGSW_CAMPAIGN_MODEAction());
            actions.Add("GSW_APPLICATION_ID", new CampaignStoppedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new CampaignStoppedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CAMPAIGN_DESCRIPTION", new CampaignStoppedGSW_CAMPAIGN_DESCRIPTIONAction());
            actions.Add("GSW_CAMPAIGN_GROUP_NAME", new CampaignStoppedGSW_CAMPAIGN_GROUP_NAMEAction());
            actions.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", new CampaignStoppedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction());
            actions.Add("GSW_USER_EVENT", new CampaignModeChangedGSW_USER_EVENTAction());
            actions.Add("GSW_CAMPAIGN_MODE", new CampaignModeChangedGSW_CAMPAIGN_MODEAction());
            actions.Add("GSW_APPLICATION_ID", new CampaignModeChangedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new CampaignModeChangedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CAMPAIGN_DESCRIPTION", new CampaignModeChangedGSW_CAMPAIGN_DESCRIPTIONAction());
            actions.Add("GSW_CAMPAIGN_GROUP_NAME", new CampaignModeChangedGSW_CAMPAIGN_GROUP_NAMEAction());
            actions.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", new CampaignModeChangedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction());
            // The two preview dialing mode acknowledges register only the name, application and
            // campaign keys, plus a default action. Their overloads also write OtherFields between
            // the name key and GSW_APPLICATION_ID, and those merged keys have no named
            // registration here.
            actions.Add("GSW_USER_EVENT", new PreviewDialingModeStartAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewDialingModeStartAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewDialingModeStartAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new PreviewDialingModeStartAcknowledgeDefaultAction());
            actions.Add("GSW_USER_EVENT", new PreviewDialingModeOverAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewDialingModeOverAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewDialingModeOverAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new PreviewDialingModeOverAcknowledgeDefaultAction());
            // PreviewRecord's keys are listed in the order its overload writes them. Calling list
            // and record handle come first, ahead of phone, chain id, time zone offset, call
            // result, attempts and call attempt GUID, with the application and campaign keys last.
            actions.Add("GSW_USER_EVENT", new PreviewRecordGSW_USER_EVENTAction());
            actions.Add("GSW_CALLING_LIST", new PreviewRecordGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new PreviewRecordGSW_RECORD_HANDLEAction());
            actions.Add("GSW_PHONE", new PreviewRecordGSW_PHONEAction());
            actions.Add("GSW_CHAIN_ID", new PreviewRecordGSW_CHAIN_IDAction());
            actions.Add("GSW_TZ_OFFSET", new PreviewRecordGSW_TZ_OFFSETAction());
            actions.Add("GSW_CALL_RESULT", new PreviewRecordGSW_CALL_RESULTAction());
            actions.Add("GSW_ATTEMPTS", new PreviewRecordGSW_ATTEMPTSAction());
            actions.Add("GSW_CALL_ATTEMPT_GUID", new PreviewRecordGSW_CALL_ATTEMPT_GUIDAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewRecordGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewRecordGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new PreviewRecordDefaultAction());
            // PreviewRecordEmpty carries only the name, application and campaign keys. Unlike
            // PreviewRecord, it has no default action, which matches an overload that merges no
            // OtherFields.
            actions.Add("GSW_USER_EVENT", new PreviewRecordEmptyGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewRecordEmptyGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewRecordEmptyGSW_CAMPAIGN_NAMEAction());
            // In the record acknowledges from here to DoNotCallAcknowledge, GSW_CALLING_LIST and
            // GSW_RECORD_HANDLE come after the application and campaign keys. PreviewRecord lists
            // the same two keys first.
            actions.Add("GSW_USER_EVENT", new UpdateCallCompletionStatsAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new UpdateCallCompletionStatsAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new UpdateCallCompletionStatsAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new UpdateCallCompletionStatsAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new UpdateCallCompletionStatsAcknowledgeGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new UpdateCallCompletionStatsAcknowledgeDefaultAction());
            actions.Add("GSW_USER_EVENT", new RecordProcessedAcknowledgeGSW_USER_EVENTAction());
            // GSW_TREATMENT is the one key that RecordProcessedAcknowledge and the RecordProcessed
            // request add to the shared record keys. It is registered second in both groups,
            // directly after the name key.
            actions.Add("GSW_TREATMENT", new RecordProcessedAcknowledgeGSW_TREATMENTAction());
            actions.Add("GSW_APPLICATION_ID", new RecordProcessedAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordProcessedAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordProcessedAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordProcessedAcknowledgeGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new RecordProcessedAcknowledgeDefaultAction());
            actions.Add("GSW_USER_EVENT", new RecordRejectAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new RecordRejectAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordRejectAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordRejectAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordRejectAcknowledgeGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new RecordRejectAcknowledgeDefaultAction());
            actions.Add("GSW_USER_EVENT", new RecordCancelAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_PHONE", new RecordCancelAcknowledgeGSW_PHONEAction());
            // GSW_MESSAGE appears only in the RecordCancelAcknowledge group, between
            // GSW_CHAIN_ATTR and the application key, which mirrors that overload's order.
            actions.Add("GSW_CHAIN_ATTR", new RecordCancelAcknowledgeGSW_CHAIN_ATTRAction());
            actions.Add("GSW_MESSAGE", new RecordCancelAcknowledgeGSW_MESSAGEAction());
            actions.Add("GSW_APPLICATION_ID", new RecordCancelAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordCancelAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordCancelAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordCancelAcknowledgeGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new RecordCancelAcknowledgeDefaultAction());
            // RecordRescheduleAcknowledge and ScheduledRecordRescheduleAcknowledge register
            // identical key lists ending in GSW_DATE_TIME and GSW_CALLBACK_TYPE. Only their action
            // classes tell the two groups apart.
            actions.Add("GSW_USER_EVENT", new RecordRescheduleAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new RecordRescheduleAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordRescheduleAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordRescheduleAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordRescheduleAcknowledgeGSW_RECORD_HANDLEAction());
            actions.Add("GSW_DATE_TIME", new RecordRescheduleAcknowledgeGSW_DATE_TIMEAction());
            actions.Add("GSW_CALLBACK_TYPE", new RecordRescheduleAcknowledgeGSW_CALLBACK_TYPEAction());
            actions.AddDefaultAction(new RecordRescheduleAcknowledgeDefaultAction());
            actions.Add("GSW_USER_EVENT", new ScheduledRecordRescheduleAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new ScheduledRecordRescheduleAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new ScheduledRecordRescheduleAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new ScheduledRecordRescheduleAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new ScheduledRecordRescheduleAcknowledgeGSW_RECORD_HANDLEAction());
            actions.Add("GSW_DATE_TIME", new ScheduledRecordRescheduleAcknowledgeGSW_DATE_TIMEAction());
            actions.Add("GSW_CALLBACK_TYPE", new ScheduledRecordRescheduleAcknowledgeGSW_CALLBACK_TYPEAction());
            actions.AddDefaultAction(new ScheduledRecordRescheduleAcknowledgeDefaultAction());
            // ScheduledCall is the one event that lists GSW_CALLBACK_TYPE before the application
            // key. Its overload writes the callback type among the call fields, not after the
            // record handle as the reschedule acknowledges do.
            actions.Add("GSW_USER_EVENT", new ScheduledCallGSW_USER_EVENTAction());
            actions.Add("GSW_PHONE", new ScheduledCallGSW_PHONEAction());
            actions.Add("GSW_CALL_RESULT", new ScheduledCallGSW_CALL_RESULTAction());
            actions.Add("GSW_CHAIN_ID", new ScheduledCallGSW_CHAIN_IDAction());
            actions.Add("GSW_TZ_OFFSET", new ScheduledCallGSW_TZ_OFFSETAction());
            actions.Add("GSW_CALLBACK_TYPE", new ScheduledCallGSW_CALLBACK_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new ScheduledCallGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new ScheduledCallGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new ScheduledCallGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new ScheduledCallGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new ScheduledCallDefaultAction());
            actions.Add("GSW_USER_EVENT", new DoNotCallAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_PHONE", new DoNotCallAcknowledgeGSW_PHONEAction());
            actions.Add("GSW_CHAIN_ATTR", new DoNotCallAcknowledgeGSW_CHAIN_ATTRAction());
            actions.Add("GSW_APPLICATION_ID", new DoNotCallAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new DoNotCallAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new DoNotCallAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new DoNotCallAcknowledgeGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new DoNotCallAcknowledgeDefaultAction());
            // ChainedRecord's keys are ScheduledCall's minus GSW_CALLBACK_TYPE, in the same order,
            // and like ScheduledCall it ends with a default action.
            actions.Add("GSW_USER_EVENT", new ChainedRecordGSW_USER_EVENTAction());
            actions.Add("GSW_PHONE", new ChainedRecordGSW_PHONEAction());
            actions.Add("GSW_CALL_RESULT", new ChainedRecordGSW_CALL_RESULTAction());
            actions.Add("GSW_CHAIN_ID", new ChainedRecordGSW_CHAIN_IDAction());
            actions.Add("GSW_TZ_OFFSET", new ChainedRecordGSW_TZ_OFFSETAction());
            actions.Add("GSW_APPLICATION_ID", new ChainedRecordGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new ChainedRecordGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new ChainedRecordGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new ChainedRecordGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new ChainedRecordDefaultAction());
            // ChainedRecordsDataEnd carries GSW_CHAIN_ID but no phone or call fields. Like
            // RecordCancel after it, its group ends without a default action.
            actions.Add("GSW_USER_EVENT", new ChainedRecordsDataEndGSW_USER_EVENTAction());
            actions.Add("GSW_CHAIN_ID", new ChainedRecordsDataEndGSW_CHAIN_IDAction());
            actions.Add("GSW_APPLICATION_ID", new ChainedRecordsDataEndGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new ChainedRecordsDataEndGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new ChainedRecordsDataEndGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new ChainedRecordsDataEndGSW_RECORD_HANDLEAction());
            // This RecordCancel group is the event, named under GSW_USER_EVENT. The request
            // RequestRecordCancel is registered further down under GSW_AGENT_REQ_TYPE, with phone
            // and chain attribute keys that this event lacks.
            actions.Add("GSW_USER_EVENT", new RecordCancelGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new RecordCancelGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordCancelGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordCancelGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordCancelGSW_RECORD_HANDLEAction());
            // Among events, only AddRecordAcknowledge has GSW_TZ_NAME, GSW_PHONE_TYPE,
            // GSW_RECORD_TYPE, GSW_RECORD_STATUS, GSW_CHAIN_N, GSW_FROM and GSW_UNTIL. Its list
            // differs from the AddRecord request's by having GSW_CHAIN_ID and GSW_CHAIN_N and
            // lacking GSW_DATE_TIME, GSW_CALL_TIME and GSW_AGENT_ID.
            actions.Add("GSW_USER_EVENT", new AddRecordAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_CALLING_LIST", new AddRecordAcknowledgeGSW_CALLING_LISTAction());
            actions.Add("GSW_PHONE", new AddRecordAcknowledgeGSW_PHONEAction());
            actions.Add("GSW_TZ_NAME", new AddRecordAcknowledgeGSW_TZ_NAMEAction());
            actions.Add("GSW_PHONE_TYPE", new AddRecordAcknowledgeGSW_PHONE_TYPEAction());
            actions.Add("GSW_RECORD_TYPE", new AddRecordAcknowledgeGSW_RECORD_TYPEAction());
            actions.Add("GSW_RECORD_STATUS", new AddRecordAcknowledgeGSW_RECORD_STATUSAction());
            actions.Add("GSW_CHAIN_ID", new AddRecordAcknowledgeGSW_CHAIN_IDAction());
            actions.Add("GSW_CHAIN_N", new AddRecordAcknowledgeGSW_CHAIN_NAction());
            actions.Add("GSW_CALL_RESULT", new AddRecordAcknowledgeGSW_CALL_RESULTAction());
            actions.Add("GSW_ATTEMPTS", new AddRecordAcknowledgeGSW_ATTEMPTSAction());
            actions.Add("GSW_FROM", new AddRecordAcknowledgeGSW_FROMAction());
            actions.Add("GSW_UNTIL", new AddRecordAcknowledgeGSW_UNTILAction());
            actions.Add("GSW_APPLICATION_ID", new AddRecordAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new AddRecordAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new AddRecordAcknowledgeDefaultAction());
            // GSW_LOGOUT_TIME is registered only for LogOutTime. Neither LogOutTime nor the LogOut
            // request gets a default action, while LogOutAcknowledge does.
            actions.Add("GSW_USER_EVENT", new LogOutTimeGSW_USER_EVENTAction());
            actions.Add("GSW_LOGOUT_TIME", new LogOutTimeGSW_LOGOUT_TIMEAction());
            actions.Add("GSW_APPLICATION_ID", new LogOutTimeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new LogOutTimeGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_USER_EVENT", new LogOutAcknowledgeGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new LogOutAcknowledgeGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new LogOutAcknowledgeGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new LogOutAcknowledgeDefaultAction());
            // From here the groups are requests. Each starts with GSW_AGENT_REQ_TYPE instead of
            // GSW_USER_EVENT, matching the name key their overloads write; CampaignGroupAssigned
            // at the very end is an event again.
            actions.Add("GSW_AGENT_REQ_TYPE", new PreviewDialingModeStartGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewDialingModeStartGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewDialingModeStartGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_AGENT_REQ_TYPE", new PreviewDialingModeOverGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewDialingModeOverGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewDialingModeOverGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_AGENT_REQ_TYPE", new PreviewRecordRequestGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new PreviewRecordRequestGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new PreviewRecordRequestGSW_CAMPAIGN_NAMEAction());
            // UpdateCallCompletionStats, RecordProcessed and AddRecord are the only requests with
            // a default action. They match the three request overloads that merge OtherFields.
            actions.Add("GSW_AGENT_REQ_TYPE", new UpdateCallCompletionStatsGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_RECORD_HANDLE", new UpdateCallCompletionStatsGSW_RECORD_HANDLEAction());
            actions.Add("GSW_APPLICATION_ID", new UpdateCallCompletionStatsGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new UpdateCallCompletionStatsGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new UpdateCallCompletionStatsDefaultAction());
            actions.Add("GSW_AGENT_REQ_TYPE", new RecordProcessedGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_TREATMENT", new RecordProcessedGSW_TREATMENTAction());
            actions.Add("GSW_APPLICATION_ID", new RecordProcessedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordProcessedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordProcessedGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordProcessedGSW_RECORD_HANDLEAction());
            actions.AddDefaultAction(new RecordProcessedDefaultAction());
            // The RecordReject request registers the same four record keys as
            // RecordRejectAcknowledge but no default action. Its overload, unlike the
            // acknowledge's, merges no OtherFields.
            actions.Add("GSW_AGENT_REQ_TYPE", new RecordRejectGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new RecordRejectGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordRejectGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RecordRejectGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordRejectGSW_RECORD_HANDLEAction());
            actions.Add("GSW_AGENT_REQ_TYPE", new RequestRecordCancelGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_PHONE", new RequestRecordCancelGSW_PHONEAction());
            actions.Add("GSW_CHAIN_ATTR", new RequestRecordCancelGSW_CHAIN_ATTRAction());
            actions.Add("GSW_APPLICATION_ID", new RequestRecordCancelGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RequestRecordCancelGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new RequestRecordCancelGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new RequestRecordCancelGSW_RECORD_HANDLEAction());
            // In both reschedule requests, GSW_RECORD_HANDLE comes right after the name key and no
            // GSW_CALLING_LIST is registered. Both reschedule acknowledges do carry a calling list
            // key.
            actions.Add("GSW_AGENT_REQ_TYPE", new RecordRescheduleGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_RECORD_HANDLE", new RecordRescheduleGSW_RECORD_HANDLEAction());
            actions.Add("GSW_DATE_TIME", new RecordRescheduleGSW_DATE_TIMEAction());
            actions.Add("GSW_CALLBACK_TYPE", new RecordRescheduleGSW_CALLBACK_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new RecordRescheduleGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new RecordRescheduleGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_AGENT_REQ_TYPE", new ScheduledRecordRescheduleGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_RECORD_HANDLE", new ScheduledRecordRescheduleGSW_RECORD_HANDLEAction());
            actions.Add("GSW_DATE_TIME", new ScheduledRecordRescheduleGSW_DATE_TIMEAction());
            actions.Add("GSW_CALLBACK_TYPE", new ScheduledRecordRescheduleGSW_CALLBACK_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new ScheduledRecordRescheduleGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new ScheduledRecordRescheduleGSW_CAMPAIGN_NAMEAction());
            // GSW_CUSTOMER_ID, third in the DoNotCall group, is registered for no other message,
            // and the DoNotCallAcknowledge group above does not list it.
            actions.Add("GSW_AGENT_REQ_TYPE", new DoNotCallGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_PHONE", new DoNotCallGSW_PHONEAction());
            actions.Add("GSW_CUSTOMER_ID", new DoNotCallGSW_CUSTOMER_IDAction());
            actions.Add("GSW_CHAIN_ATTR", new DoNotCallGSW_CHAIN_ATTRAction());
            actions.Add("GSW_APPLICATION_ID", new DoNotCallGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new DoNotCallGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CALLING_LIST", new DoNotCallGSW_CALLING_LISTAction());
            actions.Add("GSW_RECORD_HANDLE", new DoNotCallGSW_RECORD_HANDLEAction());
            // ChainedRecordRequest registers just the record handle besides the name, application
            // and campaign keys, and no default action.
            actions.Add("GSW_AGENT_REQ_TYPE", new ChainedRecordRequestGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_RECORD_HANDLE", new ChainedRecordRequestGSW_RECORD_HANDLEAction());
            actions.Add("GSW_APPLICATION_ID", new ChainedRecordRequestGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new ChainedRecordRequestGSW_CAMPAIGN_NAMEAction());
            // AddRecord has the largest group here: sixteen keys plus a default action, in the
            // order its overload writes them. GSW_AGENT_ID is the last key before the application
            // and campaign keys.
            actions.Add("GSW_AGENT_REQ_TYPE", new AddRecordGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_CALLING_LIST", new AddRecordGSW_CALLING_LISTAction());
            actions.Add("GSW_PHONE", new AddRecordGSW_PHONEAction());
            actions.Add("GSW_TZ_NAME", new AddRecordGSW_TZ_NAMEAction());
            actions.Add("GSW_PHONE_TYPE", new AddRecordGSW_PHONE_TYPEAction());
            actions.Add("GSW_RECORD_TYPE", new AddRecordGSW_RECORD_TYPEAction());
            actions.Add("GSW_RECORD_STATUS", new AddRecordGSW_RECORD_STATUSAction());
            actions.Add("GSW_CALL_RESULT", new AddRecordGSW_CALL_RESULTAction());
            actions.Add("GSW_ATTEMPTS", new AddRecordGSW_ATTEMPTSAction());
            actions.Add("GSW_DATE_TIME", new AddRecordGSW_DATE_TIMEAction());
            actions.Add("GSW_CALL_TIME", new AddRecordGSW_CALL_TIMEAction());
            actions.Add("GSW_FROM", new AddRecordGSW_FROMAction());
            actions.Add("GSW_UNTIL", new AddRecordGSW_UNTILAction());
            actions.Add("GSW_AGENT_ID", new AddRecordGSW_AGENT_IDAction());
            actions.Add("GSW_APPLICATION_ID", new AddRecordGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new AddRecordGSW_CAMPAIGN_NAMEAction());
            actions.AddDefaultAction(new AddRecordDefaultAction());
            actions.Add("GSW_AGENT_REQ_TYPE", new LogOutGSW_AGENT_REQ_TYPEAction());
            actions.Add("GSW_APPLICATION_ID", new LogOutGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new LogOutGSW_CAMPAIGN_NAMEAction());
            // CampaignGroupAssigned comes last even though it is an event, which mirrors its place
            // at the end of the dispatch chain and the Create switch. Its keys match
            // CampaignLoaded's exactly.
            actions.Add("GSW_USER_EVENT", new CampaignGroupAssignedGSW_USER_EVENTAction());
            actions.Add("GSW_APPLICATION_ID", new CampaignGroupAssignedGSW_APPLICATION_IDAction());
            actions.Add("GSW_CAMPAIGN_NAME", new CampaignGroupAssignedGSW_CAMPAIGN_NAMEAction());
            actions.Add("GSW_CAMPAIGN_DESCRIPTION", new CampaignGroupAssignedGSW_CAMPAIGN_DESCRIPTIONAction());
            actions.Add("GSW_CAMPAIGN_GROUP_NAME", new CampaignGroupAssignedGSW_CAMPAIGN_GROUP_NAMEAction());
            actions.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", new CampaignGroupAssignedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction());
        }

        /// <summary>
        /// Marshals the specified message.
        /// </summary>
        /// <param name="obj">The object to marshal.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data.
        /// </returns>
        public override KeyValueCollection Marshal(object obj)
        {
            // Dispatch is by runtime type, checked in this order. A message type that derives from
            // another type listed here must be tested before that base type, or the base overload
            // will marshal it.
            if (obj is ErrorMessage)
            {
                // Each cast gives the call a compile-time type, so overload resolution binds it to
                // the typed overload below and not back to this method. If that typed overload
                // were removed, the call would bind to Marshal(object) and recurse until the stack
                // overflows.
                return Marshal((ErrorMessage)obj);
            }
            // The tests run in a fixed order and the first matching type wins. A message near the
            // end, such as LogOut, is reached only after every earlier test has failed.
            if (obj is CampaignLoaded)
            {
                return Marshal((CampaignLoaded)obj);
            }
            if (obj is CampaignUnloaded)
            {
                return Marshal((CampaignUnloaded)obj);
            }
            if (obj is CampaignStarted)
            {
                return Marshal((CampaignStarted)obj);
            }
            if (obj is CampaignStopped)
            {
                return Marshal((CampaignStopped)obj);
            }
            if (obj is CampaignModeChanged)
            {
                return Marshal((CampaignModeChanged)obj);
            }
            if (obj is PreviewDialingModeStartAcknowledge)
            {
                return Marshal((PreviewDialingModeStartAcknowledge)obj);
            }
            if (obj is PreviewDialingModeOverAcknowledge)
            {
                return Marshal((PreviewDialingModeOverAcknowledge)obj);
            }
            if (obj is PreviewRecord)
            {
                return Marshal((PreviewRecord)obj);
            }
            if (obj is PreviewRecordEmpty)
            {
                return Marshal((PreviewRecordEmpty)obj);
            }
            if (obj is UpdateCallCompletionStatsAcknowledge)
            {
                return Marshal((UpdateCallCompletionStatsAcknowledge)obj);
            }
            if (obj is RecordProcessedAcknowledge)
            {
                return Marshal((RecordProcessedAcknowledge)obj);
            }
            if (obj is RecordRejectAcknowledge)
            {
                return Marshal((RecordRejectAcknowledge)obj);
            }
            if (obj is RecordCancelAcknowledge)
            {
                return Marshal((RecordCancelAcknowledge)obj);
            }
            if (obj is RecordRescheduleAcknowledge)
            {
                return Marshal((RecordRescheduleAcknowledge)obj);
            }
            if (obj is ScheduledRecordRescheduleAcknowledge)
            {
                return Marshal((ScheduledRecordRescheduleAcknowledge)obj);
            }
            if (obj is ScheduledCall)
            {
                return Marshal((ScheduledCall)obj);
            }
            if (obj is DoNotCallAcknowledge)
            {
                return Marshal((DoNotCallAcknowledge)obj);
            }
            if (obj is ChainedRecord)
            {
                return Marshal((ChainedRecord)obj);
            }
            if (obj is ChainedRecordsDataEnd)
            {
                return Marshal((ChainedRecordsDataEnd)obj);
            }
            // RecordCancel here is the event. The cancel request is the separate
            // RequestRecordCancel type, tested further down, and each goes to its own overload
            // with its own name key and literal.
            if (obj is RecordCancel)
            {
                return Marshal((RecordCancel)obj);
            }
            if (obj is AddRecordAcknowledge)
            {
                return Marshal((AddRecordAcknowledge)obj);
            }
            if (obj is LogOutTime)
            {
                return Marshal((LogOutTime)obj);
            }
            if (obj is LogOutAcknowledge)
            {
                return Marshal((LogOutAcknowledge)obj);
            }
            // The request types start here and run through LogOut. Only the CampaignGroupAssigned
            // event is tested after them.
            if (obj is PreviewDialingModeStart)
            {
                return Marshal((PreviewDialingModeStart)obj);
            }
            if (obj is PreviewDialingModeOver)
            {
                return Marshal((PreviewDialingModeOver)obj);
            }
            if (obj is PreviewRecordRequest)
            {
                return Marshal((PreviewRecordRequest)obj);
            }
            if (obj is UpdateCallCompletionStats)
            {
                return Marshal((UpdateCallCompletionStats)obj);
            }
            if (obj is RecordProcessed)
            {
                return Marshal((RecordProcessed)obj);
            }
            if (obj is RecordReject)
            {
                return Marshal((RecordReject)obj);
            }
            if (obj is RequestRecordCancel)
            {
                return Marshal((RequestRecordCancel)obj);
            }
            if (obj is RecordReschedule)
            {
                return Marshal((RecordReschedule)obj);
            }
            if (obj is ScheduledRecordReschedule)
            {
                return Marshal((ScheduledRecordReschedule)obj);
            }
            if (obj is DoNotCall)
            {
                return Marshal((DoNotCall)obj);
            }
            if (obj is ChainedRecordRequest)
            {
                return Marshal((ChainedRecordRequest)obj);
            }
            if (obj is AddRecord)
            {
                return Marshal((AddRecord)obj);
            }
            if (obj is LogOut)
            {
                return Marshal((LogOut)obj);
            }
            // A null obj fails every is test, including this last one. It then reaches the final
            // as-expression, which also yields null for null, so Marshal(null) returns null
            // without throwing.
            if (obj is CampaignGroupAssigned)
            {
                return Marshal((CampaignGroupAssigned)obj);
            }
            // Any other object yields null, unless it is already a KeyValueCollection, which is
            // returned as is without copying.
            return (obj as KeyValueCollection);
        }

        /// <summary>
        /// Marshals the specified ErrorMessage.
        /// </summary>
        /// <param name="obj">The ErrorMessage.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ErrorMessage event.
        /// </returns>
        public KeyValueCollection Marshal(ErrorMessage obj)
        {
            // The one variable is reused for each field. Every key is added only when its value is
            // non-null, so an absent property leaves its key out rather than writing a null.
            object field = null;
            // Every typed overload builds a new collection on each call, so the caller receives
            // its own result and separate calls never share one.
            KeyValueCollection result = new KeyValueCollection();
            // ErrorMessage writes no GSW_USER_EVENT or GSW_AGENT_REQ_TYPE name key, unlike every
            // other message marshalled here.
            field = obj.ErrorNumber;
            // ErrorNumber is boxed into field if it is a value type. A non-nullable value type
            // boxes to a non-null object, so its key would always be written; only a null
            // reference or an empty nullable skips it.
            if (field != null)
            {
                {
                    result.Add("GSW_ERROR_NUMBER", field);
                };
            };
            // Worked example: with ErrorNumber set, Error null and OtherFields null, the result
            // holds just GSW_ERROR_NUMBER. With all three null, the method returns an empty
            // collection, not null.
            field = obj.Error;
            if (field != null)
            {
                {
                    result.Add("GSW_ERROR", field);
                };
            };
            // OtherFields is merged in whole: a KeyValueCollection is added directly, and any
            // other IDictionary is copied entry by entry. A value of any other type is ignored
            // without error.
            field = obj.OtherFields;
            if (field != null)
            {
                // The KeyValueCollection test comes first, so a KeyValueCollection takes the
                // single Add call even if it also implements IDictionary.
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    // Entries are added in the enumeration order of the source dictionary. For a
                    // Hashtable, that order is not the order of insertion.
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        // Every dictionary key must be a string, or this cast throws
                        // InvalidCastException partway through and leaves result partly filled.
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            // The returned collection may be empty but is never null, and it always holds the
            // error keys ahead of any merged entries.
            return result;
        }

        /// <summary>
        /// Marshals the specified CampaignLoaded.
        /// </summary>
        /// <param name="obj">The CampaignLoaded.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the CampaignLoaded event.
        /// </returns>
        public KeyValueCollection Marshal(CampaignLoaded obj)
        {
            // field is reassigned before each check, so the null test always sees the property
            // just read and never a value left over from the previous key.
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Events are named under GSW_USER_EVENT with the class name as the value. The literal
            // is never null, so the check that follows always passes.
            field = "CampaignLoaded";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // Worked example: with every property set except CampaignDescription, the result holds
            // five keys in this order: GSW_USER_EVENT = "CampaignLoaded", GSW_APPLICATION_ID,
            // GSW_CAMPAIGN_NAME, GSW_CAMPAIGN_GROUP_NAME and GSW_CAMPAIGN_GROUP_DESCRIPTION.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CampaignDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_DESCRIPTION", field);
                };
            };
            field = obj.CampaignGroupName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_NAME", field);
                };
            };
            field = obj.CampaignGroupDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", field);
                };
            };
            // Nothing beyond these six keys is written, because this overload merges no
            // OtherFields.
            return result;
        }

        /// <summary>
        /// Marshals the specified CampaignUnloaded.
        /// </summary>
        /// <param name="obj">The CampaignUnloaded.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the CampaignUnloaded event.
        /// </returns>
        public KeyValueCollection Marshal(CampaignUnloaded obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // The name literal is the only thing that tells this collection apart from
            // CampaignLoaded's. Both overloads write the same five property keys in the same
            // order.
            field = "CampaignUnloaded";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CampaignDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_DESCRIPTION", field);
                };
            };
            field = obj.CampaignGroupName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_NAME", field);
                };
            };
            field = obj.CampaignGroupDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified CampaignStarted.
        /// </summary>
        /// <param name="obj">The CampaignStarted.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the CampaignStarted event.
        /// </returns>
        public KeyValueCollection Marshal(CampaignStarted obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "CampaignStarted";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // The converter's result goes through the same null check, so a mode value it maps to
            // null leaves GSW_CAMPAIGN_MODE out.
            field = CampaignModeEnumConverter.FromEnum(obj.CampaignMode);
            // The mode is written right after the name key and before the application key, so when
            // the converter yields a value it is always the second entry.
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_MODE", field);
                };
            };
            // Worked example: if the converter returns null for the mode and CampaignName is the
            // only other property set, the collection holds just GSW_USER_EVENT =
            // "CampaignStarted" and GSW_CAMPAIGN_NAME.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CampaignDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_DESCRIPTION", field);
                };
            };
            field = obj.CampaignGroupName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_NAME", field);
                };
            };
            field = obj.CampaignGroupDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified CampaignStopped.
        /// </summary>
        /// <param name="obj">The CampaignStopped.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the CampaignStopped event.
        /// </returns>
        public KeyValueCollection Marshal(CampaignStopped obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // CampaignStopped uses the same converter and key order as CampaignStarted and differs
            // from it only in this name literal.
            field = "CampaignStopped";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // CampaignMode is passed to the converter as it stands, with no check beforehand. How
            // an unset or unknown mode is written depends entirely on what
            // CampaignModeEnumConverter.FromEnum returns.
            field = CampaignModeEnumConverter.FromEnum(obj.CampaignMode);
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_MODE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CampaignDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_DESCRIPTION", field);
                };
            };
            field = obj.CampaignGroupName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_NAME", field);
                };
            };
            field = obj.CampaignGroupDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified CampaignModeChanged.
        /// </summary>
        /// <param name="obj">The CampaignModeChanged.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the CampaignModeChanged event.
        /// </returns>
        public KeyValueCollection Marshal(CampaignModeChanged obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // The name value is just the class name. The mode itself travels only under
            // GSW_CAMPAIGN_MODE, written next in the same way as in CampaignStarted and
            // CampaignStopped.
            field = "CampaignModeChanged";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = CampaignModeEnumConverter.FromEnum(obj.CampaignMode);
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_MODE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CampaignDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_DESCRIPTION", field);
                };
            };
            field = obj.CampaignGroupName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_NAME", field);
                };
            };
            field = obj.CampaignGroupDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewDialingModeStartAcknowledge.
        /// </summary>
        /// <param name="obj">The PreviewDialingModeStartAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewDialingModeStartAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(PreviewDialingModeStartAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // In this overload and the ones that follow, the name literal is the bare class name.
            // Create accepts that same string to build an empty instance of the class.
            field = "PreviewDialingModeStartAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // Here OtherFields is added before GSW_APPLICATION_ID and GSW_CAMPAIGN_NAME, so the
            // order of Add calls fixes where the extra keys fall among the fixed ones.
            field = obj.OtherFields;
            if (field != null)
            {
                // OtherFields has the static type of whatever the property declares. Only these
                // two runtime shapes are recognised, and any other non-null value adds nothing.
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    // Only the keys are cast. The values are added as they stand, with no
                    // conversion, whatever their type.
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            // Worked example: with OtherFields a plain dictionary of two string-keyed entries and
            // both ids set, the result holds five entries. They are the name key, the two extra
            // entries, then GSW_APPLICATION_ID and GSW_CAMPAIGN_NAME.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewDialingModeOverAcknowledge.
        /// </summary>
        /// <param name="obj">The PreviewDialingModeOverAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewDialingModeOverAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(PreviewDialingModeOverAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Apart from this name literal, the overload is step for step the same as
            // PreviewDialingModeStartAcknowledge's. A change to one has to be made in the other to
            // keep the two key layouts alike.
            field = "PreviewDialingModeOverAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewRecord.
        /// </summary>
        /// <param name="obj">The PreviewRecord.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewRecord event.
        /// </returns>
        public KeyValueCollection Marshal(PreviewRecord obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "PreviewRecord";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // PreviewRecord writes the calling list and record handle first, ahead of the call
            // data. The record acknowledges write those same two keys last.
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            field = obj.ChainId;
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ID", field);
                };
            };
            // TzOffset is stored as read, with no converter, so the collection holds a value of
            // whatever type the property has.
            field = obj.TzOffset;
            if (field != null)
            {
                {
                    result.Add("GSW_TZ_OFFSET", field);
                };
            };
            // A call result the converter maps to null leaves GSW_CALL_RESULT out.
            field = CallResultEnumConverter.FromEnum(obj.CallResult);
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_RESULT", field);
                };
            };
            field = obj.Attempts;
            if (field != null)
            {
                {
                    result.Add("GSW_ATTEMPTS", field);
                };
            };
            // CallAttemptGuid is written only by this overload; no other message here carries
            // GSW_CALL_ATTEMPT_GUID.
            field = obj.CallAttemptGuid;
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_ATTEMPT_GUID", field);
                };
            };
            // The extra fields come after the record fields and before the application and
            // campaign keys.
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            // Worked example: with CallingList, RecordHandle and Phone set, the converter yielding
            // a value for CallResult, and every other property null, the result reads
            // GSW_USER_EVENT, GSW_CALLING_LIST, GSW_RECORD_HANDLE, GSW_PHONE, GSW_CALL_RESULT, in
            // that order.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewRecordEmpty.
        /// </summary>
        /// <param name="obj">The PreviewRecordEmpty.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewRecordEmpty event.
        /// </returns>
        public KeyValueCollection Marshal(PreviewRecordEmpty obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Only the name, application and campaign keys are written. No record field is read,
            // unlike PreviewRecord.
            field = "PreviewRecordEmpty";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // An instance with both ids null still yields a one-entry collection, because the name
            // key is always written.
            return result;
        }

        /// <summary>
        /// Marshals the specified UpdateCallCompletionStatsAcknowledge.
        /// </summary>
        /// <param name="obj">The UpdateCallCompletionStatsAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the UpdateCallCompletionStatsAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(UpdateCallCompletionStatsAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // OtherFields is merged straight after the name key here, so any extra entries come
            // before all four fixed property keys.
            field = "UpdateCallCompletionStatsAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // The calling list and record handle trail the application and campaign keys, here and
            // in the other record acknowledges that follow.
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordProcessedAcknowledge.
        /// </summary>
        /// <param name="obj">The RecordProcessedAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordProcessedAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(RecordProcessedAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "RecordProcessedAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // A treatment the converter maps to null leaves GSW_TREATMENT out.
            field = TreatmentEnumConverter.FromEnum(obj.Treatment);
            // When the converter yields a treatment, it is the second entry, ahead of the merged
            // OtherFields.
            if (field != null)
            {
                {
                    result.Add("GSW_TREATMENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // Worked example: with the treatment converted, OtherFields null and every id set, the
            // result holds six keys. They are the name, treatment, application, campaign, calling
            // list and record handle.
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordRejectAcknowledge.
        /// </summary>
        /// <param name="obj">The RecordRejectAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordRejectAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(RecordRejectAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // This overload writes exactly the keys UpdateCallCompletionStatsAcknowledge writes,
            // in the same order; only the name literal differs.
            field = "RecordRejectAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordCancelAcknowledge.
        /// </summary>
        /// <param name="obj">The RecordCancelAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordCancelAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(RecordCancelAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "RecordCancelAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // Phone, chain attribute and message are written before OtherFields, so any extra
            // entries fall between GSW_MESSAGE and GSW_APPLICATION_ID.
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            // A chain attribute the converter maps to null leaves GSW_CHAIN_ATTR out.
            field = ChainAttributeEnumConverter.FromEnum(obj.ChainAttr);
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ATTR", field);
                };
            };
            // Message is stored as read, and this is the only overload that writes GSW_MESSAGE.
            field = obj.Message;
            if (field != null)
            {
                {
                    result.Add("GSW_MESSAGE", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordRescheduleAcknowledge.
        /// </summary>
        /// <param name="obj">The RecordRescheduleAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordRescheduleAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(RecordRescheduleAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "RecordRescheduleAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            // Worked example: with OtherFields null and every property set and converted to a
            // value, the result holds seven keys. In order they are name, application, campaign,
            // calling list, record handle, date time and callback type.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            // The date goes through DateTimeConverter rather than being stored directly, and it is
            // written only when the converter returns non-null.
            field = DateTimeConverter.FromDateTime(obj.DateTime);
            if (field != null)
            {
                {
                    result.Add("GSW_DATE_TIME", field);
                };
            };
            // A callback type the converter maps to null leaves GSW_CALLBACK_TYPE out.
            field = CallbackTypeEnumConverter.FromEnum(obj.CallbackType);
            if (field != null)
            {
                {
                    result.Add("GSW_CALLBACK_TYPE", field);
                };
            };
            // The date and the callback type are the last two keys, after the record handle. A
            // converter returning null for either leaves the collection one entry shorter.
            return result;
        }

        /// <summary>
        /// Marshals the specified ScheduledRecordRescheduleAcknowledge.
        /// </summary>
        /// <param name="obj">The ScheduledRecordRescheduleAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ScheduledRecordRescheduleAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(ScheduledRecordRescheduleAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Apart from the name literal, this overload is identical to
            // RecordRescheduleAcknowledge's, including both converter steps and the key order.
            field = "ScheduledRecordRescheduleAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            // DateTime goes through DateTimeConverter exactly as in RecordRescheduleAcknowledge,
            // so both acknowledges write GSW_DATE_TIME through the same conversion.
            field = DateTimeConverter.FromDateTime(obj.DateTime);
            if (field != null)
            {
                {
                    result.Add("GSW_DATE_TIME", field);
                };
            };
            field = CallbackTypeEnumConverter.FromEnum(obj.CallbackType);
            if (field != null)
            {
                {
                    result.Add("GSW_CALLBACK_TYPE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified ScheduledCall.
        /// </summary>
        /// <param name="obj">The ScheduledCall.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ScheduledCall event.
        /// </returns>
        public KeyValueCollection Marshal(ScheduledCall obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "ScheduledCall";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // ScheduledCall writes the call fields before OtherFields and the record fields after
            // it. Any extra entries therefore sit between GSW_CALLBACK_TYPE and
            // GSW_APPLICATION_ID.
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            // CallResult and CallbackType each go through their own converter. Every other value
            // in this overload is written as read.
            field = CallResultEnumConverter.FromEnum(obj.CallResult);
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_RESULT", field);
                };
            };
            field = obj.ChainId;
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ID", field);
                };
            };
            field = obj.TzOffset;
            if (field != null)
            {
                {
                    result.Add("GSW_TZ_OFFSET", field);
                };
            };
            field = CallbackTypeEnumConverter.FromEnum(obj.CallbackType);
            if (field != null)
            {
                {
                    result.Add("GSW_CALLBACK_TYPE", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // Worked example: with Phone, both ids and both record fields set, both converters
            // returning null and OtherFields null, the result holds six keys. They are name,
            // phone, application, campaign, calling list and record handle.
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified DoNotCallAcknowledge.
        /// </summary>
        /// <param name="obj">The DoNotCallAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the DoNotCallAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(DoNotCallAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // This overload writes RecordCancelAcknowledge's keys minus GSW_MESSAGE, in the same
            // order.
            field = "DoNotCallAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            // ChainAttr uses ChainAttributeEnumConverter, the same converter called for
            // RecordCancelAcknowledge, RequestRecordCancel and the DoNotCall request.
            field = ChainAttributeEnumConverter.FromEnum(obj.ChainAttr);
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ATTR", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified ChainedRecord.
        /// </summary>
        /// <param name="obj">The ChainedRecord.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ChainedRecord event.
        /// </returns>
        public KeyValueCollection Marshal(ChainedRecord obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // ChainedRecord follows ScheduledCall's layout with the callback type left out. Call
            // fields come first, then OtherFields, then the application, campaign and record keys.
            field = "ChainedRecord";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            field = CallResultEnumConverter.FromEnum(obj.CallResult);
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_RESULT", field);
                };
            };
            field = obj.ChainId;
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ID", field);
                };
            };
            // As in PreviewRecord and ScheduledCall, TzOffset is written as read, right after the
            // chain id.
            field = obj.TzOffset;
            if (field != null)
            {
                {
                    result.Add("GSW_TZ_OFFSET", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified ChainedRecordsDataEnd.
        /// </summary>
        /// <param name="obj">The ChainedRecordsDataEnd.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ChainedRecordsDataEnd event.
        /// </returns>
        public KeyValueCollection Marshal(ChainedRecordsDataEnd obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // This overload merges no OtherFields and calls no converter, so every value written
            // is a property value as read.
            field = "ChainedRecordsDataEnd";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // ChainId is the only field beyond the shared application, campaign and record keys,
            // and it comes first after the name.
            field = obj.ChainId;
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ID", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            // Worked example: with only ChainId set, the result has two entries: GSW_USER_EVENT =
            // "ChainedRecordsDataEnd" and GSW_CHAIN_ID.
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordCancel.
        /// </summary>
        /// <param name="obj">The RecordCancel.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordCancel event.
        /// </returns>
        public KeyValueCollection Marshal(RecordCancel obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // The name written here is "RecordCancel" under GSW_USER_EVENT. The request
            // counterpart writes "RequestRecordCancel" under GSW_AGENT_REQ_TYPE, so the two differ
            // in both key and value.
            field = "RecordCancel";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified AddRecordAcknowledge.
        /// </summary>
        /// <param name="obj">The AddRecordAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the AddRecordAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(AddRecordAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "AddRecordAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // The calling list comes first among the property keys here. The record acknowledges
            // write it after the campaign name.
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            field = obj.TzName;
            if (field != null)
            {
                {
                    result.Add("GSW_TZ_NAME", field);
                };
            };
            // Phone type, record type and record status each go through their own converter, and
            // each key is skipped when its converter returns null.
            field = PhoneTypeEnumConverter.FromEnum(obj.PhoneType);
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE_TYPE", field);
                };
            };
            field = RecordTypeEnumConverter.FromEnum(obj.RecordType);
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_TYPE", field);
                };
            };
            field = RecordStatusEnumConverter.FromEnum(obj.RecordStatus);
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_STATUS", field);
                };
            };
            field = obj.ChainId;
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ID", field);
                };
            };
            // ChainN is written as it stands, next to ChainId.
            field = obj.ChainN;
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_N", field);
                };
            };
            field = CallResultEnumConverter.FromEnum(obj.CallResult);
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_RESULT", field);
                };
            };
            // Attempts is written as read, as in PreviewRecord and AddRecord. In this overload,
            // only the values handed to FromEnum pass through a converter.
            field = obj.Attempts;
            if (field != null)
            {
                {
                    result.Add("GSW_ATTEMPTS", field);
                };
            };
            // From and Until are stored as read, with no DateTimeConverter step.
            field = obj.From;
            if (field != null)
            {
                {
                    result.Add("GSW_FROM", field);
                };
            };
            field = obj.Until;
            if (field != null)
            {
                {
                    result.Add("GSW_UNTIL", field);
                };
            };
            // OtherFields is merged after GSW_UNTIL and before the application key, the same
            // relative spot it takes in the AddRecord request.
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified LogOutTime.
        /// </summary>
        /// <param name="obj">The LogOutTime.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the LogOutTime event.
        /// </returns>
        public KeyValueCollection Marshal(LogOutTime obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // LogOutTime is an event, named under GSW_USER_EVENT, even though it shares its stem
            // with the LogOut request and LogOutAcknowledge.
            field = "LogOutTime";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            // LogoutTime is stored directly, with no DateTimeConverter step, unlike GSW_DATE_TIME.
            field = obj.LogoutTime;
            if (field != null)
            {
                {
                    result.Add("GSW_LOGOUT_TIME", field);
                };
            };
            // With no OtherFields merged, only the name, logout time, application and campaign
            // keys can appear. With every value set, the collection has exactly four entries.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified LogOutAcknowledge.
        /// </summary>
        /// <param name="obj">The LogOutAcknowledge.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the LogOutAcknowledge event.
        /// </returns>
        public KeyValueCollection Marshal(LogOutAcknowledge obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // LogOutAcknowledge writes the same key layout as the preview dialing mode
            // acknowledges: name, OtherFields, application, then campaign.
            field = "LogOutAcknowledge";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewDialingModeStart.
        /// </summary>
        /// <param name="obj">The PreviewDialingModeStart.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewDialingModeStart request.
        /// </returns>
        public KeyValueCollection Marshal(PreviewDialingModeStart obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Requests are named under GSW_AGENT_REQ_TYPE instead of GSW_USER_EVENT. This key is
            // how a collection is told apart as a request rather than an event.
            field = "PreviewDialingModeStart";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            // PreviewDialingModeStart, PreviewDialingModeOver and PreviewRecordRequest all write
            // nothing but their name, application and campaign keys.
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // With both ids null, the request still yields a one-entry collection that names it,
            // since the name key is always written.
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewDialingModeOver.
        /// </summary>
        /// <param name="obj">The PreviewDialingModeOver.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewDialingModeOver request.
        /// </returns>
        public KeyValueCollection Marshal(PreviewDialingModeOver obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Unlike its acknowledge, this request merges no OtherFields, so its collection never
            // holds more than three entries.
            field = "PreviewDialingModeOver";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified PreviewRecordRequest.
        /// </summary>
        /// <param name="obj">The PreviewRecordRequest.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the PreviewRecordRequest request.
        /// </returns>
        public KeyValueCollection Marshal(PreviewRecordRequest obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // The name value is the full class name "PreviewRecordRequest", not "PreviewRecord",
            // which names the event. The key differs too: GSW_AGENT_REQ_TYPE here against
            // GSW_USER_EVENT there.
            field = "PreviewRecordRequest";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified UpdateCallCompletionStats.
        /// </summary>
        /// <param name="obj">The UpdateCallCompletionStats.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the UpdateCallCompletionStats request.
        /// </returns>
        public KeyValueCollection Marshal(UpdateCallCompletionStats obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "UpdateCallCompletionStats";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            // The record handle is written before OtherFields here. The acknowledge writes it
            // last, after the campaign name and calling list.
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            // This is one of the three request overloads that merge OtherFields, matching the
            // default action that closes its group in FillActions.
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // Worked example: with RecordHandle and both ids set and OtherFields null, the result
            // holds four keys: GSW_AGENT_REQ_TYPE = "UpdateCallCompletionStats",
            // GSW_RECORD_HANDLE, GSW_APPLICATION_ID and GSW_CAMPAIGN_NAME.
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordProcessed.
        /// </summary>
        /// <param name="obj">The RecordProcessed.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordProcessed request.
        /// </returns>
        public KeyValueCollection Marshal(RecordProcessed obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "RecordProcessed";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            // The request uses the same treatment converter and key order as
            // RecordProcessedAcknowledge. It differs only in the name key and literal.
            field = TreatmentEnumConverter.FromEnum(obj.Treatment);
            if (field != null)
            {
                {
                    result.Add("GSW_TREATMENT", field);
                };
            };
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordReject.
        /// </summary>
        /// <param name="obj">The RecordReject.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordReject request.
        /// </returns>
        public KeyValueCollection Marshal(RecordReject obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Unlike RecordRejectAcknowledge, this overload reads no OtherFields, so the record
            // keys follow the name directly.
            field = "RecordReject";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RequestRecordCancel.
        /// </summary>
        /// <param name="obj">The RequestRecordCancel.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RequestRecordCancel request.
        /// </returns>
        public KeyValueCollection Marshal(RequestRecordCancel obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "RequestRecordCancel";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            // Phone and chain attribute come before the shared record keys. Nothing can fall
            // between them and GSW_APPLICATION_ID, since no OtherFields is merged.
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            field = ChainAttributeEnumConverter.FromEnum(obj.ChainAttr);
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ATTR", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified RecordReschedule.
        /// </summary>
        /// <param name="obj">The RecordReschedule.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the RecordReschedule request.
        /// </returns>
        public KeyValueCollection Marshal(RecordReschedule obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "RecordReschedule";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            // Here the date and callback type come right after the record handle and before the
            // application key. The acknowledge writes them last.
            field = DateTimeConverter.FromDateTime(obj.DateTime);
            if (field != null)
            {
                {
                    result.Add("GSW_DATE_TIME", field);
                };
            };
            field = CallbackTypeEnumConverter.FromEnum(obj.CallbackType);
            if (field != null)
            {
                {
                    result.Add("GSW_CALLBACK_TYPE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified ScheduledRecordReschedule.
        /// </summary>
        /// <param name="obj">The ScheduledRecordReschedule.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ScheduledRecordReschedule request.
        /// </returns>
        public KeyValueCollection Marshal(ScheduledRecordReschedule obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Apart from the name literal, this overload is identical to RecordReschedule's,
            // including both converter steps and the key order.
            field = "ScheduledRecordReschedule";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            field = DateTimeConverter.FromDateTime(obj.DateTime);
            if (field != null)
            {
                {
                    result.Add("GSW_DATE_TIME", field);
                };
            };
            field = CallbackTypeEnumConverter.FromEnum(obj.CallbackType);
            if (field != null)
            {
                {
                    result.Add("GSW_CALLBACK_TYPE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified DoNotCall.
        /// </summary>
        /// <param name="obj">The DoNotCall.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the DoNotCall request.
        /// </returns>
        public KeyValueCollection Marshal(DoNotCall obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "DoNotCall";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            // CustomerId appears only in the DoNotCall request and not in its acknowledge.
            field = obj.CustomerId;
            if (field != null)
            {
                {
                    result.Add("GSW_CUSTOMER_ID", field);
                };
            };
            // ChainAttr follows CustomerId, so in this request GSW_CHAIN_ATTR is the fourth
            // possible entry, not the third as in DoNotCallAcknowledge.
            field = ChainAttributeEnumConverter.FromEnum(obj.ChainAttr);
            if (field != null)
            {
                {
                    result.Add("GSW_CHAIN_ATTR", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified ChainedRecordRequest.
        /// </summary>
        /// <param name="obj">The ChainedRecordRequest.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the ChainedRecordRequest request.
        /// </returns>
        public KeyValueCollection Marshal(ChainedRecordRequest obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "ChainedRecordRequest";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            // The record handle is the only field written besides the application and campaign
            // keys.
            field = obj.RecordHandle;
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_HANDLE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            // Worked example: with RecordHandle set and both ids null, the result has two entries:
            // GSW_AGENT_REQ_TYPE = "ChainedRecordRequest" and GSW_RECORD_HANDLE.
            return result;
        }

        /// <summary>
        /// Marshals the specified AddRecord.
        /// </summary>
        /// <param name="obj">The AddRecord.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the AddRecord request.
        /// </returns>
        public KeyValueCollection Marshal(AddRecord obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            field = "AddRecord";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.CallingList;
            if (field != null)
            {
                {
                    result.Add("GSW_CALLING_LIST", field);
                };
            };
            field = obj.Phone;
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE", field);
                };
            };
            field = obj.TzName;
            if (field != null)
            {
                {
                    result.Add("GSW_TZ_NAME", field);
                };
            };
            // The three converters run in the same order as in AddRecordAcknowledge, so the phone
            // type, record type and record status keys line up between request and acknowledge.
            field = PhoneTypeEnumConverter.FromEnum(obj.PhoneType);
            if (field != null)
            {
                {
                    result.Add("GSW_PHONE_TYPE", field);
                };
            };
            field = RecordTypeEnumConverter.FromEnum(obj.RecordType);
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_TYPE", field);
                };
            };
            field = RecordStatusEnumConverter.FromEnum(obj.RecordStatus);
            if (field != null)
            {
                {
                    result.Add("GSW_RECORD_STATUS", field);
                };
            };
            // CallResult follows record status directly here, because this request writes no chain
            // id or chain count between them.
            field = CallResultEnumConverter.FromEnum(obj.CallResult);
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_RESULT", field);
                };
            };
            field = obj.Attempts;
            if (field != null)
            {
                {
                    result.Add("GSW_ATTEMPTS", field);
                };
            };
            // AddRecord converts DateTime through DateTimeConverter, but it stores CallTime, From
            // and Until directly.
            field = DateTimeConverter.FromDateTime(obj.DateTime);
            if (field != null)
            {
                {
                    result.Add("GSW_DATE_TIME", field);
                };
            };
            field = obj.CallTime;
            if (field != null)
            {
                {
                    result.Add("GSW_CALL_TIME", field);
                };
            };
            field = obj.From;
            if (field != null)
            {
                {
                    result.Add("GSW_FROM", field);
                };
            };
            field = obj.Until;
            if (field != null)
            {
                {
                    result.Add("GSW_UNTIL", field);
                };
            };
            // AgentId is sent only with the AddRecord request; AddRecordAcknowledge does not write
            // it.
            field = obj.AgentId;
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_ID", field);
                };
            };
            // Extra entries from OtherFields land after GSW_AGENT_ID and before
            // GSW_APPLICATION_ID.
            field = obj.OtherFields;
            if (field != null)
            {
                if (field is KeyValueCollection)
                {
                    result.Add((KeyValueCollection)field);
                }
                else if (field is IDictionary)
                {
                    foreach (DictionaryEntry iter_field in (field as IDictionary))
                    {
                        result.Add((string)iter_field.Key, iter_field.Value);
                    };
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified LogOut.
        /// </summary>
        /// <param name="obj">The LogOut.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the LogOut request.
        /// </returns>
        public KeyValueCollection Marshal(LogOut obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // The request writes only the name, application and campaign keys; the logout time is
            // written only by the separate LogOutTime event.
            field = "LogOut";
            if (field != null)
            {
                {
                    result.Add("GSW_AGENT_REQ_TYPE", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Marshals the specified CampaignGroupAssigned.
        /// </summary>
        /// <param name="obj">The CampaignGroupAssigned.</param>
        /// <returns>
        /// A <see cref="KeyValueCollection"/> that contains all the data related to the CampaignGroupAssigned event.
        /// </returns>
        public KeyValueCollection Marshal(CampaignGroupAssigned obj)
        {
            object field = null;
            KeyValueCollection result = new KeyValueCollection();
            // Although it is last in the dispatch chain and in FillActions, this is an event,
            // written under GSW_USER_EVENT with CampaignLoaded's property keys.
            field = "CampaignGroupAssigned";
            if (field != null)
            {
                {
                    result.Add("GSW_USER_EVENT", field);
                };
            };
            field = obj.ApplicationId;
            if (field != null)
            {
                {
                    result.Add("GSW_APPLICATION_ID", field);
                };
            };
            field = obj.CampaignName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_NAME", field);
                };
            };
            field = obj.CampaignDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_DESCRIPTION", field);
                };
            };
            field = obj.CampaignGroupName;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_NAME", field);
                };
            };
            field = obj.CampaignGroupDescription;
            if (field != null)
            {
                {
                    result.Add("GSW_CAMPAIGN_GROUP_DESCRIPTION", field);
                };
            };
            return result;
        }

        /// <summary>
        /// Creates the specified presentation object.
        /// </summary>
        /// <param name="key">The key (name) of message or event.</param>
        /// <returns>
        /// A <see cref="Object"/> that represents a presentation layer object.
        /// </returns>
        public static object Create(string key)
        {
            // The key must be the exact class name, and matching is case-sensitive. The returned
            // instance is new and has no fields set.
            switch(key)
            {
                // Each case string equals the literal the matching Marshal overload writes as its
                // name value, so a name read back from a collection selects the right class here.
                // ErrorMessage has a case even though its overload writes no name key. Create is
                // static and reads no instance state.
                case "ErrorMessage":
                    return new ErrorMessage();
                case "CampaignLoaded":
                    return new CampaignLoaded();
                case "CampaignUnloaded":
                    return new CampaignUnloaded();
                case "CampaignStarted":
                    return new CampaignStarted();
                case "CampaignStopped":
                    return new CampaignStopped();
                case "CampaignModeChanged":
                    return new CampaignModeChanged();
                case "PreviewDialingModeStartAcknowledge":
                    return new PreviewDialingModeStartAcknowledge();
                case "PreviewDialingModeOverAcknowledge":
                    return new PreviewDialingModeOverAcknowledge();
                case "PreviewRecord":
                    return new PreviewRecord();
                case "PreviewRecordEmpty":
                    return new PreviewRecordEmpty();
                case "UpdateCallCompletionStatsAcknowledge":
                    return new UpdateCallCompletionStatsAcknowledge();
                case "RecordProcessedAcknowledge":
                    return new RecordProcessedAcknowledge();
                case "RecordRejectAcknowledge":
                    return new RecordRejectAcknowledge();
                case "RecordCancelAcknowledge":
                    return new RecordCancelAcknowledge();
                case "RecordRescheduleAcknowledge":
                    return new RecordRescheduleAcknowledge();
                case "ScheduledRecordRescheduleAcknowledge":
                    return new ScheduledRecordRescheduleAcknowledge();
                case "ScheduledCall":
                    return new ScheduledCall();
                case "DoNotCallAcknowledge":
                    return new DoNotCallAcknowledge();
                case "ChainedRecord":
                    return new ChainedRecord();
                case "ChainedRecordsDataEnd":
                    return new ChainedRecordsDataEnd();
                case "RecordCancel":
                    return new RecordCancel();
                case "AddRecordAcknowledge":
                    return new AddRecordAcknowledge();
                case "LogOutTime":
                    return new LogOutTime();
                case "LogOutAcknowledge":
                    return new LogOutAcknowledge();
                case "PreviewDialingModeStart":
                    return new PreviewDialingModeStart();
                case "PreviewDialingModeOver":
                    return new PreviewDialingModeOver();
                case "PreviewRecordRequest":
                    return new PreviewRecordRequest();
                case "UpdateCallCompletionStats":
                    return new UpdateCallCompletionStats();
                case "RecordProcessed":
                    return new RecordProcessed();
                case "RecordReject":
                    return new RecordReject();
                // RequestRecordCancel and RecordCancel are separate cases, so the request's name
                // never produces the event's class, and the event's name never produces the
                // request's.
                case "RequestRecordCancel":
                    return new RequestRecordCancel();
                case "RecordReschedule":
                    return new RecordReschedule();
                case "ScheduledRecordReschedule":
                    return new ScheduledRecordReschedule();
                case "DoNotCall":
                    return new DoNotCall();
                case "ChainedRecordRequest":
                    return new ChainedRecordRequest();
                case "AddRecord":
                    return new AddRecord();
                case "LogOut":
                    return new LogOut();
                case "CampaignGroupAssigned":
                    // The cases list the same thirty-eight classes, in the same order, as the
                    // dispatch chain in Marshal(object).
                    return new CampaignGroupAssigned();
            }
            // An unknown name, or a null key, returns null rather than throwing, so callers must
            // check the result.
            return null;
        }

        /// <summary>
        /// Determines whether the specified arbitrary list is a null or empty.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>
        /// <c>true</c> if the specified object is list empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsListEmpty(object obj)
        {
            // The argument is never inspected: every call returns false, including a call with
            // null.
            return false;
        }
    }
}
