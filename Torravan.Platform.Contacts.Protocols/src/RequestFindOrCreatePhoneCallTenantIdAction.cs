 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Binds TenantId, which is sent as an int like OwnerId and Duration, and stores it on the
	/// request through the NullableInt conversion.
	/// </summary>
	internal class RequestFindOrCreatePhoneCallTenantIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestFindOrCreatePhoneCall)ctx.CurrentObject).TenantId = (NullableInt)(int)val;
            ctx.ListParsed = true;
            // The same context is returned after ListParsed is set, so the tenant value opens no
            // nested scope.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // An int value or null passes, together with the request type. A numeric string does
	        // not.
	        return ((ctx.CurrentObject is RequestFindOrCreatePhoneCall) && ((val is int) || (val == null)));
		}
	}
}
