/*
 * Seven IAction implementations let an unmarshalling pass fill a CampaignModeChanged message from
 * key/value pairs. CheckConditions accepts a pair only when the value's runtime type fits (string
 * or null, or int or null) and ctx.CurrentObject is a CampaignModeChanged. PerformAction then
 * writes the value into one property of that object, sets ctx.ListParsed to true and returns the
 * same context. The one exception accepts a string value but stores nothing and leaves ListParsed
 * as it was.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Collections.Binding;
    using Torravan.Platform.Commons.Collections.Internal;
    using Torravan.Platform.Commons.Protocols;

    /// <summary>
    /// Accepts a string or null value but discards it: PerformAction returns the context as
    /// received, so no property changes and ListParsed keeps whatever value it already had.
    /// </summary>
    class CampaignModeChangedGSW_USER_EVENTAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

    class CampaignModeChangedGSW_CAMPAIGN_MODEAction : IAction{
    
        /// <summary>
        /// The raw string goes through CampaignModeEnumConverter.ToEnum before assignment, so
        /// CampaignMode holds the converted enum rather than the text. The as-cast yields null when
        /// CurrentObject is not a CampaignModeChanged, so this relies on CheckConditions having
        /// matched first.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignModeChanged).CampaignMode = CampaignModeEnumConverter.ToEnum((string)val);
            // Every storing action here sets ListParsed to true, unlike the user-event action
            // above, which leaves it alone.
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

    class CampaignModeChangedGSW_APPLICATION_IDAction : IAction{
    
        /// <summary>
        /// The value is unboxed to int and then converted to NullableInt, so val must be a boxed
        /// int, as CheckConditions tests; for example, a boxed 42 becomes ApplicationId 42.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignModeChanged).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is int || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

    class CampaignModeChangedGSW_CAMPAIGN_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignModeChanged).CampaignName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

    class CampaignModeChangedGSW_CAMPAIGN_DESCRIPTIONAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignModeChanged).CampaignDescription = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

    class CampaignModeChangedGSW_CAMPAIGN_GROUP_NAMEAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignModeChanged).CampaignGroupName = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

    class CampaignModeChangedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction : IAction{
    
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx){
    
            (ctx.CurrentObject as  CampaignModeChanged).CampaignGroupDescription = (string)val;
            ctx.ListParsed = true;
    return ctx;
    }
    
    

        public bool CheckConditions(string key, object val, UnmarshalContext ctx){
            return (val is string || val == null) && (ctx.CurrentObject is CampaignModeChanged );
        }
    }

}
