/*
 * Stores an integer value as the PageSize of an EventContactListGetNextPage, unboxing it to int
 * and wrapping it in NullableInt. CheckConditions admits only that event with an int or null
 * value; the same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class EventContactListGetNextPagePageSizeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Events.EventContactListGetNextPage) ctx.CurrentObject).PageSize = (NullableInt) (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Events.EventContactListGetNextPage && (val is int || val == null);
        }
    }
}
