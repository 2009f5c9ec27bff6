/*
 * Four IAction implementations fill a PreviewDialingModeOverAcknowledge during unmarshalling. One
 * accepts a string or null and discards it, two store ApplicationId and CampaignName, and a
 * catch-all keeps any other pair in OtherFields. Each CheckConditions requires ctx.CurrentObject
 * to be a PreviewDialingModeOverAcknowledge. The catch-all adds no test on the value, so it
 * matches any pair that reaches it.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    /// <summary>
    /// The type check runs, but PerformAction ignores val entirely.
    /// </summary>
    class PreviewDialingModeOverAcknowledgeGSW_USER_EVENTAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewDialingModeOverAcknowledge );
        }
    }

    /// <summary>
    /// Its CheckConditions looks at nothing but the object type, so any key with any value type,
    /// including null, qualifies.
    /// </summary>
    class PreviewDialingModeOverAcknowledgeDefaultAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            // OtherFields is allocated on first use and reused afterwards, so a message that never
            // reaches this action keeps it null.
            if (((PreviewDialingModeOverAcknowledge)ctx.CurrentObject).OtherFields == null)
            {
              ((PreviewDialingModeOverAcknowledge)ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((PreviewDialingModeOverAcknowledge)ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (ctx.CurrentObject is PreviewDialingModeOverAcknowledge );
        }
    }

    class PreviewDialingModeOverAcknowledgeGSW_APPLICATION_IDAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewDialingModeOverAcknowledge).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewDialingModeOverAcknowledge );
        }
    }

    class PreviewDialingModeOverAcknowledgeGSW_CAMPAIGN_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewDialingModeOverAcknowledge).CampaignName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewDialingModeOverAcknowledge );
        }
    }

}
