/*
 * Copies one string value into the SubscriberId of the RequestCheckForUpdates being unmarshalled.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestCheckForUpdatesSubscriberIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestCheckForUpdates)ctx.CurrentObject).SubscriberId = (string)val;
			ctx.ListParsed = true;
			// The same context is returned, so later keys keep filling this request.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires a RequestCheckForUpdates as current object and a string or null value.
			return (ctx.CurrentObject is RequestCheckForUpdates) && (val is string || val == null);
		}
	}
}
