/*
 * Copies a string value into the SubscriberId of a RequestGetContacts, a null value giving a null
 * SubscriberId. The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsSubscriberIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).SubscriberId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts && (val is string || val == null);
        }
    }
}
