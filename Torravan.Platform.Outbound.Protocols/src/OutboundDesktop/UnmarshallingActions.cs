/*
 * Applies single key/value pairs while unmarshalling outbound desktop messages into ErrorMessage,
 * CampaignLoaded, CampaignUnloaded, CampaignStarted and CampaignStopped objects. Each IAction
 * class is a guard plus a handler. CheckConditions tests that the context's CurrentObject has the
 * expected message type and that the value is of the expected runtime type or null. PerformAction
 * then casts CurrentObject, writes one property and returns the same context it was given.
 * Handlers that write a field also set ListParsed, while the USER_EVENT handlers change nothing,
 * and campaign mode labels go through CampaignModeEnumConverter.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop {

    /// <summary>
    /// Fills ErrorMessage.ErrorNumber from an integer value.
    /// </summary>
    class ErrorMessageGSW_ERROR_NUMBERAction : IAction
    {
        
        /// <summary>
        /// The cast of CurrentObject assumes CheckConditions already accepted the pair. For any
        /// other message type it would throw InvalidCastException, and the boxed value is unboxed
        /// to int before being wrapped as NullableInt.
        /// </summary>
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            ((ErrorMessage)ctx.CurrentObject).ErrorNumber = (NullableInt)(int)val;
            ctx.ListParsed = true; 
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            // Both parts must hold, so a string value, or a CurrentObject of another type, makes
            // this action decline the pair.
            return (ctx.CurrentObject is ErrorMessage) &&  ((val is int) || (val == null));
        }        
    }
    
    /// <summary>
    /// Copies a string value into ErrorMessage.Error.
    /// </summary>
    class ErrorMessageGSW_ERRORAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((ErrorMessage) ctx.CurrentObject).Error = (string) val;
            // Sets ListParsed on the shared context. Because the same ctx object is returned, any
            // later step sees this flag.
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is ErrorMessage) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// Stores any key/value pair in ErrorMessage.OtherFields under its original key.
    /// </summary>
    class ErrorMessageDefaultAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            // OtherFields is created on first use, so an ErrorMessage with no such pairs keeps it
            // null, and later pairs add to the same collection.
            if (((ErrorMessage) ctx.CurrentObject).OtherFields == null)
                ((ErrorMessage) ctx.CurrentObject).OtherFields = new KeyValueCollection();
            ((ErrorMessage) ctx.CurrentObject).OtherFields.Add(key, val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            // Unlike the other guards, this one checks neither key nor value type, so any pair on
            // an ErrorMessage passes, including pairs the two specific actions would also accept.
            return ctx.CurrentObject is ErrorMessage;
        }
    }
    
    /// <summary>
    /// Accepts the USER_EVENT pair on a CampaignLoaded but records nothing from it.
    /// </summary>
    class CampaignLoadedGSW_USER_EVENTAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            // Leaves ListParsed as it was, unlike the field-writing actions.
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignLoaded) &&  ((val is string) || (val == null));
        }        
    }
    
    /// <summary>
    /// Stores the integer application id on CampaignLoaded, unboxing and wrapping it as NullableInt
    /// just as the error number is.
    /// </summary>
    class CampaignLoadedGSW_APPLICATION_IDAction : IAction
    {
        
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            ((CampaignLoaded)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true; 
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignLoaded) &&  ((val is int) || (val == null));
        }        
    }
    
    /// <summary>
    /// The string properties of CampaignLoaded follow one pattern: the guard accepts a string or
    /// null, and the handler assigns it directly, so a null value sets the property to null.
    /// </summary>
    class CampaignLoadedGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignLoaded) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignLoaded) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// Same string pattern, writing CampaignDescription.
    /// </summary>
    class CampaignLoadedGSW_CAMPAIGN_DESCRIPTIONAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignLoaded) ctx.CurrentObject).CampaignDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignLoaded) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// Same string pattern, writing CampaignGroupName.
    /// </summary>
    class CampaignLoadedGSW_CAMPAIGN_GROUP_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignLoaded) ctx.CurrentObject).CampaignGroupName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignLoaded) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// Same string pattern, writing CampaignGroupDescription.
    /// </summary>
    class CampaignLoadedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignLoaded) ctx.CurrentObject).CampaignGroupDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignLoaded) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// CampaignUnloaded repeats the CampaignLoaded set, and this USER_EVENT pair is likewise
    /// accepted and ignored.
    /// </summary>
    class CampaignUnloadedGSW_USER_EVENTAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignUnloaded) &&  ((val is string) || (val == null));
        }        
    }
    
    /// <summary>
    /// Integer application id for CampaignUnloaded, handled as for CampaignLoaded.
    /// </summary>
    class CampaignUnloadedGSW_APPLICATION_IDAction : IAction
    {
        
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            ((CampaignUnloaded)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true; 
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignUnloaded) &&  ((val is int) || (val == null));
        }        
    }
    
    /// <summary>
    /// The string fields of CampaignUnloaded follow, each a direct assignment guarded by a
    /// string-or-null check.
    /// </summary>
    class CampaignUnloadedGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignUnloaded) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignUnloaded) && ((val is string) || (val == null));
        }
    }
    
    class CampaignUnloadedGSW_CAMPAIGN_DESCRIPTIONAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignUnloaded) ctx.CurrentObject).CampaignDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignUnloaded) && ((val is string) || (val == null));
        }
    }
    
    class CampaignUnloadedGSW_CAMPAIGN_GROUP_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignUnloaded) ctx.CurrentObject).CampaignGroupName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignUnloaded) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// This is the last CampaignUnloaded field, and its guard matches only when CurrentObject is a
    /// CampaignUnloaded.
    /// </summary>
    class CampaignUnloadedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignUnloaded) ctx.CurrentObject).CampaignGroupDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignUnloaded) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// CampaignStarted carries the same fields as CampaignLoaded plus a campaign mode, and its
    /// USER_EVENT pair is also ignored.
    /// </summary>
    class CampaignStartedGSW_USER_EVENTAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStarted) &&  ((val is string) || (val == null));
        }        
    }
    
    /// <summary>
    /// Turns the mode label into a NullableCampaignMode before storing it.
    /// </summary>
    class CampaignStartedGSW_CAMPAIGN_MODEAction : IAction
    {
        /// <summary>
        /// The label must exactly match one of CampaignModeEnumConverter's case-sensitive labels.
        /// Anything else, for example "power", stores null in CampaignMode.
        /// </summary>
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignStarted) ctx.CurrentObject).CampaignMode = CampaignModeEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            // The mode arrives as label text, so the guard expects a string, not an int.
            return (ctx.CurrentObject is CampaignStarted) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// Integer application id for CampaignStarted.
    /// </summary>
    class CampaignStartedGSW_APPLICATION_IDAction : IAction
    {
        
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            ((CampaignStarted)ctx.CurrentObject).ApplicationId = (NullableInt)(int)val;
            ctx.ListParsed = true; 
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStarted) &&  ((val is int) || (val == null));
        }        
    }
    
    class CampaignStartedGSW_CAMPAIGN_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignStarted) ctx.CurrentObject).CampaignName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStarted) && ((val is string) || (val == null));
        }
    }
    
    class CampaignStartedGSW_CAMPAIGN_DESCRIPTIONAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignStarted) ctx.CurrentObject).CampaignDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStarted) && ((val is string) || (val == null));
        }
    }
    
    class CampaignStartedGSW_CAMPAIGN_GROUP_NAMEAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignStarted) ctx.CurrentObject).CampaignGroupName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStarted) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// Same string pattern, writing CampaignGroupDescription on CampaignStarted.
    /// </summary>
    class CampaignStartedGSW_CAMPAIGN_GROUP_DESCRIPTIONAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignStarted) ctx.CurrentObject).CampaignGroupDescription = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStarted) && ((val is string) || (val == null));
        }
    }
    
    /// <summary>
    /// CampaignStopped also accepts USER_EVENT without storing anything or touching ListParsed.
    /// </summary>
    class CampaignStoppedGSW_USER_EVENTAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx) {
            return ctx; 
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStopped) &&  ((val is string) || (val == null));
        }        
    }
    
    /// <summary>
    /// Uses the same label conversion as the CampaignStarted mode action, applied to
    /// CampaignStopped.
    /// </summary>
    class CampaignStoppedGSW_CAMPAIGN_MODEAction : IAction
    {
        /// <summary>
        /// An unrecognised label leaves CampaignMode null here too, and ListParsed is still set.
        /// </summary>
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
            ((CampaignStopped) ctx.CurrentObject).CampaignMode = CampaignModeEnumConverter.ToEnum((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        /// <summary>
        /// Declines the pair when CurrentObject is not a CampaignStopped, so a CampaignStarted pair
        /// never reaches this handler.
        /// </summary>
        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            return (ctx.CurrentObject is CampaignStopped) && ((val is string) || (val == null));
        }
    }
    
}
