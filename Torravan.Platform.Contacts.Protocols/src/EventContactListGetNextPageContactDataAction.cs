/*
 * Adds one Contact to the ContactData list of an EventContactListGetNextPage for each matching
 * value. CheckConditions needs the event as current object and a KeyValueCollection or null value.
 * PerformAction creates the list on first use, appends an empty Contact and hands back a child
 * context holding it.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class EventContactListGetNextPageContactDataAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ContactDataList col =
                ((ContactServer.Events.EventContactListGetNextPage) ctx.CurrentObject).ContactData;
            // The list is created only on the first value; for three values, one ContactDataList
            // ends up with three Contacts.
            if (col == null)
            {
                col = new ContactDataList();
                ((ContactServer.Events.EventContactListGetNextPage) ctx.CurrentObject).ContactData = col;
            }

            // Returning the child context, not ctx, makes the new Contact the current object of
            // the context given back to the caller.
            UnmarshalContext newCtx = ctx.CreateChildContext();
            newCtx.CurrentObject = new Contact();
            col.Add((Contact) newCtx.CurrentObject);
            return newCtx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Events.EventContactListGetNextPage && (val is KeyValueCollection || val == null);
        }
    }
}
