/*
 * Binds individual keys of incoming key-value messages to properties of the message object being
 * filled in. Each class implements IAction for one key on one message type. CheckConditions tests
 * that ctx.CurrentObject has the expected runtime type and that the value is a boxed Int32 or a
 * String, or null. PerformAction then casts, stores the value on that object, sets ctx.ListParsed
 * and hands back the same context. The USER_EVENT and AGENT_REQ_TYPE actions accept their key but
 * store nothing. The two Default actions file any key into an OtherFields collection that they
 * create on first use.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// Binds the chain-id key of a ChainedRecordsDataEnd to its ChainId property; the other
    /// ChainedRecordsDataEnd classes below follow the same check-then-assign pattern for their own
    /// properties.
    /// </summary>
    class ChainedRecordsDataEndGSW_CHAIN_IDAction : IAction
    {
        /// <summary>
        /// The cast of CurrentObject has no type test of its own, so this must only run after
        /// CheckConditions returned true for the same context; a different current object type
        /// would throw InvalidCastException here. The value is first unboxed to Int32 and then
        /// converted to NullableInt through that type's own conversion from Int32.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((ChainedRecordsDataEnd) ctx.CurrentObject)).ChainId = (NullableInt) (Int32) val;
            // Set only after a value has actually been written; the no-op actions further down
            // leave this flag as it was.
            ctx.ListParsed = true;
            // Returns the very context it was given rather than a new one, so any later action
            // keeps working on the same CurrentObject and flags.
            return ctx;
        }

        /// <summary>
        /// Acts as the gate for PerformAction: it reports whether this action may handle the pair,
        /// without touching the context.
        /// </summary>
        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Both parts must hold. A ChainedRecordsDataEnd with a boxed Int32 such as 7 passes,
            // while the same object with the string "7" or a boxed Int64 fails, because the is
            // test checks the exact boxed type.
            return (ctx.CurrentObject is ChainedRecordsDataEnd) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the application id of a ChainedRecordsDataEnd, with the same Int32-or-null gate as
    /// the chain id.
    /// </summary>
    class ChainedRecordsDataEndGSW_APPLICATION_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((ChainedRecordsDataEnd) ctx.CurrentObject)).ApplicationId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Any other message type or a non-Int32 value makes this action decline the key.
            return (ctx.CurrentObject is ChainedRecordsDataEnd) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the campaign name of a ChainedRecordsDataEnd as a plain string.
    /// </summary>
    class ChainedRecordsDataEndGSW_CAMPAIGN_NAMEAction : IAction
    {
        /// <summary>
        /// The String cast lets a null value through unchanged, so a null passed by CheckConditions
        /// simply clears CampaignName.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((ChainedRecordsDataEnd) ctx.CurrentObject)).CampaignName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Text keys accept String or null; a boxed number under this key is refused.
            return (ctx.CurrentObject is ChainedRecordsDataEnd) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the calling list name of a ChainedRecordsDataEnd; a null value is written as null, as
    /// with the campaign name.
    /// </summary>
    class ChainedRecordsDataEndGSW_CALLING_LISTAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((ChainedRecordsDataEnd) ctx.CurrentObject)).CallingList = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is ChainedRecordsDataEnd) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the record handle of a ChainedRecordsDataEnd through the same unbox-then-convert path
    /// as ChainId.
    /// </summary>
    class ChainedRecordsDataEndGSW_RECORD_HANDLEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((ChainedRecordsDataEnd) ctx.CurrentObject)).RecordHandle = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is ChainedRecordsDataEnd) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Accepts the user-event key on a RecordCancel without keeping it.
    /// </summary>
    class RecordCancelGSW_USER_EVENTAction : IAction
    {
        /// <summary>
        /// Returns the context untouched: nothing is written to the RecordCancel and ListParsed is
        /// not set, so the key is consumed with no visible effect.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Even though the value is discarded, only String or null passes, so a numeric value
            // under this key is still refused.
            return (ctx.CurrentObject is RecordCancel) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the application id of a RecordCancel.
    /// </summary>
    class RecordCancelGSW_APPLICATION_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((RecordCancel) ctx.CurrentObject)).ApplicationId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is RecordCancel) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the campaign name of a RecordCancel as a string, null included.
    /// </summary>
    class RecordCancelGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((RecordCancel) ctx.CurrentObject)).CampaignName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is RecordCancel) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the calling list of a RecordCancel as a string, null included.
    /// </summary>
    class RecordCancelGSW_CALLING_LISTAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((RecordCancel) ctx.CurrentObject)).CallingList = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is RecordCancel) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the record handle of a RecordCancel via the Int32-to-NullableInt conversion.
    /// </summary>
    class RecordCancelGSW_RECORD_HANDLEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((RecordCancel) ctx.CurrentObject)).RecordHandle = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is RecordCancel) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Accepts the user-event key on an AddRecordAcknowledge and discards it.
    /// </summary>
    class AddRecordAcknowledgeGSW_USER_EVENTAction : IAction
    {
        /// <summary>
        /// Leaves both the message and ListParsed unchanged.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the calling list of an AddRecordAcknowledge.
    /// </summary>
    class AddRecordAcknowledgeGSW_CALLING_LISTAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).CallingList = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the phone value of an AddRecordAcknowledge as a string, with no reformatting.
    /// </summary>
    class AddRecordAcknowledgeGSW_PHONEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).Phone = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the time zone name of an AddRecordAcknowledge as a string.
    /// </summary>
    class AddRecordAcknowledgeGSW_TZ_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).TzName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Translates the phone-type key of an AddRecordAcknowledge into its enum form.
    /// </summary>
    class AddRecordAcknowledgeGSW_PHONE_TYPEAction : IAction
    {
        /// <summary>
        /// The incoming string is passed to PhoneTypeEnumConverter.ToEnum; which enum member
        /// results is decided entirely inside that converter.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).PhoneType = PhoneTypeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Translates the record-type key of an AddRecordAcknowledge through
    /// RecordTypeEnumConverter.ToEnum.
    /// </summary>
    class AddRecordAcknowledgeGSW_RECORD_TYPEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).RecordType = RecordTypeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Translates the record-status key of an AddRecordAcknowledge through
    /// RecordStatusEnumConverter.ToEnum.
    /// </summary>
    class AddRecordAcknowledgeGSW_RECORD_STATUSAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).RecordStatus = RecordStatusEnumConverter.ToEnum((String) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the chain id of an AddRecordAcknowledge.
    /// </summary>
    class AddRecordAcknowledgeGSW_CHAIN_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).ChainId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the ChainN value of an AddRecordAcknowledge, gated on Int32 or null like the other
    /// numeric keys.
    /// </summary>
    class AddRecordAcknowledgeGSW_CHAIN_NAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).ChainN = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Maps the call-result key of an AddRecordAcknowledge to its enum.
    /// </summary>
    class AddRecordAcknowledgeGSW_CALL_RESULTAction : IAction
    {
        /// <summary>
        /// Unlike the string-based converters above, CallResultEnumConverter.ToEnum receives a
        /// NullableInt. The boxed Int32 is unboxed and converted before being handed over, so the
        /// key must arrive as a number, as CheckConditions requires.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).CallResult =
                CallResultEnumConverter.ToEnum((NullableInt) (Int32) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the Attempts count of an AddRecordAcknowledge.
    /// </summary>
    class AddRecordAcknowledgeGSW_ATTEMPTSAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).Attempts = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the From value of an AddRecordAcknowledge as a NullableInt.
    /// </summary>
    class AddRecordAcknowledgeGSW_FROMAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).From = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the Until value of an AddRecordAcknowledge as a NullableInt.
    /// </summary>
    class AddRecordAcknowledgeGSW_UNTILAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).Until = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Catch-all for AddRecordAcknowledge that keeps any key it is given in OtherFields.
    /// </summary>
    class AddRecordAcknowledgeDefaultAction : IAction
    {
        /// <summary>
        /// Builds up OtherFields across calls on the same message.
        /// </summary>
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            // The collection is created lazily, so a message that never reaches this action keeps
            // OtherFields as null. For example, keys X=1 then Y="a": the first call creates the
            // collection and adds X, and the second call finds it present and adds Y beside it.
            if (((AddRecordAcknowledge) ctx.CurrentObject).OtherFields == null)
            {
                ((AddRecordAcknowledge) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            (((AddRecordAcknowledge) ctx.CurrentObject).OtherFields).Add(key, val);
            // Set as with a named key, since the pair has been stored.
            ctx.ListParsed = true;
            return ctx;
        }

        /// <summary>
        /// Used as the fallback gate for AddRecordAcknowledge keys.
        /// </summary>
        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Only the message type is tested; no key or value type is checked, so any value, null
            // included, passes. This is why it can take keys that have no dedicated action.
            return (ctx.CurrentObject is AddRecordAcknowledge);
        }
    }

    /// <summary>
    /// Stores the application id of an AddRecordAcknowledge.
    /// </summary>
    class AddRecordAcknowledgeGSW_APPLICATION_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).ApplicationId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the campaign name of an AddRecordAcknowledge.
    /// </summary>
    class AddRecordAcknowledgeGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((AddRecordAcknowledge) ctx.CurrentObject)).CampaignName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is AddRecordAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Accepts the user-event key on a LogOutTime and discards it, leaving ListParsed unchanged.
    /// </summary>
    class LogOutTimeGSW_USER_EVENTAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is LogOutTime) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the logout time of a LogOutTime message as a NullableInt taken from a boxed Int32.
    /// </summary>
    class LogOutTimeGSW_LOGOUT_TIMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((LogOutTime) ctx.CurrentObject)).LogoutTime = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // The value must arrive as a boxed Int32 or null; a time sent as text fails this gate.
            return (ctx.CurrentObject is LogOutTime) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the application id of a LogOutTime.
    /// </summary>
    class LogOutTimeGSW_APPLICATION_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((LogOutTime) ctx.CurrentObject)).ApplicationId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is LogOutTime) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the campaign name of a LogOutTime.
    /// </summary>
    class LogOutTimeGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((LogOutTime) ctx.CurrentObject)).CampaignName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is LogOutTime) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Accepts the user-event key on a LogOutAcknowledge and discards it.
    /// </summary>
    class LogOutAcknowledgeGSW_USER_EVENTAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is LogOutAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Catch-all for LogOutAcknowledge, working the same way as the AddRecordAcknowledge fallback.
    /// </summary>
    class LogOutAcknowledgeDefaultAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            // OtherFields is created on the first stored key and reused for each later one on the
            // same message.
            if (((LogOutAcknowledge) ctx.CurrentObject).OtherFields == null)
            {
                ((LogOutAcknowledge) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            (((LogOutAcknowledge) ctx.CurrentObject).OtherFields).Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Accepts any key and value, null included, as long as the current object is a
            // LogOutAcknowledge.
            return (ctx.CurrentObject is LogOutAcknowledge);
        }
    }

    /// <summary>
    /// Stores the application id of a LogOutAcknowledge.
    /// </summary>
    class LogOutAcknowledgeGSW_APPLICATION_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((LogOutAcknowledge) ctx.CurrentObject)).ApplicationId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is LogOutAcknowledge) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the campaign name of a LogOutAcknowledge.
    /// </summary>
    class LogOutAcknowledgeGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((LogOutAcknowledge) ctx.CurrentObject)).CampaignName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is LogOutAcknowledge) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Accepts the agent-request-type key on a PreviewDialingModeStart but stores nothing and
    /// leaves ListParsed unchanged.
    /// </summary>
    class PreviewDialingModeStartGSW_AGENT_REQ_TYPEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            // Only String or null passes, even though the value is discarded.
            return (ctx.CurrentObject is PreviewDialingModeStart) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// Stores the application id of a PreviewDialingModeStart.
    /// </summary>
    class PreviewDialingModeStartGSW_APPLICATION_IDAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((PreviewDialingModeStart) ctx.CurrentObject)).ApplicationId = (NullableInt) (Int32) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is PreviewDialingModeStart) && ((val is Int32) || (val == null));
        }
    }

    /// <summary>
    /// Stores the campaign name of a PreviewDialingModeStart.
    /// </summary>
    class PreviewDialingModeStartGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            (((PreviewDialingModeStart) ctx.CurrentObject)).CampaignName = (String) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is PreviewDialingModeStart) && ((val is String) || (val == null));
        }
    }

    /// <summary>
    /// The only action for PreviewDialingModeOver here. It accepts the agent-request-type key as
    /// String or null and returns the context without writing anything.
    /// </summary>
    class PreviewDialingModeOverGSW_AGENT_REQ_TYPEAction : IAction
    {
        public UnmarshalContext PerformAction(String key, Object val, UnmarshalContext ctx)
        {
            return ctx;
        }

        public Boolean CheckConditions(String key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is PreviewDialingModeOver) && ((val is String) || (val == null));
        }
    }
}
