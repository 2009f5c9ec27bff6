/*
 * Five IAction implementations copy values from key/value pairs into the properties of a
 * CampaignStopped message during unmarshalling. Each CheckConditions tests the value's runtime
 * type (int or null for the application id, string or null for the four text fields) and requires
 * ctx.CurrentObject to be a CampaignStopped. PerformAction assigns the value, sets ctx.ListParsed
 * to true and returns the same context. No action in this group consumes a value without storing
 * it.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    class CampaignStoppedGSW_APPLICATION_IDAction : IAction{
    
        /// <summary>
        /// Unboxes val as int and wraps it in NullableInt, so a boxed 7 becomes ApplicationId 7.
        /// The as-cast would give null for a CurrentObject of another type, which is why the
        /// CheckConditions type test has to pass first.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignStopped).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is CampaignStopped );
        }
    }

    class CampaignStoppedGSW_CAMPAIGN_NAMEAction : IAction{
    
        /// <summary>
        /// A string or null is assigned as it is, with no trimming or conversion; the other text
        /// fields below follow the same pattern.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignStopped).CampaignName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignStopped );
        }
    }

    class CampaignStoppedGSW_CAMPAIGN_DESCRIPTIONAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignStopped).CampaignDescription = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignStopped );
        }
    }

    class CampaignStoppedGSW_CAMPAIGN_GROUP_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignStopped).CampaignGroupName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignStopped );
        }
    }

    class CampaignStoppedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignStopped).CampaignGroupDescription = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignStopped );
        }
    }

}
