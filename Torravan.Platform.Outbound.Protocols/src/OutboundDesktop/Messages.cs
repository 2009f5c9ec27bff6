/*
 * Binds key-value pairs read from outbound desktop messages onto typed acknowledge objects during
 * unmarshalling. Each small class implements IAction for one message type and one key.
 * CheckConditions tests that the context's current object is that message type and that the value
 * has the expected runtime type or is null. PerformAction then casts the current object, writes a
 * property, sets ListParsed on the shared UnmarshalContext and returns that same context instance.
 * Default actions gather any pair into an OtherFields collection, while USER_EVENT actions accept
 * a string or null and leave both message and context unchanged.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Collections.Binding;


    /// <summary>
    /// Binds an integer value onto ApplicationId of an UpdateCallCompletionStatsAcknowledge.
    /// </summary>
    internal class UpdateCallCompletionStatsAcknowledgeGSW_APPLICATION_IDAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        /// <summary>
        /// The value arrives boxed as object, so the double cast first unboxes it to Int32 and then
        /// converts it to NullableInt. Unboxing needs the exact boxed type, so a boxed long or
        /// short would throw InvalidCastException. That is why CheckConditions requires exactly
        /// Int32.
        /// </summary>
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStatsAcknowledge) ctx.CurrentObject).ApplicationId = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            // The flag is set on the context passed in, and that same instance is returned rather
            // than a copy, so whatever reads the context next sees the change.
            ctx.ListParsed = true;
            return ctx;
        }

        /// <summary>
        /// Both tests must pass. For example, a boxed 42 on an UpdateCallCompletionStatsAcknowledge
        /// yields true, while the string "42" or a boxed 42L yields false.
        /// </summary>
        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStatsAcknowledge && (val is System.Int32 || val == null);
        }
    }

    /// <summary>
    /// String counterpart for CampaignName. The (string) cast passes a null value through
    /// unchanged, so a null pair stores null and replaces any name set earlier on the same object.
    /// </summary>
    internal class UpdateCallCompletionStatsAcknowledgeGSW_CAMPAIGN_NAMEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStatsAcknowledge) ctx.CurrentObject).CampaignName = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Only string or null can pass, so once this guard has accepted a pair, the string
            // cast in PerformAction meets no other runtime type.
            return ctx.CurrentObject is UpdateCallCompletionStatsAcknowledge && (val is string || val == null);
        }
    }

    /// <summary>
    /// Same string binding as the campaign action, aimed at the CallingList property.
    /// </summary>
    internal class UpdateCallCompletionStatsAcknowledgeGSW_CALLING_LISTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStatsAcknowledge) ctx.CurrentObject).CallingList = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStatsAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// Integer binding for RecordHandle, using the same unbox-then-convert path as ApplicationId,
    /// so the boxed value must be exactly Int32.
    /// </summary>
    internal class UpdateCallCompletionStatsAcknowledgeGSW_RECORD_HANDLEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((UpdateCallCompletionStatsAcknowledge) ctx.CurrentObject).RecordHandle = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is UpdateCallCompletionStatsAcknowledge && (val is System.Int32 || val == null);
        }
    }




    /// <summary>
    /// Recognises a USER_EVENT pair on a RecordProcessedAcknowledge but stores nothing from it.
    /// </summary>
    internal class RecordProcessedAcknowledgeGSW_USER_EVENTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Returns the context without writing to the message or setting ListParsed, so the
            // value is discarded and the flag keeps whatever it held before this call.
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Even though the value is thrown away, the guard still requires string or null, so a
            // non-string value under this key does not match here.
            return ctx.CurrentObject is RecordProcessedAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Turns a raw string into the Treatment value through TreatmentEnumConverter before storing
    /// it.
    /// </summary>
    internal class RecordProcessedAcknowledgeGSW_TREATMENTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        /// <summary>
        /// Mapping text to the enum is done entirely by TreatmentEnumConverter.ToEnum. Its handling
        /// of null or unrecognised text is decided there, not in this action.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessedAcknowledge) ctx.CurrentObject).Treatment = TreatmentEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessedAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Catch-all for RecordProcessedAcknowledge that keeps pairs in a generic collection instead of
    /// a typed property.
    /// </summary>
    internal class RecordProcessedAcknowledgeDefaultAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // OtherFields is created lazily on the first pair that reaches this action. A message
            // with no such pairs keeps OtherFields null, so code reading it must test for null
            // before enumerating.
            if (((RecordProcessedAcknowledge) ctx.CurrentObject).OtherFields == null) ((RecordProcessedAcknowledge) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            ((RecordProcessedAcknowledge) ctx.CurrentObject).OtherFields.Add(key, val);
            // Each pair is added with its original key and untouched value, with no conversion, so
            // later code sees exactly the value the message carried.
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // There is no key or value test here. It therefore matches every pair for a
            // RecordProcessedAcknowledge, including null values and types that the typed actions
            // reject.
            return ctx.CurrentObject is RecordProcessedAcknowledge;
        }
    }

    /// <summary>
    /// ApplicationId binding for RecordProcessedAcknowledge. It is the same Int32-to-NullableInt
    /// path as the update-stats variant, with only the target type changed.
    /// </summary>
    internal class RecordProcessedAcknowledgeGSW_APPLICATION_IDAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordProcessedAcknowledge) ctx.CurrentObject).ApplicationId = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessedAcknowledge && (val is System.Int32 || val == null);
        }
    }

    /// <summary>
    /// CampaignName binding for RecordProcessedAcknowledge. A null value stores null.
    /// </summary>
    internal class RecordProcessedAcknowledgeGSW_CAMPAIGN_NAMEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessedAcknowledge) ctx.CurrentObject).CampaignName = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessedAcknowledge && (val is string || val == null);
        }
    }

    /// <summary>
    /// CallingList binding for RecordProcessedAcknowledge, matching the string-or-null guard of the
    /// other string actions.
    /// </summary>
    internal class RecordProcessedAcknowledgeGSW_CALLING_LISTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordProcessedAcknowledge) ctx.CurrentObject).CallingList = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessedAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// RecordHandle binding for RecordProcessedAcknowledge. Its guard and cast must stay in step:
    /// widening the guard beyond Int32 would let values through that the unboxing cast cannot
    /// handle.
    /// </summary>
    internal class RecordProcessedAcknowledgeGSW_RECORD_HANDLEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordProcessedAcknowledge) ctx.CurrentObject).RecordHandle = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordProcessedAcknowledge && (val is System.Int32 || val == null);
        }
    }




    /// <summary>
    /// USER_EVENT handler for RecordRejectAcknowledge. It consumes nothing and changes nothing.
    /// </summary>
    internal class RecordRejectAcknowledgeGSW_USER_EVENTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Leaves ListParsed untouched, unlike the storing actions in this file.
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRejectAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Catch-all for RecordRejectAcknowledge. It has the same lazy collection behaviour as the
    /// processed-record default.
    /// </summary>
    internal class RecordRejectAcknowledgeDefaultAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // The null test guarantees that the Add below never runs on a missing collection. An
            // OtherFields already present on the object is kept and extended, not replaced.
            if (((RecordRejectAcknowledge) ctx.CurrentObject).OtherFields == null) ((RecordRejectAcknowledge) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            ((RecordRejectAcknowledge) ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Matches any key and any value, null included, as long as the current object is a
            // RecordRejectAcknowledge.
            return ctx.CurrentObject is RecordRejectAcknowledge;
        }
    }

    /// <summary>
    /// ApplicationId binding for RecordRejectAcknowledge, through the same boxed Int32 path.
    /// </summary>
    internal class RecordRejectAcknowledgeGSW_APPLICATION_IDAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordRejectAcknowledge) ctx.CurrentObject).ApplicationId = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRejectAcknowledge && (val is System.Int32 || val == null);
        }
    }

    /// <summary>
    /// CampaignName binding for RecordRejectAcknowledge.
    /// </summary>
    internal class RecordRejectAcknowledgeGSW_CAMPAIGN_NAMEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordRejectAcknowledge) ctx.CurrentObject).CampaignName = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRejectAcknowledge && (val is string || val == null);
        }
    }

    /// <summary>
    /// CallingList binding for RecordRejectAcknowledge.
    /// </summary>
    internal class RecordRejectAcknowledgeGSW_CALLING_LISTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordRejectAcknowledge) ctx.CurrentObject).CallingList = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRejectAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// RecordHandle binding for RecordRejectAcknowledge. The value must be boxed as Int32 exactly.
    /// </summary>
    internal class RecordRejectAcknowledgeGSW_RECORD_HANDLEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordRejectAcknowledge) ctx.CurrentObject).RecordHandle = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRejectAcknowledge && (val is System.Int32 || val == null);
        }
    }




    /// <summary>
    /// USER_EVENT handler for RecordCancelAcknowledge. It accepts string or null and discards the
    /// value.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_USER_EVENTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Neither the message nor the context flag is modified.
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Copies a string value into Phone on a RecordCancelAcknowledge. Null is stored as null, and
    /// no format check is made on the text.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_PHONEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).Phone = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Converts the string through ChainAttributeEnumConverter before assigning ChainAttr.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_CHAIN_ATTRAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        /// <summary>
        /// As with Treatment, ChainAttributeEnumConverter.ToEnum alone decides how null or unknown
        /// text becomes an enum value. This action only forwards the cast string.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).ChainAttr = ChainAttributeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Copies a string value into Message on a RecordCancelAcknowledge, without conversion.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_MESSAGEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).Message = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Catch-all for RecordCancelAcknowledge that keeps any pair in OtherFields.
    /// </summary>
    internal class RecordCancelAcknowledgeDefaultAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // The collection is allocated only when the first such pair for this object arrives.
            // Later pairs reuse the same collection.
            if (((RecordCancelAcknowledge) ctx.CurrentObject).OtherFields == null) ((RecordCancelAcknowledge) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            ((RecordCancelAcknowledge) ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Tests only the runtime type of the current object, so it accepts every key and value
            // for a RecordCancelAcknowledge.
            return ctx.CurrentObject is RecordCancelAcknowledge;
        }
    }

    /// <summary>
    /// ApplicationId binding for RecordCancelAcknowledge.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_APPLICATION_IDAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).ApplicationId = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is System.Int32 || val == null);
        }
    }

    /// <summary>
    /// CampaignName binding for RecordCancelAcknowledge.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_CAMPAIGN_NAMEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).CampaignName = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is string || val == null);
        }
    }

    /// <summary>
    /// CallingList binding for RecordCancelAcknowledge.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_CALLING_LISTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).CallingList = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// RecordHandle binding for RecordCancelAcknowledge. It uses the same unbox-then-convert cast,
    /// so the guard must keep demanding Int32.
    /// </summary>
    internal class RecordCancelAcknowledgeGSW_RECORD_HANDLEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordCancelAcknowledge) ctx.CurrentObject).RecordHandle = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordCancelAcknowledge && (val is System.Int32 || val == null);
        }
    }




    /// <summary>
    /// USER_EVENT handler for RecordRescheduleAcknowledge. Like its siblings, it drops the value.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_USER_EVENTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Returns the incoming context as is, with ListParsed unchanged.
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is string || val == null);
        }
    }
    /// <summary>
    /// Catch-all for RecordRescheduleAcknowledge that routes any pair into OtherFields.
    /// </summary>
    internal class RecordRescheduleAcknowledgeDefaultAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Lazy creation keeps OtherFields null until a pair reaches this action. After that,
            // every further pair is appended to the same collection.
            if (((RecordRescheduleAcknowledge) ctx.CurrentObject).OtherFields == null) ((RecordRescheduleAcknowledge) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Has no value type test, unlike the typed reschedule actions, so a pair the typed
            // guards reject can still match here.
            return ctx.CurrentObject is RecordRescheduleAcknowledge;
        }
    }

    /// <summary>
    /// ApplicationId binding for RecordRescheduleAcknowledge.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_APPLICATION_IDAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).ApplicationId = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is System.Int32 || val == null);
        }
    }

    /// <summary>
    /// CampaignName binding for RecordRescheduleAcknowledge.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_CAMPAIGN_NAMEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).CampaignName = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is string || val == null);
        }
    }

    /// <summary>
    /// CallingList binding for RecordRescheduleAcknowledge.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_CALLING_LISTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).CallingList = (System.String)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is string || val == null);
        }
    }


    /// <summary>
    /// RecordHandle binding for RecordRescheduleAcknowledge, through the boxed Int32 path.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_RECORD_HANDLEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).RecordHandle = (Torravan.Platform.Commons.Collections.NullableInt)(System.Int32)val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is System.Int32 || val == null);
        }
    }

    /// <summary>
    /// Parses a textual timestamp into the DateTime property of a RecordRescheduleAcknowledge.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_DATE_TIMEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        /// <summary>
        /// The string is handed to DateTimeConverter.ToDateTime, which fixes the accepted text
        /// format and the result for null or unparsable input. This action adds no parsing of its
        /// own.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).DateTime = DateTimeConverter.ToDateTime((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The guard accepts only text or null, so a value already typed as a date does not
            // match this action.
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is string || val == null);
        }
    }

    /// <summary>
    /// Converts a string through CallbackTypeEnumConverter before assigning CallbackType.
    /// </summary>
    internal class RecordRescheduleAcknowledgeGSW_CALLBACK_TYPEAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        /// <summary>
        /// How unknown or null text maps to the callback enum is left to
        /// CallbackTypeEnumConverter.ToEnum.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((RecordRescheduleAcknowledge) ctx.CurrentObject).CallbackType = CallbackTypeEnumConverter.ToEnum((string)val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is RecordRescheduleAcknowledge && (val is string || val == null);
        }
    }



    /// <summary>
    /// USER_EVENT handler for ScheduledRecordRescheduleAcknowledge. It is the only action in this
    /// file for that message type.
    /// </summary>
    internal class ScheduledRecordRescheduleAcknowledgeGSW_USER_EVENTAction :Torravan.Platform.Commons.Collections.Binding.IAction
    {
        public UnmarshalContext PerformAction(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Returns the context unchanged, so the value is not stored anywhere and ListParsed is
            // not set.
            return ctx;
        }

        public bool CheckConditions(System.String key, System.Object val, UnmarshalContext ctx)
        {
            // Matches only when the current object is a ScheduledRecordRescheduleAcknowledge and
            // the value is a string or null.
            return ctx.CurrentObject is ScheduledRecordRescheduleAcknowledge && (val is string || val == null);
        }
    }

}
