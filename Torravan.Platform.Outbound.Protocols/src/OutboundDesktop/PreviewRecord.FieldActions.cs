/*
 * Twelve IAction implementations build a PreviewRecord from unmarshalled key/value pairs. Six take
 * an int or null value and store it through NullableInt, one of them after mapping it with
 * CallResultEnumConverter. Four store a string or null directly, one accepts a string and discards
 * it, and a catch-all appends any pair to OtherFields, creating that collection on first use. All
 * of them require ctx.CurrentObject to be a PreviewRecord. Every storing action sets
 * ctx.ListParsed before returning the context it was given.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using System;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    /// <summary>
    /// Its PerformAction is a pure pass-through: the value is type-checked but never read.
    /// </summary>
    class PreviewRecordGSW_USER_EVENTAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    class PreviewRecordGSW_CALLING_LISTAction : IAction{
    
        /// <summary>
        /// CallingList, Phone and CampaignName all take the string unchanged; a null value passes
        /// CheckConditions, and the cast to string assigns it as null.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).CallingList = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    /// <summary>
    /// RecordHandle, ChainId, TzOffset, Attempts and ApplicationId all follow the same
    /// unbox-then-wrap pattern: (int)val requires a boxed int and the NullableInt cast wraps it, so
    /// a boxed -5 sent as TzOffset is stored as -5 with no range check.
    /// </summary>
    class PreviewRecordGSW_RECORD_HANDLEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).RecordHandle = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    class PreviewRecordGSW_PHONEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).Phone = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    class PreviewRecordGSW_CHAIN_IDAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).ChainId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    /// <summary>
    /// The offset is stored as received, with no unit conversion or bounds check here.
    /// </summary>
    class PreviewRecordGSW_TZ_OFFSETAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).TzOffset = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    /// <summary>
    /// The int is first wrapped in NullableInt and then passed to CallResultEnumConverter.ToEnum,
    /// so CallResult holds whatever that converter maps the number to rather than the raw integer.
    /// </summary>
    class PreviewRecordGSW_CALL_RESULTAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).CallResult = CallResultEnumConverter.ToEnum((NullableInt)(int)val);
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    class PreviewRecordGSW_ATTEMPTSAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).Attempts = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    /// <summary>
    /// The attempt identifier is kept as a plain string and is not parsed into a Guid, so any text
    /// passes through unchanged.
    /// </summary>
    class PreviewRecordGSW_CALL_ATTEMPT_GUIDAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).CallAttemptGuid = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    /// <summary>
    /// Catch-all action: its CheckConditions ignores key and value and checks only the object type.
    /// It therefore matches any pair for a PreviewRecord, including keys that a typed action above
    /// would also accept.
    /// </summary>
    class PreviewRecordDefaultAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            // The collection is allocated lazily, so OtherFields stays null until this action
            // first runs on the record; once it exists, each later call appends to it.
            if (((PreviewRecord)ctx.CurrentObject).OtherFields == null)
            {
              ((PreviewRecord)ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((PreviewRecord)ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (ctx.CurrentObject is PreviewRecord );
        }
    }

    class PreviewRecordGSW_APPLICATION_IDAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

    class PreviewRecordGSW_CAMPAIGN_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecord).CampaignName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecord );
        }
    }

}
