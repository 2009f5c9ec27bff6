/*
 * Sets HasNext on an EventContactListGetNextPage from a string value, converted by
 * BoolConverter.ToBool. CheckConditions admits only that event type with a string or null value,
 * and PerformAction returns the same context after setting ListParsed.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class EventContactListGetNextPageHasNextAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Events.EventContactListGetNextPage) ctx.CurrentObject).HasNext =
                BoolConverter.ToBool((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Events.EventContactListGetNextPage && (val is string || val == null);
        }
    }
}
