/*
 * Three IAction implementations fill a PreviewRecordEmpty during unmarshalling. One stores an int
 * as ApplicationId via NullableInt, one stores CampaignName as given, and one accepts a string or
 * null without storing anything. Each requires ctx.CurrentObject to be a PreviewRecordEmpty. There
 * is no catch-all here, so only pairs whose value type fits one of these tests are matched.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    class PreviewRecordEmptyGSW_USER_EVENTAction : IAction{
    
        /// <summary>
        /// Returns ctx untouched, so ListParsed is not set for this pair.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecordEmpty );
        }
    }

    class PreviewRecordEmptyGSW_APPLICATION_IDAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecordEmpty).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is PreviewRecordEmpty );
        }
    }

    class PreviewRecordEmptyGSW_CAMPAIGN_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  PreviewRecordEmpty).CampaignName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is PreviewRecordEmpty );
        }
    }

}
