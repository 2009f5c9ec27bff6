/*
 * Copies a string value into the ContactId of a RequestRemoveAllAttributes; the string cast turns
 * a null value into a null ContactId. The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestRemoveAllAttributesContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestRemoveAllAttributes) ctx.CurrentObject).ContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestRemoveAllAttributes && (val is string || val == null);
        }
    }
}
