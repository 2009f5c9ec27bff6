/*
 * Adds one search criterion to the SearchCriteria of a RequestGetContacts for each
 * KeyValueCollection or null value. The collection is created on first use, and the new criterion
 * becomes the current object of the child context that PerformAction returns.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsSearchCriteriaAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            SearchCriteriaCollection col = ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).SearchCriteria;
            if (col == null)
            {
                col = new SearchCriteriaCollection();
                ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).SearchCriteria = col;
            }

            UnmarshalContext newCtx = ctx.CreateChildContext();
            // The element comes from BaseSearchCriteria.Resolve applied to the incoming
            // collection, unlike the sort action, which always constructs a plain SortCriteria.
            newCtx.CurrentObject = BaseSearchCriteria.Resolve((KeyValueCollection) val);
            col.Add((BaseSearchCriteria) newCtx.CurrentObject);
            return newCtx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts &&
                (val is KeyValueCollection || val == null);
        }
    }
}
