/*
 * Stores one integer value as the TenantId of a RequestSetInteractionStatus, wrapped in a
 * NullableInt.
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
	internal class RequestSetInteractionStatusTenantIdAction : IAction
	{
		/// <summary>
		/// The boxed value is unboxed as int before conversion; e.g. a boxed 7 becomes NullableInt
		/// 7.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestSetInteractionStatus)ctx.CurrentObject).TenantId = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches int or null values.
			return (ctx.CurrentObject is RequestSetInteractionStatus) && (val is int || val == null);
		}
	}
}
