/*
 * Sets the Status of a RequestGetInteractionsWithStatus from an integer value through
 * StatusesEnumConverter.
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
	internal class RequestGetInteractionsWithStatusStatusAction : IAction
	{
		/// <summary>
		/// A null value becomes default(NullableInt) before conversion; a boxed int such as 2
		/// becomes NullableInt 2 and is passed to the converter.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestGetInteractionsWithStatus)ctx.CurrentObject).Status = StatusesEnumConverter.ToEnum(val == null ? default(NullableInt) : (NullableInt)(int)val);
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches int or null values, both handled by the branch above.
			return (ctx.CurrentObject is RequestGetInteractionsWithStatus) && (val is int || val == null);
		}
	}
}
