/*
 * Stores an int value as the TotalCount of an EventGetContacts, wrapped in NullableInt.
 * CheckConditions admits only that event with an int or null value, and PerformAction sets
 * ListParsed and returns the same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class EventGetContactsTotalCountAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Events.EventGetContacts) ctx.CurrentObject).TotalCount = (NullableInt) (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Events.EventGetContacts && (val is int || val == null);
        }
    }
}
