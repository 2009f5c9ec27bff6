/*
 * Declares the contact-history detail view for callback interactions. It joins the contact detail
 * content view and generic view contracts and exposes its view model as Model.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.ContactDetail;

namespace Torravan.Desktop.Modules.GMECallback.Windows.ContactHistory
{
    public interface IGMECallbackContactDetailContentView : IContactDetailContentView, IView
    {
        IGMECallbackContactDetailContentViewModel Model { get; set; }
    }
}
