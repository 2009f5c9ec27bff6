/*
 * Adds notepad context for an interaction from old and transferred text, rolls it back, and tears
 * down.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;


namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    public interface IOpenMediaContactNotePadManager
    {
        void AddContext(IInteraction interaction, string oldNotePad, string transferText);
        void RollBackContext(IInteraction interaction);
        void Destroy();
    }
}
