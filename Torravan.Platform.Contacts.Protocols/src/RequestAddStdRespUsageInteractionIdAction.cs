/*
 * Stores a string value as the InteractionId of a RequestAddStdRespUsage and keeps the same
 * context.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting InteractionId in Object  RequestAddStdRespUsage
	internal class RequestAddStdRespUsageInteractionIdAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestAddStdRespUsage) ctx.CurrentObject).InteractionId = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// This check guards the casts in PerformAction: a RequestAddStdRespUsage current object
        /// and a string or null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is RequestAddStdRespUsage) && 
				((val is string) || (val == null));
		}
	}
}
