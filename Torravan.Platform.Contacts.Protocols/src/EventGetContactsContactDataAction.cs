/*
 * Builds the ContactData list of an EventGetContacts one Contact per matching value, where a value
 * must be a KeyValueCollection or null. The list is created lazily on the first value and reused
 * afterwards.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class EventGetContactsContactDataAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ContactDataList col = ((ContactServer.Events.EventGetContacts) ctx.CurrentObject).ContactData;
            if (col == null)
            {
                col = new ContactDataList();
                ((ContactServer.Events.EventGetContacts) ctx.CurrentObject).ContactData = col;
            }

            // The new empty Contact is both added to the list and made the CurrentObject of a
            // child context, which is what PerformAction returns.
            UnmarshalContext newCtx = ctx.CreateChildContext();
            newCtx.CurrentObject = new Contact();
            col.Add((Contact) newCtx.CurrentObject);
            return newCtx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Events.EventGetContacts && (val is KeyValueCollection || val == null);
        }
    }
}
