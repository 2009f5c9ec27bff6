/*
 * Extension contract with paired create and remove calls. Both take the same interaction content
 * and an untyped context, and report the outcome as a bool.
 */
using Torravan.Desktop.Modules.Contacts.IWInteraction;


namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IContactDetailControlExtension
    {
        bool CreateDetailControl(IIWInteractionContent interactionContent, object context);
        bool RemoveDetailControl(IIWInteractionContent interactionContent, object context);
    }
}
