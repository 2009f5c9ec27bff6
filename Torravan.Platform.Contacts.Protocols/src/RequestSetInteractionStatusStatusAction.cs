/*
 * Sets the Status of a RequestSetInteractionStatus by wrapping the integer value in a NullableInt
 * and converting it with StatusesEnumConverter.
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
	internal class RequestSetInteractionStatusStatusAction : IAction
	{
		/// <summary>
		/// The boxed value is unboxed as int first; e.g. a boxed 3 reaches the converter as
		/// NullableInt 3.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestSetInteractionStatus)ctx.CurrentObject).Status = StatusesEnumConverter.ToEnum((NullableInt)(int)val);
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
