/*
 * Unmarshal actions that copy one decoded value at a time into an outbound desktop message held in
 * UnmarshalContext.CurrentObject. Each action pairs CheckConditions, which tests the message's
 * runtime type and the value's runtime type, with PerformAction, which casts CurrentObject and
 * writes one property. String values go through TreatmentEnumConverter,
 * ChainAttributeEnumConverter, CallbackTypeEnumConverter or DateTimeConverter where the property
 * is not a plain string. CheckConditions must pass before PerformAction is called, because
 * PerformAction casts without checking and a mismatched object throws InvalidCastException. The
 * context passed in is the only shared state, and every action returns that same instance.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    #region Classes definition 

    /// <summary>
    /// Writes an integer value into PreviewDialingModeOver.ApplicationId. The unboxing cast needs
    /// an exact boxed int, so CheckConditions rejects a boxed long or short even when its number
    /// would fit.
    /// </summary>
    internal class PreviewDialingModeOverGSW_APPLICATION_IDAction : IAction
    {

        /// <summary>
        /// Casts CurrentObject to PreviewDialingModeOver, stores the value, and flags the context
        /// before handing the same instance back.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((PreviewDialingModeOver) ctx.CurrentObject).ApplicationId = (int) val;
            // Every action that stores a value sets this flag on the shared context. The agent
            // request type actions leave it as it was.
            ctx.ListParsed = true;
            return ctx;
        }

        /// <summary>
        /// Runs before PerformAction. For example, a boxed 7 on a PreviewDialingModeOver gives
        /// true, while the string "7" gives false because no conversion is attempted.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is PreviewDialingModeOver && (val is int || val == null);
        }
    }

    /// <summary>
    /// Copies a string straight into PreviewDialingModeOver.CampaignName. A null value passes
    /// CheckConditions, and the cast then stores null in the property.
    /// </summary>
    internal class PreviewDialingModeOverGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((PreviewDialingModeOver) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Uses the same type guard as the integer actions, but the value must be a string or
            // null.
            return ctx.CurrentObject is PreviewDialingModeOver && (val is string || val == null);
        }
    }

    /// <summary>
    /// Matches a string or null on a PreviewRecordRequest but stores nothing, so the value is
    /// consumed without changing the message.
    /// </summary>
    internal class PreviewRecordRequestGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            // Returns the context untouched. ListParsed is not set here, unlike in the actions
            // that store a value.
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is PreviewRecordRequest && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in PreviewRecordRequest.ApplicationId, with the same exact-int rule as the
    /// other application id actions.
    /// </summary>
    internal class PreviewRecordRequestGSW_APPLICATION_IDAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((PreviewRecordRequest) ctx.CurrentObject).ApplicationId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is PreviewRecordRequest && (val is int || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in PreviewRecordRequest.CampaignName without conversion.
    /// </summary>
    internal class PreviewRecordRequestGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((PreviewRecordRequest) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is PreviewRecordRequest && (val is string || val == null);
        }
    }

    /// <summary>
    /// Accepts a string or null for an UpdateCallCompletionStats and discards it. No property is
    /// written and the context flag is not touched.
    /// </summary>
    internal class UpdateCallCompletionStatsGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStats && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in UpdateCallCompletionStats.RecordHandle. CheckConditions admits only a
    /// boxed int or null, so a numeric string such as "12" is rejected here.
    /// </summary>
    internal class UpdateCallCompletionStatsGSW_RECORD_HANDLEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStats) ctx.CurrentObject).RecordHandle = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStats && (val is int || val == null);
        }
    }

    /// <summary>
    /// Catch-all for UpdateCallCompletionStats that keeps any key and value in OtherFields. Its
    /// CheckConditions ignores the value, so it also accepts the entries the typed actions for this
    /// message accept.
    /// </summary>
    internal class UpdateCallCompletionStatsDefaultAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            // OtherFields starts out null, so the first unmatched entry creates the collection.
            // Later entries are appended to that same instance.
            if (((UpdateCallCompletionStats) ctx.CurrentObject).OtherFields == null)
            {
                ((UpdateCallCompletionStats) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((UpdateCallCompletionStats) ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Only the message type is tested. Any value, including null or a type the typed
            // actions reject, is accepted.
            return ctx.CurrentObject is UpdateCallCompletionStats;
        }
    }

    /// <summary>
    /// Stores an integer in UpdateCallCompletionStats.ApplicationId.
    /// </summary>
    internal class UpdateCallCompletionStatsGSW_APPLICATION_IDAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStats) ctx.CurrentObject).ApplicationId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStats && (val is int || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in UpdateCallCompletionStats.CampaignName.
    /// </summary>
    internal class UpdateCallCompletionStatsGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStats) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStats && (val is string || val == null);
        }
    }

    /// <summary>
    /// Accepts a string or null on a RecordProcessed and returns the context without writing any
    /// field or setting ListParsed.
    /// </summary>
    internal class RecordProcessedGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessed && (val is string || val == null);
        }
    }

    /// <summary>
    /// Turns a string into the RecordProcessed.Treatment enum through
    /// TreatmentEnumConverter.ToEnum. Which strings map to which members, and how null or an
    /// unknown string is handled, is left to that converter.
    /// </summary>
    internal class RecordProcessedGSW_TREATMENTAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessed) ctx.CurrentObject).Treatment = TreatmentEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Accepts only a string or null, which is the input type TreatmentEnumConverter.ToEnum
            // takes after the cast.
            return ctx.CurrentObject is RecordProcessed && (val is string || val == null);
        }
    }

    /// <summary>
    /// Fallback for RecordProcessed that collects any entry in OtherFields. It creates the
    /// collection on first use, in the same way as the UpdateCallCompletionStats fallback.
    /// </summary>
    internal class RecordProcessedDefaultAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            // Both the null test and the Add go through fresh casts of CurrentObject, so they act
            // on the same message object held by the context.
            if (((RecordProcessed) ctx.CurrentObject).OtherFields == null)
            {
                ((RecordProcessed) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((RecordProcessed) ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Tests only the message type, so every key and value on a RecordProcessed passes this
            // guard.
            return ctx.CurrentObject is RecordProcessed;
        }
    }

    /// <summary>
    /// Stores an integer in RecordProcessed.ApplicationId.
    /// </summary>
    internal class RecordProcessedGSW_APPLICATION_IDAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessed) ctx.CurrentObject).ApplicationId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessed && (val is int || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in RecordProcessed.CampaignName.
    /// </summary>
    internal class RecordProcessedGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessed) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessed && (val is string || val == null);
        }
    }

    /// <summary>
    /// Copies a string or null into RecordProcessed.CallingList unchanged.
    /// </summary>
    internal class RecordProcessedGSW_CALLING_LISTAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessed) ctx.CurrentObject).CallingList = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessed && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RecordProcessed.RecordHandle. A boxed int such as 5 passes, but the
    /// string "5" does not.
    /// </summary>
    internal class RecordProcessedGSW_RECORD_HANDLEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessed) ctx.CurrentObject).RecordHandle = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessed && (val is int || val == null);
        }
    }

    /// <summary>
    /// Accepts a string or null for a RecordReject and discards it, leaving both the message and
    /// ListParsed unchanged.
    /// </summary>
    internal class RecordRejectGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReject && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RecordReject.ApplicationId.
    /// </summary>
    internal class RecordRejectGSW_APPLICATION_IDAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReject) ctx.CurrentObject).ApplicationId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReject && (val is int || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in RecordReject.CampaignName.
    /// </summary>
    internal class RecordRejectGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReject) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReject && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in RecordReject.CallingList.
    /// </summary>
    internal class RecordRejectGSW_CALLING_LISTAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReject) ctx.CurrentObject).CallingList = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReject && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RecordReject.RecordHandle.
    /// </summary>
    internal class RecordRejectGSW_RECORD_HANDLEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReject) ctx.CurrentObject).RecordHandle = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReject && (val is int || val == null);
        }
    }

    /// <summary>
    /// Accepts a string or null on a RequestRecordCancel and stores nothing.
    /// </summary>
    internal class RequestRecordCancelGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is string || val == null);
        }
    }

    /// <summary>
    /// Copies a string or null into RequestRecordCancel.Phone as is. Nothing here checks its format
    /// or length.
    /// </summary>
    internal class RequestRecordCancelGSW_PHONEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRecordCancel) ctx.CurrentObject).Phone = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is string || val == null);
        }
    }

    /// <summary>
    /// Converts a string to RequestRecordCancel.ChainAttr through
    /// ChainAttributeEnumConverter.ToEnum. Its guard accepts any string or null, so rejecting an
    /// unknown string is left to the converter.
    /// </summary>
    internal class RequestRecordCancelGSW_CHAIN_ATTRAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRecordCancel) ctx.CurrentObject).ChainAttr = ChainAttributeEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RequestRecordCancel.ApplicationId.
    /// </summary>
    internal class RequestRecordCancelGSW_APPLICATION_IDAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRecordCancel) ctx.CurrentObject).ApplicationId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is int || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in RequestRecordCancel.CampaignName.
    /// </summary>
    internal class RequestRecordCancelGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRecordCancel) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in RequestRecordCancel.CallingList.
    /// </summary>
    internal class RequestRecordCancelGSW_CALLING_LISTAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRecordCancel) ctx.CurrentObject).CallingList = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RequestRecordCancel.RecordHandle.
    /// </summary>
    internal class RequestRecordCancelGSW_RECORD_HANDLEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RequestRecordCancel) ctx.CurrentObject).RecordHandle = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RequestRecordCancel && (val is int || val == null);
        }
    }

    /// <summary>
    /// Accepts a string or null for a RecordReschedule and returns the context unchanged.
    /// </summary>
    internal class RecordRescheduleGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReschedule && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RecordReschedule.RecordHandle.
    /// </summary>
    internal class RecordRescheduleGSW_RECORD_HANDLEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReschedule) ctx.CurrentObject).RecordHandle = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReschedule && (val is int || val == null);
        }
    }

    /// <summary>
    /// Parses a string into RecordReschedule.DateTime through DateTimeConverter.ToDateTime. The
    /// accepted text format and the result for null or bad text are set by that converter.
    /// </summary>
    internal class RecordRescheduleGSW_DATE_TIMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReschedule) ctx.CurrentObject).DateTime = DateTimeConverter.ToDateTime((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Guards the DateTimeConverter call. A value that is already a DateTime is rejected,
            // because only a string or null passes.
            return ctx.CurrentObject is RecordReschedule && (val is string || val == null);
        }
    }

    /// <summary>
    /// Maps a string to RecordReschedule.CallbackType through CallbackTypeEnumConverter.ToEnum.
    /// </summary>
    internal class RecordRescheduleGSW_CALLBACK_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReschedule) ctx.CurrentObject).CallbackType = CallbackTypeEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReschedule && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in RecordReschedule.ApplicationId.
    /// </summary>
    internal class RecordRescheduleGSW_APPLICATION_IDAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReschedule) ctx.CurrentObject).ApplicationId = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReschedule && (val is int || val == null);
        }
    }

    /// <summary>
    /// Stores a string or null in RecordReschedule.CampaignName.
    /// </summary>
    internal class RecordRescheduleGSW_CAMPAIGN_NAMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordReschedule) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordReschedule && (val is string || val == null);
        }
    }

    /// <summary>
    /// Accepts a string or null for a ScheduledRecordReschedule and discards it without setting
    /// ListParsed.
    /// </summary>
    internal class ScheduledRecordRescheduleGSW_AGENT_REQ_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledRecordReschedule && (val is string || val == null);
        }
    }

    /// <summary>
    /// Stores an integer in ScheduledRecordReschedule.RecordHandle.
    /// </summary>
    internal class ScheduledRecordRescheduleGSW_RECORD_HANDLEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ScheduledRecordReschedule) ctx.CurrentObject).RecordHandle = (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // A RecordReschedule instance fails this test unless its runtime type is
            // ScheduledRecordReschedule, so the two reschedule message types need separate
            // actions.
            return ctx.CurrentObject is ScheduledRecordReschedule && (val is int || val == null);
        }
    }

    /// <summary>
    /// Parses a string into ScheduledRecordReschedule.DateTime with the same DateTimeConverter as
    /// the RecordReschedule date action.
    /// </summary>
    internal class ScheduledRecordRescheduleGSW_DATE_TIMEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ScheduledRecordReschedule) ctx.CurrentObject).DateTime = DateTimeConverter.ToDateTime((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledRecordReschedule && (val is string || val == null);
        }
    }

    /// <summary>
    /// Maps a string to ScheduledRecordReschedule.CallbackType through
    /// CallbackTypeEnumConverter.ToEnum, then sets ListParsed and returns the same context.
    /// </summary>
    internal class ScheduledRecordRescheduleGSW_CALLBACK_TYPEAction : IAction
    {

        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ScheduledRecordReschedule) ctx.CurrentObject).CallbackType = CallbackTypeEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Accepts only a string or null, since the converter is given the value after a string
            // cast.
            return ctx.CurrentObject is ScheduledRecordReschedule && (val is string || val == null);
        }
    }

    #endregion
}
