/*
 * Internal contract mapping an IHistoryContext, such as the one
 * IContactHistoryViewModel.GetHistoryContext returns, to IInteractionContactAttributes.
 */
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Requests;

namespace Torravan.Desktop.Modules.Contacts
{
    internal interface IManagerInteractionContactAttributes
    {
        IInteractionContactAttributes GetInteractionContactAttributes(IHistoryContext context);
    }
}
