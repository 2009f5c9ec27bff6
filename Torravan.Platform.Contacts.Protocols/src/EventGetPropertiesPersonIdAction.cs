/*
 * Stores an int value as the NullableInt PersonId of an EventGetProperties and keeps the same
 * context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting PersonId in Object  EventGetProperties
	internal class EventGetPropertiesPersonIdAction : IAction
	{
        /// <summary>
        /// The value is unboxed to int first and then converted, so it must be a boxed int, which
        /// CheckConditions tests.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventGetProperties) ctx.CurrentObject).PersonId = (NullableInt)(int) val;
			ctx.ListParsed = true;
			return ctx;
		}

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventGetProperties) && 
				((val is int) || (val == null));
		}
	}
}
