/*
 * Two IAction implementations handle pairs for an UpdateCallCompletionStatsAcknowledge: one
 * accepts a string or null and drops it, and a catch-all keeps any key and value in OtherFields.
 * These actions set no typed properties on the message, so everything they retain ends up in that
 * collection.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    class UpdateCallCompletionStatsAcknowledgeGSW_USER_EVENTAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is UpdateCallCompletionStatsAcknowledge );
        }
    }

    class UpdateCallCompletionStatsAcknowledgeDefaultAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            // OtherFields is created only when the first pair arrives; each pair is then added
            // with its key unchanged.
            if (((UpdateCallCompletionStatsAcknowledge)ctx.CurrentObject).OtherFields == null)
            {
              ((UpdateCallCompletionStatsAcknowledge)ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((UpdateCallCompletionStatsAcknowledge)ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (ctx.CurrentObject is UpdateCallCompletionStatsAcknowledge );
        }
    }

}
