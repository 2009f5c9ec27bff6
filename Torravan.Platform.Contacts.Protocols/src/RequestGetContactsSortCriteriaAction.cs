/*
 * Adds one SortCriteria to the SortCriteria collection of a RequestGetContacts for each
 * KeyValueCollection or null value. The collection is created lazily on the first value and reused
 * afterwards.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsSortCriteriaAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            SortCriteriaCollection col = ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).SortCriteria;
            if (col == null)
            {
                col = new SortCriteriaCollection();
                ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).SortCriteria = col;
            }

            // The empty SortCriteria is added to the collection and made the CurrentObject of a
            // child context; that child context, not ctx, is returned.
            UnmarshalContext newCtx = ctx.CreateChildContext();
            newCtx.CurrentObject = new SortCriteria();
            col.Add((SortCriteria) newCtx.CurrentObject);
            return newCtx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts &&
                (val is KeyValueCollection || val == null);
        }
    }
}
