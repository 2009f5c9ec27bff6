/*
 * Copies a string value into the ScrollId of a RequestContactListRelease; the string cast turns a
 * null value into a null ScrollId. The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestContactListReleaseScrollIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestContactListRelease) ctx.CurrentObject).ScrollId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestContactListRelease && (val is string || val == null);
        }
    }
}
