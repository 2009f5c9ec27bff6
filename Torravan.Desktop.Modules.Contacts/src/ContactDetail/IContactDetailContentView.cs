/*
 * View contract whose single member builds a detail document from an IIWInteractionContent;
 * IFormerContactDetailContentView extends it.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IContactDetailContentView : IView
    {
        void CreateDetailDocument(IIWInteractionContent interactionContent);
    }
}
