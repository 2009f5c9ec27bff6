/*
 * Defines unmarshalling actions that copy single key/value pairs onto
 * ScheduledRecordRescheduleAcknowledge, ScheduledCall, DoNotCallAcknowledge and ChainedRecord
 * objects, plus one USER_EVENT action for ChainedRecordsDataEnd. Each class implements IAction as
 * a guard and a setter. CheckConditions tests the runtime type of ctx.CurrentObject and, for typed
 * fields, whether val is an int, a string or null. PerformAction then casts CurrentObject to that
 * type and stores val in one fixed property, converting it through NullableInt, DateTimeConverter
 * or an enum converter where needed. Default actions accept any value and collect unmatched pairs
 * into a lazily created OtherFields collection, while USER_EVENT actions accept a value but store
 * nothing.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    /// <summary>
    /// Catch-all for ScheduledRecordRescheduleAcknowledge. Its CheckConditions ignores key and val,
    /// so it matches any pair while that type is current, and PerformAction keeps the pair in
    /// OtherFields instead of in a named property.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeDefaultAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // OtherFields stays null until the first pair arrives here. The collection is created
            // once and then reused, so two unknown keys both end up in the same collection.
            if (((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).OtherFields == null)
            {
                ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).OtherFields =
                    new KeyValueCollection();
            }
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).OtherFields.Add(key, val);
            // Set on the shared context once the pair is stored. The typed actions below do the
            // same, but the USER_EVENT actions leave it alone.
            ctx.ListParsed = true;
            // The context passed in is returned itself, with CurrentObject still pointing at the
            // same acknowledge object.
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // There is no check on val, so null or a value of any type is accepted and added to
            // OtherFields as it is.
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge;
        }
    }


    /// <summary>
    /// Stores an int as ApplicationId. PerformAction unboxes val to int and converts it to
    /// NullableInt, so a boxed 7 becomes an ApplicationId of 7. The key is never read; the target
    /// property is fixed by the class.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_APPLICATION_IDAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Only a boxed int passes the type test, which matches the (int) unbox in
            // PerformAction. That unbox needs an exact int, so a boxed long or short would throw
            // InvalidCastException there.
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is int || val == null);
        }
    }


    /// <summary>
    /// Copies a string into CampaignName unchanged, so val "Spring" gives CampaignName "Spring". A
    /// null val passes the check and sets CampaignName to null, because casting null to string is
    /// allowed.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_CAMPAIGN_NAMEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).CampaignName = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Same pattern as CampaignName, but writes CallingList. A string or null goes straight through
    /// the (string) cast.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_CALLING_LISTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).CallingList = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Anything other than a string or null, such as a boxed int, fails here. This keeps
            // the (string) cast in PerformAction from throwing.
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Unboxes an int val and converts it to NullableInt for RecordHandle. The number is stored as
    /// it arrives, with no range check.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_RECORD_HANDLEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).RecordHandle = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is int || val == null);
        }
    }


    /// <summary>
    /// Turns text into DateTime through DateTimeConverter.ToDateTime. The value arrives as a
    /// string, not as a date object, which is why CheckConditions tests for string.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_DATE_TIMEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).DateTime =
                DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Parses the string val into CallbackType through CallbackTypeEnumConverter.ToEnum. How text
    /// maps to enum members is decided by that converter, not here.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_CALLBACK_TYPEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledRecordRescheduleAcknowledge)ctx.CurrentObject).CallbackType =
                CallbackTypeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The check accepts a string or null, matching the (string) cast that feeds the
            // converter.
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Accepts a string or null for a ScheduledCall but stores nothing: PerformAction neither
    /// writes a property nor sets ListParsed.
    /// </summary>
    internal class ScheduledCallGSW_USER_EVENTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // Returns the context as received, so the value is dropped and ListParsed keeps
            // whatever it held before.
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The type test still matters: a non-string value fails here even though PerformAction
            // would ignore it.
            return ctx.CurrentObject is ScheduledCall && (val is string || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into Phone as is; no formatting or validation happens in this action.
    /// </summary>
    internal class ScheduledCallGSW_PHONEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).Phone = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is string || val == null);
        }
    }


    /// <summary>
    /// Unlike CallbackType, CallResult arrives as an int. val is unboxed, converted to NullableInt
    /// and passed to CallResultEnumConverter.ToEnum, so the converter receives a number rather than
    /// text.
    /// </summary>
    internal class ScheduledCallGSW_CALL_RESULTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).CallResult = CallResultEnumConverter.ToEnum((NullableInt)(int)val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The value must be an int to match the (int) unbox that feeds
            // CallResultEnumConverter.
            return ctx.CurrentObject is ScheduledCall && (val is int || val == null);
        }
    }


    /// <summary>
    /// Stores an int val in ChainId as NullableInt, so a boxed 3 gives ChainId 3.
    /// </summary>
    internal class ScheduledCallGSW_CHAIN_IDAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).ChainId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is int || val == null);
        }
    }


    /// <summary>
    /// Stores the int val in TzOffset as NullableInt, with no scaling or range check, so a boxed
    /// -300 is kept as -300.
    /// </summary>
    internal class ScheduledCallGSW_TZ_OFFSETAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).TzOffset = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is int || val == null);
        }
    }


    /// <summary>
    /// Same string-to-enum step as the acknowledge version, using CallbackTypeEnumConverter.ToEnum,
    /// but it writes to a ScheduledCall.
    /// </summary>
    internal class ScheduledCallGSW_CALLBACK_TYPEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).CallbackType =
                CallbackTypeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is string || val == null);
        }
    }


    /// <summary>
    /// Catch-all for ScheduledCall. It keeps any pair that reaches it in OtherFields under its
    /// original key.
    /// </summary>
    internal class ScheduledCallDefaultAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // OtherFields is created on first use only, so a ScheduledCall that never meets an
            // unmatched pair keeps OtherFields null.
            if (((ScheduledCall)ctx.CurrentObject).OtherFields == null)
            {
                ((ScheduledCall)ctx.CurrentObject).OtherFields =
                    new KeyValueCollection();
            }
            ((ScheduledCall)ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // This matches every pair for a ScheduledCall, so it overlaps with each typed
            // ScheduledCall action in this namespace. Which one runs for a given key depends on
            // how the caller chooses among the matching actions.
            return ctx.CurrentObject is ScheduledCall;
        }
    }


    /// <summary>
    /// The int val becomes ApplicationId on the ScheduledCall, converted through NullableInt.
    /// </summary>
    internal class ScheduledCallGSW_APPLICATION_IDAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Only int or null passes, matching the (int) unbox in PerformAction.
            return ctx.CurrentObject is ScheduledCall && (val is int || val == null);
        }
    }


    /// <summary>
    /// Writes the string val to the ScheduledCall's CampaignName; a null val stores null.
    /// </summary>
    internal class ScheduledCallGSW_CAMPAIGN_NAMEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).CampaignName = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is string || val == null);
        }
    }


    /// <summary>
    /// Writes the string val to the ScheduledCall's CallingList without change.
    /// </summary>
    internal class ScheduledCallGSW_CALLING_LISTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).CallingList = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is string || val == null);
        }
    }


    /// <summary>
    /// Stores an int val in RecordHandle as NullableInt, the same conversion used for ApplicationId
    /// and ChainId.
    /// </summary>
    internal class ScheduledCallGSW_RECORD_HANDLEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ScheduledCall)ctx.CurrentObject).RecordHandle = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ScheduledCall && (val is int || val == null);
        }
    }


    /// <summary>
    /// USER_EVENT action for DoNotCallAcknowledge. It accepts a string or null and leaves both the
    /// object and the context untouched.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_USER_EVENTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // Nothing is stored and ListParsed is not set; the same context comes back.
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into the acknowledge's Phone.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_PHONEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((DoNotCallAcknowledge)ctx.CurrentObject).Phone = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Converts the string val through ChainAttributeEnumConverter.ToEnum into ChainAttr. Like
    /// CallbackType, this field arrives as text, not as a number.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_CHAIN_ATTRAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((DoNotCallAcknowledge)ctx.CurrentObject).ChainAttr =
                ChainAttributeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // A string or null is required because PerformAction casts val to string before
            // conversion.
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Catch-all for DoNotCallAcknowledge. Pairs without a more specific match can be kept in its
    /// OtherFields collection.
    /// </summary>
    internal class DoNotCallAcknowledgeDefaultAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // The collection is allocated on the first unmatched pair and reused after that.
            if (((DoNotCallAcknowledge)ctx.CurrentObject).OtherFields == null)
            {
                ((DoNotCallAcknowledge)ctx.CurrentObject).OtherFields =
                    new KeyValueCollection();
            }
            ((DoNotCallAcknowledge)ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // No test on val, so this accepts null and any type, unlike the typed actions for this
            // class.
            return ctx.CurrentObject is DoNotCallAcknowledge;
        }
    }


    /// <summary>
    /// Unboxes the int val into ApplicationId through NullableInt.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_APPLICATION_IDAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((DoNotCallAcknowledge)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is int || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into CampaignName; null stays null.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_CAMPAIGN_NAMEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((DoNotCallAcknowledge)ctx.CurrentObject).CampaignName = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into CallingList.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_CALLING_LISTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((DoNotCallAcknowledge)ctx.CurrentObject).CallingList = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Unboxes the int val into RecordHandle through NullableInt.
    /// </summary>
    internal class DoNotCallAcknowledgeGSW_RECORD_HANDLEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((DoNotCallAcknowledge)ctx.CurrentObject).RecordHandle = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // A boxed int or null passes; any other type fails before the unbox can throw.
            return ctx.CurrentObject is DoNotCallAcknowledge && (val is int || val == null);
        }
    }


    /// <summary>
    /// USER_EVENT action for ChainedRecord. A string or null is accepted and then discarded.
    /// </summary>
    internal class ChainedRecordGSW_USER_EVENTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // Returns the context unchanged, without setting ListParsed.
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is string || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into the chained record's Phone.
    /// </summary>
    internal class ChainedRecordGSW_PHONEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).Phone = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is string || val == null);
        }
    }


    /// <summary>
    /// Converts an int val to NullableInt and then through CallResultEnumConverter.ToEnum into
    /// CallResult, the same path as for ScheduledCall.
    /// </summary>
    internal class ChainedRecordGSW_CALL_RESULTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).CallResult = CallResultEnumConverter.ToEnum((NullableInt)(int)val);
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // An int or null is required to match the unbox in PerformAction.
            return ctx.CurrentObject is ChainedRecord && (val is int || val == null);
        }
    }


    /// <summary>
    /// Unboxes the int val into ChainId through NullableInt.
    /// </summary>
    internal class ChainedRecordGSW_CHAIN_IDAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).ChainId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is int || val == null);
        }
    }


    /// <summary>
    /// Stores the int val in TzOffset unchanged apart from the NullableInt conversion.
    /// </summary>
    internal class ChainedRecordGSW_TZ_OFFSETAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).TzOffset = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is int || val == null);
        }
    }


    /// <summary>
    /// Catch-all for ChainedRecord. It stores any pair under its key in OtherFields.
    /// </summary>
    internal class ChainedRecordDefaultAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // OtherFields is created only when it is still null, so earlier unmatched pairs on the
            // same record are kept.
            if (((ChainedRecord)ctx.CurrentObject).OtherFields == null)
            {
                ((ChainedRecord)ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((ChainedRecord)ctx.CurrentObject).OtherFields.Add(key, val);
            // Marks the pair as parsed, just as the typed ChainedRecord actions do.
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Any key and any val qualify as long as the current object is a ChainedRecord.
            return ctx.CurrentObject is ChainedRecord;
        }
    }


    /// <summary>
    /// Unboxes the int val into ApplicationId through NullableInt.
    /// </summary>
    internal class ChainedRecordGSW_APPLICATION_IDAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is int || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into CampaignName.
    /// </summary>
    internal class ChainedRecordGSW_CAMPAIGN_NAMEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).CampaignName = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is string || val == null);
        }
    }


    /// <summary>
    /// Copies the string val into CallingList.
    /// </summary>
    internal class ChainedRecordGSW_CALLING_LISTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).CallingList = (string)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ChainedRecord && (val is string || val == null);
        }
    }


    /// <summary>
    /// Unboxes the int val into RecordHandle through NullableInt.
    /// </summary>
    internal class ChainedRecordGSW_RECORD_HANDLEAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            ((ChainedRecord)ctx.CurrentObject).RecordHandle = (NullableInt)(int)val;
            ctx.ListParsed = true;
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Accepts only int or null, like every other NullableInt field in this namespace.
            return ctx.CurrentObject is ChainedRecord && (val is int || val == null);
        }
    }


    /// <summary>
    /// Accepts a string or null while a ChainedRecordsDataEnd is current. Like the other USER_EVENT
    /// actions, it stores nothing.
    /// </summary>
    internal class ChainedRecordsDataEndGSW_USER_EVENTAction : IAction
    {
        /// <summary> {inheritdoc} </summary>
        public UnmarshalContext PerformAction(string key, object val,
            UnmarshalContext ctx)
        {
            // The object is not touched and ListParsed is not set; the context is returned as it
            // came in.
            return ctx;
        }


        /// <summary> {inheritdoc} </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The type test on CurrentObject keeps this action from matching while a different
            // message type is being filled.
            return ctx.CurrentObject is ChainedRecordsDataEnd && (val is string || val == null);
        }
    }
}
