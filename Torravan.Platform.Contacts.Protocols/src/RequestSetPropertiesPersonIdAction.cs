/*
 * Stores an int value as the NullableInt PersonId of a RequestSetProperties and keeps the same
 * context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting PersonId in Object  RequestSetProperties
	internal class RequestSetPropertiesPersonIdAction : IAction
	{
        /// <summary>
        /// The value is unboxed to int before conversion, so it must be a boxed int, which
        /// CheckConditions tests.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestSetProperties) ctx.CurrentObject).PersonId = (NullableInt)(int) val;
			ctx.ListParsed = true;
			return ctx;
		}

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is RequestSetProperties) && 
				((val is int) || (val == null));
		}
	}
}
