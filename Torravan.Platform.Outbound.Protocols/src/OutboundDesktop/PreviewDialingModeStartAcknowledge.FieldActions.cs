/*
 * Four IAction implementations populate a PreviewDialingModeStartAcknowledge from unmarshalled
 * pairs. ApplicationId takes an unboxed int wrapped in NullableInt, and CampaignName takes a
 * string or null. A string-accepting action consumes its value without storing it, and a catch-all
 * records any pair in OtherFields. Every CheckConditions first requires ctx.CurrentObject to be a
 * PreviewDialingModeStartAcknowledge, and the catch-all requires nothing else.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    class PreviewDialingModeStartAcknowledgeGSW_USER_EVENTAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewDialingModeStartAcknowledge );
        }
    }

    /// <summary>
    /// Because its test has no value condition, this action can match the same pairs as the typed
    /// actions in this file; the choice between them is left to the caller.
    /// </summary>
    class PreviewDialingModeStartAcknowledgeDefaultAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            // The null check creates the KeyValueCollection once per message object; without it,
            // the first Add would be made on a null reference.
            if (((PreviewDialingModeStartAcknowledge)ctx.CurrentObject).OtherFields == null)
            {
              ((PreviewDialingModeStartAcknowledge)ctx.CurrentObject).OtherFields = new KeyValueCollection();
            }
            ((PreviewDialingModeStartAcknowledge)ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (ctx.CurrentObject is PreviewDialingModeStartAcknowledge );
        }
    }

    class PreviewDialingModeStartAcknowledgeGSW_APPLICATION_IDAction : IAction{
    
        /// <summary>
        /// (int)val needs a boxed int; for example, a boxed 3 becomes ApplicationId 3.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewDialingModeStartAcknowledge).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewDialingModeStartAcknowledge );
        }
    }

    class PreviewDialingModeStartAcknowledgeGSW_CAMPAIGN_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewDialingModeStartAcknowledge).CampaignName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewDialingModeStartAcknowledge );
        }
    }

}
